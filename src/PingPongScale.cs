/*
 * Shows and pulses a hint for the claw phase given by countNum, reading CatcherScript.pushCount
 * modulo 4.
 */
using UnityEngine;

public class PingPongScale : MonoBehaviour {
    private float deltatime;
    private float val;
    public int countNum;
    private float sScale;
    private bool flag;

    // Use this for initialization
    void Start () {
        deltatime=0;
        sScale = transform.localScale.y;
        flag = false;
        GetComponent<MeshRenderer>().enabled = false;
    }
	
    // Update is called once per frame
    void Update () {
        // Appears one phase early, e.g. countNum 1 shows while idle at phase 0, but not during a
        // drop.
        if(CatcherScript.pushCount%4 == countNum-1 && !CatcherScript.moveFlag){
            GetComponent<MeshRenderer>().enabled = true;
        }else if(CatcherScript.pushCount%4 == countNum){
            deltatime += Time.deltaTime;
            // PingPong runs from 0 to 0.5 and back each second, so the y and z scale move between
            // sScale and sScale+0.05.
            val=0.1f*Mathf.PingPong(deltatime,0.5f)+sScale;
            transform.localScale = new Vector3(0.02f,val,val);
            flag = false;
        }else if(CatcherScript.pushCount%4 == countNum+1 && !flag || CatcherScript.pushCount%4 == 0 && countNum == 3 && !flag){
            GetComponent<MeshRenderer>().enabled=false;
            deltatime = 0;
            transform.localScale = new Vector3(sScale*0.1f,sScale,sScale);
            flag = true; 
        }
    }
}
