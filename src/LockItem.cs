using UnityEngine;

public enum TypeOfLock { Simple, Shop }

/// <summary>
/// A lockable item, unlocked by a rewarded video (Simple) or bought with coins (Shop).
/// </summary>
public class LockItem : MonoBehaviour
{
    public TypeOfLock typeLock;
    public bool useGlobalLock;
    public int price;
    public int realIndex;
    public int itemIndex;
    public bool available;

    string SaveKey ()
    {
        return "lockitem" + realIndex;
    }

    /// <summary>
    /// Restores a saved unlock.
    /// </summary>
    public void InitLockItem ()
    {
        available = PlayerPrefs.GetInt (SaveKey ()) == 1;
    }

    public void Unlock ()
    {
        available = true;
        PlayerPrefs.SetInt (SaveKey (), 1);
        RewardedVideoController.Instance.UpdateLockUI (typeLock, true);
    }

    public void Buy ()
    {
        RewardedVideoController.Instance.currency -= price;
        RewardedVideoController.Instance.SaveCurrency ();
        Unlock ();
    }
}
