/*
 * Swings the arm once per drop when CatcherScript raises armRotateFlag.
 */
using UnityEngine;
using System.Collections;

public class MovingArm : MonoBehaviour {
    public static bool armRotateFlag;
    private bool armFlag;
    private float rotateSetTime = 3;
	// Use this for initialization
	void Start () {
        armRotateFlag = false;
        armFlag = false;
    }
	
	// Update is called once per frame
	void Update () {
        // armFlag keeps Update from starting the coroutine again while the swing runs.
        if(armRotateFlag && !armFlag){
            StartCoroutine("Rotate");
            armFlag = true;
        }
	}

    IEnumerator Rotate(){
        iTween.RotateTo(gameObject,iTween.Hash("z",-38,"time",rotateSetTime));
        // The arm turns to z -38 over 3 s, holds until 12 s in, then returns to -10; both flags
        // clear 15 s after the start.
        yield return new WaitForSeconds(12f);
        iTween.RotateTo(gameObject,iTween.Hash("z",-10,"time",rotateSetTime));
        yield return new WaitForSeconds(rotateSetTime);
        armRotateFlag = false;
        armFlag = false;
    }
}
