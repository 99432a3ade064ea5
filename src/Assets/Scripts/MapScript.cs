/*
 * Builds a random hex map, places each player's headquarters area and starting units on it, and
 * handles turn changes and fog of war. Start sizes the tiles from the first terrain prefab, fills
 * Celle with CreaMappa, then CreaEserciti, which first claims a faction area around each
 * headquarters with setFazione and then drops units inside that area. Setup stops early if
 * setFazione finds two factions overlapping and asks for a restart through riavvio. UpdateNebbia
 * recomputes visibility from every unit's sight radius and repaints cells and units for the player
 * whose turn it is; CambiaTurno calls it after each turn change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Parallel arrays indexed by terrain code (0, 1 or 2, as chosen in CreaCella): prefab, name,
/// movement cost and defence level for that terrain.
/// </summary>
[Serializable]
public struct TerrainHex{
	public GameObject[] HexGO;
	public string[] TerStr;
	public float sizeX;
	public float sizeZ;
	public int[] costoMov;
	public int[] DefLev;
}

public class MapScript : MonoBehaviour {
	public TerrainHex TerrX;
	public int a;


	/// <summary>
	/// Grid indexed [x, z], sized from VariabiliComuni.MapSize.
	/// </summary>
	public HexScript[,] Celle;
	bool riavvio;//chiesto un nuovo tabellone: la preparazione si ferma
	
	/// <summary>
	/// Order matters: tile sizes must be set before CreaMappa positions cells, and Celle must exist
	/// before CreaEserciti reads it.
	/// </summary>
	void Start () {
		TerrX.sizeX = TerrX.HexGO [0].GetComponent<Renderer>().bounds.size.x; //Setta grandezza di ogni tile equale per tutti
		TerrX.sizeZ = TerrX.HexGO [0].GetComponent<Renderer>().bounds.size.z;
		CreaMappa ();
		CreaEserciti ();
		if (riavvio) return;
		// Units were created with full Mov, but this refills the moves of the player who starts,
		// as CambiaTurno does on each later turn.
		for(int i=0; i<VariabiliComuni.IGiocanti[VariabiliComuni.turno].Unita.Count; i++){
			VariabiliComuni.IGiocanti[VariabiliComuni.turno].Unita[i].Mov=VariabiliComuni.IGiocanti[VariabiliComuni.turno].Unita[i].tipo.PuntiMovMax;
		}
		UpdateNebbia ();
	}



	/// <summary>
	/// Columns and rows are both spaced by sizeZ; odd rows shift half a tile along x to interlock.
	/// With sizeZ = 1, cell (2,3) sits at (2.5, 0, 3).
	/// </summary>
	void CreaMappa() {
		VariabiliComuni.sizeHex = TerrX.sizeZ;
			Celle = new HexScript[VariabiliComuni.MapSize.x, VariabiliComuni.MapSize.z];
			for(int x=0; x < VariabiliComuni.MapSize.x; x++){
				for(int z=0; z < VariabiliComuni.MapSize.z; z++) {
					Celle[x, z] = CreaCella(x, z);
					Celle[x, z].Pos= new IntVector2 (x,z);
					if(z % 2==0){
						Celle[x, z].transform.position=new Vector3(x*TerrX.sizeZ, 0, z*TerrX.sizeZ);
					}else{
						Celle[x, z].transform.position=new Vector3(x*TerrX.sizeZ + TerrX.sizeZ/2f, 
					                                      			0, 
					                                      			z*TerrX.sizeZ); 
					}
				}
				
			}
	}

	HexScript CreaCella(int x, int z){	
		// Random.Range(0,10) gives 0..9: values 0-6 pick plains (7 in 10), 7-8 hills (2 in 10), 9
		// forest (1 in 10). The code then indexes every TerrainHex array.
		int a= Random.Range(0,10);
		if(a<7){ //pianura
			a=0;
		}else{
			if(a<9) { //colline
				a=1;
			}else{//foresta
				a=2;
			}
		}
		
			
		GameObject hexgo = Instantiate(TerrX.HexGO[a]);
		hexgo.name="Hex(" + x + "," + z + ")";
		HexScript hex= hexgo.GetComponent<HexScript>();
		hex.CostoMov=TerrX.costoMov [a];
		hex.DefLev= TerrX.DefLev [a];
		hex.CodTerreno = a;
		return hex;
	}

	void CreaEserciti(){
		InizializzaAree ();
		if (riavvio) return;
		int areaDaOccupare=0;
		int g;
		for (g=0; g < VariabiliComuni.NumUnita.Length; g++) { //Conta il numero totale delle unità di tutte le categorie
			areaDaOccupare += VariabiliComuni.NumUnita[g];
		} 
		// Units per player come from uT.nEffettiviTot, while the radius comes from the NumUnita
		// total.
		int raggio= RaggioArea(areaDaOccupare); //Raggio delle aree da occupare
		for (int cicGioc=0; cicGioc < VariabiliComuni.nGiocanti; cicGioc++){
			IntVector2 pos;
			List<UnitScript> tmp= new List<UnitScript>();
			foreach(UnitType uT in VariabiliComuni.TipiUnita){
				for(int j=0; j<uT.nEffettiviTot; j++){
					// Draws cells in the square around the headquarters until one is empty and
					// owned by this player's faction; the headquarters centre keeps raggio cells
					// from the edge, so the square stays on the grid.
					do{
						pos.x= Random.Range(VariabiliComuni.IGiocanti[cicGioc].PosCelHQ.x-raggio,VariabiliComuni.IGiocanti[cicGioc].PosCelHQ.x+raggio+1);
						pos.z= Random.Range(VariabiliComuni.IGiocanti[cicGioc].PosCelHQ.z-raggio,VariabiliComuni.IGiocanti[cicGioc].PosCelHQ.z+raggio+1);
					}while(Celle[pos.x,pos.z].UnitaSopra.Count!=0 || Celle[pos.x,pos.z].codFazione != VariabiliComuni.IGiocanti[cicGioc].faz);

					GameObject tmpUnit = Instantiate(uT.prefab);
					UnitScript UTS= tmpUnit.AddComponent<UnitScript>();
					UTS.tipo=uT;
					UTS.miogioc=cicGioc;
					UTS.name=UTS.tipo.nome+" "+VariabiliComuni.UMat.NomeFazioni[cicGioc+1]+" n°"+j; 
					tmp.Add(UTS);
					UTS.Mov = UTS.tipo.PuntiMovMax;
					UTS.Vita = UTS.tipo.VitaStart;
					// Materials are grouped three per faction code (normal, fogged, selected); 3 +
					// 3*cicGioc is the normal material of faction cicGioc+1.
					UTS.GetComponent<Renderer> ().material = VariabiliComuni.UMat.MaterialVector [3 + 3 * cicGioc]; //imposta il matter come rosso o blu a seconda della fazione
					UTS.Muovi (pos); //Posiziona nell'HexScript target
				}
			}
			VariabiliComuni.IGiocanti [cicGioc].Unita = tmp;
		}
	}

	/// <summary>
	/// Advances the turn with wrap-around, refills the new player's moves and heals units standing
	/// on forest by a quarter of VitaStart with integer division, capped at VitaStart: with
	/// VitaStart 10 and Vita 9, Vita becomes 11, then 10.
	/// </summary>
	public void CambiaTurno(){
		VariabiliComuni.turno += 1;
		if(VariabiliComuni.turno >= VariabiliComuni.nGiocanti){
			VariabiliComuni.turno=0;
		}
		foreach(UnitScript unit in VariabiliComuni.IGiocanti[VariabiliComuni.turno].Unita){
			unit.Mov=unit.tipo.PuntiMovMax;
			if(VariabiliComuni.Map.Celle[unit.PosCella.x, unit.PosCella.z].CodTerreno == 2){ //codice terreno foresta
				unit.Vita+= unit.tipo.VitaStart/4;
				if(unit.Vita > unit.tipo.VitaStart) unit.Vita=unit.tipo.VitaStart;
				Debug.Log("Ristorata unita : " + unit.name + " Vita attuale : " + unit.Vita);
			}
		}
		// Selection is cleared before UpdateNebbia so no old selection is repainted for the new
		// player.
		VariabiliComuni.SelUnit = null;
		VariabiliComuni.CelSel = null;
		UpdateNebbia ();
	}
	void InizializzaAree (){ //Setta le aree per la posizione delle HQ
		int areadaOccpare=0;
		for	(int k=0; k< VariabiliComuni.NumUnita.Length; k++){ //Conta il numero totale delle unità di tutte le categorie
			areadaOccpare += VariabiliComuni.NumUnita[k];
		} 
		for (int cicGioc=0; cicGioc< VariabiliComuni.nGiocanti; cicGioc++){
			bool incorso;
			IntVector2 pos= new IntVector2(0,0);
			int areadaOccpareTMP = 0;
			for	(int k=0; k< VariabiliComuni.NumUnita.Length; k++){ 
				areadaOccpareTMP += VariabiliComuni.NumUnita[k];   
			} 
			int raggio= RaggioArea(areadaOccpareTMP);
			do{
					incorso=false;
					try{
						// The upper bound of Random.Range is exclusive: with MapSize.x 20 and
						// raggio 2, x falls in 2..17.
						pos.x = Random.Range(raggio, VariabiliComuni.MapSize.x-raggio-1);
						pos.z = Random.Range(raggio, VariabiliComuni.MapSize.z-raggio-1);
						setFazione(pos, raggio, VariabiliComuni.IGiocanti[cicGioc].faz);
						VariabiliComuni.IGiocanti[cicGioc].PosCelHQ = pos;
					}catch(IndexOutOfRangeException){ //Eccezione fuori dai limiti dell'array
						incorso = true;
					}
			}while(incorso); 
			VariabiliComuni.IGiocanti[cicGioc].PosCelHQ = pos;
		}
	}

	/// <summary>
	/// Each ring is counted as 6 more cells: area 0..6 gives 1, area 9 gives 2 (9 &gt; 6, then 9
	/// &lt;= 12), area 13 gives 3.
	/// </summary>
	public int RaggioArea(int area){
		int r= 1;
		int cont=6; //Il primo giro occuperà quante celle? Il primo raggio occupa 6 celle e così via. Fino a quando
		while(area > cont){			//non si esce da questo ciclo si dovrà incrementare il raggio
			r+=1;
			cont+= 6; 
		}
		return r;
	}
	/// <summary>
	/// First pass, per player j: clears InVista[j], hides the first unit on every occupied cell and
	/// marks what each of j's units sees. The second pass reads InVista[faz-1] for the current
	/// player; with faz set to player index + 1, both index the same entry.
	/// </summary>
	public void UpdateNebbia(){
		for(int j=0; j<VariabiliComuni.nGiocanti; j++){
			for(int i=0; i<VariabiliComuni.MapSize.x; i++){ //Non in visione
				for(int k=0; k<VariabiliComuni.MapSize.z; k++){
					Celle[i,k].InVista[j]= false;
					if(Celle[i,k].UnitaSopra.Count > 0){ //Se la fazione non ha in visione non setta attivo (ergo invisibile) l'unita, gli edifici sì.
						Celle[i,k].UnitaSopra[0].gameObject.SetActive(false);
					}
				}
			}
			for(int l=0; l< VariabiliComuni.IGiocanti[j].Unita.Count; l++){ //Per ogni fazione controlla le varie unita
				UnitScript unit = VariabiliComuni.IGiocanti[j].Unita[l]; 
				// Units take the normal material of the faction owning their cell, not their own.
				unit.GetComponent<Renderer>().material=VariabiliComuni.UMat.MaterialVector[Celle[unit.PosCella.x, unit.PosCella.z].codFazione*3]; //imposta il matter come rosso o blu a seconda della fazione
				setInVista(unit.PosCella, unit.tipo.Visione, j);
			}
		}
		for(int i=0; i<VariabiliComuni.MapSize.x; i++){ //Aggiorna le visioni di tutti sl mondo
			for(int k=0; k<VariabiliComuni.MapSize.z; k++){
				if(Celle[i,k].InVista[VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz-1]){ 
					Celle[i,k].GetComponent<Renderer>().material=VariabiliComuni.UMat.MaterialVector[Celle[i,k].codFazione*3];
				}else{ //Nella nebbia di guerra
					Celle[i,k].GetComponent<Renderer>().material=VariabiliComuni.UMat.MaterialVector[Celle[i,k].codFazione*3+1];
				}
				if(Celle[i,k].InVista[VariabiliComuni.IGiocanti[VariabiliComuni.turno].faz-1] && Celle[i,k].UnitaSopra.Count > 0){
					Celle[i,k].UnitaSopra[0].gameObject.SetActive(true);
				}
			}
		}
		// Selected cell, and its unit if a unit is selected, get the third material of the cell's
		// faction.
		if(VariabiliComuni.CelSel != null){
			VariabiliComuni.CelSel.GetComponent<Renderer> ().material = VariabiliComuni.UMat.MaterialVector [Celle[VariabiliComuni.CelSel.Pos.x, VariabiliComuni.CelSel.Pos.z].codFazione*3+2];
			if(VariabiliComuni.SelUnit != null && VariabiliComuni.CelSel.UnitaSopra.Count > 0){
				VariabiliComuni.CelSel.UnitaSopra[0].GetComponent<Renderer> ().material = VariabiliComuni.UMat.MaterialVector [Celle[VariabiliComuni.CelSel.Pos.x, VariabiliComuni.CelSel.Pos.z].codFazione*3+2];
			}
		}
	}
	/// <summary>
	/// Recursive fill over every path of up to vis hex steps, so with vis 2 there are up to 1 + 6 +
	/// 36 calls. Meeting a cell held by another faction (non-zero, different) triggers GM.Restart
	/// and sets riavvio; the cell is still overwritten.
	/// </summary>
	public void setFazione(IntVector2 pos, int vis, int faz){
		if(Celle[pos.x, pos.z].codFazione!=0 && Celle[pos.x, pos.z].codFazione!=faz){
			VariabiliComuni.GM.Restart ();
			riavvio = true;
		}
		Celle[pos.x, pos.z].codFazione=faz;
		if(vis>0){
			IntVector2[] v= {Celle[pos.x, pos.z].VicinoNE(),Celle[pos.x, pos.z].VicinoE(),Celle[pos.x, pos.z].VicinoSE(),Celle[pos.x, pos.z].VicinoSO(),Celle[pos.x, pos.z].VicinoO(),Celle[pos.x, pos.z].VicinoNO()};
			v[0]=Celle[pos.x, pos.z].VicinoNE();
			v[1]=Celle[pos.x, pos.z].VicinoE();
			v[2]=Celle[pos.x, pos.z].VicinoSE();
			v[3]=Celle[pos.x, pos.z].VicinoSO();
			v[4]=Celle[pos.x, pos.z].VicinoO();
			v[5]=Celle[pos.x, pos.z].VicinoNO();
			// A neighbour with -1 in either coordinate is treated as off the map and skipped.
			if(v[0].x != -1 && v[0].z != -1){
				setFazione(Celle[pos.x, pos.z].VicinoNE(), vis-1, faz);
			}
			if(v[1].x != -1 && v[1].z != -1){
				setFazione(Celle[pos.x, pos.z].VicinoE(), vis-1, faz);
			}
			if(v[2].x != -1 && v[2].z != -1){
				setFazione(Celle[pos.x, pos.z].VicinoSE(), vis-1, faz);
			}
			if(v[3].x != -1 && v[3].z != -1){
				setFazione(Celle[pos.x, pos.z].VicinoSO(), vis-1, faz);
			}
			if(v[4].x != -1 && v[4].z != -1){
				setFazione(Celle[pos.x, pos.z].VicinoO(), vis-1, faz);
			}
			if(v[5].x != -1 && v[5].z != -1){
				setFazione(Celle[pos.x, pos.z].VicinoNO(), vis-1, faz);
			}
		}
	}
	/// <summary>
	/// Same six-way recursion as setFazione, marking cells within vis steps as seen by player index
	/// faz.
	/// </summary>
	public void setInVista(IntVector2 pos, int vis, int faz){
		Celle[pos.x, pos.z].InVista[faz]=true;
		if(vis>0){
			IntVector2[] v= {Celle[pos.x, pos.z].VicinoNE(),Celle[pos.x, pos.z].VicinoE(),Celle[pos.x, pos.z].VicinoSE(),Celle[pos.x, pos.z].VicinoSO(),Celle[pos.x, pos.z].VicinoO(),Celle[pos.x, pos.z].VicinoNO()};
			v[0]=Celle[pos.x, pos.z].VicinoNE();
			v[1]=Celle[pos.x, pos.z].VicinoE();
			v[2]=Celle[pos.x, pos.z].VicinoSE();
			v[3]=Celle[pos.x, pos.z].VicinoSO();
			v[4]=Celle[pos.x, pos.z].VicinoO();
			v[5]=Celle[pos.x, pos.z].VicinoNO();
			if(v[0].x != -1 && v[0].z != -1){
				setInVista(v[0], vis-1, faz);
			}
			if(v[1].x != -1 && v[1].z != -1){
				setInVista(v[1], vis-1, faz);
			}
			if(v[2].x != -1 && v[2].z != -1){
				setInVista(v[2], vis-1, faz);
			}
			if(v[3].x != -1 && v[3].z != -1){
				setInVista(v[3], vis-1, faz);
			}
			if(v[4].x != -1 && v[4].z != -1){
				setInVista(v[4], vis-1, faz);
			}
			if(v[5].x != -1 && v[5].z != -1){
				setInVista(v[5], vis-1, faz);
			}
		}
	}
	

}
