// Stand-in for the iTween plug-in, which is not on this machine: a small working replacement.
// MoveTo moves the object's x and/or y to the given values over frames, at "speed" units a second
// (else in one second), and ends exactly there; easing is accepted and not applied.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutBounce }

    Vector3 from, to;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        var p = target.transform.position;
        tween.from = p;
        tween.to = new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : p.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : p.y, p.z);
        tween.duration = args.ContainsKey("speed") ? (tween.to - p).magnitude / Convert.ToSingle(args["speed"]) : 1f;
        tween.elapsed = 0;
        tween.enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        bool done = elapsed >= duration;
        transform.position = done ? to : from + (to - from) * (elapsed / duration);
        enabled = !done;
    }
}
