/*
 * Shows the banner ad, then opens the "Play" scene after one second.
 */
using UnityEngine;

namespace Game.Screen{
public class Loading : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Invoke ("loadStart",1f);
		Ads.showBanner ();
	}

	void loadStart(){
		Application.LoadLevel ("Play");
	}
}
}
