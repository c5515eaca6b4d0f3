/*
 * Draws the edge and corner shading of one grid cell by switching separate sprite renderers on or
 * off. InitShadow reads this cell's Node flags and the shared grid from Generator. It clears every
 * piece and then turns on only the pieces whose side or corner faces the map border or a neighbor
 * that is not locked. A cell that is not both busy and locked shows no shading. Awake must cache
 * the Node before InitShadow runs.
 */
using UnityEngine;

public class ShadowNode : MonoBehaviour {

	// ИЗБРАННИКИ
	public SpriteRenderer bottom_center;
	public SpriteRenderer right_center;
	public SpriteRenderer left_center;
	public SpriteRenderer top_center;

	public SpriteRenderer bridge_top_right;
	public SpriteRenderer bridge_right_bottom;
	public SpriteRenderer bridge_left_bottom;
	public SpriteRenderer bridge_bottom_right;


	// УГЛЫ
	public SpriteRenderer in_top_right_angle;
	public SpriteRenderer in_top_left_angle;
	public SpriteRenderer in_bottom_left_angle;
	public SpriteRenderer in_bottom_right_angle;

	public SpriteRenderer top_left_angle;
	public SpriteRenderer top_right_angle;
	public SpriteRenderer bottom_left_angle;
	public SpriteRenderer bottom_right_angle;

	/// <summary>
	/// Node on the same GameObject, cached in Awake; InitShadow reads its busy and lock flags and
	/// its grid coordinates.
	/// </summary>
	private Node nodeEl;

	public System.Collections.Generic.List<Sprite> listVariantsCenterLight = new System.Collections.Generic.List<Sprite>();
	public System.Collections.Generic.List<Sprite> listVariantsCenterShadow = new System.Collections.Generic.List<Sprite>();

	private void Awake (){
		nodeEl = GetComponent<Node> ();
	}
	
	/// <summary>
	/// In the grid, y + 1 is treated as the top row, y - 1 as the bottom row and x + 1 as right.
	/// The result reflects neighbor state only at the time of the call, so it goes stale if a
	/// neighbor's lock flag changes later.
	/// </summary>
	public void InitShadow(){
		// This test is the same as "not busy or not locked". A busy, unlocked cell hides its
		// shading, and so does a cell that is not busy, whatever its lock flag; only busy plus
		// locked reaches the else branch.
		if ((nodeEl.isBusy == true && nodeEl.isLock == false) || (nodeEl.isBusy == false) ) {
			// ТЕНЬ отключена
			HideShadow ();
		} else {
			// Reset comes first because every check below only enables pieces; without it, pieces
			// lit by an earlier call would stay on.
			HideShadow ();
			// The grid is indexed [x, y]. Each condition tests bounds before it looks up a
			// neighbor, so short-circuiting keeps every index within 0..maxMapSize - 1.
			Node[,] map = Generator.GetInstance ().mapNodes;

			// ПРОВЕРКИ ДЛЯ ТЕНИ

			// Верхний центр
			if (nodeEl.map_pos_y == Generator.GetInstance ().maxMapSizeY - 1 || 
				(nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1) &&
				(map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false))) {
				// The top side is open when the cell is on the top row, which needs no lookup, or
				// when the cell above is unlocked. For example, with maxMapSizeY 8, y 7 qualifies
				// directly, while y 3 needs cell (x, 4) unlocked. Only isLock is tested, so a busy
				// but unlocked neighbor counts as open.
				top_center.enabled = true;
			}

			// Верхний правый угол
			if ((nodeEl.map_pos_y == (Generator.GetInstance ().maxMapSizeY - 1) && (nodeEl.map_pos_x == (Generator.GetInstance ().maxMapSizeX - 1))) ||
				((nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1)) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false) && (map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false)) ||
				((nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x == (Generator.GetInstance ().maxMapSizeX - 1)) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false)) ||
				(nodeEl.map_pos_y == (Generator.GetInstance ().maxMapSizeY - 1)) && nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1) &&
				     (map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false)) {
				// This inner corner is lit in four cases: the map's top-right cell; the cells
				// above and to the right both unlocked; the right column with the cell above
				// unlocked; or the top row with the cell to the right unlocked. Because && binds
				// tighter than ||, the last unparenthesized group still acts as one case.
				in_top_right_angle.enabled = true;
			}

			// Верхний левый угол
			if ((nodeEl.map_pos_y == (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x == 0) ||
				((nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x > 0) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false) && (map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false)) ||
				((nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x == 0) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false))) {
				// This corner is lit in three cases: the map's top-left cell; the cells above and
				// to the left both unlocked; or the left column with the cell above unlocked.
				in_top_left_angle.enabled = true;
			}

			// Верхний левый угол 2
			if ((nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x > 0) &&
				(map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false && 
					map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y + 1].isLock &&
					map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock )) { 
				// This outer corner is lit when the cell above is unlocked while the cell to the
				// left and the cell diagonally above-left are both locked. It needs x > 0 and a
				// row above, so cells in the left column or on the top row never get it.
				top_left_angle.enabled = true;
			}

			// Верхний правый угол 2
			if ((nodeEl.map_pos_y < (Generator.GetInstance ().maxMapSizeY - 1)) && (nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1)) &&
				(map [nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false && 
					map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y + 1].isLock &&
					map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock )) { 
				// Mirror of the previous check to the right: the cell above is unlocked, and the
				// cells to the right and above-right are locked. It never applies in the right
				// column or on the top row.
				top_right_angle.enabled = true;
			}

			// Правый центр
			if (nodeEl.map_pos_x == (Generator.GetInstance ().maxMapSizeX - 1) ||
				(nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1) &&
				(map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false))) {
				// The right side is open in the right column, or when cell (x + 1, y) is unlocked.
				right_center.enabled = true;
			}

			// Левый центр
			if (nodeEl.map_pos_x == 0 ||
				(nodeEl.map_pos_x > 0 &&
				(map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false))) {
				// The left side is open when x == 0, or when cell (x - 1, y) is unlocked.
				left_center.enabled = true;
			}

			// Нижний центр
			if (nodeEl.map_pos_y == 0 ||
				(nodeEl.map_pos_y > 0 &&
				(map [nodeEl.map_pos_x , nodeEl.map_pos_y - 1].isLock == false))) {
				// The bottom side is open when y == 0, or when cell (x, y - 1) is unlocked.
				bottom_center.enabled = true;
			}

			// Нижний левый угол
			if ((nodeEl.map_pos_y == 0) && (nodeEl.map_pos_x == 0) ||
				((nodeEl.map_pos_y > 0) && (nodeEl.map_pos_x > 0) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false) && (map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false)) ||
				((nodeEl.map_pos_y > 0) && (nodeEl.map_pos_x == 0) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false)) ||
				(nodeEl.map_pos_y == 0) && nodeEl.map_pos_x > 0 &&
				    (map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false)) {
				// Same four cases as the top-right inner corner, for bottom and left: cell (0, 0);
				// both neighbors unlocked; the left column with the cell below unlocked; or the
				// bottom row with the cell to the left unlocked.
				in_bottom_left_angle.enabled = true;
			}

			// Нижний правый угол
			if ((nodeEl.map_pos_y == 0) && (nodeEl.map_pos_x == (Generator.GetInstance ().maxMapSizeX - 1)) ||
				((nodeEl.map_pos_y > 0) && (nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1)) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false) && (map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false)) ||
				((nodeEl.map_pos_y > 0) && (nodeEl.map_pos_x == (Generator.GetInstance ().maxMapSizeX - 1)) &&
				     (map [nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false)) ||
				(nodeEl.map_pos_y == 0) && nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1) &&
				    (map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false)) {
				// Four cases for bottom and right, mirroring the bottom-left check with
				// maxMapSizeX - 1 as the right border.
				in_bottom_right_angle.enabled = true;
			}

			// Нижний правый угол 2
			if ((nodeEl.map_pos_y > 0) && (nodeEl.map_pos_x < (Generator.GetInstance ().maxMapSizeX - 1)) &&
				(map [nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false && 
					map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock &&
					map [nodeEl.map_pos_x + 1, nodeEl.map_pos_y - 1].isLock )) { 
				// Lit when the cell below is unlocked while the cells to the right and below-right
				// are locked. It never applies on the bottom row or in the right column.
				bottom_right_angle.enabled = true;
			}

			// Нижний левый угол 2
			if ((nodeEl.map_pos_y > 0) && (nodeEl.map_pos_x > 0) &&
				(map [nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false && 
					map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock &&
					map [nodeEl.map_pos_x - 1, nodeEl.map_pos_y - 1].isLock )) { 
				// Lit when the cell below is unlocked while the cells to the left and below-left
				// are locked. It never applies on the bottom row or in the left column.
				bottom_left_angle.enabled = true;
			}
		}

	}

	/// <summary>
	/// Disables all sixteen renderers. It serves as the reset inside InitShadow and as the full
	/// shadow-off state.
	/// </summary>
	public void HideShadow(){
		bottom_center.enabled          = false;
		right_center.enabled           = false;
		left_center.enabled            = false;
		top_center.enabled             = false;
		bridge_top_right.enabled       = false;
		bridge_right_bottom.enabled    = false;
		bridge_left_bottom.enabled     = false;
		bridge_bottom_right.enabled    = false;
		in_top_right_angle.enabled     = false;
		in_top_left_angle.enabled      = false;
		in_bottom_left_angle.enabled   = false;
		in_bottom_right_angle.enabled  = false;
		top_left_angle.enabled         = false;
		top_right_angle.enabled        = false;
		bottom_left_angle.enabled      = false;
		bottom_right_angle.enabled     = false;
	}
}
