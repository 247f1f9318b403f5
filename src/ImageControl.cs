using UnityEngine;

/// <summary>
/// Shows a picture made at run time, such as the photo ButtonController.Capture takes.
/// </summary>
public class ImageControl : MonoBehaviour {
	
	public void Show(Sprite image){
		GetComponent<SpriteRenderer>().sprite = image;
	}
}
