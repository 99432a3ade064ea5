/*
 * Sets up a match when the scene starts and then handles camera and selection input every frame.
 * Start copies inspector references into the static VariabiliComuni, instantiates the map and
 * picks who plays first, and other scripts read those shared statics. ControllaFine ends the match
 * by loading scene 2 once any player has no units left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class GameManager : MonoBehaviour
{
    public int ngiocanti;
    public GameObject Pref_mappa;
    public int nfaz;
    public UnitMaterial UMat;
    public GameObject Mappa;//la mia mappa che verrà instanziata
    public Camera Visio;
    public float sensiCamera;

    public UnitType[] UnitTipi;//array delle classi di unità
    public GameObject PanImg;
    public GameObject TankCard;

    public GameObject Miopanel;
    public GameObject Suopanel;

    public Text miaV;
    public Text miaN;
    public Text miaM;

    public Text suaV;
    public Text suaN;
    public Text suaM;

    void Start()
    {
        VariabiliComuni.GM = this;

        // Caps the player count at the number of factions, e.g. ngiocanti 3 with nfaz 2 becomes 2.
        if (ngiocanti > nfaz)
        {
            ngiocanti = nfaz;
        }
        VariabiliComuni.UMat = UMat;
        VariabiliComuni.nfaz = nfaz;
        VariabiliComuni.Visio = Visio;


        // Random.Range with int bounds excludes the maximum, so with 2 players turno is 0 or 1.
        VariabiliComuni.turno = Random.Range(0, ngiocanti);//chi inizia sotto
        VariabiliComuni.TipiUnita = UnitTipi;
        VariabiliComuni.nGiocanti = ngiocanti;
        VariabiliComuni.PanImg = PanImg;

        // TankCard and Mappa both end up referring to the same new map instance.
        VariabiliComuni.TankCard = Mappa = Instantiate(Pref_mappa);
        VariabiliComuni.Mappa = Mappa;
        Mappa.name = "Mappa";

        // aggiusta reads Mappa and TipiUnita, so both must be assigned before this call.
        VariabiliComuni.aggiusta();
        VariabiliComuni.SensiCamera = sensiCamera;


        VariabiliComuni.mioPanel = Miopanel;
        VariabiliComuni.suoPanel = Suopanel;

        VariabiliComuni.MiaN = miaN;
        VariabiliComuni.MiaV = miaV;
        VariabiliComuni.MiaM = miaM;

        VariabiliComuni.SuaN = suaN;
        VariabiliComuni.SuaV = suaV;
        VariabiliComuni.SuaM = suaM;


        // Reads IGiocanti entries 0 and 1, so at least two players must already be registered when
        // Start runs.
        Debug.Log(VariabiliComuni.IGiocanti[0].nome + " - " + VariabiliComuni.IGiocanti[1].nome);


    }
    
    public void Restart()
    {
        Debug.Log("EhiehiEhi");
        // Reloads the current scene by its index, which resets the match.
        Application.LoadLevel(Application.loadedLevel);
    }

    private void Update()
    {

        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Moves the camera by sensiCamera world units each frame while the key is held, so
            // speed follows frame rate.
            VariabiliComuni.Visio.transform.position = new Vector3(VariabiliComuni.Visio.transform.position.x, VariabiliComuni.Visio.transform.position.y, VariabiliComuni.Visio.transform.position.z + sensiCamera);
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            VariabiliComuni.Visio.transform.position = new Vector3(VariabiliComuni.Visio.transform.position.x, VariabiliComuni.Visio.transform.position.y, VariabiliComuni.Visio.transform.position.z - sensiCamera);
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            VariabiliComuni.Visio.transform.position = new Vector3(VariabiliComuni.Visio.transform.position.x + sensiCamera, VariabiliComuni.Visio.transform.position.y, VariabiliComuni.Visio.transform.position.z);
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            VariabiliComuni.Visio.transform.position = new Vector3(VariabiliComuni.Visio.transform.position.x - sensiCamera, VariabiliComuni.Visio.transform.position.y, VariabiliComuni.Visio.transform.position.z);

        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            VariabiliComuni.Visio.orthographic = !VariabiliComuni.Visio.orthographic;
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            VariabiliComuni.Map.CambiaTurno();
        }

        // Scrolling back zooms out: orthographic size grows by 1 up to 15, otherwise field of view
        // grows by 2 up to 65.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (VariabiliComuni.Visio.orthographic && Camera.main.orthographicSize < 15)
            {
                Camera.main.orthographicSize += 1;
            }
            else if (Camera.main.fieldOfView < 65)
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView + 2;
            }

        }
        // Scrolling forward zooms in: orthographic size shrinks by 1 down to 1, otherwise field of
        // view shrinks by 2 down to 10.
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (VariabiliComuni.Visio.orthographic && Camera.main.orthographicSize >1)
            {
                Camera.main.orthographicSize -= 1;
            }
            else if (Camera.main.fieldOfView > 10)
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView - 2;
            }

        }

        // Holding the right button clears the selected unit and resets the unit labels to their
        // bare captions on every frame.
        if (Input.GetMouseButton(1))
        {
            VariabiliComuni.SelUnit = null;
            VariabiliComuni.MiaM.text = "Movimento: ";
            VariabiliComuni.MiaV.text = "Vita: ";
            VariabiliComuni.MiaN.text = "";

        }
    }
    public void ControllaFine()
    {
        for (int i = 0;i<VariabiliComuni.IGiocanti.Length;i++)
        {
            // A player with an empty unit list ends the match, and scene 2 is loaded as soon as
            // one is found.
            if(VariabiliComuni.IGiocanti[i].Unita.Count<1)
            {
                Application.LoadLevel(2);
            }
        }
    }
}
