/*
 * Holds the gameplay sprites and colors for each node color and maps an Enums.ColorNode value to
 * them. The last instance to run Awake is stored statically, and other code reaches the assets
 * through GetInstance, which returns null until some Awake has run. Each lookup is a chain of
 * equality checks, and each has its own fallback for colors it doesn't list.
 */
using UnityEngine;

public class GraphicsResources : MonoBehaviour {


	[Header("GAMEPLAY")]
	public Sprite color_sprite_grey;
	public Sprite color_sprite_green;
	public Sprite color_sprite_purple;
	public Sprite color_sprite_yellow;
	public Sprite color_sprite_pink;
	public Sprite color_sprite_red;
	public Sprite color_sprite_blue;
	public Sprite color_sprite_cayan;

	/// <summary>
	/// Tint colors matching the sprites above; there is no grey entry.
	/// </summary>
	[Space]
	public Color color_green;
	public Color color_purple;
	public Color color_yellow;
	public Color color_pink;
	public Color color_red;
	public Color color_blue;
	public Color color_cayan;

	/// <summary>
	/// Smaller variants of the node sprites, returned by GetSmallSpriteByColor.
	/// </summary>
	public Sprite color_small_sprite_grey;
	public Sprite color_small_sprite_green;
	public Sprite color_small_sprite_purple;
	public Sprite color_small_sprite_yellow;
	public Sprite color_small_sprite_pink;
	public Sprite color_small_sprite_red;
	public Sprite color_small_sprite_blue;
	public Sprite color_small_sprite_cayan;

	

	/// <summary>
	/// Lamp sprite; none of the lookups here use it.
	/// </summary>
	public Sprite lamp;




	//-----------------------------
	// CONSTRUCT PRIVATE MEMBERS
	//-----------------------------
	static GraphicsResources instance;

	//-----------------------------
	// INSTANCE
	//-----------------------------
	public static GraphicsResources GetInstance(){

		return instance;
	}

	 void Awake(){

		// A later instance replaces an earlier one; nothing here prevents or destroys duplicates.
		instance = this;
		 
	}

   


	//-----------------------------
	// PUBLIC METHODS
	//-----------------------------



	public Sprite GetSpriteByColor(Enums.ColorNode _colorNode){

		if (_colorNode == Enums.ColorNode.GREEN) {
			return color_sprite_green;
		} 
		if (_colorNode == Enums.ColorNode.PURPLE) {
			return color_sprite_purple;
		} 
		if (_colorNode == Enums.ColorNode.YELLOW) {
			return color_sprite_yellow;
		} 
		if (_colorNode == Enums.ColorNode.PINK) {
			return color_sprite_pink;
		}
		if (_colorNode == Enums.ColorNode.CAYAN) {
			return color_sprite_cayan;
		} 
		if (_colorNode == Enums.ColorNode.RED) {
			return color_sprite_red;
		} 
		if (_colorNode == Enums.ColorNode.BLUE) {
            return color_sprite_blue;
		} 
		if (_colorNode == Enums.ColorNode.GREY) {
			return color_sprite_grey; 
		} 
		// Any color without a sprite here, such as NONE, yields null.
		return null;
	}


	public Sprite GetSmallSpriteByColor(Enums.ColorNode _colorNode){

		if (_colorNode == Enums.ColorNode.GREEN) {
			return color_small_sprite_green;
		} 
		if (_colorNode == Enums.ColorNode.PURPLE) {
			return color_small_sprite_purple;
		} 
		if (_colorNode == Enums.ColorNode.YELLOW) {
			return color_small_sprite_yellow;
		} 
		if (_colorNode == Enums.ColorNode.PINK) {
			return color_small_sprite_pink;
		} 
		if (_colorNode == Enums.ColorNode.CAYAN) {
			return color_small_sprite_cayan;
		} 
		if (_colorNode == Enums.ColorNode.RED) {
			return color_small_sprite_red;
		} 
		if (_colorNode == Enums.ColorNode.BLUE) {
			return color_small_sprite_blue;
		} 

		// Unlisted colors, including GREY and NONE, fall back to the green small sprite.
		return color_small_sprite_green;
	}


	public Color GetColorByType(Enums.ColorNode _colorNode){


		if (_colorNode == Enums.ColorNode.GREEN) {
			return color_green;
		} 
		if (_colorNode == Enums.ColorNode.PURPLE) {
			return color_purple;
		} 
		if (_colorNode == Enums.ColorNode.YELLOW) {
			return color_yellow;
		} 
		if (_colorNode == Enums.ColorNode.PINK) {
			return color_pink;
		} 
		if (_colorNode == Enums.ColorNode.CAYAN) {
			return color_cayan;
		} 
		if (_colorNode == Enums.ColorNode.RED) {
			return color_red;
		} 
		if (_colorNode == Enums.ColorNode.BLUE) {
			return color_blue;
		} 

		// Unlisted colors, including GREY and NONE, fall back to yellow, since there is no grey
		// Color field.
		return color_yellow;
	}

}
