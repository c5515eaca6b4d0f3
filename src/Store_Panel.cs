using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The store. Ghost elements are shown only when the store opens from the menu.
/// </summary>
public class Store_Panel : MonoBehaviour {

	public List<GameObject> listGhostElements = new List<GameObject>();

	public void GhostElementShow(){
		foreach (GameObject el in listGhostElements) {
			el.SetActive (true);
		}
	}

	public void GhostElementHide(){
		foreach (GameObject el in listGhostElements) {
			el.SetActive (false);
		}
	}
}
