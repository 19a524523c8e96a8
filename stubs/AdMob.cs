// Stand-in for the AdMob ad network's rewarded video, not rebuilt: no ad is fetched or shown.
// Its caller marks the next video as watched, and ShowVideoBanner raises the matching event.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public delegate void RewardedVideoEvent ();
    public static event RewardedVideoEvent OnRewardedVideoShown;
    public static event RewardedVideoEvent OnRewardedVideoNotShown;

    public static AdMob Instance;

    public bool useRewardBasedVideo = true;
    // Whether the player watches the next video to its end; it holds for that one video.
    public bool nextVideoWatched = false;

    void Awake ()
    {
        Instance = this;
    }

    public void ShowVideoBanner ()
    {
        var watched = nextVideoWatched;
        nextVideoWatched = false;
        if (watched)
            OnRewardedVideoShown?.Invoke ();
        else
            OnRewardedVideoNotShown?.Invoke ();
    }
}
