/*
 * On start, shows the winning player's name, using vincitore to index IGiocanti. RestartAll
 * reloads scene index 0.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class FinalScript : MonoBehaviour
{
    public Text VittoriaT;

// Use this for initialization
void Start () {
       VittoriaT.text= VariabiliComuni.IGiocanti[VariabiliComuni.vincitore].nome+" VINCE LA PARTITA";
    }
	
    public void RestartAll()
    {
        Application.LoadLevel(0);
    }
    
}
