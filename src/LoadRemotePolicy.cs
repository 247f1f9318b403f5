/*
 * Fetches text from LinkServer on Start, then from LinkServerForEnd 3 s later. Each reply is a
 * '|'-separated list of key=value fields, read by position. The values are passed to LoadXmlImage
 * and LoadAdsInApp on the "LoadAdsApp" object, and the first reply also sets the privacy and
 * policy flags. DontDestroyOnLoad keeps this object, and the flags it holds, across scene loads.
 */
using UnityEngine;
using System.Collections;

public class LoadRemotePolicy : MonoBehaviour {
	
	public string LinkServer;
	private string StringData;
	
	public string LinkServerForEnd;
	
	public enum ParentsControl{
		Off,
		On
	}
	public ParentsControl BtPrivacyShow;

	
	public enum PolicyControl{
		Off,
		On
	}
	public PolicyControl PolicyShow = PolicyControl.On;
	
	public int loadTime = 5;
	public int showTime = 2;
	
	private bool CountTime;
	
	public int caseToUse = 2;
	
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
		
		RequestFromServer();
		
		// The first repeat calls CancelInvoke, which stops every pending invoke on this behaviour.
		// So the second request is made only once, 3 s after Start.
		InvokeRepeating("delayEndDownload",3f, 3f);
		
	}
	
	void delayEndDownload(){
		
			CancelInvoke();
		
			RequestFromServer2();
			Debug.Log("DOWNLOAD END");
	}
	
	public void RequestFromServer2(){
		WWW www = new WWW(LinkServerForEnd);
		StartCoroutine(WaitForRequestData2 (www));
	}
	
	IEnumerator WaitForRequestData2 (WWW www) {
			yield return www;
			
			// check for errors
			if (www.error == null) {
					StringData = www.text;
					ParseDataServerEnd (StringData);
			}
	}
	
	void ParseDataServerEnd(string data){
		
		// Positions 0 and 1 are the in-app values, 2 is the object and 3 is the URL. Only the text
		// after the first '=' and before any second '=' is kept, so "url=a=b" yields "a".
		string[] fields = data.Split('|');
		string[] objectPair = fields[2].Split('=');
		string[] urlPair = fields[3].Split('=');
		
		GameObject.Find("LoadAdsApp").GetComponent<LoadXmlImage>().ParseDataServerEnd(urlPair[1],objectPair[1]);
		
		string[] inAppPair = fields[0].Split('=');
		string[] inAppMaxPair = fields[1].Split('=');
		
		GameObject.Find("LoadAdsApp").GetComponent<LoadAdsInApp>().ParseDataServerEnd(inAppPair[1],inAppMaxPair[1]);
	}
	
	
	public void RequestFromServer(){
		WWW www = new WWW(LinkServer);
		StartCoroutine(WaitForRequestData (www));
	}
	
	IEnumerator WaitForRequestData (WWW www) {
			// If the request reports an error, nothing is parsed, and the fields keep their
			// Inspector values.
			yield return www;
			
			// check for errors
			if (www.error == null) {
					StringData = www.text;
					ParseDataServer (StringData);
			}
	}
	
	/// <summary>
	/// Field positions are: 0 parents control, 1 policy, 2 case, 3 load time, 4 show time, 5 and 6
	/// in-app, 7 object, 8 URL. Fields are read in code order. If an int.Parse throws, the calls
	/// below it are not reached, including the flag updates at the end.
	/// </summary>
	void ParseDataServer(string data){
		
		string[] fields = data.Split('|');
		
		string[] parentsPair = fields[0].Split('=');
		string parentsControl = parentsPair[1];
		
		string[] policyPair = fields[1].Split('=');
		string policyControl = policyPair[1];
	
		
		string ControlOn = "on";
		
		
		string[] loadTimePair = fields[3].Split('=');
		
		string[] showTimePair = fields[4].Split('=');
		
		string[] casePair = fields[2].Split('=');
		caseToUse = int.Parse(casePair[1]);
		loadTime = int.Parse(loadTimePair[1]);
		showTime = int.Parse(showTimePair[1]);
		
		string[] objectPair = fields[7].Split('=');
		string objInstantiate = objectPair[1];
		
		string[] urlPair = fields[8].Split('=');
		string url = urlPair[1];
		
		GameObject.Find("LoadAdsApp").GetComponent<LoadXmlImage>().ParseDataServer(url,objInstantiate);
		
		string[] inAppPair = fields[5].Split('=');
		string inApp = inAppPair[1];
		
		string[] inAppMaxPair = fields[6].Split('=');
		string inAppMax = inAppMaxPair[1];
		
		GameObject.Find("LoadAdsApp").GetComponent<LoadAdsInApp>().ParseDataServer(inApp,inAppMax);
		
		// Only the exact lowercase text "on" switches a flag on. Any other value, including "On",
		// switches it off.
		if (parentsControl.Equals (ControlOn)) {
			BtPrivacyShow = ParentsControl.On;
		}else {
			BtPrivacyShow = ParentsControl.Off;
		}
		
		if (policyControl.Equals (ControlOn)) {
			PolicyShow = PolicyControl.On;
		}else {
			PolicyShow = PolicyControl.Off;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
