/*
 * Turns a camera toward a target every frame and, while any key is held, eases it toward a
 * destination object.
 */
using UnityEngine;

public class CameraAttention : MonoBehaviour  {
    public GameObject destination;
    public GameObject lookAtPos;
    public float moveSpeed ;
    public float rotateSpeed ;

    // Use this for initialization
    void Start () {
        // The component removes itself when its object has no Camera, so Update never runs on an
        // object that is not a camera.
        if(GetComponent<Camera>() == null) Destroy(this);
    }

    // Update is called once per frame
    void Update () {
        transform.LookAt(Vector3.Lerp(transform.position,
                                      lookAtPos.transform.position,
                                      Mathf.Min(Time.time * rotateSpeed, 1)));
        if(Input.anyKey && Vector3.Distance(transform.position, destination.transform.position) > 0.1f){
            // Each frame covers the fraction moveSpeed*deltaTime of the remaining distance, so the
            // motion slows near the end and stops once it is within 0.1 units.
            transform.position = Vector3.Lerp(transform.position, destination.transform.position, moveSpeed * Time.deltaTime);
        }
    }

    Vector3 LerpAngle(Quaternion a, Quaternion b, float t){
        float xAxis = Mathf.LerpAngle (a.x, b.x, t);
        float yAxis = Mathf.LerpAngle (a.y, b.y, t);
        float zAxis = Mathf.LerpAngle (a.z, b.z, t);
        return new Vector3 (xAxis, yAxis, zAxis);
    }
}
