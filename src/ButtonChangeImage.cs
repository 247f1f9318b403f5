/*
 * A tap forwards mess as a message to one of the methods here. Each method changes what obChange
 * shows through its UseImageControl or UseSubGameobject component. In the cycling methods,
 * checkIndex steps through 0 to maxIndex-1 across taps. Elsewhere maxIndex is instead a fixed
 * index to show, or a step added to the current id. SetImage, SetSprite and SetChange lock the
 * collider for one second, and EnableBox unlocks it.
 */
using UnityEngine;

public class ButtonChangeImage : MonoBehaviour {
	
	public GameObject obChange;
	
	public string mess;
	
	bool checkActive;
	
	public int maxIndex;
	
	int checkIndex;
	
	public GameObject effect;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	void OnMouseUp(){
}
	

	void OnMouseDown(){
	
	
	
	}
	void OnMouseUpAsButton(){
		SendMessage(mess, SendMessageOptions.DontRequireReceiver);
	}
	
	void SetImage(){
		
		collider2D.enabled = false;
		obChange.GetComponent<UseImageControl>().Show(maxIndex);
		
		Invoke("EnableBox", 1);
	}
	
	void EnableBox(){
		collider2D.enabled = true;
	}
	
	void ChangeImage(){
		if(effect != null){
			Instantiate(effect, obChange.transform.position, Quaternion.identity);
		}
		
		// Increments before showing, so the first tap shows 1. With maxIndex 3, successive taps
		// show 1, 2, 0, 1.
		checkIndex ++;
		
		if(checkIndex == maxIndex){
			checkIndex = 0;
		}
		
		obChange.GetComponent<UseImageControl>().Show(checkIndex);
	
	}
	
	void ChangeImageAll(){
		if(effect != null){
			Instantiate(effect, obChange.transform.position, Quaternion.identity);
		}
		
		checkIndex ++;
		if(checkIndex == maxIndex){
			checkIndex = 0;
		}
		
		obChange.GetComponent<UseSubGameobject>().ShowDressAll(checkIndex);
	}
	
	void Active(){
		if(effect != null){
			Instantiate(effect);
		}
		
		
		
		// checkActive starts false, so the first tap activates obChange and the next one hides it
		// again.
		if(checkActive){
			checkActive = false;
		}else if(!checkActive){
			checkActive = true;
		}
		obChange.SetActive(checkActive);
		
	}
	
	void ChangeKieuToc(){
		
		int checkId = obChange.GetComponent<UseImageControl>().id;
		
		// Moves only within the current group of three ids. Id 4 plus 1 gives 5, still group 1, so
		// it is shown. Id 5 plus 1 gives 6, which is group 2, so nothing changes. The >= 0 test is
		// needed because integer division puts -1 in group 0: id 1 plus -2 gives -1, which passes
		// the group test but fails this one.
		if((checkId/3)==((checkId+maxIndex)/3) && (checkId+maxIndex)>=0){
			checkId = checkId+maxIndex;
			obChange.GetComponent<UseImageControl>().Show(checkId);
			
		}
	}
	
	void ChangeTocXoan(){
		
		int checkId = obChange.GetComponent<UseImageControl>().id;
		
		// Accepts any resulting id from 0 to 8, regardless of group.
		if((checkId+ maxIndex)<9 && (checkId+ maxIndex)>=0){
			checkId = checkId + maxIndex;
			obChange.GetComponent<UseImageControl>().Show(checkId);
		}
		
				
		
	}
	
	void ChangeCa(){
		if(effect != null){
			Instantiate(effect, Vector3.zero, Quaternion.identity);
		}
		
		checkIndex ++;
		
		if(checkIndex == maxIndex){
			checkIndex = 0;
		}
		
		obChange.GetComponent<UseSubGameobject>().ChangeCa(checkIndex);
			
	}
	
	void SetSprite(){
		if(effect != null){
			Instantiate(effect, transform.position, Quaternion.identity);
		}
		obChange.GetComponent<UseImageControl>().Show(maxIndex);
		collider2D.enabled = false;
		
		Invoke("EnableBox", 1);
	}
	
	void SetChange(){
		if(effect != null){
			Instantiate(effect, transform.position, Quaternion.identity);
		}
		obChange.GetComponent<UseSubGameobject>().ChangeSpriteSub(maxIndex);
		collider2D.enabled = false;
		
		Invoke("EnableBox", 1);
		
	}
	
	void Phao(){
		obChange.GetComponent<UseImageControl>().Show(0);
		
		gameObject.SetActive(false);
		
		if(effect != null){
			effect.GetComponent<UseSubGameobject>().RandomHelpSub();
		}
	}
}
