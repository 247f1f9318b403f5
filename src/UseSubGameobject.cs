/*
 * Manages a group of objects held in subs and as transform children: it toggles their colliders
 * and visibility, sends Show to their UseImageControl, moves the help marker obHelp, and passes
 * help on to nextHelp. NhatRacController reports back through RandomHelpSub, and ThinkController
 * through ShowThink.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UseSubGameobject : MonoBehaviour {
	public GameObject[] subs;
	Vector3 savePos;
	public GameObject obHelp;
	public bool checkDisable;
	public GameObject nextHelp;
	// Use this for initialization
	void Start () {
		savePos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ActiveSub(int index)
	{
		subs [index].SetActive (true);
	}
	public void HiddenSub(int index)
	{
		subs [index].SetActive (false);
	}
	public void MoveBegin()
	{
		TweenParms tp = new TweenParms ().Prop ("position", savePos).Ease (EaseType.EaseOutBounce);
		// Colliders come back only when the bounce ends, so children keep them off until the
		// object is back at savePos.
		HOTween.To (transform,1.5f,tp).ApplyCallback(CallbackType.OnComplete,EnableBoxAll);
	}
	public void DisableBoxAll()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.collider2D.enabled = false;
		}
	}
	public void DisableBoxAll2()
	{
		obHelp.SetActive (false);
		for (int i = 0; i < subs.Length; i++) {
			subs[i].collider2D.enabled = false;
		}
		// Waits 1.5 s before help resumes on subs that are still at least half scale.
		Invoke ("IsHelp", 1.5f);
	}
	public void EnableBoxAll()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.collider2D.enabled = true;
		}
	}
	public void ShowDressAll(int index)
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.GetComponent<UseImageControl>().Show(index);
		}
	}
	public void EnableAll()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
	public void DisableAll()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	public void SmartPick(int index)
	{
		// Ignores index and activates every child.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
	public void IsHelp()
	{
		for (int i = 0; i < subs.Length; i++) {
			// Subs shrunk below half scale, for example to 0.3, are skipped.
			if(subs[i].transform.localScale.x >= 0.5f)
				subs[i].GetComponent<DrapController>().IsHelp();
		}
	}
	void SaveAllPos()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.GetComponent<DrapController>().SavePosition();
		}
	}
	void OnDisable()
	{
		if (checkDisable) {
			EnableBoxAll ();
			// Returns each child to its default state: colliders on, first grandchild at the local
			// origin, animation reset. Each child needs a first child and an AnimationController.
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).GetChild (0).localPosition = Vector3.zero;
				transform.GetChild (i).gameObject.GetComponent<AnimationController> ().SetStateDefault ();
			}
		}
	}
	public void ChangeCa(int index)
	{
		for (int i = 0; i < subs.Length; i++) {
			subs[i].SetActive(false);
		}
		subs [index].SetActive (true);
	}
	public void ChangeSpriteSub(int index)
	{
		for (int i = 0; i < subs.Length; i++) {
			// Only subs whose parent is itself active get the new sprite.
			if(subs[i].transform.parent.gameObject.activeSelf)
			subs[i].GetComponent<UseImageControl>().Show(index);
		}
	}
	public void ShowThink(int index)
	{
		subs[index].GetComponent<AnimationController>().think = true;
	}
	public void FadeSubs()
	{
		for (int i = 0; i < subs.Length; i++) {
			if(subs[i].GetComponent<AnimationController>().think == true)
			{
				Color tmp = Color.white;
				tmp.a = 0;
				subs[i].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = tmp;
			}
		}
	}
	void Votrac()
	{
		if (transform.GetChild (1) != null) {
			if(transform.GetChild(1).gameObject.GetComponent<NhatRacController>() != null)
			{
				// Detached after Up and before Destroy, so destroying this object does not take
				// the child with it and its Up sequence can finish.
				transform.GetChild(1).gameObject.GetComponent<NhatRacController>().Up();
				transform.GetChild(1).parent = null;
			}
		}
		Destroy (gameObject);
	}

	public void HelpSub()
	{
		for (int i = 0; i < subs.Length; i++) {
						subs[i].collider2D.enabled = true;
				}
		RandomHelpSub ();
	}
	public void RandomHelpSub()
	{
		bool checkAllDeAc = true;
		// The marker moves to each active sub in turn, so it ends on the last one; with subs 0 and
		// 2 active it sits on subs[2].
		for (int i = 0; i < subs.Length; i++) {
			if(subs[i].activeSelf)
			{
				obHelp.SetActive(true);
				obHelp.transform.position = subs[i].transform.position;
				checkAllDeAc = false;
			}
		}
		if(checkAllDeAc)
		{
			obHelp.SetActive(false);
			// With no active subs left, help passes to nextHelp; DontRequireReceiver makes a
			// missing IsHelp do nothing.
			nextHelp.SendMessage("IsHelp",SendMessageOptions.DontRequireReceiver);
		}
				
	}
}
