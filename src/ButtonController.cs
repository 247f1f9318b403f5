/*
 * A generic menu and scene button. A tap sends the name of curentState as a message, so each enum
 * value runs the method with the same name. These methods load scenes, record progress in
 * PlayerPrefs, swap the obClose and obOpen panels, and pass the hint to nextButton or nextHelp.
 * They can also capture the camera into a sprite whose PNG Save writes to disk. While help is
 * true, Update pulses the scale. Clicks sound only when the "Sound" pref is 0.
 */
using UnityEngine;
using Holoville.HOTween;
public class ButtonController : MonoBehaviour {
	
	public State curentState = State.Next;

	/// <summary>
	/// Values are matched to methods by name through ToString, so renaming a value means renaming
	/// its method too.
	/// </summary>
	public enum State{
		Next = 0, 
		Home = 1, 
		NextState = 2,
		BackState = 3,
		MoreGame = 4,
		StartGame = 5, 
		EndGame = 6,
		Capture = 7,
		UseNextImage = 8,
		Close = 9,
		Save = 10,
		ShowOb = 11,
		UseOb = 12
	};
	
	public int level;
	
	public GameObject obClose;
	
	public GameObject obOpen;
	
	int checkTurn;
	
	public GameObject nextButton;
	
	public AudioSource source;
	
	public bool help;
	
	public GameObject effect;
	
	int scaleDirection;
	
	int dem;

	public GameObject nextHelp;
	
	// Use this for initialization
	void Start () {
		scaleDirection= 1;dem = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(help){
			Vector3  scale = transform.localScale;
		
			// Only y is tested, and x moves in step with it. The scale changes by deltaTime/3,
			// about 0.33 per second, so one sweep between 1 and 1.15 takes about 0.45 s.
			if(scale.y>=1.15f){
				scaleDirection=-1;
			}
			if(scale.y<=1){
				scaleDirection=1;
			}
		
			scale.y += scaleDirection*Time.deltaTime/3;
			scale.x += scaleDirection*Time.deltaTime/3;
			transform.localScale = scale;
		}
		
		
	}
	public bool noScale;
	public bool chose;
	void OnMouseEnter(){
		if(PlayerPrefs.GetInt("Sound")==0 && source != null && chose)
			source.Play();
		
		if(noScale){
			return;
		}
		
		// Hovering sets a fixed 1.2 scale, and exiting resets it to 1, which overrides the help
		// pulse at that moment.
		transform.localScale = new Vector3(1.2f, 1.2f, 1);
	}
	
	void OnMouseExit(){
		transform.localScale = new Vector3(1,1,1);
	}
	
	void OnMouseUpAsButton(){
		
		gameObject.SendMessage(curentState.ToString(), SendMessageOptions.DontRequireReceiver);
	}
	
	void Home(){
		Application.LoadLevel("Home");
	}
	
	void Next(){
		if(PlayerPrefs.GetInt("Sound")==0 && source != null){
			source.Play();
		}
		// The saved level only rises. Finishing level 2 stores 3 unless a higher value is already
		// saved, while "Scene" is always set to level + 1.
		if(PlayerPrefs.GetInt("Level",1)< (level + 1))
			PlayerPrefs.SetInt("Level", level+1);
		
		PlayerPrefs.SetInt("Scene", level + 1);
		
		
		// Once four interstitials have been shown, the "Loading" scene is skipped and the next
		// scene loads directly. For example, "Scene" 3 loads "Man3".
		if(MyAdsManager.GetNumAdsShow()>=4){
		
			Application.LoadLevel("Man"+PlayerPrefs.GetInt("Scene",1));
		}else{
		
			Application.LoadLevel("Loading");
		}
	}
	
	void NextState(){
		if(PlayerPrefs.GetInt("Sound")==0 && source != null){
			source.Play();
		}
		obClose.SetActive(false);
		obOpen.SetActive(true);
		
		nextButton.SetActive(true);
		gameObject.SetActive(false);
	}
	void BackState(){
		if(PlayerPrefs.GetInt("Sound")==0 && source != null){
			source.Play();
		}
		obClose.SetActive(false);
		obOpen.SetActive(true);
		
		nextButton.SetActive(true);
		gameObject.SetActive(false);
	}
	
	void MoreGame(){
		MyAdsManager.ShowMoreGame();
	}
	
	void StartGame(){
		Application.LoadLevel("ChoseLevel");
	}
	
	
	void EndGame(){
		if(PlayerPrefs.GetInt("Sound")==0){
			source.Play();
		}
		obClose.SetActive(false);
		obOpen.SetActive(true);
		
		renderer.enabled = false;
		collider2D.enabled = false;
		
				
		GameObject banh = GameObject.FindGameObjectWithTag("Banh");

		
		// Keeps the z of the "Banh" object and moves it to the fixed x and y over 2 s. When the
		// move finishes, PlayEffect shows nextButton.
		Vector3 posban = banh.transform.position;
		posban.x = -0.11f;		posban.y = -0.94f;
		TweenParms position = new TweenParms().Prop("position", posban).Ease(EaseType.EaseInQuint);
		
		HOTween.To(banh.transform, 2, position).ApplyCallback(CallbackType.OnComplete, PlayEffect);
	}
	void PlayEffect(){
		nextButton.SetActive(true);
		
		// A tag lookup finds active objects only, so "Cam" is looked up among inactive objects too.
		foreach(GameObject cam in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
			if(cam.tag == "Cam"){
				cam.SetActive(true);
				break;
			}
	}
	#region UseNextImage
	void ShowEffect(){
		
		if(effect != null){
			Instantiate(effect);
		}
		
	}
	
	void UseNextImage(){
		help = false;
		
		ShowEffect();
		
		// Shows dem first and then advances it, wrapping at level. With level 3, successive taps
		// show 0, 1, 2, 0.
		obOpen.GetComponent<UseImageControl>().Show(dem);
		
		dem ++;
		
		if(dem >= level){
			dem = 0;
		}
	}
	#endregion
	
	#region Capture
	public RenderTexture rt;
	/// <summary>
	/// Renders the main camera once into rt and reads the pixels back from the active RenderTexture
	/// into a new texture. That texture becomes a centre-pivot sprite on obOpen, and its PNG bytes
	/// are kept for Save. The camera target and the active texture are cleared afterwards so the
	/// camera draws to the screen again.
	/// </summary>
	void Capture(){
		
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		cam.targetTexture = rt;
		cam.Render();
		
		RenderTexture.active = rt;
		
		Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
		
		tex.ReadPixels(new Rect(0f,0f, tex.width, tex.height), 0,0);
		tex.Apply();
		
		
		
		if(PlayerPrefs.GetInt("Sound")==0){
			source.Play();
		}
		
		Sprite obTexture = Sprite.Create(tex, new Rect(0f,0f, tex.width, tex.height), new Vector2(0.5f,0.5f));
		
		obOpen.SetActive(true);
		
		obOpen.GetComponent<ImageControl>().Show(obTexture);
		
		bytes = tex.EncodeToPNG();

		cam.targetTexture = null;
		RenderTexture.active = null;

	}
	
	/// <summary>
	/// Static, so one capture is shared by every button. Save writes whatever the most recent
	/// Capture stored.
	/// </summary>
	static byte[] bytes;
	
	void Save(){
		obClose.SetActive(false);
		
		if(nextHelp != null){
			nextHelp.SetActive(true);
			
			nextHelp.SendMessage("IsHelp", SendMessageOptions.DontRequireReceiver);
		}
		
		if(obOpen != null){
			obOpen.SetActive(true);
		}
		
		// The timestamp uses a 24-hour clock, so captures 12 hours apart get different names.
		string path = "/sdcard/Crazy Girls Pool Party_" + System.DateTime.Now.ToString("HHmmssMMddyyyy") + ".png";
        System.IO.File.WriteAllBytes(path, bytes);
		
	
	}
	
	void Close(){
		
		obClose.SetActive(false);
		
		if(obOpen != null){
			obOpen.SetActive(true);
		}
		
		if(nextHelp != null){
			nextHelp.SetActive(true);
			
			nextHelp.SendMessage("IsHelp", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void IsHelp(){
		if(PlayerPrefs.GetInt("Sound")==0 && source!=null)
		source.Play();
		
		help = true;
		}
	
	void NotHelp(){
		help = false;
	}
#endregion

	void ShowOb(){
		if(obOpen != null){
			obOpen.SetActive(true);
		}
		
		if(obClose != null){
			obClose.SetActive(false);
		}

		gameObject.SetActive(false);
		// Hides this button and sends IsHelp to nextButton. If nextButton is a ButtonController,
		// that turns on its pulse and click sound.
		nextButton.SendMessage("IsHelp", SendMessageOptions.DontRequireReceiver);
	}
	
	
	void UseOb(){
		
	}
}
