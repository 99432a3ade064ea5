using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct IntVector2
{
    public int x;
    public int z;

    public IntVector2(int x, int z)
    {
        this.x = x;
        this.z = z;
    }

    public static IntVector2 operator +(IntVector2 a, IntVector2 b)
    {
        a.x += b.x;
        a.z += b.z;
        return a;
    }
    public static bool operator !=(IntVector2 a, IntVector2 b)
    {
        if (a.x != b.x || a.z != b.z)
            return true;
        return false;
    }
    public static bool operator ==(IntVector2 a, IntVector2 b)
    {
        if (a.x == b.x && a.z == b.z)
            return true;
        return false;
    }
}
[System.Serializable]
public class UnitMaterial
{
    //0=faz1 visto 1=nonvisto 2=mouseover
    //3=faz2 visto 1=nonvisto 2=mouseover
    public Material[] MaterialVector;//dimensione è [nfaz*3]
    public string[] NomeFazioni;//dimensione nfazioni
}


[System.Serializable]
public class UnitType//prefab dell unità
{
    public string nome;
    public int PuntiMovMax;//move iniziali
    public GameObject prefab;
    public int VitaStart;//vita iniziale
    public Sprite img;//imagine della classe
    public int DannoMax;//danno max dell unità
    public int Visione;
    public int nEffettiviTot;

}

[System.Serializable]
public static class VariabiliComuni
{
    public static int nfaz;//n fazioni
    public static int nGiocanti;
    public static UnitMaterial UMat;
    public static GameObject Mappa;//suggerimento: usa le static :-D
    public static GameObject Cs;
    public static UnitType[] TipiUnita;//array con le unità presenti in prefab
    public static int[] NumUnita;//N Unita di per fazione

    public static HexScript CelSel;
    public static MapScript Map;
    public static Giocatore[] IGiocanti;
    public static GameManager GM;
    public static Camera Visio;

    public static float sizeHex;
    public static int turno;//faz di chi tocca la mappa
    public static GameObject PanImg; //x unit
    public static GameObject TankCard;//x hex
    public static UnitScript SelUnit;//x hex
    public static IntVector2 MapSize;
    public static int vincitore;

    public static GameObject mioPanel;
    public static GameObject suoPanel;

    public static Text MiaV;
    public static Text MiaN;
    public static Text MiaM;


    public static Text SuaV;
    public static Text SuaN;
    public static Text SuaM;


    public static float SensiCamera;

    public static void aggiusta()
    {
        Map = Mappa.GetComponent<MapScript>();
        Cs = new GameObject("Cs");
        CelSel = Cs.AddComponent<HexScript>();
        Object.Destroy(Cs);

        int i = 0;
        foreach (UnitType u in TipiUnita)
        {
            u.nEffettiviTot = NumUnita[i];
            i++;
        }
    }
}
