/*
 * Makes a bar follow one horizontal axis of the catcher while keeping its own starting height.
 */
using UnityEngine;

public class DepthBar : MonoBehaviour {
    private Vector3 barPos;
    private Vector3 sPos;
    public GameObject CatcherGameObject;

    /// <summary>
    /// Set to 0 for the depth bar and 1 for the side bar; any other name leaves the default 0.
    /// </summary>
    private int flag;
    
	// Use this for initialization
	void Start () {
        sPos = transform.position;
        if(gameObject.name == "catcherDepthBar"){
            flag = 0;
        }else if(gameObject.name == "catcherSideBar"){
            flag = 1;
        }
    }
	
	// Update is called once per frame
	void Update () {
        barPos = CatcherGameObject.transform.position;
        if(flag == 0){
            // Yields (catcher x, start y, 0); the side bar instead gets (0, start y, catcher z).
            transform.position = barPos-new Vector3(0,barPos.y-sPos.y,barPos.z);
        }else if(flag == 1){
            transform.position = barPos-new Vector3(barPos.x,barPos.y-sPos.y,0);
        }
    }
}
