/*
 * Applies the configured sorting order and layer name to this object's Renderer once, in Awake.
 */
using UnityEngine;

public class SortLayerText : MonoBehaviour {
	public int sortingOrder;
	public string sortingLayerName = string.Empty;

	private void Awake(){
		GetComponent<Renderer> ().sortingOrder = sortingOrder;
		GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
	}
}
