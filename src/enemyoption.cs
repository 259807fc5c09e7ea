using UnityEngine;

/// <summary>
/// Marker component for boss satellites. It gives them no behaviour of their own.
/// </summary>
public class enemyoption : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    void OnCollisionEnter(Collision col)
    {
    }
}
