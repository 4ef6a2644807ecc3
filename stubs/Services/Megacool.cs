// Stand-in for the Megacool GIF recording and sharing service: recording state, share text and
// URL and the preview are printed.
using System;
using UnityEngine;

public class Megacool
{
    public static Megacool Instance { get; } = new Megacool();
    public string SharingText { get; set; }
    public int LastFrameDelay { get; set; } = 1000;

    public void StartRecording() { Engine.Log("megacool", "recording"); }
    public void StopRecording() { Engine.Log("megacool", "recording stopped"); }
    public void Share() { Engine.Log("share", SharingText); }
    public void Share(MegacoolShareConfig config) { Engine.Log("share", SharingText + " " + config.Url); }
}

public class MegacoolShareConfig
{
    public Uri Url { get; set; }
}

public class MegacoolGifPreview : MonoBehaviour
{
    public void StartPreview(string recordingId) { Engine.Log("megacool", "preview"); }
    public void StopPreview() { Engine.Log("megacool", "preview stopped"); }
}
