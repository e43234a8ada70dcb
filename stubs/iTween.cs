// Stand-in for the iTween plugin: MoveTo along a path at even speed on scaled time, then the
// "oncomplete" message; iTweenPath keeps named paths that register themselves when they wake.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3[] path;
    float duration, elapsed;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Only path, time and oncomplete are read here, and the move runs at even speed along straight
    /// segments; iTween itself also applies keys such as easetype, which this class ignores.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        t.path = (Vector3[])args["path"];
        t.duration = Convert.ToSingle(args["time"]);
        t.oncomplete = args["oncomplete"] as string;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += (path[i] - path[i - 1]).magnitude;
        float along = total * Math.Min(elapsed / duration, 1f);
        var p = path[0];
        for (int i = 1; i < path.Length; i++)
        {
            p = Vector3.MoveTowards(path[i - 1], path[i], along);
            along -= (path[i] - path[i - 1]).magnitude;
            if (along <= 0) break;
        }
        transform.position = p;
        if (elapsed < duration) return;
        Destroy(this);
        if (oncomplete != null) gameObject.SendMessage(oncomplete);
    }
}

public class iTweenPath : MonoBehaviour
{
    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
    public string pathName;
    public Vector3[] nodes;

    void Awake() { paths[pathName] = this; }

    public static Vector3[] GetPath(string requestedName)
    {
        return paths.TryGetValue(requestedName, out var p) && p ? p.nodes : null;
    }
}
