/*
 * Runs a click-driven drop: a click tweens the object to endPoint, then Up lifts and flips it,
 * Down drops and unflips it, and ShowEffect spawns the effect, hides the object and asks the
 * parent's UseSubGameobject to move its help marker. Each step starts the next from a HOTween
 * completion callback. With water set, a click instead spawns vot and reparents the object under
 * it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class NhatRacController : MonoBehaviour {
	public Vector3 endPoint;
	Vector3 upPoint;
	Vector3 downPoint;
	public float y;
	public float time;
	public AudioSource source;

	public GameObject effect;

	public bool water;
	public GameObject vot;
	public GameObject parent;
	// Use this for initialization
	void Start () {
		// Both points are offsets from endPoint: with endPoint.y = 0 and y = 1, upPoint.y is 2 and
		// downPoint.y is -1.
		upPoint = endPoint;
		upPoint.y += y * 2;
		downPoint = endPoint;
		downPoint.y -= y;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUpAsButton()
	{
		if (!water) {
			TweenParms tp = new TweenParms ().Prop ("position", endPoint).Ease (EaseType.EaseInQuad);
			HOTween.To (transform, time, tp).ApplyCallback (CallbackType.OnComplete, Up);
		} else {
			GameObject obVot = Instantiate(vot,transform.position, Quaternion.identity) as GameObject;
			gameObject.transform.parent = obVot.transform;
		}
	}
	public void Up()
	{
		if (source != null)
			source.Play ();
		TweenParms tp = new TweenParms ().Prop ("position", upPoint).Ease (EaseType.EaseOutQuint);
		HOTween.To (transform, 0.5f, tp).ApplyCallback (CallbackType.OnComplete, Down);
		// Runs for the same 0.5 s as the position tween; only the position tween carries the
		// callback that calls Down.
		TweenParms tp2 = new TweenParms ().Prop ("rotation",Quaternion.Euler(new Vector3(0,0,180))).Ease (EaseType.EaseOutQuint);
		HOTween.To (transform, 0.5f, tp2);
	}
	public void Down()
	{
		TweenParms tp = new TweenParms ().Prop ("position", downPoint).Ease (EaseType.EaseInQuint);
		HOTween.To (transform, 0.5f, tp).ApplyCallback (CallbackType.OnComplete, ShowEffect);
		TweenParms tp2 = new TweenParms ().Prop ("rotation",Quaternion.Euler(Vector3.zero)).Ease (EaseType.EaseInQuint);
		HOTween.To (transform, 0.5f, tp2);
	}

	void ShowEffect()
	{
		Instantiate (effect, transform.position, Quaternion.identity);
		gameObject.SetActive (false);
		// parent must be set and hold a UseSubGameobject for this call to succeed.
		parent.GetComponent<UseSubGameobject> ().RandomHelpSub ();
	}

	void Chuot()
	{
		GetComponent<Animator> ().SetInteger ("state", 1);
	}
}
