/*
 * Keeps a grid unit's position, movement points and health in step with the shared map and player
 * lists held in VariabiliComuni. Muovi spends the target cell's CostoMov to move the unit between
 * cells' UnitaSopra lists, or clears the selection when points fall short. Combattimento deals
 * damage scaled by the attacker's remaining health and the defender's cell DefLev, then lets a
 * surviving enemy strike back. Both end by refreshing the on-screen labels through Aggiorna, and
 * any death triggers ControllaVittoria.
 */
using UnityEngine;

public class UnitScript : MonoBehaviour {
	
	/// <summary>
	/// Index of the owning player in VariabiliComuni.IGiocanti, used to drop this unit from that
	/// player's list when an attacker destroys it.
	/// </summary>
	public int miogioc;
	public UnitType tipo;
	public IntVector2 PosCella;
	public int Vita;
	public int Mov;
	public DamageTextScript DMG;
	// Use this for initialization
	void Start () {
	}
	
	public void Muovi(IntVector2 adove){ //Muove l'unità nella cella target
		
		// Movement succeeds when the points on hand cover the target cell's cost: with Mov 3 and
		// CostoMov 3 the move goes ahead and leaves Mov at 0.
		if(Mov >= VariabiliComuni.Map.Celle[adove.x, adove.z].CostoMov){
			// The unit must leave the old cell's list before PosCella is overwritten, since
			// PosCella is the only record of that old cell.
			VariabiliComuni.Map.Celle[PosCella.x, PosCella.z].UnitaSopra.Remove(this);//Rimuove unità dalla vecchia Cell
			Mov -= VariabiliComuni.Map.Celle[adove.x, adove.z].CostoMov;
			PosCella=adove;
			VariabiliComuni.Map.Celle[adove.x, adove.z].UnitaSopra.Add(this); //Setta la Cell target
			transform.position=new Vector3(VariabiliComuni.Map.Celle[adove.x, adove.z].transform.position.x, 
			                               0.35f, 
			                               VariabiliComuni.Map.Celle[adove.x, adove.z].transform.position.z); //Cambia posizione dell'unità target
		}else{ //Annulla se la unità non ha movimento a sufficienza per effetturare lo spostamento
			Debug.Log(name + " : Punti mov insufficienti!!");
			VariabiliComuni.SelUnit=null;
			VariabiliComuni.MiaM.text="Movimento: ";
			VariabiliComuni.MiaV.text="Vita: ";
			VariabiliComuni.MiaN.text=string.Empty;
		}
		// Runs on both branches, so after a failed move it refills the Mia labels just cleared,
		// using this unit's values.
		Aggiorna (this, 0);
	}
	public void Combattimento(UnitScript Nemico){ //MIO ATTACCA é ATTACCATO
		Debug.Log ("Inizio combattimento : " + Nemico.name + " Vita attuale : " + Nemico.Vita + "   --   " + name + "Vita attuale : " + Vita);
		Debug.Log ("(" + tipo.DannoMax + "*(" + Vita + "/" + tipo.VitaStart + "))/" + VariabiliComuni.Map.Celle[Nemico.PosCella.x, Nemico.PosCella.z].DefLev);
		// Damage is the attacker's DannoMax times its health fraction, divided by the defender's
		// cell DefLev and truncated: 10 * (5/10) / 2 = 2.5, which becomes 2.
		int danno = (int)((tipo.DannoMax * ((double)Vita/tipo.VitaStart))/VariabiliComuni.Map.Celle[Nemico.PosCella.x, Nemico.PosCella.z].DefLev);
		Debug.Log ("Danno al nemico " + danno);
		Nemico.Vita -= danno ;
		GameObject DAMText = new GameObject();
		DAMText.AddComponent<DamageTextScript> ();
		MeshRenderer meshRenderer = DAMText.AddComponent<MeshRenderer>();
		TextMesh textMesh = DAMText.AddComponent<TextMesh>();
		meshRenderer.material.color = Color.blue;
		textMesh.text = danno.ToString();
		DAMText.transform.position = Nemico.transform.position;
		Destroy (DAMText, 1.5f);
		Debug.Log (Nemico.name + " Vita attuale : " + Nemico.Vita);
		// The enemy strikes back only if it survives the first blow.
		if (Nemico.Vita <= 0) {
			Debug.Log (Nemico.name + " distrutto");
			VariabiliComuni.Map.Celle[Nemico.PosCella.x,Nemico.PosCella.z].UnitaSopra.Remove(Nemico);
			VariabiliComuni.IGiocanti[Nemico.miogioc].Unita.Remove(Nemico);
			Destroy (Nemico.gameObject);
			ControllaVittoria();

		} else {
			Debug.Log ("(" +Nemico.tipo.DannoMax+ "*(" +Nemico.Vita+ "/" + Nemico.tipo.VitaStart + "))/" + VariabiliComuni.Map.Celle[PosCella.x, PosCella.z].DefLev);
			// The counterattack uses the enemy's already reduced Vita and the DefLev of this
			// unit's own cell, so a wounded enemy hits back weaker.
			danno=(int)((Nemico.tipo.DannoMax * ((double)Nemico.Vita/Nemico.tipo.VitaStart))/VariabiliComuni.Map.Celle[PosCella.x, PosCella.z].DefLev); //Danno del nemico a seguito della mia difesa
			Debug.Log ("Danno a me " + danno);
			Vita -= danno;
			Debug.Log (name + " Vita attuale : " + Vita);
			GameObject DAM2Text = new GameObject();
			DAM2Text.AddComponent<DamageTextScript> ();
			MeshRenderer meshRenderer2 = DAM2Text.AddComponent<MeshRenderer>();
			TextMesh textMesh2 = DAM2Text.AddComponent<TextMesh>();
			meshRenderer2.material.color = Color.yellow;
			textMesh2.text = danno.ToString();
			DAM2Text.transform.position = transform.position;
			Destroy (DAM2Text, 1.5f);

			if(Vita < 1){
				Debug.Log (name + " distrutto");
				VariabiliComuni.Map.Celle[PosCella.x,PosCella.z].UnitaSopra.Remove(this);
				// The attacker is removed from the list of the player whose turn it is, not from
				// the list at miogioc.
				VariabiliComuni.IGiocanti[VariabiliComuni.turno].Unita.Remove(this);
				VariabiliComuni.SelUnit=null;
				Destroy (gameObject);
				ControllaVittoria();
			}
		}
		// Unity defers Destroy until the end of the frame, so a unit destroyed above can still be
		// read here.
		Aggiorna (Nemico, 1);
		Aggiorna (this , 0);
		VariabiliComuni.CelSel = VariabiliComuni.Map.Celle[PosCella.x, PosCella.z];
	}
	/// <summary>
	/// When MS is 0 the Mia labels show the unit's object name; any other value fills the Sua
	/// labels with its type name.
	/// </summary>
	public void Aggiorna(UnitScript mostra, int MS){ //MS è per decidere se l'unità è selezionata o target
		if (MS == 0) {
						
				if (mostra != null) {
						VariabiliComuni.MiaN.text = string.Empty + mostra.name;
						VariabiliComuni.MiaV.text = "Vita: " + mostra.Vita + "/" + mostra.tipo.VitaStart;
						VariabiliComuni.MiaM.text ="Movimento: "+ mostra.Mov + "/" + mostra.tipo.PuntiMovMax;
				}
		}else{
			
				if (mostra != null) {
					VariabiliComuni.SuaN.text = string.Empty + mostra.tipo.nome;
					VariabiliComuni.SuaV.text = "Vita: " + mostra.Vita + "/" + mostra.tipo.VitaStart;
					VariabiliComuni.SuaM.text ="Movimento: "+ mostra.Mov + "/" + mostra.tipo.PuntiMovMax;
				}
		}
		
	}

	/// <summary>
	/// Player 0 is checked first, so if both lists were empty, player 1 would be recorded as the
	/// winner before level 2 loads.
	/// </summary>
	public void ControllaVittoria(){
		Debug.Log (VariabiliComuni.IGiocanti[0].Unita.Count + " - " + VariabiliComuni.IGiocanti[1].Unita.Count);
		if (VariabiliComuni.IGiocanti [0].Unita.Count == 0) {
			VariabiliComuni.vincitore = 1;
			Application.LoadLevel(2);
				} else if (VariabiliComuni.IGiocanti [1].Unita.Count == 0) {
					VariabiliComuni.vincitore = 0;
					Application.LoadLevel(2);
		}
	}

	}
