/*
 * Sends a button click on to the shared map's CambiaTurno.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    public void Onclick()
    {
        VariabiliComuni.Map.CambiaTurno();
    }
}
