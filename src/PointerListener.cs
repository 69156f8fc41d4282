/*
 * Handles pointer presses on the game's UI buttons, with the `state` field choosing each button's
 * action. Actions include buying an attack that clears the screen, switching speed and pause,
 * loading scenes, cycling graphics quality, switching music and sound, buying a revive, and
 * upgrading or selling a tower. Pressing sets `Global.isPressed`, and releasing clears it, but
 * several branches set it again. Purchases read and write the diamond balance in PlayerPrefs and
 * then refresh prices through the `InitCanvas` on the "Script" object. States 3 to 6 do nothing
 * while child 5 of the Canvas is active, and Canvas child 4 is the pause panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
public class PointerListener: MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	/// <summary>
	/// Picks the branch in `OnPointerUp`; any value without a branch only plays the click and
	/// clears `isPressed`.
	/// </summary>
	public int state;
	public Image imgForward;
	public Sprite sPause;
	public Sprite sPlay;
	public Image btnPause;
	public void OnPointerDown(PointerEventData eventData){
		Global.isPressed = true;
	}

	public void OnPointerUp(PointerEventData eventData){
		AudioManager.Instance.PlayGClick();
		Global.isPressed = false;
		// The attack costs 100 diamonds, and the cost is taken before the coroutine starts;
		// `updatePrice(4)` runs whether or not the purchase went through.
		if (state == 3 && !GameObject.Find ("Canvas").transform.GetChild (5).gameObject.activeSelf) {
			if (PlayerPrefs.GetInt (Global.KEY_DIAMOND) >= 100) {
				PlayerPrefs.SetInt (Global.KEY_DIAMOND, PlayerPrefs.GetInt (Global.KEY_DIAMOND) - 100);
				StartCoroutine (disableEnemies ());
			} else {
				AudioManager.Instance.PlayGError ();
			}
			GameObject.Find ("Script").GetComponent<InitCanvas> ().updatePrice (4);
		} else if (state == 4 && !GameObject.Find ("Canvas").transform.GetChild (5).gameObject.activeSelf) {
			// Only a scale of exactly 1 goes to double speed with a yellow tint; any other scale,
			// including 0 while paused, returns to 1 with a white tint.
			if (Time.timeScale == 1) {
				imgForward.color = Color.yellow;
				Time.timeScale = 2;
			} else {
				imgForward.color = Color.white;
				Time.timeScale = 1;
			}
		} else if ((state == 5 || state == 6) && !GameObject.Find ("Canvas").transform.GetChild (5).gameObject.activeSelf) {
			// Resuming always sets the scale to 1, so double speed is lost after a pause; pausing
			// keeps `isPressed` true and shows the pause panel and an ad banner.
			if (Time.timeScale == 0) {
				btnPause.sprite = sPause;
				Time.timeScale = 1;
				GameObject.Find ("Canvas").transform.GetChild (4).gameObject.SetActive (false);
				Ads.hideBanner ();
			} else {
				btnPause.sprite = sPlay;
				Global.isPressed = true;
				imgForward.color = Color.white;
				Time.timeScale = 0;
				GameObject.Find ("Canvas").transform.GetChild (4).gameObject.SetActive (true);
				Ads.showBanner ();
			}
		} else if (state == 7) {
			// Wipes this map's save by storing an empty string under the save key plus the map
			// number, then restores the time scale, because it is global and would otherwise stay
			// changed in the next scene.
			PlayerPrefs.SetString (Global.KEY_SAVE+Global.sMap.ToString(), string.Empty);
			Time.timeScale = 1;
			Application.LoadLevel ("Main");
		} else if (state == 8) {
			Application.LoadLevel ("Store");
		} else if (state == 9) {
			Global.isPressed = true;
			// The quality cap depends on system memory in MB: above 3500 it is 6, above 2500 it is
			// 5, above 1500 it is 4, above 750 it is 3, and otherwise it is 2.
			int quality = PlayerPrefs.GetInt (Global.KEY_QUALITY);
			int maxQuality = 2;
			if (SystemInfo.systemMemorySize > 3500) {
				maxQuality = 6;
			} else if (SystemInfo.systemMemorySize > 2500) {
				maxQuality = 5;
			} else if (SystemInfo.systemMemorySize > 1500) {
				maxQuality = 4;
			} else if (SystemInfo.systemMemorySize > 750) {
				maxQuality = 3;
			}
			// Steps up and wraps to 0 on reaching the cap. For example, with a cap of 4, quality 3
			// becomes 4 and wraps to 0, and quality 1 becomes 2.
			if (quality < maxQuality) {
				quality++;
			}
			if (quality >= maxQuality) {
				quality = 0;
			}
			// Both effects are turned off first so that the switch below re-enables only what the
			// new level allows: Bloom from level 2 up, and ambient occlusion only at level 5.
			Camera.main.GetComponent<ScreenSpaceAmbientOcclusion> ().enabled = false;
			Camera.main.GetComponent<Bloom>().enabled = false;
			if (GameObject.Find ("Map") != null) {
				Transform tfGame = GameObject.Find ("Map").transform;
				for (int i = 0; i < tfGame.childCount; i++) {
					// At level 0 the listed scenery groups under "Map" are hidden, and any higher
					// level shows them again.
					if (tfGame.GetChild (i).name.Equals ("Ground") || tfGame.GetChild (i).name.Equals ("Rock") || tfGame.GetChild (i).name.Equals ("Tree") || tfGame.GetChild (i).name.Equals ("Wall") ||tfGame.GetChild (i).name.Equals ("Plant") || tfGame.GetChild (i).name.Equals ("Effect") || tfGame.GetChild (i).name.Equals ("Floor")) {
						if (quality == 0) {
							tfGame.GetChild (i).gameObject.SetActive (false);
						} else {
							tfGame.GetChild (i).gameObject.SetActive (true);
						}
					}
				}
			}
			switch (quality) {
			case 0:
				// The label shown is the Text on the first child of the pressed object.
				eventData.selectedObject.transform.GetChild (0).GetComponent<Text> ().text = "QUALITY: LOWEST";
				break;
			case 1:
				eventData.selectedObject.transform.GetChild (0).GetComponent<Text> ().text = "QUALITY: LOW";
				break;
			case 2:
				Camera.main.GetComponent<Bloom>().enabled = true;
				eventData.selectedObject.transform.GetChild (0).GetComponent<Text> ().text = "QUALITY: MEDIUM";
				break;
			case 3:
				Camera.main.GetComponent<Bloom>().enabled = true;
				eventData.selectedObject.transform.GetChild (0).GetComponent<Text> ().text = "QUALITY: GOOD";
				break;
			case 4:
				Camera.main.GetComponent<Bloom>().enabled = true;
				eventData.selectedObject.transform.GetChild (0).GetComponent<Text> ().text = "QUALITY: HIGH";
				break;
			case 5:
				Camera.main.GetComponent<ScreenSpaceAmbientOcclusion> ().enabled = true;
				Camera.main.GetComponent<Bloom>().enabled = true;
				eventData.selectedObject.transform.GetChild (0).GetComponent<Text> ().text = "QUALITY: FANTASTIC";
				break;
			}
			// The same index is saved and passed to Unity's quality levels.
			PlayerPrefs.SetInt (Global.KEY_QUALITY, quality);
			QualitySettings.SetQualityLevel (quality);
		} else if (state == 10) {
			Time.timeScale = 1;
			Application.LoadLevel ("Menu");
		} else if (state == 11) {
			Global.isPressed = true;
			// A value of 1 means music is off, so the icon turns black and MainSound child 3 is
			// disabled; stored values other than 0 or 1 change nothing.
			if (PlayerPrefs.GetInt ("MusicMusic") == 0) {
				PlayerPrefs.SetInt ("MusicMusic", 1);
				eventData.selectedObject.transform.GetChild (0).GetComponent<Image> ().color = Color.black;
				GameObject.Find ("MainSound").transform.GetChild (3).gameObject.SetActive (false);
			} else if (PlayerPrefs.GetInt ("MusicMusic") == 1) {
				PlayerPrefs.SetInt ("MusicMusic", 0);
				eventData.selectedObject.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
				GameObject.Find ("MainSound").transform.GetChild (3).gameObject.SetActive (true);
			}
		} else if (state == 12) {
			Global.isPressed = true;
			// Same 0/1 switch for sound, but only the pref and the icon change.
			if (PlayerPrefs.GetInt ("MusicSound") == 0) {
				PlayerPrefs.SetInt ("MusicSound", 1);
				eventData.selectedObject.transform.GetChild (0).GetComponent<Image> ().color = Color.black;
			} else if (PlayerPrefs.GetInt ("MusicSound") == 1) {
				PlayerPrefs.SetInt ("MusicSound", 0);
				eventData.selectedObject.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
			}
		} else if (state == 13) {
			// A revive costs 300 diamonds. It resumes time, sets health to 20, clears all enemies
			// at once, hides the pressed button's parent panel and saves through `InitMap`.
			if (PlayerPrefs.GetInt (Global.KEY_DIAMOND) >= 300) {
				Time.timeScale = 1;
				PlayerPrefs.SetInt (Global.KEY_DIAMOND, PlayerPrefs.GetInt (Global.KEY_DIAMOND) - 300);
				Global.sHeath = 20;
				GameObject.Find ("Script").GetComponent<InitCanvas> ().updatePrice (2);
				disableEnemiesAtOnce ();
				eventData.selectedObject.transform.parent.gameObject.SetActive (false);
				GameObject.Find ("Script").GetComponent<InitMap> ().saveData ();
			} else {
				Global.isPressed = true;
				AudioManager.Instance.PlayGError ();
			}
			GameObject.Find ("Script").GetComponent<InitCanvas> ().updatePrice (4);
		} else if (state == 14) {
			Time.timeScale = 1;
			// Continues from the stored level by making it the current map before loading.
			Global.sMap = PlayerPrefs.GetInt (Global.KEY_LEVEL);
			Application.LoadLevel ("Main");
		} else if (state == 15) {
			// Only sets the power flag and hides the button when the balance is at least 50.
			if(PlayerPrefs.GetInt (Global.KEY_DIAMOND) >= 50){
				Global.isPower=true;
				eventData.selectedObject.SetActive(false);
			}
		} else if (state == 1 || state == 2) {
			GameObject obj = GameObject.Find ("Script");
			// The model comes from the `TowerRange` on child 1 of the tower placed on the
			// currently selected base.
			TowerModel mTowerModel = obj.GetComponent<DrapDropController> ().mTowerBase.transform.GetChild (0).GetChild (1).GetComponent<TowerRange> ().mModel;
			if (state == 1) {
				if (Global.sMap == 1) {
					// On map 1, guide step 5 is shown now and step 6 five seconds later through
					// `disableGuild`.
					Invoke ("disableGuild", 5);
					GameObject.Find ("Script").GetComponent<InitCanvas> ().updateGuild (5);
				}
				// An upgrade rebuilds the tower on the same base at the next level, keeping its
				// type.
				obj.GetComponent<InitCanvas> ().initTower (false, obj.GetComponent<DrapDropController> ().mTowerBase, mTowerModel.state, mTowerModel.level + 1);
			} else if (state == 2) {
				// A sale passes the type and level to `subPriceTower`, leaves a pooled projectile
				// at the tower's position carrying its model, then destroys the tower.
				obj.GetComponent<InitCanvas> ().subPriceTower (mTowerModel.state, mTowerModel.level);
				GameObject skillCannon = ObjectPoolerManager.Instance.skillCannonPooler.GetPooledObject ();
				skillCannon.transform.position = obj.GetComponent<DrapDropController> ().mTowerBase.transform.GetChild (0).position;
				skillCannon.GetComponent<TurretSystem_Projectile> ().mModel = mTowerModel;
				Destroy (obj.GetComponent<DrapDropController> ().mTowerBase.transform.GetChild (0).gameObject);
				AudioManager.Instance.PlayGSell ();
				AudioManager.Instance.PlayGCoin ();
				if (mTowerModel.state == 2) {
					GameObject.Find ("MainSound").transform.GetChild (0).gameObject.SetActive (false);
				}
			}
			// Closes the tower menu that holds this button after an upgrade or a sale.
			transform.parent.gameObject.SetActive (false);
		}
	}
	void disableGuild(){
		if (Global.sMap == 1) {
			GameObject.Find ("Script").GetComponent<InitCanvas> ().updateGuild (6);
		}
	}
	/// <summary>
	/// Disables the enemies captured at the start one by one, 0.05 s apart in scaled time, so 10
	/// enemies take about 0.5 s and pausing halts the sequence.
	/// </summary>
	IEnumerator disableEnemies(){
		Camera.main.GetComponent<CameraShake> ().shake ();
		List<GameObject> fGos = ValriroUtil.Listchild (GameObject.Find ("Enemy"));
		for (int i = 0; i < fGos.Count; i++) {
			AudioManager.Instance.PlayEffect (1);
			fGos [i].GetComponent<EnemyMeme> ().disable ();
			GameObject go = ObjectPoolerManager.Instance.rocketExplosionPooler.GetPooledObject ();
			go.transform.position = fGos [i].transform.position;
			yield return new WaitForSeconds (0.05f);
		}
	}
	/// <summary>
	/// Same clearing as `disableEnemies`, but all within one frame and with a single sound.
	/// </summary>
	void disableEnemiesAtOnce(){
		AudioManager.Instance.PlayEffect (1);
		Camera.main.GetComponent<CameraShake> ().shake ();
		List<GameObject> fGos = ValriroUtil.Listchild (GameObject.Find ("Enemy"));
		for (int i = 0; i < fGos.Count; i++) {
			fGos [i].GetComponent<EnemyMeme> ().disable ();
			GameObject go = ObjectPoolerManager.Instance.rocketExplosionPooler.GetPooledObject ();
			go.transform.position = fGos [i].transform.position;
		}
	}
}
