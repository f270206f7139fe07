using UnityEngine;

public class CameraRotate : MonoBehaviour {
    private Vector3 sPos;
    private Vector3 rotatePos;
	public static float timeDeg;
    public float rotateVal = 0.5f;

    public GameObject focusObj;

    private bool flag;
    
	// Use this for initialization
	void Start () {
        sPos = transform.position;
        timeDeg = 0;
        flag = false; 
    }
	
	// Update is called once per frame
	void Update () {
        // Orbits while the round is complete; the first Fire1 clears compleateFlag, the next frame
        // snaps back to the start pose and removes this component.
        if(CatcherScript.compleateFlag && !flag){
            timeDeg += rotateVal;
            // The orbit radius is the start z, e.g. z=-5 at 90 degrees gives x=5, z=0.
            rotatePos.x = sPos.z * Mathf.Sin(Mathf.Deg2Rad * -timeDeg);
            rotatePos.z = sPos.z * Mathf.Cos(Mathf.Deg2Rad * -timeDeg);
            rotatePos.y = sPos.y;
            transform.position = rotatePos;
            transform.LookAt(focusObj.transform.position);
        }else if(!flag){
            transform.position = sPos;
            transform.LookAt(focusObj.transform.position);
            flag = true;
            Destroy(this);
        }
        if(Input.GetButtonDown("Fire1") && CatcherScript.compleateFlag && !flag){
            CatcherScript.compleateFlag = false; 
        }
    }    
}
