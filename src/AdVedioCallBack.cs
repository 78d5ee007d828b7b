using System;

// The pending rewarded-video request, and the reward to give once the ad SDK reports the video
// watched to the end.
public class AdVedioCallBack
{
    public enum Video { VIDEO_NONE, VIDEO_SOLDIER, VIDEO_PLANE }

    public static Video type;
    public static AdVedioCallBack Instance = new AdVedioCallBack();
    Action callback;

    // True once for the pending request, which is then cleared.
    public bool CheckVideo(Video v)
    {
        if (type != v) return false;
        type = Video.VIDEO_NONE;
        return true;
    }

    public void SetCallback(Action callback)
    {
        this.callback = callback;
    }

    // Called by the ad SDK when the player has watched the video to the end: the reward is given once.
    public void VideoFinished()
    {
        Action reward = callback;
        callback = null;
        if (reward != null) reward();
    }
}
