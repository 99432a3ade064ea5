using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Giocatore
{
    public int faz;//faz di appartenenza
    public List<UnitScript> Unita;//lista di unità di un giocatore
    public IntVector2 PosCelHQ;//posizione di una cella che ha nel bersaglio il prefab dell'hq
    public string nome;
}
