/*
 * Fades a sprite, UI image or text mesh by taking its alpha from moveCurveA. The clock runs at
 * three times frame time in each Update and restarts on enable. Reset and ResetToAlpha0 restart
 * the clock and force alpha to 1 or 0 on sprites and images, but the next Update sets alpha from
 * the curve again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowAlphaEffect : MonoBehaviour {

	[Header("Альфа")]
	public AnimationCurve moveCurveA;

	public float timeAtCurve;

	private Color startLocalColor;
	SpriteRenderer spr;
	Image img;
	TextMesh txt_mesh;

	private void Awake()
	{
		spr = GetComponent<SpriteRenderer> ();
		img = GetComponent<Image> ();
		txt_mesh = GetComponent<TextMesh> ();
		// If several of these components are present, the last one checked supplies the starting
		// color.
		if (spr != null) {
			startLocalColor = spr.color;
		}
		if (img != null) {
			startLocalColor = img.color;
		}
		if (txt_mesh != null) {
			startLocalColor = txt_mesh.color; 
		}
	}


	public void 	Reset(){
		timeAtCurve = 0;
		if (spr != null) {

			spr.color = new Color (startLocalColor.r, startLocalColor.g, startLocalColor.b, 1f);
		}
		if (img != null) {
			img.color = new Color (img.color.r, img.color.g, img.color.b, 1f);
		}
	}

	public void 	ResetToAlpha0(){
		timeAtCurve = 0;
		if (spr != null) {
			
			spr.color = new Color (startLocalColor.r, startLocalColor.g, startLocalColor.b, 0);
		}
		if (img != null) {
			img.color = new Color (img.color.r, img.color.g, img.color.b, 0);
		}
	}

	void OnEnable () {
		timeAtCurve = 0;
	}

	void Update(){
		timeAtCurve += Time.deltaTime*3f ;


		if (spr != null) {
			
			// Sprites keep the RGB captured in Awake, while images and text reuse their current
			// RGB.
			spr.color = new Color (startLocalColor.r, startLocalColor.g, startLocalColor.b, moveCurveA.Evaluate (timeAtCurve));
		}
		if (img != null) {
			img.color = new Color (img.color.r, img.color.g, img.color.b, moveCurveA.Evaluate (timeAtCurve));
		} 
		if (txt_mesh != null) {
			txt_mesh.color = new Color (txt_mesh.color.r, txt_mesh.color.g, txt_mesh.color.b, moveCurveA.Evaluate (timeAtCurve));
		}
	}
}
