using UnityEngine;

/// <summary>
/// One board cell or one tray element. rend draws the cell's own sprite; sp_fishka_fake is the
/// chip that fades in while a piece turns.
/// </summary>
public class Node : MonoBehaviour {

	public int map_pos_x;
	public int map_pos_y;
	public bool isBusy = false;             // клетка занята
	public bool isLock = false;             // камень
	public bool isLampBonus = false;        // бонус лампы
	public GameObject lampBonusObject;
	public Enums.ColorNode colorNode = Enums.ColorNode.NONE;
	public SpriteRenderer rend;
	public SpriteRenderer sp_fishka_fake;

	private ShadowNode shadowNode;

	private void Awake(){
		shadowNode = GetComponent<ShadowNode> ();
	}

	/// <summary>
	/// Redraws even when colorNode already holds the value, since RowOrLineComplete sets colorNode
	/// before the explosion calls this. NONE empties the cell.
	/// </summary>
	public void ChangeColor(Enums.ColorNode _colorNode){
		colorNode = _colorNode;
		rend.sprite = GraphicsResources.GetInstance ().GetSpriteByColor (_colorNode);
	}

	// маленький спрайт для заготовки
	public void ChangeColorSmall(Enums.ColorNode _colorNode){
		colorNode = _colorNode;
		rend.sprite = GraphicsResources.GetInstance ().GetSmallSpriteByColor (_colorNode);
		rend.color = Color.white;
	}

	public void InitShadow(){
		shadowNode.InitShadow ();
	}
}
