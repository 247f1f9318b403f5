/*
 * Picks a random item index, has objectShow display it and has objectPick mark that sub as
 * thinking.
 */
using UnityEngine;

public class ThinkController : MonoBehaviour {
	public GameObject objectPick;
	public GameObject objectShow;
	public bool check;
	public static int index = -1;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void MakeThink()
	{
		// Gives 0 to 5; with check set, the loop rerolls until the value differs from the static
		// index shared by all instances.
		int rd = Random.Range (0, 6);
		if (check) {
			while(rd == index) {
				rd = Random.Range (0, 6);
			}
			index = rd;
		}
		objectShow.GetComponent<UseImageControl>().Show(rd);
		objectPick.GetComponent<UseSubGameobject>().ShowThink(rd);
	}

}
