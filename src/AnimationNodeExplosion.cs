/*
 * Runs a node's explosion animation. StartExplosionAnimation restarts the clock from the scale
 * captured in Awake, and Update takes x and y from animCurvePutIn. When the clock reaches
 * lenghtAnim, the scale is restored and currentNode is set to NONE. If the node is a lamp bonus, a
 * lamp object and an effect are also spawned at its position, and the lamp is stored on the node.
 */
using UnityEngine;

public class AnimationNodeExplosion : MonoBehaviour {

	public AnimationCurve animCurvePutIn;
	public Node currentNode;
	public float lenghtAnim;
	[HideInInspector]
	public float timeAtCurve;

	private Vector3 startLocalScale;


	private Transform tr;

	private void Awake()
	{
		tr = GetComponent<Transform> ();
        startLocalScale = tr.localScale;
		timeAtCurve = lenghtAnim;
	}


	// Update is called once per frame
	void Update () {

		if (timeAtCurve < lenghtAnim) {
			timeAtCurve += Time.deltaTime * 3f;
			tr.localScale = new  Vector3(animCurvePutIn.Evaluate (timeAtCurve),animCurvePutIn.Evaluate (timeAtCurve),tr.localScale.z);
			// This block runs once, on the frame the clock crosses lenghtAnim, because the outer
			// check fails on every later frame.
			if (timeAtCurve >= lenghtAnim) {
				
				tr.localScale = startLocalScale;

				currentNode.ChangeColor (Enums.ColorNode.NONE);
				if (currentNode.isLampBonus == true) {
					GameObject l = Instantiate (Generator.GetInstance ().lampBonusObject, 
						               new Vector3 (currentNode.transform.position.x, currentNode.transform.position.y, 0), Quaternion.identity);
					GameObject lp = Instantiate (Generator.GetInstance ().effect_lampBonus_putin, 
						                     new Vector3 (currentNode.transform.position.x, currentNode.transform.position.y, 0), Quaternion.identity);  

					currentNode.lampBonusObject = l;
					SoundController.GetInstance ().PlaySingle (SoundController.SingleType.SHOW_LAMP);
				}
			}
		}

	}



	public void StartExplosionAnimation()
	{
		timeAtCurve = 0f;
		tr.localScale = startLocalScale;
	}


}
