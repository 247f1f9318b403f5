/*
 * Keeps the background-music object alive across scene loads; Start plays source when sound is on,
 * and Update polls "Sound" each frame, playing this GameObject's AudioSource on 0 and pausing it
 * on 1, with checkPlay limiting this to one call per change.
 */
using UnityEngine;

public class SoundBackground : MonoBehaviour {
	public AudioSource source;
	bool checkPlay = false;
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
	// Use this for initialization
	void Start () {
	if (PlayerPrefs.GetInt ("Sound") == 0) {
			source.Play ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt ("Sound") == 0 && checkPlay == false) {
			if(audio != null)
				audio.Play();
			checkPlay = true;
		}
		if (PlayerPrefs.GetInt ("Sound") == 1 && checkPlay == true) {
			if(audio != null)
				audio.Pause();
			checkPlay = false;
		}
	}
	
}
