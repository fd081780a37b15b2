// Stand-in for the iTween plug-in: MoveTo moves an object to its position over game time with its ease,
// ending exactly on the target; a newer move of the same object replaces the older.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, easeOutCubic
    }

    Vector3 from, to;
    float time, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.time = (float)args["time"];
        tween.ease = (EaseType)args["easetype"];
        tween.elapsed = 0;
    }

    void Update()
    {
        if (elapsed >= time)
            return;
        elapsed += Time.deltaTime;
        float t = System.Math.Min(elapsed / time, 1f);
        if (ease == EaseType.easeOutCubic)
            t = 1 - (1 - t) * (1 - t) * (1 - t);
        transform.position = elapsed >= time ? to
            : new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
    }
}
