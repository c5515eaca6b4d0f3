using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The main menu. Its buttons hide while the store is open over it.
/// </summary>
public class Menu_Panel : MonoBehaviour {

	public List<GameObject> listButtons = new List<GameObject>();

	public void PanelButtonHide(){
		foreach (GameObject but in listButtons) {
			but.SetActive (false);
		}
	}

	public void PanelButtonShow(){
		foreach (GameObject but in listButtons) {
			but.SetActive (true);
		}
	}
}
