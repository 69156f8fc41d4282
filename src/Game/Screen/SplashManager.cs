/*
 * Caps the frame rate at 60, then opens the "Home" scene after half a second.
 */
using UnityEngine;

namespace Game.Screen{
	public class SplashManager :MonoBehaviour{
		// Use this for initialization
		void Start () {
			Application.targetFrameRate = 60;
			Invoke ("loadStart",0.5f);
		}

		void loadStart(){
			Application.LoadLevel ("Home");
		}
	}
}
