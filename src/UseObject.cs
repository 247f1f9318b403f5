/*
 * Drives selectable cards. Help pulses a card's scale up and back, then passes to nextHelp, so
 * linked cards pulse in turn. ChoseChar moves the picked card to chosePos and reveals obOpen, and
 * sends each other card in obClose to endPos, where it shows a dialog child and is destroyed.
 * MoveDefault, MoveAction and Learn move the kept card and set its Animator state.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UseObject : MonoBehaviour {
	public GameObject obOpen;
	public GameObject[] obClose;
	public GameObject nextHelp;
	public Vector3 endPos;
	public Vector3 chosePos;
	Vector3 staticPos;
	Animator ani;
	public AudioSource source;
	public bool isStart;
	// Use this for initialization
	void Start () {
		ani = GetComponent<Animator> ();
		staticPos = transform.position;
		// The return point keeps the starting y and z but uses x = -5.
		staticPos.x = -5;
		if (isStart) {
			Help();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnMouseUpAsButton()
	{
	}

	public void ChoseChar()
	{
		// With its own collider off, Help returns at once, so a running pulse chain stops at the
		// chosen card; the other cards' colliders are turned off below for the same reason.
		collider2D.enabled = false;
		TweenParms tp = new TweenParms ().Prop ("position", chosePos).Ease (EaseType.EaseOutSine);
		HOTween.To (transform, 1,tp).ApplyCallback(CallbackType.OnComplete,ShowOb);
		for (int i = 0; i < obClose.Length; i++) {
			// A null slot is skipped, so the cards after it are still sent away.
			if(obClose[i] == null)
			{
				continue;
			}
				obClose[i].collider2D.enabled = false;
				obClose[i].GetComponent<UseObject>().MoveToEnd();
		}
			DontDesTroy();
	}
	void ShowOb()
	{
		obOpen.SetActive (true);
	}
	public void MoveToEnd()
	{
		TweenParms tp = new TweenParms ().Prop ("position", endPos).Ease (EaseType.EaseOutSine);
		HOTween.To (transform, 1,tp).ApplyCallback(CallbackType.OnComplete,Des);
	}
	public void Help()
	{
		if(!collider2D.enabled)
			return;
		TweenParms tp = new TweenParms().Prop("localScale",new Vector3(1.1f,1.1f,1.0f)).Ease(EaseType.EaseOutSine);
		HOTween.To(transform,0.75f, tp).ApplyCallback(CallbackType.OnComplete, Help2);
		// The card that starts the chain pulses silently on its first pass; isStart is then
		// cleared, so later passes play the sound.
		if (PlayerPrefs.GetInt ("Sound") == 0 && source != null && isStart == false) {
			source.Play();
		}
		isStart = false;
	}
	void Help2()
	{
		TweenParms tp = new TweenParms().Prop("localScale",new Vector3(1.0f,1.0f,1.0f)).Ease(EaseType.EaseOutSine);
		HOTween.To(transform,0.75f, tp).ApplyCallback(CallbackType.OnComplete, NextHelp);
	}
	void NextHelp()
	{
		if (nextHelp == null)
			return;
			nextHelp.GetComponent<UseObject>().Help ();
	}
	void Des()
	{
		// Needs an object tagged "UiDialog" with at least three children; its third child is
		// activated.
		GameObject.FindGameObjectWithTag ("UiDialog").transform.GetChild (2).gameObject.SetActive (true);
		Destroy (gameObject);
	}

	public void DontDesTroy()
	{
		DontDestroyOnLoad(gameObject);
	}
	public void MoveToDefault()
	{
		transform.position = staticPos;
	}
	public void MoveDefault()
	{
		TweenParms tp = new TweenParms ().Prop ("position", staticPos).Ease (EaseType.EaseOutSine);
		HOTween.To (transform, 1, tp);
		ani.SetInteger ("state", 0);
	}
	public void MoveAction()
	{
		TweenParms tp = new TweenParms ().Prop ("position", chosePos).Ease (EaseType.EaseOutSine);
		HOTween.To (transform,1,tp).ApplyCallback(CallbackType.OnComplete, Learn);
	}
	public void Learn()
	{
		ani.SetInteger ("state", 1);
	}
	void IsHelp()
	{
		Help ();
	}
	public void Normal()
	{

	}
}
