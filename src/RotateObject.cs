using UnityEngine;

public class RotateObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // One degree per frame, so the spin rate follows frame rate.
        transform.eulerAngles += new Vector3(0,-1,0);
	}
}
