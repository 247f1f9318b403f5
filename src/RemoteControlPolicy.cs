/*
 * Shows or hides the privacy button and the policy popup according to the flags LoadRemotePolicy
 * holds on the "LoadAdsApp" object. Awake applies the flags once. Update then hides the button
 * whenever TestConnect reports no connection, and re-applies the flag once connected.
 */
using UnityEngine;

public class RemoteControlPolicy : MonoBehaviour
{

		LoadRemotePolicy RemoteCtrl;

		TestConnect TestConnect;
		public GameObject BtPrivacy;
		public GameObject PopUpPolicy_destroy;
		public GameObject PopUpPolicy2_dontDestroy;
		
		void Awake(){
			if (GameObject.Find ("LoadAdsApp") != null) {
				
			RemoteCtrl = GameObject.Find("LoadAdsApp").GetComponent<LoadRemotePolicy>();
				TestConnect = GameObject.Find ("LoadAdsApp").GetComponent<TestConnect>();
			}
			
			
			if (RemoteCtrl.BtPrivacyShow == LoadRemotePolicy.ParentsControl.Off) {
				
				BtPrivacy.SetActive(false);
			} else {
				  BtPrivacy.SetActive(true);
			}
			
			if (RemoteCtrl.PolicyShow == LoadRemotePolicy.PolicyControl.Off) {
				if(PopUpPolicy_destroy != null)
					PopUpPolicy_destroy.SetActive (false);
				
			} else {
				if(PopUpPolicy_destroy != null)
					PopUpPolicy_destroy.SetActive (true);
			}
		}
		
		void Start ()
		{
				
		}
		
		void ShowPopup(){
			PopUpPolicy2_dontDestroy.SetActive(true);
		}

		// Update is called once per frame
		void Update ()
		{
		
			// When offline, the button is hidden first. When connected, the following checks set
			// it to match BtPrivacyShow. The flag is read every frame, so a later change made by
			// LoadRemotePolicy still takes effect.
			if (!TestConnect.InternetConnect () || !TestConnect.Connected ) {
				if (BtPrivacy.activeInHierarchy) {
					BtPrivacy.SetActive(false);
				}	
			} 
		
			if (TestConnect.Connected && RemoteCtrl.BtPrivacyShow == LoadRemotePolicy.ParentsControl.On) {
				if (!BtPrivacy.activeInHierarchy) {
			 		BtPrivacy.SetActive(true);
		 	 	}
			}
			if (TestConnect.Connected && RemoteCtrl.BtPrivacyShow == LoadRemotePolicy.ParentsControl.Off) {
				if (BtPrivacy.activeInHierarchy) {
					BtPrivacy.SetActive(false);
				}
			}
		}
}
