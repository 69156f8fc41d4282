/*
 * Drives the home menu. On first launch it stores a starting level, diamonds and a quality tier
 * chosen from device memory. On start it applies the stored tier and turns on matching camera
 * effects. Buttons load scenes or open the rank flow, which signs in through Play Games and
 * reports a score built from saved progress.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
public class Home : MonoBehaviour {
	public Text txQuality;

	private string leaderboardID = "com.valriro.tower.defense.meme.survival";
	void Awake(){
		Time.timeScale = 1;
		// An unset "isFirst" reads as 0, so this seeding runs once and is then blocked by the
		// write of 1 below.
		if (PlayerPrefs.GetInt ("isFirst") == 0) {
			PlayerPrefs.SetInt (Global.KEY_LEVEL, 1);
			PlayerPrefs.SetInt (Global.KEY_DIAMOND, 1000);
			// Memory is in megabytes. For example, 3000 gives tier 3, 800 gives 2, and 700 gives
			// 0. Tiers 1 and 4 are never chosen here.
			if (SystemInfo.systemMemorySize > 3500) {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 5);
			} else if (SystemInfo.systemMemorySize > 2500) {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 3);
			} else if (SystemInfo.systemMemorySize > 750) {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 2);
			} else {
				PlayerPrefs.SetInt (Global.KEY_QUALITY, 0);
			}
			PlayerPrefs.SetInt ("isFirst", 1);
		}
		Ads.showBanner ();

	}

	void Start(){
		// The stored tier is used directly as the quality level index. The main camera must carry
		// Bloom for tiers 2 to 5, and ambient occlusion for tier 5. Any other value leaves the
		// label text unchanged.
		QualitySettings.SetQualityLevel (PlayerPrefs.GetInt (Global.KEY_QUALITY));
		switch (PlayerPrefs.GetInt (Global.KEY_QUALITY)) {
		case 0:
			txQuality.text = "QUALITY: LOWEST";
			break;
		case 1:
			txQuality.text = "QUALITY: LOW";
			break;
		case 2:
			Camera.main.GetComponent<Bloom> ().enabled = true;
			txQuality.text = "QUALITY: MEDIUM";
			break;
		case 3:
			Camera.main.GetComponent<Bloom> ().enabled = true;
			txQuality.text = "QUALITY: GOOD";
			break;
		case 4:
			Camera.main.GetComponent<Bloom> ().enabled = true;
			txQuality.text = "QUALITY: HIGH";
			break;
		case 5:
			Camera.main.GetComponent<ScreenSpaceAmbientOcclusion> ().enabled = true;
			Camera.main.GetComponent<Bloom> ().enabled = true;
			txQuality.text = "QUALITY: FANTASTIC";
			break;
		}

	}
	public void clickPlay(){
		// The scene change waits half a second, while the click sound starts at once.
		Invoke ("changeToMain",0.5f);
		AudioManager.Instance.PlayGClick();
	}

	public void clickMap(){
		Invoke ("changeToMap",0.5f);
		AudioManager.Instance.PlayGClick();
	}
	public void clickRate(){
		AudioManager.Instance.PlayGClick();
		Application.OpenURL("market://details?id=com.valriro.tower.defense.meme");
	}
	public void clickRank(){
		AudioManager.Instance.PlayGClick();
		PlayGamesPlatform.Activate();
		// The score is the saved level plus the first '_'-separated field before the first '@' in
		// the survival save slot (suffix 27). For example, level 5 with "12_3@..." reports 17. A
		// non-numeric field makes int.Parse throw.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				int levelMain = PlayerPrefs.GetInt (Global.KEY_LEVEL) ;
				string s = PlayerPrefs.GetString (Global.KEY_SAVE + 27);
				if(!s.Equals(string.Empty)){
					string[] lsInit = s.Split (new char[]{ '@' }) [0].Split (new char[]{ '_' });
					levelMain += int.Parse(lsInit[0]);
				}
				// The leaderboard UI opens whether or not the report succeeded.
				Social.ReportScore (levelMain, leaderboardID, (bool success2) => {
					((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (leaderboardID);
				});
			}
		});
	}
	/// <summary>
	/// Builds the same score as clickRank, but opens the leaderboard only after a successful
	/// report, using the generic Social UI.
	/// </summary>
	void ProcessAuthentication(bool success) {
		if (success) {
			int levelMain = PlayerPrefs.GetInt (Global.KEY_LEVEL) ;
			string s = PlayerPrefs.GetString (Global.KEY_SAVE + 27);
			if(!s.Equals(string.Empty)){
				string[] lsInit = s.Split (new char[]{ '@' }) [0].Split (new char[]{ '_' });
				levelMain += int.Parse(lsInit[0]);
			}

			Social.ReportScore (levelMain, leaderboardID, (bool success2) => {
				if(success2)
				{
					Social.ShowLeaderboardUI();
				}
			});
		} else {
			Debug.Log("Reported score to leaderboard successfully Failed to report score");
		}
	}
	void changeToMain(){
		// Main is entered with the saved level as the map. Survival uses 27, the same suffix as
		// the save slot read for the score.
		Global.sMap = PlayerPrefs.GetInt (Global.KEY_LEVEL);
		Application.LoadLevel ("Main");
	}
	public void clickSurvival(){
		Global.sMap = 27;
		Application.LoadLevel ("Main");
		AudioManager.Instance.PlayGClick();
	}
	void changeToMap(){
		Application.LoadLevel ("Menu");
	}
	/// <summary>
	/// Unlike the other buttons, this loads at once with no click sound.
	/// </summary>
	public void clickStore(){
		Application.LoadLevel ("Store");
	}
	// Update is called once per frame
	void Update () {
		// Escape, which is also the Android back key, plays the click and quits the app.
		if(Input.GetKeyDown(KeyCode.Escape)){
			AudioManager.Instance.PlayGClick();
			Application.Quit();
		}
	}

}
