/*
 * Fills the machine with prizes when the scene loads, picking one of two prize sets from a static
 * flag that survives reloads. It also handles the keys for reset, quitting and switching sets. It
 * removes the pocket guards once play begins, and on completion spawns a floating row of every
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScript : MonoBehaviour {
    /// <summary>
    /// Static, so keys 1 and 2 can set it and the reloaded scene still reads it.
    /// </summary>
    private static bool XmasFlag = false;
    private bool GuardFlag;
    public GameObject[] PrefabGameObject = new GameObject[6];
    public float guardTime = 0.3f;
    private int prizeNum = 10;

	// Use this for initialization
	void Start () {
        GuardFlag = false;
        if(XmasFlag){
            // The Xmas set places the first Length-4 prefabs low, then adds ten random picks from
            // indices 0 to 4, since Random.Range excludes the integer maximum.
            for(int i = 0 ;i < PrefabGameObject.Length-4 ;i ++){
                GameObject prize = (GameObject)Instantiate(PrefabGameObject[i],transform.position+new Vector3(UnityEngine.Random.Range(0,0.5f),-0.5f+0.1f*i,UnityEngine.Random.Range(-0.5f,0.5f)),transform.rotation);
                prize.transform.parent = transform;
            }
            for(int j = 0 ;j < prizeNum ;j ++){
                GameObject prize = (GameObject)Instantiate(PrefabGameObject[UnityEngine.Random.Range(0,5)],transform.position+new Vector3(UnityEngine.Random.Range(0,0.4f),1f+0.1f*j,UnityEngine.Random.Range(-0.5f,0.5f)),transform.rotation);
                prize.transform.parent = transform;
            }
        }else{
            // The other set places prefabs from index 5 upward, then adds five random picks from
            // indices 5 to 11.
            for(int i = 0 ;i < PrefabGameObject.Length-5 ;i ++){
                GameObject prize = (GameObject)Instantiate(PrefabGameObject[i+5],transform.position+new Vector3(UnityEngine.Random.Range(0,0.5f),1f+0.1f*i,UnityEngine.Random.Range(-0.5f,0.5f)),transform.rotation);
                prize.transform.parent = transform;
            }
            for(int j = 0 ;j < prizeNum-5 ;j ++){
                GameObject prize = (GameObject)Instantiate(PrefabGameObject[UnityEngine.Random.Range(5,12)],transform.position+new Vector3(UnityEngine.Random.Range(0f,0.5f),0.1f*j,UnityEngine.Random.Range(-0.5f,0.5f)),transform.rotation);
                prize.transform.parent = transform;
            }
            GameObject.Find("CenterText").GetComponent<Text>().text = "UFOキャッチャー";
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown("r")){//リセット
            SceneManager.LoadScene(0);
        }

        // Runs once, after compleateFlag first goes false when play starts.
        if(!GuardFlag && !CatcherScript.compleateFlag){
            Destroy(GameObject.Find("PocketGuard"));
            Destroy(GameObject.Find("PocketGuard1"));
            GuardFlag = true;
        }
        

        if(Input.GetKeyDown("escape")){
            Application.Quit();
        }else if(Input.GetKeyDown("1")){
            XmasFlag = true;
            SceneManager.LoadScene(0);
        }else if(Input.GetKeyDown("2")){
            XmasFlag = false;
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Invoked by name through SendMessage; lays every prefab in a row in front of RotateCamera,
    /// starting at x -0.6 in 0.3 steps, at 0.4 scale, floating and spinning.
    /// </summary>
    public void Compleate(){
        Vector3 cPos = GameObject.Find("RotateCamera").transform.position;
        for(int i = 0;i < PrefabGameObject.Length;i ++){
            GameObject prize = (GameObject)Instantiate(PrefabGameObject[i],cPos+new Vector3(-0.6f+0.3f*i,-0.3f,1f),transform.rotation);
            prize.transform.localScale = prize.transform.localScale*0.4f;
            prize.GetComponent<Rigidbody>().useGravity = false;
            prize.AddComponent<RotateObject>();
        }
    }
}
