using UnityEngine;

/// <summary>
/// Keeps the inApp and inAppMax values that LoadRemotePolicy fetched, at start and at the end.
/// </summary>
public class LoadAdsInApp : MonoBehaviour {
	
	public string inApp;
	public string inAppMax;
	
	public string inAppEnd;
	public string inAppMaxEnd;
	
	public void ParseDataServer(string inApp, string inAppMax){
		this.inApp = inApp;
		this.inAppMax = inAppMax;
	}
	
	public void ParseDataServerEnd(string inApp, string inAppMax){
		inAppEnd = inApp;
		inAppMaxEnd = inAppMax;
	}
}
