using UnityEngine;

/// <summary>
/// On the Main Camera: whether the screen leaves room for the banner.
/// </summary>
public class FullScreen : MonoBehaviour {
	
	public bool EnableBanner = true;
}
