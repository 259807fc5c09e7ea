using UnityEngine;

/// <summary>
/// Removes its own object as soon as it wakes.
/// </summary>
public class Prefetch : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		Destroy(gameObject);
	}
}
