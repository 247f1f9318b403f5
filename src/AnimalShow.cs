using UnityEngine;

public class AnimalShow : MonoBehaviour {
	
	public int index;
	
	// Use this for initialization
	void Start () {
		
		// Only the character whose index matches the saved "IndexChar" stays active; the default
		// is 0.
		if(index != PlayerPrefs.GetInt("IndexChar", 0)){
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
	}
}
