using UnityEngine;

public enum TypeOfReward { Free, Video }

/// <summary>
/// A reward button: grants its reward once its video is shown.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
    public TypeOfReward rewardType;

    public void OnVideoShown ()
    {
        if (rewardType == TypeOfReward.Free)
            RewardedVideoController.Instance.FreeReward ();
        else if (rewardType == TypeOfReward.Video)
            RewardedVideoController.Instance.VideoReward ();
    }
}
