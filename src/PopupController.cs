/*
 * Keeps a popup up for the length of source's clip, then reveals nen, shrinks the popup to zero
 * scale over one second and deactivates it, loading the "Home" scene first when endgame is set.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PopupController : MonoBehaviour {
	public AudioSource source;
	public GameObject nen;
	public bool endgame;
	// Use this for initialization
	void Start () {
		Invoke ("Deactive", source.clip.length);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void Deactive()
	{
		if(nen != null)
			nen.SetActive (true);
		TweenParms param = new TweenParms().Prop("localScale",Vector3.zero).Ease(EaseType.Linear);
		HOTween.To(transform,1.0f,param).ApplyCallback(CallbackType.OnComplete, Des);
	}
	void Des()
	{
		if (endgame) {
            Application.LoadLevel("Home");
		}
		gameObject.SetActive (false);
	}
}
