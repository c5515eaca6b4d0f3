using UnityEngine;

/// <summary>
/// The play screen. InitFigureLight dims each offered piece that fits nowhere on the board as it
/// stands.
/// </summary>
public class Play_Panel : MonoBehaviour {

	public void InitFigureLight(){
		LightFigure (Generator.GetInstance ().figure_group_left);
		LightFigure (Generator.GetInstance ().figure_group_bottom);
		LightFigure (Generator.GetInstance ().figure_group_right);
	}

	void LightFigure(FigureGroup _group){
		float alpha = 0.4f;     // фигура не помещается
		if (Generator.GetInstance ().IsVerifyFigure (_group.listPosFigureElements)) {
			alpha = 1f;
		}
		foreach (Transform el in _group.listInWorks) {
			el.GetComponent<Node> ().rend.color = new Color (1f, 1f, 1f, alpha);
		}
	}
}
