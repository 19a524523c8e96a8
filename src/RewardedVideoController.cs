/*
 * Keeps a currency balance saved in PlayerPrefs and gates lock items behind either a rewarded
 * video or a shop purchase. Awake derives the free reward, gives listed items a positional
 * multiplier, an index and, for shop items, a generated price, then loads the saved balance.
 * AdMob's static rewarded-video events close the dialogs and play sounds, while SetLockItem and
 * SetTimeBasedItem add per-item handlers to the same event that ClearLockItem and
 * ClearTimeBasedItem remove. Rewards go through AddCurrency, which saves and refreshes the label,
 * and Start raises OnRewardedVideoControllerLoad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardedVideoController : MonoBehaviour
{
    public delegate void RVLoadedEvent();
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;

	public static RewardedVideoController Instance;

    [Header ("Clear All Player Prefs")]
    public bool clearPrefsOnStart = false;
    public bool debug = false;

    /// <summary>
    /// The lock items list. Use ListItem for fill list first
    /// </summary>
    [Header ("LockItem Settings")]
    public bool noLockItems = false;
	/// <summary>
	/// Items in each inner list get multipliers by position and indices of the form list number
	/// times 10 plus position.
	/// </summary>
	public List<ListOfList> lockItems = new List<ListOfList>();
    public LockItem currentLockItem;

    [Header ("Shop Settings")]
    public bool autogenerateShopPrices = true;
    public bool useCustomCurrency = false;
    public int currency = 0;
    public bool dontUseMultipliers = false;
    public UILabel multiplierLabel;
    public UILabel currencyLabel;
    public UILabel currentLockItemPriceLabel;
    public UILabel buyPriceLabel;

    [Header ("Simple Lock UI")]
    public GameObject simpleLockUI;
    public GameObject simpleLockDialogUI;

    [Header ("Shop Lock UI")]
    public GameObject shopLockUI;
    public GameObject shopLockDialogUI;

    [Header ("Reward Settings")]
    public GameObject rewardDialogUI;
    public UILabel rewardAmountLabel;
    /// <summary>
    /// The video reward amount.
    /// </summary>
    public int videoRewardAmount = 2000;
    public int freeRewardAmount = 500;
    TimeBasedItem currentTimeBasedItem;

    [Header ("Audio Settings")]
    public AudioClip successSound;
    public AudioClip denySound;
    AudioSource aSource;

	/// <summary>
	/// Inspector video reward, copied before CheckForVideoRewardIncrease raises videoRewardAmount
	/// so prices and bonuses stay based on it.
	/// </summary>
	int startVideoRewardAmount;
    TypeOfReward currentRewardType;
    /// <summary>
    /// Inspector currency, kept because Awake replaces currency with the saved balance.
    /// </summary>
    int startCurrency;
    /// <summary>
    /// Multiplier of lock items reward.
    /// </summary>
    public float[] itemsRewardMultiplier = new float [] {1f, 1.25f, 1.25f, 2f, 3f, 4f, 5f};

    /// <summary>
    /// Holds shop items for update reward amount when sometime unlocked
    /// </summary>
    List<LockItem>    shopItems = new List<LockItem>();

    public void FreeReward ()
    {
        AddCurrency (freeRewardAmount);
    }

    public void VideoReward ()
    {
        AddCurrency (videoRewardAmount);
    }

    void OnEnable ()
    {
        // Both outcomes of a rewarded video close every dialog; only the sound differs.
        AdMob.OnRewardedVideoShown += PlaySuccess;
        AdMob.OnRewardedVideoShown += CloseRewardDialog;
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown += CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown += PlayDeny;
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;
    }

    /// <summary>
    /// Removes the AdMob handlers added in OnEnable so the static events stop calling into this
    /// component.
    /// </summary>
    void OnDisable ()
    {
        AdMob.OnRewardedVideoShown -= PlaySuccess;
        AdMob.OnRewardedVideoShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown -= CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
    }

    private void Awake()
    {
        if (clearPrefsOnStart)
            PlayerPrefs.DeleteAll ();
        Instance = this;

        startVideoRewardAmount = videoRewardAmount;
        // The free reward overrides its inspector value: a video reward of 2000 gives 500.
        freeRewardAmount = videoRewardAmount / 4;
        UpdateRewardLabel ();

        // If AdMob is present without rewarded video, the whole object is deactivated.
        CheckForVideoAds ();

        InitAudioSource ();
        // Must run before InitLockItems, which reads the multipliers set here.
        InitListItems ();
        InitLockItems ();
        startCurrency = currency;
        currency = PlayerPrefs.GetInt ("shopcurrency", 0);
        // AddCurrency saves, so after the debug grant the key exists and the custom start amount
        // below is skipped.
        if (debug && currency == 0) {
            AddCurrency (100000);
        }
        // The starting currency is granted only when no balance has been saved yet.
        if (useCustomCurrency && !PlayerPrefs.HasKey ("shopcurrency")) {
            AddCurrency (startCurrency);
        }

        UpdateCurrencyUI ();
        if (dontUseMultipliers && multiplierLabel)
            multiplierLabel.transform.parent.gameObject.SetActive (false);
    }

    private void Start()
    {
        // Raised in Start, after Awake has set up lists, prices and balance, so handlers see them
        // ready.
        if (RewardedVideoController.OnRewardedVideoControllerLoad != null)
        {
            RewardedVideoController.OnRewardedVideoControllerLoad();
        }
    }

    void CheckForVideoAds ()
    {
        if (AdMob.Instance != null)
            if (!AdMob.Instance.useRewardBasedVideo)
                gameObject.SetActive (false);
    }

    void InitListItems ()
    {
        if (lockItems.Count > 0)
        {
            for (int i = 0; i < lockItems.Count; i++)
            {
                // mIndex is the item's position in its list; items past the multiplier array keep
                // their existing multiplier and log an error.
                int mIndex = 0;
                foreach (ListItem item in lockItems [i].listItems)
                {
                    item.useMultiplier = !dontUseMultipliers;
                    if (mIndex < itemsRewardMultiplier.Length)
                    {
                        item.multiplier = itemsRewardMultiplier [mIndex];
                        ++mIndex;
                    }
                    else
                    {
                        Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
                    }
                }
            }
        }
    }

    void InitLockItems ()
    {
        if (!noLockItems)
        {
            if (lockItems.Count == 0)
            {
                Debug.LogError ("Lock items array is empty!");
            }
            else
            {
                for (int i = 0; i < lockItems.Count; i++)
                {
                    // itemIndex counts only shop items, realIndex counts every item; both start at
                    // 2 when the list is shorter than the multiplier array. Example: list 1 with
                    // three items gives realIndex 12, 13, 14.
                    int itemIndex = 1;
                    int realIndex = 1;
                    if (lockItems [i].listItems.Count < itemsRewardMultiplier.Length)
                    {
                        ++itemIndex;
                        ++realIndex;
                    }
                    foreach (ListItem item in lockItems [i].listItems)
                    {
                        var lItem = item.lockItem;

                        lItem.realIndex = i * 10 + realIndex;
                        lItem.itemIndex = i * 10 + realIndex;
                        // InitLockItem runs while itemIndex still equals the real index; shop
                        // items then take their own counter.
                        lItem.InitLockItem ();
                        if (lItem.typeLock == TypeOfLock.Shop)
                        {
                            lItem.itemIndex = i * 10 + itemIndex;
                            if (autogenerateShopPrices)
                            {
                                float multiplier = 1f;
                                if (item.useMultiplier)
                                    multiplier = item.multiplier;
                                // With start reward 2000, free reward 500, itemIndex 2 and
                                // multiplier 1.25: 500 * 1 + (int)(1000 * 2.5) = 3000. The integer
                                // halving happens before the multiply.
                                item.price = lItem.price = freeRewardAmount * (itemIndex - 1) + (int)(startVideoRewardAmount / 2 * (itemIndex * multiplier));
                            }
                            shopItems.Add(lItem);
                            itemIndex++;
                        }
                        realIndex++;
                    }
                }
            }
            // Runs after shopItems is filled; when noLockItems is set it is skipped and
            // videoRewardAmount keeps its inspector value.
            CheckForVideoRewardIncrease ();
        }
    }

    void InitAudioSource ()
    {
        aSource = gameObject.AddComponent<AudioSource> ();
        aSource.spatialBlend = 0f;
    }

    /// <summary>
    /// Sets the lock item.
    /// </summary>
    /// <param name="item">Item.</param>
    public void SetLockItem(LockItem item)
    {
        // While the current item is globally locked, a call only clears it and the passed item is
        // not set.
        if (currentLockItem != null && currentLockItem.useGlobalLock)
            ClearLockItem ();
        else
        {
            currentLockItem = item;

            // A simple lock is unlocked by the next shown video through this subscription, which
            // ClearLockItem removes.
            if (currentLockItem.typeLock == TypeOfLock.Simple)
                AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
            else if (currentLockItem.typeLock == TypeOfLock.Shop)
            {
                currentLockItemPriceLabel.text = currentLockItem.price.ToString ();
                buyPriceLabel.text = "-" + currentLockItem.price.ToString ();
            }


            // The label shows only for realIndex 2 through 7, so only items of list 0; realIndex 3
            // shows itemsRewardMultiplier[2], 1.25.
            if (!dontUseMultipliers && item.realIndex != 1 && 
                multiplierLabel && item.realIndex - 1 > 0 &&
                item.realIndex - 1 < itemsRewardMultiplier.Length)
            {
                multiplierLabel.text = itemsRewardMultiplier [item.realIndex - 1].ToString ();
                multiplierLabel.transform.parent.gameObject.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Clears the lock item.
    /// </summary>
    public void ClearLockItem ()
    {
        if (currentLockItem != null)
        {
            // Removing a handler that was never added, as for shop items, leaves the event
            // unchanged.
            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
            currentLockItem = null;
        }
    }

    /// <summary>
    /// Sets the time based item.
    /// </summary>
    /// <param name="item">Item.</param>
    public void SetTimeBasedItem (TimeBasedItem item)
    {
        currentTimeBasedItem = item;
        // The item's OnVideoShown then runs on each shown video until ClearTimeBasedItem removes
        // it.
        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
    }

    /// <summary>
    /// Clears the time based item.
    /// </summary>
    void ClearTimeBasedItem ()
    {
        if (currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = null;
        }
    }

    /// <summary>
    /// Shows the banner with reward video.
    /// </summary>
    public void ShowVideoBanner ()
    {
        if (AdMob.Instance)
        {
            // Without an AdMob instance only a log line is written.
            AdMob.Instance.ShowVideoBanner ();
        }
        else
        {
            Debug.Log ("Video Show");
        }
    }

    void CheckForVideoRewardIncrease ()
    {
        var amount = 0;
        var divider = 100;
        // Each available shop item adds a quarter of the start reward, rounded down to a multiple
        // of 100, or of 10 when the start reward is under 100. Example: 2000 adds 500 per item; 90
        // adds 20.
        if (startVideoRewardAmount < divider)
            divider = divider / 10;
        foreach (LockItem i in shopItems)
            if (i.available)
                amount += startVideoRewardAmount / 4 / divider * divider;
        videoRewardAmount = startVideoRewardAmount + amount;
        UpdateRewardLabel ();
    }

    void UpdateRewardLabel (int value = -1)
    {
        // -1 is the sentinel for the current videoRewardAmount, so a literal -1 cannot be shown.
        if (value == -1)
            rewardAmountLabel.text = "+" + videoRewardAmount;
        else rewardAmountLabel.text = "+" + value;
    }

    /// <summary>
    /// Updates the lock user interface.
    /// </summary>
    /// <param name="typeLock">Type lock.</param>
    /// <param name="flag">If set to <c>true</c> flag.</param>
	public void UpdateLockUI (TypeOfLock typeLock, bool flag)
	{
        switch (typeLock)
        {
            case TypeOfLock.Simple:
                // A true flag hides the lock panel, false shows it.
                simpleLockUI.SetActive (!flag);
                break;
            case TypeOfLock.Shop:
                shopLockUI.SetActive (!flag);
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Closes the lock user interface.
    /// </summary>
    /// <param name="typeLock">Type lock.</param>
    public void CloseLockUI (TypeOfLock typeLock)
    {
        switch (typeLock)
        {
            case TypeOfLock.Simple:
                simpleLockUI.SetActive (false);
                break;
            case TypeOfLock.Shop:
                shopLockUI.SetActive (false);
                break;
            default:
                break;
        }
        // Also hides the multiplier panel that SetLockItem may have shown.
        if (multiplierLabel)
            multiplierLabel.transform.parent.gameObject.SetActive (false);
    }

    public void ShowSimpleLockDialog ()
    {
        simpleLockDialogUI.SetActive (true);
    }

    public void CloseSimpleLockDialog ()
    {
        simpleLockDialogUI.SetActive (false);
        // Globally locked items stay current after the dialog closes.
        if (currentLockItem != null)
            if (!currentLockItem.useGlobalLock)
                ClearLockItem ();
    }

    public void SimpleLockDialogYes()
    {
        // Dropping the time-based handler first keeps a video watched for a lock from also firing
        // that item's OnVideoShown.
        ClearTimeBasedItem ();
        ShowVideoBanner ();
    }

    public void ShowShopLockDialog ()
    {
        shopLockDialogUI.SetActive (true);
    }

    public void CloseShopLockDialog ()
    {
        shopLockDialogUI.SetActive (false);
    }

    public void ShopLockDialogYes ()
    {
        // A balance equal to the price passes. No currency is taken here; the label is refreshed
        // after Buy, and the video reward is recomputed from the shop items' available flags.
        if (CanBuy (currentLockItem.price))
        {
            CloseShopLockDialog ();
            currentLockItem.Buy ();
            UpdateCurrencyUI ();
            CheckForVideoRewardIncrease ();

            PlaySound (successSound);
        }
        else
            PlaySound (denySound);
    }

    public void ShowRewardDialog (TypeOfReward rewardType)
    {
        // Stored for RewardDialogYes; the label shows the amount for the chosen type.
        currentRewardType = rewardType;
        if (rewardType == TypeOfReward.Free)
            UpdateRewardLabel (freeRewardAmount);
        else if (rewardType == TypeOfReward.Video)
            UpdateRewardLabel (videoRewardAmount);
        rewardDialogUI.SetActive (true);
    }

    public void CloseRewardDialog ()
    {
        ClearTimeBasedItem ();
        rewardDialogUI.SetActive (false);
    }

    public void RewardDialogYes ()
    {
        // The lock item is cleared so a reward video does not also unlock it. For a free reward
        // the time-based handler is called directly, which needs SetTimeBasedItem to have run, and
        // the saved item is restored afterwards without resubscribing Unlock.
        var clearLockItem = currentLockItem;
        ClearLockItem ();
        if (currentRewardType == TypeOfReward.Video)
        {
            ShowVideoBanner ();
        }
        else if (currentRewardType == TypeOfReward.Free)
        {
            currentTimeBasedItem.OnVideoShown ();
            CloseRewardDialog ();
            PlaySuccess ();
            currentLockItem = clearLockItem;
        }
    }

    public void PlaySound (AudioClip clip)
    {
        aSource.PlayOneShot (clip);
    }

    void PlayDeny ()
    {
        PlaySound (denySound);
    }

    void PlaySuccess ()
    {
        PlaySound (successSound);
    }

    /// <summary>
    /// Shared scratch fields for SecondsToTime.
    /// </summary>
    static int secs;
    static int mins;
    static int hours;
    static string result = string.Empty;
    public static string SecondsToTime (float seconds)
    {
        // Above one hour it shows hours and minutes, otherwise minutes and seconds: 3725 gives
        // 1h:02m, 125 gives 2m:05s, and exactly 3600 gives 60m:00s.
        if (seconds > 3600)
        {
            hours = (int)seconds / 3600;
            mins = (int)seconds / 60 - hours * 60;
            result = string.Format ("{0:0}h:{1:00}m", hours, mins);

        }
        else
        {
            secs = (int)seconds % 60;
            mins = (int)seconds / 60;

            result = string.Format ("{0:0}m:{1:00}s", mins, secs);
        }

        return result;
    }

    public int AddCurrency (int value, int itemIndex = -1)
    {
        float multiplier = 1f;

        // The multiplier applies only with multipliers enabled and an index inside the array.
        // Example: value 100 at itemIndex 3 adds and returns 200; results truncate, so 3 at 1.25
        // adds 3.
        if (!dontUseMultipliers && itemIndex != -1)
		{
            if (itemIndex < itemsRewardMultiplier.Length)
            {
                multiplier = itemsRewardMultiplier [itemIndex];
            }
        }
        currency += (int)(value * multiplier);
        SaveCurrency ();
        UpdateCurrencyUI ();
        if (itemIndex != -1)
            return (int)(value * multiplier);
        else
            return value;
    }

    public int GetItemRewardMultiplierByIndex (int itemIndex)
    {
        // The cast truncates, so 1.25 returns 1.
        return (int)itemsRewardMultiplier [itemIndex];
    }

    public  bool CanBuy (int price)
    {
        if (currency >= price) return true;
        else return false;
    }

    public void UpdateCurrencyUI ()
    {
        currencyLabel.text = currency.ToString ();
    }

    public void SaveCurrency ()
    {
        // Same key Awake reads; clearPrefsOnStart wipes it.
        PlayerPrefs.SetInt("shopcurrency", currency);
    }
}
