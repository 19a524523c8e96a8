/*
 * Keeps a handle on each script the example and tests drive, plus a private list of every object
 * made through Add, whose order is the wake order. Panels are made outside that list, so they
 * start hidden and receive no Load or Unload calls. Lock puts each item into the flat lockItems
 * list and List groups the same items into the controller's nested lists, so both views share the
 * same LockItem objects. Everything is set in the constructor, so fields the tests change before
 * Load act as inspector values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part for one scene: builds its objects and sets what the inspector would set;
/// Load then calls Awake and OnEnable on every object in the order they were made, then Start.
/// </summary>
public class Scene
{
    /// <summary>
    /// Only objects made through Add, in creation order. AdMob must precede the controller and
    /// Game3D must precede Fire, because each reads the other's Instance in Awake.
    /// </summary>
    readonly List<GameObject> objects = new List<GameObject> ();

    public readonly Camera camera;
    public readonly SoundPlayer sound;
    public readonly AdMob adMob;
    public readonly RewardedVideoController shop;
    // Simple 1 and 2 in the first list; Simple 3, Shop 1 and Shop 2 in the second.
    public readonly List<LockItem> lockItems = new List<LockItem> ();
    public readonly TimeBasedItem freeItem, videoItem;
    public readonly Game2DScript game2D;
    public readonly Game3DScript game3D;
    public readonly FireItem fire;
    public readonly PickUpItem pickUp;
    public readonly Collider player;

    public Scene ()
    {
        // The tag lets Camera.main find this camera. When a second Scene is built, FindLastWithTag
        // returns the newer scene's camera.
        camera = Add<Camera> ("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.localPosition = new Vector3 (0, 1, -10);
        sound = Add<SoundPlayer> ("SoundPlayer");

        // AdMob wakes first: the controller reads its Instance in Awake.
        adMob = Add<AdMob> ("AdMob");
        shop = Add<RewardedVideoController> ("RewardedVideoController");
        shop.useCustomCurrency = true;
        shop.currency = 1000;
        shop.currencyLabel = Add<UILabel> ("CurrencyLabel");
        shop.rewardAmountLabel = Add<UILabel> ("RewardAmountLabel");
        shop.currentLockItemPriceLabel = Add<UILabel> ("CurrentLockItemPriceLabel");
        shop.buyPriceLabel = Add<UILabel> ("BuyPriceLabel");
        shop.multiplierLabel = Add<UILabel> ("MultiplierLabel");
        // The hidden parent panel is what the Simple lock dialog shows and CloseLockUI hides; the
        // lock test checks it on the label's parent.
        shop.multiplierLabel.transform.parent = Panel ("MultiplierPanel").transform;
        shop.simpleLockUI = Panel ("SimpleLockUI");
        shop.simpleLockDialogUI = Panel ("SimpleLockDialogUI");
        shop.shopLockUI = Panel ("ShopLockUI");
        shop.shopLockDialogUI = Panel ("ShopLockDialogUI");
        shop.rewardDialogUI = Panel ("RewardDialogUI");
        shop.successSound = new AudioClip { name = "success" };
        shop.denySound = new AudioClip { name = "deny" };
        // ListItem prices and multipliers are left at their defaults here. The tests find them
        // filled in after Load, for example 6500 for Shop 2 when the multipliers are 1, 2 and 3.
        shop.lockItems.Add (List (Lock ("Simple 1", TypeOfLock.Simple), Lock ("Simple 2", TypeOfLock.Simple)));
        shop.lockItems.Add (List (Lock ("Simple 3", TypeOfLock.Simple), Lock ("Shop 1", TypeOfLock.Shop), Lock ("Shop 2", TypeOfLock.Shop)));
        // freeItem keeps the default rewardType, Free, the first enum value.
        freeItem = Add<TimeBasedItem> ("FreeRewardButton");
        videoItem = Add<TimeBasedItem> ("VideoRewardButton");
        videoItem.rewardType = TypeOfReward.Video;

        game2D = Add<Game2DScript> ("Game2D");
        game2D.gameItems = new[] { new Sprite { name = "item 0" }, new Sprite { name = "item 1" } };
        game2D.levels = new[] { Add<UI2DSprite> ("Level 0").gameObject, Add<UI2DSprite> ("Level 1").gameObject, Add<UI2DSprite> ("Level 2").gameObject };
        // Hidden before Load, so Load gives the levels Awake but not OnEnable.
        foreach (var level in game2D.levels)
            level.SetActive (false);
        game2D.ghostSounds = new[] { new AudioClip { name = "ghost 0" }, new AudioClip { name = "ghost 1" } };
        game2D.radarSound = new AudioClip { name = "radar" };
        game2D.valueIndicatorSprite = Add<UI2DSprite> ("ValueIndicator");
        game2D.scoreLabel = Add<UILabel> ("ScoreLabel");

        // Game3DScript wakes first: FireItem reads its Instance in Awake.
        game3D = Add<Game3DScript> ("Game3D");
        game3D.pickUpButton = Panel ("PickUpButton");
        fire = Add<FireItem> ("Fire");
        fire.renderer = Add<SpriteRenderer> ("FireSprite");
        fire.renderer.transform.localPosition = new Vector3 (3, 1, 0);
        pickUp = Add<PickUpItem> ("PickUp");
        // The renderer sits on the pick-up's own object, so renderer.transform is the item's
        // transform; the billboard test relies on this. Fire's sprite sits on a separate object.
        pickUp.renderer = pickUp.gameObject.AddComponent<SpriteRenderer> ();
        pickUp.variants = new[] { new Sprite { name = "key" }, new Sprite { name = "candle" }, new Sprite { name = "cross" } };
        pickUp.isMoved = true;
        pickUp.speedMove = 1f;
        pickUp.maxHeight = 1f;
        pickUp.isRotate = true;
        pickUp.speedRotate = 90f;
        player = Add<Collider> ("Player");
        // FireItem reacts only to this tag; a collider on an untagged object is ignored.
        player.gameObject.tag = "Player";
    }

    public void Load ()
    {
        // Each object gets Awake and then, if active, OnEnable before the next object wakes, so
        // Instance fields set earlier in the list are already there. Start runs only after every
        // object is awake.
        foreach (var o in objects)
        {
            o.SendMessage ("Awake");
            if (o.activeSelf)
                o.SendMessage ("OnEnable");
        }
        foreach (var o in objects)
            o.SendMessage ("Start");
    }

    /// <summary>
    /// Unloads the scene: its scripts drop what they added to the static events.
    /// </summary>
    public void Unload ()
    {
        // Sent to every listed object, even ones that never got OnEnable.
        foreach (var o in objects)
            o.SendMessage ("OnDisable");
    }

    /// <summary>
    /// The new object joins the wake list; its script comes after the Transform the GameObject
    /// constructor adds.
    /// </summary>
    T Add<T> (string name) where T : Component, new()
    {
        var o = new GameObject (name);
        objects.Add (o);
        return o.AddComponent<T> ();
    }

    /// <summary>
    /// Not in the wake list: it starts inactive and receives no messages.
    /// </summary>
    static GameObject Panel (string name)
    {
        var panel = new GameObject (name);
        panel.SetActive (false);
        return panel;
    }

    /// <summary>
    /// Items land in lockItems in creation order, so indices 0 to 4 are Simple 1, Simple 2, Simple
    /// 3, Shop 1 and Shop 2.
    /// </summary>
    LockItem Lock (string name, TypeOfLock typeLock)
    {
        var item = Add<LockItem> (name);
        item.typeLock = typeLock;
        lockItems.Add (item);
        return item;
    }

    /// <summary>
    /// Each item is wrapped in a ListItem with zero price, no multiplier flag and a multiplier of
    /// 0.
    /// </summary>
    static ListOfList List (params LockItem[] items)
    {
        var list = new ListOfList ();
        foreach (var item in items)
            list.listItems.Add (new ListItem { lockItem = item });
        return list;
    }
}
