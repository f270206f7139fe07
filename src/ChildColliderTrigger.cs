/*
 * Forwards collisions from a child collider to the root object, so a handler there such as
 * CatcherScript's receives them.
 */
using UnityEngine;

public class ChildColliderTrigger : MonoBehaviour {
    private GameObject parent;
    // Use this for initialization
    void Start () {
        parent = gameObject.transform.root.gameObject;
    }

    public void OnCollisionStay(Collision collision){
        parent.SendMessage("RedirectedOnCollisionStay",collision);
    }
}
