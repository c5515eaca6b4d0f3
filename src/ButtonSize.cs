/*
 * Gives a UI element press feedback by shrinking its RectTransform to minSize on pointer down and
 * restoring normSize on pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class ButtonSize : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	RectTransform rTransform;
	Image imageButton;
	public float minSize = 0.9f;
	public float normSize = 1.0f;
    public bool PlaySound = true;
   

	void Awake()
	{
		rTransform = GetComponent<RectTransform> ();
		imageButton = GetComponent<Image>();
		// Replaces the inspector value with the starting x scale, so release restores that size
		// uniformly on all three axes.
		normSize = rTransform.localScale.x;
	}

	void Start () {
		
	}

	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData)
	{
		rTransform.localScale = new Vector3 (normSize, normSize, normSize);
	}
	#endregion
		
	#region IPointerDownHandler implementation
	public void OnPointerDown (PointerEventData eventData)
	{
		rTransform.localScale = new Vector3 (minSize, minSize, minSize);
	}
	#endregion


}
