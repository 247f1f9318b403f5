/*
 * Drives one tappable scene object. A tap sends the message named in mess to this object, and the
 * chosen method reacts to it: it plays an Animator "state" value, switches off the collider so the
 * object can't be tapped again, and hides its hint object. Feed-style taps add to the static
 * coutFeed, which every instance shares. When the count equals the tapped instance's own coutF,
 * NextHelp passes the hint on and the count returns to zero. IsHelp restores the hint and the
 * collider, which lets the object be tapped again.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimationController : MonoBehaviour {
	
	private Animator ani;
	
	public int state;
	public string mess;
	public GameObject obHelp;
	public GameObject nextHelp;
	
	/// <summary>
	/// Shared by all instances and compared with the coutF of whichever object was tapped last. For
	/// example, with three objects each set to coutF 3, the first two taps do nothing more, and the
	/// third calls NextHelp and resets the count to 0.
	/// </summary>
	public static int coutFeed;
	public int coutF;
	
	public GameObject effect;
	public AudioSource source;
	
	public bool think;
	
	public GameObject obUse;
	
	// Use this for initialization
	void Start () {
		
		ani = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetStateDefault(){
		ani.SetInteger("state", 0);
	}
	
	void PlayAni(int state){
		ani.SetInteger("state", state);
	}
	
	/// <summary>
	/// mess must name a parameterless method on this GameObject. If no component has that method,
	/// the tap is ignored.
	/// </summary>
	void OnMouseUpAsButton(){
		SendMessage(mess, SendMessageOptions.DontRequireReceiver);
	}
	
	void RunXP(){
		PlayAni(1);
		collider2D.enabled = false;
		
		transform.parent.gameObject.GetComponent<UseSubGameobject>().DisableBoxAll();
	}
	void RunDia2(){
		PlayAni(state);
		
		if(obHelp != null)
		obHelp.SetActive(false);
		
		collider2D.enabled = false;
	}
	
	void RunFeed(){
		coutFeed ++;
		
		collider2D.enabled = false;
		
		PlayAni(1);
		
		obHelp.SetActive(false);
		
	
		
		if(coutFeed == coutF){
			NextHelp();
			
			coutFeed = 0;
		}
	}
	
	void SetDefault(){
		
	}
	
	/// <summary>
	/// If the next hint object is already active, it is sent IsHelp so it can re-enable itself. If
	/// it is inactive, it is only switched on.
	/// </summary>
	void NextHelp(){
		if(effect != null){
			
			Instantiate(effect, transform.position, Quaternion.identity);
		}
		
		if(nextHelp.activeSelf){
		nextHelp.SendMessage("IsHelp", SendMessageOptions.DontRequireReceiver);
		}else{
			nextHelp.SetActive(true);
		}
	}
	
	public void IsHelp(){
		if(obHelp != null)
		obHelp.SetActive(true);
		collider2D.enabled = true;
	}
	
	/// <summary>
	/// First disables the colliders managed by the object tagged "Trung", then plays and counts the
	/// same way RunFeed does.
	/// </summary>
	void PlayAniParent(){
		GameObject.FindGameObjectWithTag("Trung").GetComponent<UseSubGameobject>().DisableBoxAll2();
		
		ani.SetInteger("state",state);
		collider2D.enabled = false;
		
		coutFeed ++;
		
		if(coutFeed == coutF){
			coutFeed = 0;
			NextHelp();
		}
	}
	
	public void PlaySource(){
		source.Play();
	}
	
	public void StopSource(){
		source.Stop();
	}
	
	public void ShowEffect(){
		
		Instantiate(effect, transform.GetChild(0).position, Quaternion.identity);
	}
	
	public void ShowEffect2(){
		Instantiate(effect, transform.position, Quaternion.identity);
	}
	
	public void EnableBox(){
		transform.parent.gameObject.GetComponent<UseSubGameobject>().EnableBoxAll();
		
		PlayAni(0);
	}
	
	/// <summary>
	/// When think is false, the tap only plays the hint's sound, and the collider stays on so the
	/// object can be tapped again.
	/// </summary>
	void RunCafe(){
		if(think){
		
		PlayAni(state);
		
		collider2D.enabled = false;
		
		obUse.SetActive(false);
		
		}else{
			obHelp.GetComponent<PlaySoundController>().Play();
		}
	}
	
	void RunHoaQua(){
		
		if(think){
		PlayAni(state);
		collider2D.enabled = false;
		}else{
			obHelp.GetComponent<PlaySoundController>().Play();
		}
	}
	
	void CheckHoaQua(){
		coutFeed ++;
		
		// Uses a fixed target of two here instead of coutF, and also hides obUse when it is
		// reached.
		if(coutFeed == 2){
			coutFeed =0;
			
			NextHelp();
			
			obUse.SetActive(false);
		}
	}
	
	void MaySaySinhto(){
		
		PlayAni(state);
		
		collider2D.enabled = false;
		
		obHelp.SetActive(false);
	}
	
	void Des(){
		Destroy(gameObject);
	}
	
	void FadeHoaQua(){
		
		obUse.GetComponent<UseSubGameobject>().FadeSubs();
		
	}
	
	void Voinuoc(){
		obHelp.SetActive(false);
		// 890 degrees around z, given as Euler angles so they are not cut to one turn, takes about two
		// and a half turns over 4 s; on completion the next hint appears.
		TweenParms rotation = new TweenParms().Prop("rotation", new Vector3(0,0, 890)).Ease(EaseType.Linear);

			HOTween.To(transform,4, rotation).ApplyCallback(CallbackType.OnComplete,NextHelp);
		
		// Over the same 4 s, obUse is squashed linearly to zero height while x and z stay at 1.
		TweenParms localScale = new TweenParms().Prop("localScale", new Vector3(1,0,1)).Ease(EaseType.Linear);
		
		HOTween.To(obUse.transform, 4, localScale);
	}
}
