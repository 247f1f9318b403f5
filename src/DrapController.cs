using UnityEngine;

/// <summary>
/// A part of a UseSubGameobject group that keeps its place and is re-armed for help.
/// </summary>
public class DrapController : MonoBehaviour {
	
	public GameObject obHelp;
	
	public Vector3 savePos;
	
	public void SavePosition(){
		savePos = transform.position;
	}
	
	public void IsHelp(){
		if(obHelp != null)
		obHelp.SetActive(true);
		collider2D.enabled = true;
	}
}
