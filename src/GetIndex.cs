using UnityEngine;
using UnityEngine.UI;

public class GetIndex : MonoBehaviour {
	/// <summary>
	/// Public, so Unity serializes it; unset, it defaults to 0.
	/// </summary>
	public int index;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
