/*
 * Scales the object along animCurvePutIn: StartPutInAnimation resets it to 0.7 and restarts the
 * clock, then Update drives x and y until lenghtAnim.
 */
using UnityEngine;

public class AnimationFigurePut : MonoBehaviour {

	public AnimationCurve animCurvePutIn;
	public float lenghtAnim;
	[HideInInspector]
	public float timeAtCurve;

	private Vector3 startLocalScale;


	private Transform tr;

	private void Awake()
	{
		tr = GetComponent<Transform> ();
		startLocalScale =new Vector3(0.7f, 0.7f, 0.7f);
		// Starting at the end leaves the animation idle until a start call.
		timeAtCurve = lenghtAnim;
	}


	// Update is called once per frame
	void Update () {

		if (timeAtCurve < lenghtAnim) {
			timeAtCurve += Time.deltaTime * 3f;
			tr.localScale = new  Vector3(animCurvePutIn.Evaluate (timeAtCurve),animCurvePutIn.Evaluate (timeAtCurve),tr.localScale.z);
		}
		
	}


	public void StartPutInAnimation()
	{
		timeAtCurve = 0f;
		tr.localScale = startLocalScale;
	}


}
