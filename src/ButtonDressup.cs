using UnityEngine;

/// <summary>
/// A dress-up button; a tap sends the name of curentState as a message. CreatePre and Multi spawn a
/// copy of preItem at the button and set it to sprite index level. Show and ShowAndNext activate
/// preItem itself instead. CreatePre disables the sibling buttons through the parent's
/// UseSubGameobject for 2 s. NextHelp passes the hint to obNext, or does nothing when obNext is
/// unset.
/// </summary>
public class ButtonDressup : MonoBehaviour {
	
	public GameObject preItem;
	public GameObject obHelp;
	
	
	public enum State
	{
		Show,
		CreatePre,
		Multi,
		ShowAndNext
		
	}
	
	public State curentState = State.CreatePre;
	
	bool check;
	
	int dem;
	
	public int level;
	
	public GameObject obNext;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	public bool noScale;
	void OnMouseEnter(){
		if(!noScale){
			transform.localScale = new Vector3(1.2f, 1.2f, 1);
		}
	}
	void OnMouseExit(){
		transform.localScale = new Vector3(1,1,1);
	}
	
	void OnMouseUpAsButton(){
		
		SendMessage(curentState.ToString(), SendMessageOptions.DontRequireReceiver);
	}
	
	void Enable(){
		transform.parent.GetComponent<UseSubGameobject>().EnableBoxAll();
	}
	
	void CreatePre(){
		
		if(obHelp != null)
		obHelp.SetActive(false);
		
		transform.parent.GetComponent<UseSubGameobject>().DisableBoxAll();
		
		// preItem must carry a UseImageControl, because the copy is set to index level straight
		// away.
		GameObject obpre = Instantiate(preItem, transform.position, Quaternion.identity) as GameObject;
		
		obpre.GetComponent<UseImageControl>().Show(level);
		Invoke( "Enable", 2);
	}
	
	void NextHelp(){
		if(obNext!=null){
			if(obNext.activeSelf){
				
				obNext.SendMessage("IsHelp", SendMessageOptions.DontRequireReceiver);
			}else{
				obNext.SetActive(true);
			}
		}
	}
	
	
	void Show(){
	
		preItem.SetActive(true);
		
		obHelp.SetActive(false);
		
		collider2D.enabled = false;
	}
	
	/// <summary>
	/// This object is deactivated before the Show(0) and NextHelp calls. Those are direct calls, so
	/// they still run.
	/// </summary>
	void ShowAndNext(){
		preItem.SetActive(true);
		
		obHelp.SetActive(false);
		
		gameObject.SetActive(false);
		
		if(gameObject.GetComponent<UseImageControl>()!= null)
		gameObject.GetComponent<UseImageControl>().Show(0);
		
		NextHelp();
	}
	
	void Multi(){
		// One more copy per tap while the siblings stay on; Colldown clears check for the next.
		if(check)
			return;
		check = true;
		
		if(obHelp != null)
		obHelp.SetActive(false);
		
		GameObject obpre = Instantiate(preItem, transform.position, Quaternion.identity) as GameObject;
		
		obpre.GetComponent<UseImageControl>().Show(level);
		
		dem ++;
		// Help passes on with the first copy only.
		if(dem == 1)
			NextHelp();
		
		Invoke("Colldown", 1);
	}
	
	void Colldown(){
		check = false;
	}
	
	void IsHelp(){
		obHelp.SetActive(true);
		collider2D.enabled = true;
	}
}
