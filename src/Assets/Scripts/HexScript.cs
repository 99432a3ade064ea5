using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One hex cell of the map, where Pos.x is the column and Pos.z the row.
/// </summary>
public class HexScript : MonoBehaviour
{
    public int CodTerreno;//0 pianura, 1 colline, 2 foresta  :-D :-D
    public IntVector2 Pos;
    public int codFazione;
    public bool[] InVista;//in vista per l'i-esimo giocatore
    public int CostoMov;//costo di attraversare la cella x movimento
    public int DefLev;
    public List<UnitScript> UnitaSopra;
    

    void Awake()// Use this for initialization
    {
        // Any exception in this setup is caught and ignored, and the loop below runs on whatever
        // InVista then holds.
        try
        {
            this.transform.parent = VariabiliComuni.Mappa.transform;
            InVista = new bool[VariabiliComuni.IGiocanti.Length];
            // MaterialVector holds three materials per faction at codFazione*3 + k. The code uses
            // k=0 when the cell is in view, k=1 when it is not and k=2 when selected. For example,
            // faction 2 selected gives index 8.
            this.GetComponent<Renderer>().material = VariabiliComuni.UMat.MaterialVector[1 + codFazione * 3];
        }
        catch(System.Exception)
        {
        }
        for (int i=0;i<InVista.Length;i++)
        { InVista[i] = false; }
    }

    public void OnMouseDown()
    {
        print(name + " : <<Monello!>>" );
        // Clicks that land on UI elements are ignored.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (InVista[VariabiliComuni.turno])
            {
                this.GetComponent<Renderer>().material = VariabiliComuni.UMat.MaterialVector[2 + codFazione * 3];
            }
            // On a first click CelSel is this cell, so the restore step below runs on this cell
            // itself.
            bool primoClick = VariabiliComuni.CelSel == null;
            if (primoClick)
            { VariabiliComuni.CelSel = this; }
            if (primoClick || VariabiliComuni.CelSel.Pos != Pos )//se c'erano precedenti celle sel
            {
                {
                    // This restores the previously selected cell, with InVista indexed by the
                    // current player's faz minus 1.
                    VariabiliComuni.Map.Celle[VariabiliComuni.CelSel.Pos.x, VariabiliComuni.CelSel.Pos.z].GetComponent<Renderer>().material = VariabiliComuni.UMat.MaterialVector[VariabiliComuni.CelSel.codFazione * 3 + (VariabiliComuni.CelSel.InVista[VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz-1 ] ? 0: 1)];
                }//visione del mio faz
                 //le metto come le volevo avendo riclickato 
                VariabiliComuni.CelSel = this;
                // A unit is selected only on the current player's own cells, and the first unit on
                // the cell is taken.
                if (VariabiliComuni.SelUnit == null && codFazione == VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz)
                {

                     if (UnitaSopra.Count > 0)//non ci sono unità selezionate selezionata 
                {
                        //selezion della cella/unità???(ci sono unita sopra a )
                        VariabiliComuni.SelUnit = UnitaSopra[0];
                        VariabiliComuni.SelUnit.Aggiorna(VariabiliComuni.SelUnit,0);//aggiorno i testi della classe
                }
            }
                else if (VariabiliComuni.SelUnit != null)//unita selezionata
                {
                    //bisogna muovere
                    if (VariabiliComuni.SelUnit.PosCella == VicinoE()|| VariabiliComuni.SelUnit.PosCella == VicinoNE()|| VariabiliComuni.SelUnit.PosCella == VicinoSE() || VariabiliComuni.SelUnit.PosCella == VicinoO()|| VariabiliComuni.SelUnit.PosCella == VicinoNO()|| VariabiliComuni.SelUnit.PosCella == VicinoSO())
                    {//controllo se i miei vicini sono effettivamente vicini
                        // Reached only when the selected unit stands on a neighbouring cell.
                        // Off-map directions give (-1,-1), which matches no position.
                        if(UnitaSopra.Count==0)
                        {
                            if(codFazione!=VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz && UnitaSopra.Count==0)
                            {
                                VariabiliComuni.SelUnit.Muovi(Pos);

                                // The cell is claimed only if the unit's PosCella equals this cell
                                // after Muovi.
                                if(VariabiliComuni.SelUnit != null && VariabiliComuni.SelUnit.PosCella==Pos)
                                {
                                   codFazione =VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz;//faz di chi ha questa casella
                                }
                        }
                            else
                            {
                                VariabiliComuni.SelUnit.Muovi(Pos);
                            }
                        }
                        else if (UnitaSopra.Count>0 && codFazione!=VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz && VariabiliComuni.SelUnit.Mov>0)
                        {
                            // An attack costs one movement point and targets the first unit on the
                            // cell.
                            VariabiliComuni.SelUnit.Mov -=1;
                            VariabiliComuni.SelUnit.Combattimento(UnitaSopra[0]);
                        }
                    }
                }
            }
            else//riclick sulla stessa cella
            {
               // Clicking the same cell again drops the selection.
               VariabiliComuni.SelUnit = null;
                VariabiliComuni.MiaM.text = ("Movimento: ");
                VariabiliComuni.MiaV.text = ("Vita: ");
                VariabiliComuni.MiaN.text = "";
            }
           
        }VariabiliComuni.Map.UpdateNebbia();
    }

    /// <summary>
    /// In this offset layout, odd rows sit half a cell east. From (3,2) the NE neighbour is (3,3),
    /// and from (3,3) it is (4,4). Every direction returns (-1,-1) when it would leave the map.
    /// </summary>
    public IntVector2 VicinoNE()//NE
    {
        IntVector2 V;
        V.x = -1;
        V.z = -1;
        if (Pos.z != VariabiliComuni.MapSize.z - 1)//non è all' ultima riga(nord)
        {//controllo la z
            if (Pos.z % 2 == 0)//è pari
            { V.z = Pos.z + 1; V.x = Pos.x; }//bersaglio trovato :-D
            else//dispari
            {
                if (Pos.x != VariabiliComuni.MapSize.x - 1)//se non è all;'ultima colonna(est)
                { V.z = Pos.z + 1; V.x = Pos.x + 1; }//bersaglio trovato :-)
            }
        }
        return V;
    }
    public IntVector2 VicinoE()//E
    {
        IntVector2 V;
        if (Pos.x != VariabiliComuni.MapSize.x - 1)//n è all'ultima colonna(est)
        {
            V.z = Pos.z;
            V.x = Pos.x + 1;
        }
        else
        {
            V.z = -1;
            V.x = -1;
        }
        return V;
    }
    /// <summary>
    /// From an even row SE is (x, z-1), and from an odd row it is (x+1, z-1).
    /// </summary>
    public IntVector2 VicinoSE()//SE
    {
        IntVector2 V;
        V.z = -1;
        V.x = -1;
        if (Pos.z != 0)//non è in prima linea(sud)
        {//controllo la z
            if (Pos.z % 2 == 0)//è pari
            {
                V.z = Pos.z - 1;
                V.x = Pos.x;
            }//bersaglio trovato
            else//dispari
            {
                if (Pos.x != VariabiliComuni.MapSize.x - 1)//non è all ultima colonna (est)
                {
                    V.z = Pos.z - 1;
                    V.x = Pos.x + 1;
                }//bersaglio trovato
            }
        }
        return V;
    }
    /// <summary>
    /// From an odd row NO is (x, z+1), and from an even row it is (x-1, z+1).
    /// </summary>
    public IntVector2 VicinoNO()//NO
    {
        IntVector2 V;
        V.x = -1;
        V.z = -1;
        if (Pos.z != VariabiliComuni.MapSize.z - 1)//non è all' ultima riga(nord)
        {//controllo la z
            if (Pos.z % 2 != 0)//è dispari
            { V.z = Pos.z + 1; V.x = Pos.x; }//bersaglio trovato :-D
            else//pari
            {
                if (Pos.x != 0)//non sono in prima colonna(ovest)
                { V.z = Pos.z + 1; V.x = Pos.x - 1; }//bersaglio trovato :-)
            }
        }
        return V;
    }
    public IntVector2 VicinoO()//O
    {
        IntVector2 V;
        if (Pos.x != 0)//n è in prima colonna(ovest)
        {
            V.z = Pos.z;
            V.x = Pos.x - 1;
        }
        else
        {
            V.z = -1;
            V.x = -1;
        }
        return V;
    }
    /// <summary>
    /// From an odd row SO is (x, z-1), and from an even row it is (x-1, z-1).
    /// </summary>
    public IntVector2 VicinoSO()//SO
    {
        IntVector2 V;
        V.z = -1;
        V.x = -1;
        if (Pos.z != 0)//non è in prima linea(sud)
        {//controllo la z
            if (Pos.z % 2 != 0)//è dispari
            {
                V.z = Pos.z - 1;
                V.x = Pos.x;
            }//bersaglio trovato
            else//pari
            {
                if (Pos.x != 0)//non è in prima colonna (ovest)
                {
                    V.z = Pos.z - 1;
                    V.x = Pos.x - 1;
                }//bersaglio trovato
            }
        }
        return V;
    }




}
