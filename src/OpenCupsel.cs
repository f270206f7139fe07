using UnityEngine;

public class OpenCupsel : MonoBehaviour {

public float speed ;

private float yPos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        yPos += speed;
        transform.localPosition = new Vector3(0,yPos,0);
        // Removes the half once it is 2 units from the parent, e.g. after 200 frames at 0.01.
        if(Mathf.Abs(yPos) >2)Destroy(gameObject);
	}
}
