using UnityEngine;

/// <summary>
/// Optionally sets the renderer's sorting order and schedules self-destruction after timeLife
/// seconds.
/// </summary>
public class SortingLayer : MonoBehaviour
{
		public bool IsSortLayer;
		public bool IsDestroy;
		public int layer;
		public float timeLife;

		// Use this for initialization
		void Awake ()
		{
				if (IsSortLayer) {
						renderer.sortingOrder = layer;
			
				}
				if (IsDestroy) {
						Invoke ("Kill", timeLife);
			
				}
		}
		void Kill(){
			Destroy(gameObject);
		}

		void Start ()
		{
	
		}

		// Update is called once per frame
		void Update ()
		{
	
		}
}
