/*
 * Reacts to prizes falling into its trigger by queuing them and running a timed presentation for
 * each. cameraFlag steps through 1 (drop view, wait 1.5 s), 2 (prize spinning before the rotate
 * camera, wait 3 s) and 3 (waiting for a press) before returning to 0. Prizes are shown newest
 * first, and the tenth catch ends the game with a completion display instead. It sets
 * CatcherScript.prizeGetFlag while busy, which holds the claw's button until the player confirms.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCamera : MonoBehaviour {
    private Camera getCamera;
    private Camera mainCamera;
    private Camera rotateCamera;
    private Light rotateLight;
    /// <summary>
    /// 0 is idle, 1 the drop view, 2 showing a prize, and 3 waiting for Fire1 after the last prize.
    /// </summary>
    private int cameraFlag;

    /// <summary>
    /// Number of prizes in getPrizeGameObject still to show; the newest sits at index prizecount-1.
    /// </summary>
    private int prizecount;

    private Vector3 CameraPos;

    public AudioClip MedetaiAudioClip;
    public AudioClip DropAudioClip;
    private AudioSource audioSource;



    /// <summary>
    /// Total prizes caught since the scene loaded; it is not reduced when a prize is shown.
    /// </summary>
    public static int GetPrizeCount;

    /// <summary>
    /// Holds three prizes at first and grows when more drop in before the queue empties.
    /// </summary>
    private GameObject[] getPrizeGameObject = new GameObject[3];

    private float timer;

    private float setTime = 1.5f;
    private float setTime2 = 3;
    

	// Use this for initialization
	void Start () {
        GetPrizeCount= 0;
        audioSource = GetComponent<AudioSource>();
        GameObject obj = GameObject.Find("RotateCamera");
        CameraPos = obj.transform.position;
        rotateCamera = obj.GetComponent<Camera>(); 
        getCamera = GameObject.Find("getCamera").GetComponent<Camera>();
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        rotateLight = GameObject.Find("RotateSpotlight").GetComponent<Light>();
        cameraFlag = 0;
    }
	
	// Update is called once per frame
	void Update () {
        //ゲット後の動きｔカメラの動き管理
        if(CatcherScript.prizeGetFlag && cameraFlag != 0 && Input.GetButtonDown("Fire1")&&cameraFlag == 3){
            CatcherScript.prizeGetFlag = false;
            cameraFlag = 0;
        }

        if(cameraFlag == 1){
            timer += Time.deltaTime;
            if(timer >=setTime){
                PrizeShow();
                timer = 0;
            }
        }else if(cameraFlag == 2){
            timer += Time.deltaTime;
            if(timer >=setTime2){
                AfterPrizeShow();
                timer = 0;
            }
        }
    }

    //賞品入手カメラ
    public void OnTriggerEnter(Collider other){   
        if(other.transform.tag == "Prize" || other.transform.tag == "Choco"){
            mainCamera.enabled = false;
            getCamera.enabled = true;
            audioSource.clip = DropAudioClip;
            audioSource.Play();
            GetPrizeCount ++;
            // Doubles a full array, e.g. a fourth waiting prize grows 3 slots to 6, and a seventh
            // grows them to 12.
            if(prizecount == getPrizeGameObject.Length){
                System.Array.Resize(ref getPrizeGameObject, prizecount * 2);
            }
            getPrizeGameObject[prizecount] = other.gameObject;
            prizecount++;
            PrizeGet();
            if(other.transform.tag == "Choco"){
            }
        }
    }

    private void PrizeGet(){
        CatcherScript.prizeGetFlag = true;
        mainCamera.enabled = false;
        getCamera.enabled = true;
        cameraFlag = 1;
        // Reaching ten catches marks completion, which PrizeShow checks so it shows the ending
        // instead of the prize.
        if(GetPrizeCount >= 10){
            CatcherScript.compleateFlag = true;
        }
    }

    private void PrizeShow(){
        rotateCamera.enabled = true;
        getCamera.enabled = false;
        audioSource.clip = MedetaiAudioClip;
        audioSource.Play();
        rotateLight.enabled = true;
        if(CatcherScript.compleateFlag){//コンプリート
            GameObject.Find("CenterText").GetComponent<Text>().text = "コンプリート\nおめでとう";
            GameObject.Find("CenterText").GetComponent<Text>().enabled = true;
            GameObject.Find("Prize").SendMessage("Compleate"); 
            // Resetting to 0 leaves prizeGetFlag set, so the claw's button stays blocked after
            // completion.
            cameraFlag = 0;
        }else {
            cameraFlag = 2;
            // The newest prize is stopped, placed 1 unit in front of and 0.3 below the rotate
            // camera's start position, then spun without gravity.
            getPrizeGameObject[prizecount - 1].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            getPrizeGameObject[prizecount - 1].GetComponent<Rigidbody>().velocity = Vector3.zero;
            getPrizeGameObject[prizecount - 1].transform.eulerAngles = new Vector3(0,0,0);
            getPrizeGameObject[prizecount - 1].transform.position = CameraPos +new Vector3(0f,-0.3f,1f);
            getPrizeGameObject[prizecount - 1].GetComponent<Rigidbody>().useGravity = false;
            getPrizeGameObject[prizecount - 1].AddComponent<RotateObject>();
            if(getPrizeGameObject[prizecount - 1].transform.tag == "Choco"){
                // A Choco prize splits open: its two halves move in opposite directions at 0.01
                // per frame until OpenCupsel removes them.
                getPrizeGameObject[prizecount - 1].transform.FindChild("TopHerfSphere").gameObject.AddComponent<OpenCupsel>();
                getPrizeGameObject[prizecount - 1].transform.FindChild("TopHerfSphere").gameObject.GetComponent<OpenCupsel>().speed = 0.01f;
                getPrizeGameObject[prizecount - 1].transform.FindChild("ButtomHerfSphere").gameObject.AddComponent<OpenCupsel>();
                getPrizeGameObject[prizecount - 1].transform.FindChild("ButtomHerfSphere").gameObject.GetComponent<OpenCupsel>().speed = -0.01f;
                GameObject.Find("CenterText").GetComponent<Text>().text = "チョコレート\nゲット！";
                GameObject.Find("CenterText").GetComponent<Text>().enabled = true;
            }
        }
    }

    private void AfterPrizeShow(){
            Destroy(getPrizeGameObject[prizecount-1]);
            prizecount--;
            // Remaining prizes loop back through PrizeGet, which restarts the 1.5 s and 3 s timers
            // for each one.
            if(prizecount >0){
                PrizeGet();
            }else{
                mainCamera.enabled = true;
                rotateCamera.enabled = false;
                rotateLight.enabled = false;
                cameraFlag =3;
                GameObject.Find("CenterText").GetComponent<Text>().enabled = false;
            }
    }
}
