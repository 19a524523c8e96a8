/*
 * Checks the edge cases the jobs rest on, each on a fresh scene s: multiplier indices out of
 * range, multipliers turned off, indices and prices derived from a custom multiplier array, and a
 * global lock item kept selected. It also covers a purchase with too few coins, the one-time and
 * debug grants, a meter that never reaches its threshold, and a trigger from a collider other than
 * the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void AddCurrencyAppliesTheMultiplierOnlyForAnIndexInRange ()
    {
        s.Load ();
        // Index 1 gives 1250 and index 7 is out of range, giving the plain 1000, as does no index.
        // 1000 + 1250 + 1000 + 1000 = 4250.
        Assert.Equal (1250, s.shop.AddCurrency (1000, 1));
        Assert.Equal (1000, s.shop.AddCurrency (1000, 7));
        Assert.Equal (1000, s.shop.AddCurrency (1000));
        Assert.Equal (4250, s.shop.currency);
    }

    [Fact]
    public void DontUseMultipliersCreditsAndPricesWithoutThem ()
    {
        s.shop.dontUseMultipliers = true;
        s.Load ();
        Assert.Equal (1000, s.shop.AddCurrency (1000, 1));
        // Shop 1 costs 2500 without multipliers and 3000 with the default ones.
        Assert.Equal (2500, s.lockItems [3].price);
    }

    [Fact]
    public void IndicesStartAtTwoInAShortListAndShopItemsCountOnlyThemselves ()
    {
        s.shop.itemsRewardMultiplier = new[] { 1f, 2f, 3f };
        s.Load ();
        // The first list is shorter than the multipliers, the second is not.
        Assert.Equal (new[] { 2, 3, 11, 12, 13 }, s.lockItems.Select (item => item.realIndex));
        // Shop 1 repeats 11, the index of Simple 3 before it, so Shop 2 gets 12.
        Assert.Equal (new[] { 2, 3, 11, 11, 12 }, s.lockItems.Select (item => item.itemIndex));
        Assert.Equal (2000, s.lockItems [3].price);
        Assert.Equal (6500, s.shop.lockItems [1].listItems [2].price);
    }

    [Fact]
    public void AGlobalLockItemStaysSelectedUntilTheNextSetLockItemClearsIt ()
    {
        s.Load ();
        var global = s.lockItems [0];
        global.useGlobalLock = true;
        s.shop.SetLockItem (global);
        s.shop.SimpleLockDialogYes ();
        Assert.Same (global, s.shop.currentLockItem);
        s.shop.SetLockItem (s.lockItems [1]);
        Assert.Null (s.shop.currentLockItem);
    }

    [Fact]
    public void ShopLockDialogYesWithTooFewCoinsDenies ()
    {
        s.Load ();
        var item = s.lockItems [3];
        s.shop.SetLockItem (item);
        s.shop.ShowShopLockDialog ();
        // 1000 coins are short of Shop 1's price, so the item stays locked, the balance is kept,
        // the dialog stays open and "deny" plays.
        s.shop.ShopLockDialogYes ();
        Assert.False (item.available);
        Assert.Equal (1000, s.shop.currency);
        Assert.True (s.shop.shopLockDialogUI.activeSelf);
        Assert.Contains ("deny", Sounds ());
    }

    [Fact]
    public void FirstStartGrantIsGivenOnceAndDebugGrantsOnAZeroBalance ()
    {
        s.Load ();
        // Empties the balance after the first grant. The saved prefs then stop a second scene from
        // granting again, unless debug is on.
        s.shop.AddCurrency (-1000);
        foreach (var debug in new[] { false, true })
        {
            var next = new Scene ();
            next.shop.debug = debug;
            next.Load ();
            next.Unload ();
            Assert.Equal (debug ? 100000 : 0, next.shop.currency);
        }
    }

    [Fact]
    public void MeterFallsBackToZeroAndTakesANewTarget ()
    {
        // A threshold above the maximum means no ghost ever shows, so the score stays "0".
        s.game2D.valueToShowGhost = s.game2D.maxResultValue + 1;
        s.Load ();
        s.game2D.LoadLevel (0);
        var peaks = new HashSet<float> ();
        var peak = 0f;
        for (var frame = 0; frame < 3000; frame++)
        {
            s.game2D.gameObject.SendMessage ("Update");
            var fill = s.game2D.valueIndicatorSprite.fillAmount;
            peak = Math.Max (peak, fill);
            // Each return of the fill to 0 ends a rise. More than one distinct peak shows that
            // each rise aims at a new target.
            if (fill == 0 && peak > 0)
            {
                peaks.Add (peak);
                peak = 0;
            }
        }
        Assert.True (peaks.Count > 1);
        Assert.Equal ("0", s.game2D.scoreLabel.text);
    }

    [Fact]
    public void FireItemIgnoresAColliderThatIsNotThePlayer ()
    {
        s.Load ();
        // An untagged collider, not the player.
        var rock = new GameObject ("Rock").AddComponent<Collider> ();
        s.game3D.isFound = true;
        s.fire.gameObject.SendMessage ("OnTriggerEnter", rock);
        Assert.False (s.game3D.pickUpButton.activeSelf);
        // Shown by hand, so the test can see that the rock's exit leaves the button and isFound as
        // they were.
        s.game3D.pickUpButton.SetActive (true);
        s.fire.gameObject.SendMessage ("OnTriggerExit", rock);
        Assert.True (s.game3D.pickUpButton.activeSelf);
        Assert.True (s.game3D.isFound);
    }
}
