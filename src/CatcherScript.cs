/*
 * Drives the claw through a four-step cycle counted by pushCount modulo 4: slide sideways, wait,
 * slide in depth, then drop, grab and return. Both button presses and reaching a travel limit
 * advance the count, and PushDown then starts the sound or the descent for the new step. The
 * static flags are shared with the camera, arm and indicator scripts, which read them to time
 * their own work.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CatcherScript : MonoBehaviour {
    private Vector3 sPos;
    private Vector3 deltaPos;
    private float xMovement;
    private float zMovement;
    public float moveSpeed = 0.005f;

    /// <summary>
    /// Its value modulo 4 is the phase: 1 is the sideways move, 2 is waiting, 3 is the depth move,
    /// and 0 is idle or dropping.
    /// </summary>
    public static int pushCount;
    public static bool prizeGetFlag;
    public static bool moveFlag;
    public static bool compleateFlag;
    private bool isfirst;

    private AudioSource audioSource;
    public AudioClip DepthAudioClip;
    public AudioClip DownAudioClip;
    public AudioClip UpAudioClip;

    private GameObject ColGameObject;
    // Use this for initialization
    void Start () {
        audioSource = GetComponent<AudioSource>();
        prizeGetFlag = false;
        sPos= transform.position;
        pushCount = 0;
        moveFlag = false;
        // Starts true, so the button is ignored until another component clears it.
        compleateFlag = true;
        isfirst = false;
	}
	
	// Update is called once per frame
	void Update () {
        //ボタンを押した時
        if(Input.GetButtonDown("Fire1") && !moveFlag && !prizeGetFlag && !compleateFlag){
            pushCount ++;
            audioSource.Stop();
            PushDown();
            // Runs on the first accepted press only, hiding the title text, removing the credit
            // panel and setting the rotate camera's angle.
            if(!isfirst){
                GameObject.Find("CenterText").GetComponent<Text>().enabled = false;
                Destroy(GameObject.Find("CreditPanel").gameObject);
                CameraRotate.timeDeg = 360;
                isfirst = true;
            }
        }
        switch(pushCount%4){
            case 0:
                break;
            case 1:
                PushOne();
                break;
            case 3:
                PushTwo();
                break;
        }
	}

    void PushOne(){//横移動
            transform.position = sPos+new Vector3(xMovement,0);
            if(xMovement < 1.95f){
                xMovement+= moveSpeed;
            }else{
                // Reaching the 1.95 limit advances to phase 2, just as a press would.
                pushCount ++;
                PushDown();
            }
    }

    void PushTwo(){//縦
        if(zMovement < 2){
            zMovement+= moveSpeed;
        }else{
            // Phase 0 follows; PushDown resets zMovement before the next line runs, so the claw
            // stays where it stopped.
            pushCount++;
            deltaPos = transform.position;
            PushDown();
        }
        transform.position = deltaPos+new Vector3(0,0,zMovement);
    }

    void PushDown(){
        if(pushCount%4 == 0){
            xMovement = zMovement = 0;
            moveFlag = true;
            StartCoroutine("sPosMove");
        }
        if(pushCount%4 == 1){
            audioSource.clip = DepthAudioClip;
            audioSource.Play();
        }
        if(pushCount%4 == 3){
            deltaPos = transform.position;
            audioSource.Play();
        }
    }
    /// <summary>
    /// Each wait matches its iTween duration, so the moves finish in order: down 1.6 in 4.5 s, arm
    /// 3 s, up in 5 s, back in 7 s, and moveFlag clears after 19.5 s.
    /// </summary>
    IEnumerator sPosMove(){
        audioSource.clip = DownAudioClip;
        audioSource.Play();
        iTween.MoveTo(gameObject,transform.position-new Vector3(0,1.6f),4.5f);
        yield return new WaitForSeconds(4.5f);
        MovingArm.armRotateFlag = true;
        yield return new WaitForSeconds(3f);
        audioSource.Stop();
        audioSource.clip = UpAudioClip;
        audioSource.Play();
        iTween.MoveTo(gameObject,transform.position+new Vector3(0,1.6f),5f);
        yield return new WaitForSeconds(5f);
        audioSource.Stop();
        audioSource.loop = false;
        audioSource.clip = DepthAudioClip;
        audioSource.Play();
        Hold();
        iTween.MoveTo(gameObject,sPos,7f);//竿戻す
        yield return new WaitForSeconds(7f);
        audioSource.Stop();
        audioSource.loop = true;
        moveFlag = false;
    }

    /// <summary>
    /// Receives collisions forwarded from child colliders and remembers the last Prize-tagged
    /// object touched.
    /// </summary>
    void RedirectedOnCollisionStay(Collision collision){
        if(collision.gameObject.tag== "Prize" && ColGameObject!=collision.gameObject){
            ColGameObject = collision.gameObject;
       }
    }

    void Hold(){
        if(ColGameObject){
            // Only a prize lifted above 0.45 is parented, so it rides along as the claw returns to
            // sPos.
            if(ColGameObject.transform.position.y > 0.45f){
                ColGameObject.transform.parent = transform;
            }
        }
    }
}
