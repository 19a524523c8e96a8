// The start: does the engine's part for one scene, then runs every job of the game in turn, as a
// player's taps and the frame loop would, and prints what changed after each.
using System;
using UnityEngine;

var s = new Scene ();
var shop = s.shop;
// Set before Load. The coin test shows a saved balance of 5 replaced by a first-start grant of
// 1000 when this flag is on, so a previous run's coins don't carry over.
shop.clearPrefsOnStart = true;
// Subscribed before Load because the event is raised during Start; a listener added after Load
// would miss it.
RewardedVideoController.OnRewardedVideoControllerLoad += () => Console.WriteLine ("7. Loaded event: the controller told its listeners in Start");
s.Load ();

Console.WriteLine ("1. Coins: first start grants " + shop.currencyLabel.text);
// Index 3 carries a multiplier of 2 in the coin test, so 100 is credited as 200 and the balance
// goes from 1000 to 1200. CanBuy then accepts 1200 and refuses 1201.
var credited = shop.AddCurrency (100, 3);
Console.WriteLine ($"   AddCurrency (100, 3) credits {credited}: balance {shop.currencyLabel.text}, CanBuy (1200) {shop.CanBuy (1200)}, CanBuy (1201) {shop.CanBuy (1201)}");

Console.WriteLine ("2. Lock items: video reward " + shop.rewardAmountLabel.text);
foreach (var item in s.lockItems)
    Console.WriteLine ($"   {item.gameObject.name}: realIndex {item.realIndex}, itemIndex {item.itemIndex}, price {item.price}, available {item.available}");

Console.WriteLine ("8. Radar round");
// Each Update below stands for a tenth of a second, so the ghost's two seconds take 20 frames.
Time.deltaTime = 0.1f;
s.game2D.LoadLevel (1);
// Index 1 is the looping source: SoundPlayer.Awake adds the one-shot source first, and
// GetComponents returns sources in the order they were added.
var loop = s.sound.gameObject.GetComponents<AudioSource> () [1];
var shown = false;
// The loop stops once a ghost has been shown and then hidden, or after 100000 frames. shown is
// tested first, so activeLevel, which may still be unset, is not read before a ghost appears.
for (var frame = 1; frame <= 100000 && !(shown && !s.game2D.activeLevel.activeSelf); frame++)
{
    s.game2D.gameObject.SendMessage ("Update");
    // Prints only the first frame on which a level is set.
    if (!shown && s.game2D.activeLevel)
    {
        shown = true;
        Console.WriteLine ($"   frame {frame}: {s.game2D.activeLevel.name} shows {s.game2D.activeLevel.GetComponent<UI2DSprite> ().sprite2D.name}, score {s.game2D.scoreLabel.text}, fill {s.game2D.valueIndicatorSprite.fillAmount}, pitch {loop.pitch}");
    }
    else if (shown && !s.game2D.activeLevel.activeSelf)
        Console.WriteLine ($"   frame {frame}: the ghost closed after {s.game2D.ghostExistTime}s");
}

// In the record test, two shown ghosts add 2 coins to a balance of 1000, one coin per point.
s.game2D.SaveRecods ();
Console.WriteLine ("9. Score to coins: balance " + shop.currencyLabel.text);

Console.WriteLine ("3. Reward dialog");
// Selects the reward button, opens the dialog for its type and presses Yes. The dialog closes
// whether or not the reward is paid.
void Reward (TimeBasedItem item, TypeOfReward type, string what)
{
    shop.SetTimeBasedItem (item);
    shop.ShowRewardDialog (type);
    shop.RewardDialogYes ();
    Console.WriteLine ($"   {what}: balance {shop.currencyLabel.text}, dialog open {shop.rewardDialogUI.activeSelf}");
}
// In the reward test, a Free reward raises 1000 to 1500 at once.
Reward (s.freeItem, TypeOfReward.Free, "Free");
// The controller's screen is left and shown again: the engine disables and enables it.
shop.gameObject.SendMessage ("OnDisable");
// nextVideoWatched is still false here, so the video that follows counts as not watched. The later
// watched video must still reach the controller after this re-enable.
shop.gameObject.SendMessage ("OnEnable");
Reward (s.videoItem, TypeOfReward.Video, "Video refused after a disable and enable");
// ShowVideoBanner reads this flag and resets it, so it is set again before each video that should
// count as watched.
s.adMob.nextVideoWatched = true;
Reward (s.videoItem, TypeOfReward.Video, "Video watched");

Console.WriteLine ("4. Simple lock");
// Simple 2, which the lock test shows with a multiplier of 1.25.
var simple = s.lockItems [1];
shop.SetLockItem (simple);
shop.UpdateLockUI (simple.typeLock, simple.available);
shop.ShowSimpleLockDialog ();
Console.WriteLine ($"   {simple.gameObject.name}: overlay {shop.simpleLockUI.activeSelf}, multiplier x{shop.multiplierLabel.text}");
s.adMob.nextVideoWatched = true;
shop.SimpleLockDialogYes ();
Console.WriteLine ($"   video watched: available {simple.available}, overlay {shop.simpleLockUI.activeSelf}, dialog open {shop.simpleLockDialogUI.activeSelf}");
// Hides the panel that holds the multiplier label.
shop.CloseLockUI (TypeOfLock.Simple);
Console.WriteLine ($"   CloseLockUI: multiplier shown {shop.multiplierLabel.transform.parent.gameObject.activeSelf}");

Console.WriteLine ("5. Shop lock");
// Shop 2 goes first, then Shop 1, each with whatever balance is left. If the coins are too few,
// Yes leaves the item locked and its dialog open.
foreach (var item in new[] { s.lockItems [4], s.lockItems [3] })
{
    shop.SetLockItem (item);
    shop.UpdateLockUI (item.typeLock, item.available);
    shop.ShowShopLockDialog ();
    Console.WriteLine ($"   {item.gameObject.name}: price {shop.currentLockItemPriceLabel.text}, buy {shop.buyPriceLabel.text}, balance {shop.currencyLabel.text}");
    shop.ShopLockDialogYes ();
    Console.WriteLine ($"   after Yes: available {item.available}, balance {shop.currencyLabel.text}, overlay {shop.shopLockUI.activeSelf}, video reward {shop.rewardAmountLabel.text}");
}

// 125.7 drops its fraction and reads "2m:05s". 3725 is over an hour, so it reads "1h:02m" and the
// seconds are dropped; 3600 still reads "60m:00s".
Console.WriteLine ($"6. Time text: 125.7 is {RewardedVideoController.SecondsToTime (125.7f)}, 3725 is {RewardedVideoController.SecondsToTime (3725)}");

Console.WriteLine ("10. Fire item");
// LookAt sets the sprite's forward to camera minus sprite: (0, 1, -10) - (3, 1, 0) = (-3, 0, -10).
s.fire.gameObject.SendMessage ("Update");
Console.WriteLine ($"   sprite at {s.fire.renderer.transform.localPosition} faces {s.fire.renderer.transform.forward}, toward the camera at {s.camera.transform.localPosition}");
s.fire.gameObject.SendMessage ("OnTriggerEnter", s.player);
Console.WriteLine ($"   Player entered: pick-up button shown {s.game3D.pickUpButton.activeSelf}");
// Set by hand so the exit can be seen clearing it.
s.game3D.isFound = true;
s.fire.gameObject.SendMessage ("OnTriggerExit", s.player);
Console.WriteLine ($"   Player left: pick-up button shown {s.game3D.pickUpButton.activeSelf}, isFound {s.game3D.isFound}");

Console.WriteLine ($"11. Pick-up item shows {s.pickUp.renderer.sprite.name}");
// At 0.1 s a frame with speed and height 1, the pick-up test sees y reach 1 at frame 10 and return
// to 0 at frame 20. It also sees a 180° turn after 20 frames, which is 90° a second for 2 seconds.
for (var frame = 1; frame <= 30; frame++)
{
    s.pickUp.gameObject.SendMessage ("Update");
    if (frame % 10 == 0)
        Console.WriteLine ($"   frame {frame}: position {s.pickUp.transform.localPosition}, rotation {s.pickUp.transform.localEulerAngles}");
}
s.pickUp.gameObject.SendMessage ("OnTriggerEnter", s.player);
Console.WriteLine ($"   Player touched it: isFound {s.game3D.isFound}, in the scene {s.pickUp.gameObject.activeSelf}");
