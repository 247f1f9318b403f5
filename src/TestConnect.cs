using UnityEngine;
using System.Collections;

/// <summary>
/// Connected turns true once the request to link is answered.
/// </summary>
public class TestConnect : MonoBehaviour {
	
	public string link;
	
	public bool Connected;
	
	void Start () {
		StartCoroutine(WaitForRequest(new WWW(link)));
	}
	
	IEnumerator WaitForRequest (WWW www) {
		yield return www;
		
		if (www.error == null) {
			Connected = true;
		}
	}
	
	public bool InternetConnect(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
