// Stand-in for the log viewer plugin's Reporter: each GUI pass writes the log lines
// (Debug.Log) that it hasn't drawn yet.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    int drawn;

    public void OnGUIDraw()
    {
        for (; drawn < Debug.lines.Count; drawn++) Console.WriteLine("[log] " + Debug.lines[drawn]);
    }
}
