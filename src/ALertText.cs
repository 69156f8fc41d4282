/*
 * Restarts the attached Animator's "ZoomOut" animation from its first frame once every second
 * while enabled.
 */
using UnityEngine;
using System.Collections;

public class ALertText : MonoBehaviour {
	void OnEnable(){
		StartCoroutine (alert());
	}
	IEnumerator alert(){
		while(true){
			yield return new WaitForSeconds (1);
			GetComponent<Animator> ().Play ("ZoomOut",0,0);		
		}
	}
}
