// Stand-in for the ad SDK: each call writes a line saying what was asked. No video plays here; the
// SDK's report that a video was watched to the end is AdVedioCallBack.Instance.VideoFinished().
using UnityEngine;

public class Adunion4Unity
{
    public static Adunion4Unity Instance = new Adunion4Unity();

    public void ShowVideoAd(string id) { Debug.Log("ad: show video " + id); }
    public void ShowVideoIcon(string name) { Debug.Log("ad: show video icon " + name); }
    public void PlaneCallback(int plane_id) { Debug.Log("ad: plane callback " + plane_id); }
}
