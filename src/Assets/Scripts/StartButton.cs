/*
 * Sets default game settings in VariabiliComuni on start (three of each of three unit categories,
 * a 20×20 map, players P1 and P2 with faction codes 1 and 2) and shows them in the labels. Slider
 * and name callbacks then overwrite those values before CambiaScena loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartButton : MonoBehaviour {

	public InputField America, Russia;
	public Slider DimX, DimZ, QntRIC, QntLEG, QntMBT;
	public Text TextX, TextZ, TextR, TextL, TextM; 

	// Use this for initialization
	void Start () {
		// Both arrays are allocated here, so the callbacks below fail if they fire before Start.
		VariabiliComuni.NumUnita=new int [3];
		VariabiliComuni.IGiocanti = new Giocatore[2];
		VariabiliComuni.NumUnita[0]=3;
		TextR.text = "Ricognitore : 3";
		VariabiliComuni.NumUnita[1]=3;
		TextL.text = "Carro Legg. : 3";
		VariabiliComuni.NumUnita[2]=3;
		TextM.text = "MBT : 3";
		VariabiliComuni.MapSize.x = 20;
		TextX.text = "X : 20";
		VariabiliComuni.MapSize.z = 20;
		TextZ.text = "Z : 20";
		VariabiliComuni.IGiocanti [0] = new Giocatore();
		// Faction codes start at 1 because cell faction 0 means unowned in MapScript.
		VariabiliComuni.IGiocanti [0].faz = 1;
		VariabiliComuni.IGiocanti [0].nome = "P1";
		VariabiliComuni.IGiocanti [1] = new Giocatore();
		VariabiliComuni.IGiocanti [1].faz = 2;
		VariabiliComuni.IGiocanti [1].nome = "P2";
	}
	public void ModificaRIC(){
		// The cast truncates the slider value, while the label prints it as given.
		VariabiliComuni.NumUnita [0] = (int)QntRIC.value;
		TextR.text = "Ricognitore : " + QntRIC.value;
	}
	public void ModificaLEG(){
		VariabiliComuni.NumUnita [1] = (int)QntLEG.value;
		TextL.text = "Carro Legg. : " + QntLEG.value;
	}
	public void ModificaMBT(){
		VariabiliComuni.NumUnita [2] = (int)QntMBT.value;
		TextM.text = "MBT : " + QntMBT.value;
	}
	public void ModificaDimX(){
		VariabiliComuni.MapSize.x = (int)DimX.value;
		TextX.text = "X : " + DimX.value;
	}
	public void ModificaDimZ(){
		VariabiliComuni.MapSize.z = (int)DimZ.value;
		TextZ.text = "Z : " + DimZ.value;
	}

	public void ModificaNomeAmericani(Text America){
		VariabiliComuni.IGiocanti [0].nome = America.text;
		Debug.Log (America.text);
	}

	public void ModificaNomeRussi(Text Russia){
		VariabiliComuni.IGiocanti [1].nome = Russia.text;
		Debug.Log (Russia.text);
	}

	public void CambiaScena(){
		Application.LoadLevel(1);
	}

	public void Exit(){
		Application.Quit();
	}
}
