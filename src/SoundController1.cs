/*
 * Same toggle as SoundController, but also sets AudioListener.volume to 1 or 0, turning all scene
 * audio on or off at once.
 */
using UnityEngine;

public class SoundController1 : MonoBehaviour {
	public Sprite on;
	public Sprite off;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			GetComponent<SpriteRenderer> ().sprite = on;
			// Applied in Start so the saved setting takes effect before any click.
			AudioListener.volume = 1;
		} else {
			GetComponent<SpriteRenderer> ().sprite = off;
			AudioListener.volume = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnMouseUpAsButton()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			GetComponent<SpriteRenderer> ().sprite = on;
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.volume = 1;

		} else {
			GetComponent<SpriteRenderer> ().sprite = off;
			PlayerPrefs.SetInt("Sound",1);
			AudioListener.volume = 0;
		}
	}
}
