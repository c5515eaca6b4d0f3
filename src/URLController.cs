/*
 * Fetches banner data over HTTP. Awake sets the static instance and completes both URLs with their
 * suffixes. Init then starts two coroutines: one stores a team name, and the other parses a
 * listing into BunnerData entries, each of which starts its own icon download. Each request gets a
 * random query value to avoid cached replies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BunnerData{
	public Sprite icon_sprite;
	public string icon_url;
	public string game_url;
	public string version;
}

public class URLController : MonoBehaviour {

	public string application_id;
	[HideInInspector]
	public string team_name = string.Empty;
	private string url_instruction = "http://promo-host.example/StudioBunnerInstruction_";
	private string url_team_name = "http://promo-host.example/StudioName_";
	public string os_type;
	public string accaunt_type;
	[HideInInspector]
	public List <BunnerData> listBunnerDatas = new List<BunnerData>();
	private static URLController instance;


	public static URLController GetInstance() {
		return instance;
	}

	private void Awake() {
		instance = this;
		// Init must run after this, since these suffixes complete the request URLs.
		url_instruction += os_type;
		url_team_name += accaunt_type;
	}

	public void Init() {
		StartCoroutine (LoadTeamName ());
		StartCoroutine (LoadInstruction ());
	}

	private IEnumerator LoadTeamName(){
		WWW www = new WWW (URLAntiCacheRandomizer(url_team_name));
		yield return www;
		// A failed or empty reply leaves team_name as string.Empty.
		if (string.IsNullOrEmpty (www.error) && www.text != string.Empty) {
			team_name = www.text;
		}
	}

	private IEnumerator LoadInstruction(){
		WWW www = new WWW (URLAntiCacheRandomizer(url_instruction));
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			string[] listLine = www.text.Split (new string[]{ "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < listLine.Length; i++) {
				string[] conf = listLine [i].Split (new string[] { "^" }, System.StringSplitOptions.RemoveEmptyEntries);
				// A line is kept only if it has exactly five non-empty fields separated by ^: id,
				// version, OS, icon URL and game URL. Because empty fields are removed, a line
				// with a blank field falls below five and is skipped.
				if (conf.Length == 5) {
					if (conf[0] == application_id && conf[2] == os_type) {
						BunnerData newdata = new BunnerData ();
						newdata.icon_url = conf [3];
						newdata.game_url = conf [4];
						newdata.version = conf [1];
						listBunnerDatas.Add (newdata);

						// The entry is added before its icon loads, so icon_sprite stays null
						// until that download succeeds.
						StartCoroutine (LoadTextureBunner (newdata.icon_url));
					}
				}
			}
		}
	}

	private IEnumerator LoadTextureBunner(string _url){
		WWW www = new WWW (_url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			foreach (BunnerData bd in listBunnerDatas) {
				if (bd.icon_url == _url) {
					bd.icon_sprite = Sprite.Create (www.texture, new Rect (0f, 0f, www.texture.width, www.texture.height), new Vector2 (0f, 0f));
				}
			}
		}
	}

	private string URLAntiCacheRandomizer(string url)
	{
		// Create a unique number to make sure that the request is unique and the cached data is ignored.
		string randomNumberString = string.Empty;
		// The parts are joined as text, not added; for example, 3456789 and 42 give ?p=345678942.
		randomNumberString += Random.Range(1000000, 8000000).ToString();
		randomNumberString += Random.Range(10, 8000).ToString();

		// Compose the final url by adding the url strings and the random number string
		string newUrl = url + "?p=" + randomNumberString;
		return newUrl;
	}
}
