/*
 * Opens dialogOpen and deactivates every object in close when clicked; an object marked isEnd
 * also, on its first click and only if TestConnect reports a connection, hides the ad banner and
 * shows menu1 and menu2.
 */
using UnityEngine;

public class OpenDialog : MonoBehaviour {
	public GameObject dialogOpen;
	public GameObject[] close;
	public bool isEnd;
	public GameObject menu1;
	public GameObject menu2;
    private TestConnect Connect;
	// Use this for initialization
	void Start () {
	
	}

    private bool showEndOnce = true;
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseDown()
	{
        if (isEnd)
        {
            Debug.Log("aaa");
            if (showEndOnce)
            {
                // Cleared before the connection check, so a later click never retries even if the
                // first one found no connection.
                showEndOnce = false;
                Connect = GameObject.Find("LoadAdsApp").GetComponent<TestConnect>();
                if (Connect.Connected)
                {
					MyAdsManager.HideBanner();
					GameObject.Find("Main Camera").GetComponent<FullScreen>().EnableBanner = false;
                    menu1.SetActive(true);
                    menu2.SetActive(true);
                }
            }
            
        }
		dialogOpen.SetActive (true);
		for(int i =0; i<close.Length;i++)
		{
			close[i].SetActive(false);
		}
	}
}
