using UnityEngine;
using Enums;

/// <summary>
/// Keeps best scores, rotations, the lamp bonus flag and, per mode, the saved board, pieces and
/// score in PlayerPrefs. A true _save also writes PlayerPrefs to storage.
/// </summary>
public class SaveManager : MonoBehaviour {

	static SaveManager instance;

	public static SaveManager GetInstance(){
		return instance;
	}

	private void Awake(){
		instance = this;
	}

	public int SM_getBestScore(ModeGame _mode){
		return PlayerPrefs.GetInt ("BestScore_" + (int)_mode, 0);
	}

	public void SM_setBestScore(ModeGame _mode, int _score){
		PlayerPrefs.SetInt ("BestScore_" + (int)_mode, _score);
	}

	public int SM_getRotations(){
		return PlayerPrefs.GetInt ("Rotations", 0);
	}

	public void SM_setRotations(int _rotations){
		PlayerPrefs.SetInt ("Rotations", _rotations);
	}

	// 0, пока первый камень не оставил лампу
	public int SM_getBonus(){
		return PlayerPrefs.GetInt ("LampBonus", 0);
	}

	public void SM_setBonus(){
		PlayerPrefs.SetInt ("LampBonus", 1);
	}

	// очки на момент сохранения карты
	public int SM_getReservScore(ModeGame _mode){
		return PlayerPrefs.GetInt ("ReservScore_" + (int)_mode, 0);
	}

	public string SM_getMapReserv(ModeGame _mode){
		return PlayerPrefs.GetString ("MapReserv_" + (int)_mode, "0");
	}

	/// <summary>
	/// The 140 ColorNode numbers of Generator.mapNodes joined by '^', y outer and x inner, as
	/// GenerateReservMap reads them, with the score at this moment.
	/// </summary>
	public void SM_setMapReserv(ModeGame _mode, bool _save){
		Generator gen = Generator.GetInstance ();
		string[] cells = new string[gen.maxMapSizeX * gen.maxMapSizeY];
		for (int i = 0; i < gen.maxMapSizeY; i++) {
			for (int j = 0; j < gen.maxMapSizeX; j++) {
				cells [i * gen.maxMapSizeX + j] = ((int)gen.mapNodes [j, i].colorNode).ToString ();
			}
		}
		PlayerPrefs.SetString ("MapReserv_" + (int)_mode, string.Join ("^", cells));
		PlayerPrefs.SetInt ("ReservScore_" + (int)_mode, StaticUserData.score);
		if (_save) {
			PlayerPrefs.Save ();
		}
	}

	public string SM_getFigureReserv(ModeGame _mode){
		return PlayerPrefs.GetString ("FigureReserv_" + (int)_mode, "0");
	}

	/// <summary>
	/// The current FigureForm numbers of the left, bottom and right groups joined by '^', as
	/// GenerateReservFigure reads them.
	/// </summary>
	public void SM_setFigureReserv(ModeGame _mode, bool _save){
		Generator gen = Generator.GetInstance ();
		PlayerPrefs.SetString ("FigureReserv_" + (int)_mode, (int)gen.figure_group_left.current + "^"
			+ (int)gen.figure_group_bottom.current + "^" + (int)gen.figure_group_right.current);
		if (_save) {
			PlayerPrefs.Save ();
		}
	}
}
