// A small replacement for the iTween tweening library, which NuGet does not serve: only MoveTo, RotateTo and
// Hash, linear, each tween ending exactly on its target. The static calls add this component to the target;
// a new tween of the same kind on an object replaces the one running.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    private Vector3 moveFrom, moveTo, rotateFrom, rotateTo;
    private float moveStart, rotateStart;
    private float moveTime = -1, rotateTime = -1;

    public static void MoveTo(GameObject target, Vector3 position, float time) {
        iTween tween = On(target);
        tween.moveFrom = target.transform.position;
        tween.moveTo = position;
        tween.moveStart = Time.time;
        tween.moveTime = time;
    }

    // Turns the eulerAngles axes named "x", "y" and "z" in args to those angles over its "time".
    public static void RotateTo(GameObject target, Hashtable args) {
        iTween tween = On(target);
        Vector3 angles = target.transform.eulerAngles;
        tween.rotateFrom = angles;
        tween.rotateTo = new Vector3(Angle(args, "x", angles.x), Angle(args, "y", angles.y), Angle(args, "z", angles.z));
        tween.rotateStart = Time.time;
        tween.rotateTime = Convert.ToSingle(args["time"]);
    }

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    static iTween On(GameObject target) {
        iTween tween = target.GetComponent<iTween>();
        return tween ? tween : target.AddComponent<iTween>();
    }

    static float Angle(Hashtable args, string axis, float current) {
        return args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : current;
    }

    void Update() {
        if (moveTime >= 0) transform.position = Step(moveFrom, moveTo, moveStart, ref moveTime);
        if (rotateTime >= 0) transform.eulerAngles = Step(rotateFrom, rotateTo, rotateStart, ref rotateTime);
    }

    // Ends the tween on its target once its time has passed (within a millisecond of float rounding).
    static Vector3 Step(Vector3 from, Vector3 to, float start, ref float time) {
        float elapsed = Time.time - start;
        if (elapsed < time - 0.001f) return Vector3.Lerp(from, to, elapsed / time);
        time = -1;
        return to;
    }
}
