/*
 * Selects which sprite from the sprite array this SpriteRenderer shows. Start picks the first
 * sprite at random, from the saved "IndexChar" preference, or from a ConfigChar field chosen by a
 * part flag; Show changes it later and writes the index back to that same field, so a later Start
 * restores it. Other methods handle drop placement, fading, effects and random sounds through the
 * SoundList on the "RandomSound" object.
 */
using UnityEngine;

public class UseImageControl : MonoBehaviour {
	public Sprite[] sprite;
	SpriteRenderer render;
	public bool random;
	public bool check;
	public int id;
	bool fadeOut;
	public bool isBox;
	public AudioSource source;

	public bool checkZ;
	/// <summary>
	/// Last same-tagged object this one entered; EndMove snaps onto it and EndTrigger destroys it.
	/// </summary>
	GameObject obTrigger;
	public GameObject effect;

	public GameObject RandomSource;

	public bool checkFeed;

	public bool moi;
	public bool mat;
	public bool longmay;
	public bool phanma;
	public bool maumat;
	public bool toc;
	public bool gay;
	public bool vuongmien;
	public bool vongco;
	public bool duoi;
	public bool vongtay;
	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer> ();
		if (random) {
			render.sprite = sprite [Random.Range (0, sprite.Length)];
		}
		if (isBox) {
			collider2D.enabled = true;
		}
		if(checkFeed)
		{
			render.sprite = sprite[PlayerPrefs.GetInt("IndexChar",0)];
		}
		// Checks run in order, so if several part flags are set the last one's sprite wins; each
		// flag reads the same ConfigChar field that Show writes for it, for example mat uses
		// maumat and duoi uses vay.
		if (moi) {
			render.sprite = SpriteAt (ConfigChar.moi);
		}
		if (mat) {
			render.sprite = SpriteAt (ConfigChar.maumat);
		}
		if (longmay) {
			render.sprite = SpriteAt (ConfigChar.longmay);
		}
		if (phanma) {
			render.sprite = SpriteAt (ConfigChar.mauma);
		}
		if (maumat) {
			render.sprite = SpriteAt (ConfigChar.maumi);
		}
		if (toc) {
			render.sprite = SpriteAt (ConfigChar.kieutoc);
		}
		if (gay) {
			render.sprite = SpriteAt (ConfigChar.gay);
		}
		if (vuongmien) {
			render.sprite = SpriteAt (ConfigChar.vuongmien);
		}
		if (vongco) {
			render.sprite = SpriteAt (ConfigChar.vongco);
		}
		if (vongtay) {
			render.sprite = SpriteAt (ConfigChar.vongtay);
		}
		if (duoi) {
			render.sprite = SpriteAt (ConfigChar.vay);
		}
	}
	
	// A stored -1 is a cleared part, so it starts with no sprite.
	Sprite SpriteAt(int index)
	{
		return index == -1 ? null : sprite [index];
	}
	
	// Update is called once per frame
	void Update () {
		// Set by SetIndex, so the sprite change is applied on the next frame.
		if (check) {
			render.sprite = sprite[id];
			check = false;
		}
		if (fadeOut) {
			Color tmp = gameObject.GetComponent<SpriteRenderer>().color;
			// A fixed per-frame step, so fading from alpha 1 takes 200 frames, about 3.3 s at 60
			// fps.
			tmp.a -= 0.005f;
			if(tmp.a <= 0)
			{
				tmp.a = 0;
			}
			gameObject.GetComponent<SpriteRenderer>().color  = tmp;
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// Only a collider with the same tag counts, and a later match overwrites an earlier one.
		if (other.gameObject.tag == gameObject.tag) {
			obTrigger = other.gameObject;
		}
	}
	void EndMove()
	{
		if (obTrigger != null) {
			// Takes the target's position and parent, then removes the target so this object
			// replaces it.
			transform.position = obTrigger.transform.position;
			transform.parent = obTrigger.transform.parent;
			Destroy (obTrigger);
		}
		Destroy (transform.GetChild(0).gameObject);
		Instantiate (effect, transform.position, Quaternion.identity);
		GameObject.FindGameObjectWithTag ("RandomSound").GetComponent<SoundList> ().PlayRandom ();
		// A "vay" piece hides the "ao" and "quan" renderers, and either of those shows both and
		// hides "vay", so the two outfits never render together.
		if (gameObject.tag == "vay") {
			GameObject.FindGameObjectWithTag("ao").renderer.enabled = false;
			GameObject.FindGameObjectWithTag("quan").renderer.enabled = false;
		}
		if (gameObject.tag == "ao" || gameObject.tag == "quan") {
			GameObject.FindGameObjectWithTag("ao").renderer.enabled = true;
			GameObject.FindGameObjectWithTag("quan").renderer.enabled = true;
			GameObject.FindGameObjectWithTag("vay").renderer.enabled = false;
		}
	}
	void EndTrigger()
	{
		if (effect != null) {
			Instantiate (effect, transform.position, Quaternion.identity);
		}
		RandomSource = GameObject.FindGameObjectWithTag ("RandomSound");
		if(RandomSource != null)
		{
			RandomSource.GetComponent<SoundList> ().PlayRandom ();
		}
		Destroy (obTrigger);
	}
	public void Show(int index)
	{
		if (render == null) {
			render = GetComponent<SpriteRenderer>();
		}
		if (checkZ) {
			Vector3 tmp = transform.localPosition;
			// Index 4 goes to z = -3; any other index goes to z = -1.
			if(index == 4)
			{
				tmp.z = -3;
			}else
			{
				tmp.z = -1;
			}
			transform.localPosition = tmp;
		}
		// -1 clears the sprite without effect or sound, the same value SpriteAt treats as a
		// cleared part.
		if (index == -1) {
			render.sprite = null;
		} else {
			render.sprite = sprite [index];

			if (effect != null) {
				Instantiate (effect, transform.position, Quaternion.identity);
			}
			// Set in the Inspector or by an earlier EndTrigger; otherwise no random sound plays
			// here.
			if (RandomSource != null) {
				RandomSource.GetComponent<SoundList> ().PlayRandom ();
			}
		}
		id = index;
		if (PlayerPrefs.GetInt ("Sound") == 0 && source != null) {
			// Gives 0 to 2, so the part's own source plays on about one call in three.
			int rd = Random.Range (0, 3);

			if (rd == 1) {
				source.Play ();
			}
		}
		if (moi) {
			ConfigChar.moi = id;
		}
		if (mat) {
			ConfigChar.maumat = id;
		}
		if (longmay) {
			ConfigChar.longmay = id;
		}
		if (maumat) {
			ConfigChar.maumi = id;
		}
		if (phanma) {
			ConfigChar.mauma = id;
		}
		if (toc) {
			ConfigChar.kieutoc = id;
		}
		if (gay) {
			ConfigChar.gay = id;
		}
		if (vuongmien) {
			ConfigChar.vuongmien = id;
		}
		if (vongco) {
			ConfigChar.vongco = id;
		}
		if (vongtay) {
			ConfigChar.vongtay = id;
		}
		if (duoi) {
			ConfigChar.vay = id;
		}
	}
	public void SetIndex(int index)
	{
		id = index;
		check = true;
	}
	void Hidden()
	{
		fadeOut = true;
	}
	void SetStateDefault()
	{
		print ("acx");
		Animator ani = GetComponent<Animator> ();
		ani.SetInteger ("state", 0);
	}
	public void Show1()
	{
		Show (1);
	}
	public void Show2()
	{
		Show (2);
	}
	public void Show3()
	{
		// Hides the object and stops its collider events without deactivating it.
		collider2D.enabled = false;
		GetComponent<SpriteRenderer> ().sprite = null;
	}
	void Taman4()
	{
		render.sprite = sprite[1];
		render.sortingOrder = 1;
	}
	void Des()
	{
		if(effect != null)
		{
			Instantiate (effect, transform.position, Quaternion.identity);
		}
		Destroy (gameObject);
	}
	void ShowEffect()
	{
		if(effect != null)
		{
			Instantiate (effect, transform.position, Quaternion.identity);
		}
	}
}
