using UnityEngine;

/// <summary>
/// Keeps the image link and object name that LoadRemotePolicy fetched, at start and at the end.
/// </summary>
public class LoadXmlImage : MonoBehaviour {
	
	public string url;
	public string objInstantiate;
	
	public string urlEnd;
	public string objInstantiateEnd;
	
	public void ParseDataServer(string url, string objInstantiate){
		this.url = url;
		this.objInstantiate = objInstantiate;
	}
	
	public void ParseDataServerEnd(string url, string objInstantiate){
		urlEnd = url;
		objInstantiateEnd = objInstantiate;
	}
}
