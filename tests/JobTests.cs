/*
 * Checks each game job on the fresh scene s from the SceneTest base, through what a player would
 * see: label texts, saved prefs, dialog and overlay flags, and sound names taken from Sounds ().
 * Fields changed before s.Load () act as inspector values. PlayerPrefs and the static events
 * outlive a Scene, which two tests use by building a second scene to read back what the first
 * saved.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, in its order.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void CoinBalanceClearsGrantsAndCredits ()
    {
        // A saved balance of 5 is planted so the test can show it discarded: the label reads 1000,
        // the first-start grant.
        PlayerPrefs.SetInt ("shopcurrency", 5);
        s.shop.clearPrefsOnStart = true;
        s.Load ();
        Assert.Equal ("1000", s.shop.currencyLabel.text);
        // The multiplier at index 3 is 2 (checked below), so 100 is credited as 200. The balance
        // becomes 1200 and is saved under "shopcurrency".
        Assert.Equal (200, s.shop.AddCurrency (100, 3));
        Assert.Equal ("1200", s.shop.currencyLabel.text);
        Assert.Equal (1200, PlayerPrefs.GetInt ("shopcurrency"));
        Assert.True (s.shop.CanBuy (1200));
        Assert.False (s.shop.CanBuy (1201));
        Assert.Equal (2, s.shop.GetItemRewardMultiplierByIndex (3));
    }

    [Fact]
    public void LockItemsRestoreUnlocksAndRaiseTheVideoReward ()
    {
        s.Load ();
        // Shop 1's Unlock saves "lockitem" plus its realIndex as 1. The next scene's item restores
        // that when its unlock state is read.
        s.lockItems [3].Unlock ();
        var next = new Scene ();
        next.Load ();
        next.Unload ();
        Assert.True (next.lockItems [3].available);
        Assert.False (next.lockItems [4].available);
        // With Shop 1 unlocked, the video reward is 2500 and its label carries a "+".
        Assert.Equal (2500, next.shop.videoRewardAmount);
        Assert.Equal ("+2500", next.shop.rewardAmountLabel.text);
    }

    [Fact]
    public void RewardDialogGrantsFreeAtOnceAndVideoWhenWatched ()
    {
        s.Load ();
        Reward (s.freeItem, TypeOfReward.Free);
        // The Free reward pays 500: 1000 becomes 1500.
        Assert.Equal (1500, s.shop.currency);
        Assert.Contains ("success", Sounds ());
        // Disabled and enabled again, as the engine does when its screen is left and shown again.
        s.shop.gameObject.SendMessage ("OnDisable");
        s.shop.gameObject.SendMessage ("OnEnable");
        Reward (s.videoItem, TypeOfReward.Video);
        Assert.Equal (1500, s.shop.currency);
        Assert.Contains ("deny", Sounds ());
        s.adMob.nextVideoWatched = true;
        Reward (s.videoItem, TypeOfReward.Video);
        // A watched video pays 2000 here: 1500 becomes 3500. The refused try before it left the
        // balance and played "deny".
        Assert.Equal (3500, s.shop.currency);
        Assert.Contains ("success", Sounds ());
    }

    /// <summary>
    /// Asserts that the dialog opens and that Yes closes it, whether the reward was paid or
    /// refused.
    /// </summary>
    void Reward (TimeBasedItem item, TypeOfReward type)
    {
        s.shop.SetTimeBasedItem (item);
        s.shop.ShowRewardDialog (type);
        Assert.True (s.shop.rewardDialogUI.activeSelf);
        s.shop.RewardDialogYes ();
        Assert.False (s.shop.rewardDialogUI.activeSelf);
    }

    [Fact]
    public void SimpleLockUnlocksByAWatchedVideoOnly ()
    {
        s.Load ();
        var item = s.lockItems [1];
        var multiplierPanel = s.shop.multiplierLabel.transform.parent.gameObject;
        s.shop.SetLockItem (item);
        s.shop.UpdateLockUI (item.typeLock, item.available);
        s.shop.ShowSimpleLockDialog ();
        Assert.True (s.shop.simpleLockUI.activeSelf);
        Assert.True (multiplierPanel.activeSelf);
        Assert.Equal ("1.25", s.shop.multiplierLabel.text);
        // No video was marked watched, so Yes leaves Simple 2 locked but still closes the dialog.
        s.shop.SimpleLockDialogYes ();
        Assert.False (item.available);
        Assert.False (s.shop.simpleLockDialogUI.activeSelf);

        s.shop.SetLockItem (item);
        s.adMob.nextVideoWatched = true;
        s.shop.SimpleLockDialogYes ();
        Assert.True (item.available);
        Assert.False (s.shop.simpleLockUI.activeSelf);
        s.shop.CloseLockUI (TypeOfLock.Simple);
        Assert.False (multiplierPanel.activeSelf);
    }

    [Fact]
    public void ShopLockBuysWithCoins ()
    {
        // Set before Load as the inspector would. Shop 1 is priced 3000, so the purchase takes the
        // balance to exactly 0.
        s.shop.currency = 3000;
        s.Load ();
        var item = s.lockItems [3];
        s.shop.SetLockItem (item);
        s.shop.UpdateLockUI (item.typeLock, item.available);
        s.shop.ShowShopLockDialog ();
        Assert.Equal ("3000", s.shop.currentLockItemPriceLabel.text);
        Assert.Equal ("-3000", s.shop.buyPriceLabel.text);
        s.shop.ShopLockDialogYes ();
        Assert.True (item.available);
        Assert.False (s.shop.shopLockUI.activeSelf);
        Assert.False (s.shop.shopLockDialogUI.activeSelf);
        Assert.Equal ("0", s.shop.currencyLabel.text);
        Assert.Equal (0, PlayerPrefs.GetInt ("shopcurrency"));
        Assert.Equal ("+2500", s.shop.rewardAmountLabel.text);
        Assert.Contains ("success", Sounds ());
    }

    [Fact]
    public void SecondsToTimeShowsMinutesUpToAnHourThenHours ()
    {
        // 125.7 drops its fraction: 125 s is 2 min 5 s. Up to 3600 the text stays in minutes; 3725
        // is 1 h 2 min 5 s and drops the seconds.
        Assert.Equal ("2m:05s", RewardedVideoController.SecondsToTime (125.7f));
        Assert.Equal ("60m:00s", RewardedVideoController.SecondsToTime (3600));
        Assert.Equal ("1h:02m", RewardedVideoController.SecondsToTime (3725));
    }

    [Fact]
    public void LoadedEventIsRaisedInStart ()
    {
        RewardedVideoController told = null;
        // Records Instance at the moment of the call, so the assertion shows the event came after
        // Awake set it. The listener is removed right after Load because the static event outlives
        // the test.
        RewardedVideoController.RVLoadedEvent listener = () => told = RewardedVideoController.Instance;
        RewardedVideoController.OnRewardedVideoControllerLoad += listener;
        s.Load ();
        RewardedVideoController.OnRewardedVideoControllerLoad -= listener;
        Assert.Same (s.shop, told);
    }

    [Fact]
    public void RadarRoundShowsAGhostThenClosesIt ()
    {
        s.Load ();
        s.game2D.LoadLevel (1);
        var loop = s.sound.gameObject.GetComponents<AudioSource> () [1];
        Assert.Same (s.game2D.radarSound, loop.clip);
        Assert.True (loop.loop);
        // LoadLevel (1) puts gameItems [1] on every level.
        Assert.All (s.game2D.levels, level => Assert.Same (s.game2D.gameItems [1], level.GetComponent<UI2DSprite> ().sprite2D));
        // Called once with its result unused, before the frames whose sounds are checked.
        Sounds ();
        // Each frame the fill must be a multiple of 0.1 to three places, and the pitch must equal
        // 1 + 2 × fill, so the pitch runs from 1 at empty to 3 at full.
        for (var frame = 0; !s.game2D.activeLevel && frame < 100000; frame++)
        {
            s.game2D.gameObject.SendMessage ("Update");
            var fill = s.game2D.valueIndicatorSprite.fillAmount;
            Assert.Equal (Math.Round (fill * 10), fill * 10, 3);
            Assert.Equal (1 + fill * 2, loop.pitch);
        }
        Assert.True (s.game2D.activeLevel.activeSelf);
        Assert.Equal ("1", s.game2D.scoreLabel.text);
        Assert.Contains ("ghost", Sounds ());
        // Shown for ghostExistTime, two seconds at 0.1 a frame, with the meter held full.
        for (var frame = 1; frame < 20; frame++)
            s.game2D.gameObject.SendMessage ("Update");
        Assert.Equal (1f, s.game2D.valueIndicatorSprite.fillAmount);
        Assert.Equal (3f, loop.pitch);
        Assert.False (s.game2D.activeLevel.activeSelf);
    }

    [Fact]
    public void SaveRecodsCreditsTheScore ()
    {
        s.Load ();
        // Two shown ghosts give a score of 2, credited as 2 coins: 1000 becomes 1002.
        s.game2D.ShowRandomGhost (0);
        s.game2D.ShowRandomGhost (2);
        s.game2D.SaveRecods ();
        Assert.Equal ("1002", s.shop.currencyLabel.text);
    }

    [Fact]
    public void FireItemFacesTheCameraAndShowsThePickUpButtonToThePlayer ()
    {
        s.Load ();
        var sprite = s.fire.renderer.transform;
        s.fire.gameObject.SendMessage ("Update");
        // Forward is camera minus sprite: (0, 1, -10) - (3, 1, 0) = (-3, 0, -10).
        Assert.Equal (s.camera.transform.localPosition - sprite.localPosition, sprite.forward);
        s.fire.gameObject.SendMessage ("OnTriggerEnter", s.player);
        Assert.True (s.game3D.pickUpButton.activeSelf);
        s.game3D.isFound = true;
        s.fire.gameObject.SendMessage ("OnTriggerExit", s.player);
        Assert.False (s.game3D.pickUpButton.activeSelf);
        Assert.False (s.game3D.isFound);
    }

    [Fact]
    public void PickUpItemAnimatesAndIsPickedByThePlayer ()
    {
        s.Load ();
        var item = s.pickUp.transform;
        Assert.Contains (s.pickUp.renderer.sprite, s.pickUp.variants);
        // At speed 1 for 1 s, y reaches maxHeight 1 at frame 10 and is back at 0 at frame 20. The
        // turn is 90° a second for 2 s, which is 180°.
        for (var frame = 1; frame <= 20; frame++)
        {
            s.pickUp.gameObject.SendMessage ("Update");
            if (frame == 10)
                Assert.Equal (1f, item.localPosition.y, 3);
        }
        Assert.Equal (0f, item.localPosition.y, 3);
        Assert.Equal (180f, item.localEulerAngles.y, 3);

        // With billboarding on, one Update leaves the position as it was and turns the renderer to
        // face the camera.
        s.pickUp.isBillBoard = true;
        var position = item.localPosition;
        s.pickUp.gameObject.SendMessage ("Update");
        Assert.Equal (position, item.localPosition);
        Assert.Equal (s.camera.transform.localPosition - item.localPosition, s.pickUp.renderer.transform.forward);

        s.pickUp.gameObject.SendMessage ("OnTriggerEnter", s.player);
        Assert.True (s.game3D.isFound);
        Assert.False (s.pickUp.gameObject.activeSelf);
    }
}
