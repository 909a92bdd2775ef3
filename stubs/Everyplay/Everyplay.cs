// Stand-in for the Everyplay replay plug-in: recording is supported; it keeps whether it records
// and the metadata set, and logs what it is asked to do.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public static bool isRecording { get; private set; }
    public static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    public static bool IsSupported() { return true; }
    public static bool IsRecordingSupported() { return true; }
    public static void StartRecording() { isRecording = true; Debug.Log("Everyplay: recording"); }
    public static void PauseRecording() { Debug.Log("Everyplay: recording paused"); }
    public static void StopRecording() { isRecording = false; Debug.Log("Everyplay: recording stopped"); }
    public static void SetMetadata(string key, object value) { metadata[key] = value; }
    public static void PlayLastRecording() { Debug.Log("Everyplay: playing the last recording"); }
    public static void ShowWithPath(string path) { Debug.Log("Everyplay: showing " + path); }
}
