// Stand-in for iTween: each tween applies its end value at once, then sends "oncomplete" to
// "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Color c = target.renderer.material.color;
        c.a = Convert.ToSingle(args["alpha"]);
        target.renderer.material.color = c;
        Complete(args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = (Vector3)args["scale"];
        Complete(args);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.transform.localPosition = (Vector3)args["position"];
        Complete(args);
    }

    static void Complete(Hashtable args)
    {
        // A missing oncompletetarget makes this throw; iTween instead sends the message to the
        // tweened object.
        if (args.ContainsKey("oncomplete"))
        {
            ((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
        }
    }
}
