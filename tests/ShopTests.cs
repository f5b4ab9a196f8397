/*
 * Acceptance tests for the shop, driven through the inherited Play helpers. Do sends named handler
 * calls, keys, taps and waits to scene objects, and the tests then read UI text, object presence,
 * the Dots balance and the Log. Skins are bought by holding a preview, backgrounds through a
 * confirmation and a color picker, and dots or no-ads through a cash shop whose purchases fail
 * unless Store.Pays is set. Restart checks that owned items, the equipped skin and the chosen
 * background are kept.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// Returns the sprite name on the player's GFX child, so the worn skin can be checked on both
    /// ShopPlayer and MenuPlayer.
    /// </summary>
    static string Wears(string player)
    {
        return Find(player + "/GFX").GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void ShopSkins_HoldingAPreviewBuysAndEquips_PlayersWearIt_KeptAfterRestart()
    {
        Dots = 60;
        Do("Menu OnShopClick");
        Assert.Equal("shop", UIController.CurrentWindow);
        Assert.Equal("Equipped", Text("Content/Default/Banner/Price"));
        Assert.Equal("25", Text("Content/Smiley/Banner/Price"));

        // Holding for 1.2 s completes the hold. Smiley costs 25, so 60 dots leave 35, and the 2/5
        // count is Default plus Smiley.
        Do("Content/Smiley OnButtonClicked", "PreviewParent/Smiley OnTapBegin", "wait 1.2");
        Assert.True(Find("PreviewParent/Smiley") == null);
        Assert.Equal(35, Dots);
        Assert.Equal("35", Text("Shop/Money"));
        Assert.Equal("2/5", Text("Shop/Bought_Items"));
        Assert.Equal("Equipped", Text("Content/Smiley/Banner/Price"));
        Assert.Equal("skin_smiley", Wears("ShopPlayer"));

        // Equipping Default turns Smiley back to Bought. Clicking an owned skin again equips it
        // directly without a preview, hence the null check.
        Do("Content/Default OnButtonClicked");
        Assert.Equal("Bought", Text("Content/Smiley/Banner/Price"));
        Do("Content/Smiley OnButtonClicked");
        Assert.True(Find("PreviewParent/Smiley") == null);
        Assert.Equal("Equipped", Text("Content/Smiley/Banner/Price"));

        Do("key Escape", "wait 0.5");
        Assert.Equal("menu", UIController.CurrentWindow);
        Assert.Equal("skin_smiley", Wears("MenuPlayer"));

        // After Restart the menu player still wears Smiley, so both the purchase and the selection
        // were saved.
        Restart();
        Assert.Equal("skin_smiley", Wears("MenuPlayer"));
        Assert.Equal("Equipped", Text("Content/Smiley/Banner/Price"));
    }

    [Fact]
    public void ShopSkins_ReleasedEarlyBuysNothing_TooFewDotsOpensTheCashShop()
    {
        Dots = 60;
        // Releasing after 0.2 s aborts the hold, and the fill image drops back to 0.
        Do("Menu OnShopClick", "Content/King OnButtonClicked", "PreviewParent/King OnTapBegin", "wait 0.2", "PreviewParent/King OnTapEnd", "wait 1");
        Assert.Equal(0, Find("PreviewParent/King/BG").GetComponent<Image>().fillAmount);

        // A full hold on King with 60 dots buys nothing. The balance and Bought flag stay
        // unchanged, the fail sound and CannotBuy play, and the cash shop replaces the shop
        // content until CloseCashShop.
        Do("PreviewParent/King OnTapBegin", "wait 1");
        Assert.True(Find("PreviewParent/King") == null);
        Assert.Equal(60, Dots);
        Assert.False(ShopSystem.Instance.GetItemByName("King").Bought);
        Assert.Contains("[sound] shopfail", Log);
        Assert.Contains("UI plays CannotBuy", Log);
        Assert.True(Find("CashShop") != null && Find("Shop/Content") == null);

        Do("Shop CloseCashShop");
        Assert.True(Find("CashShop") == null && Find("Shop/Content") != null);
    }

    [Fact]
    public void ShopSkins_AllBoughtUnlocksWealthy()
    {
        Dots = 1000;
        Do("Menu OnShopClick");
        // With 1000 dots the four remaining skins are bought in turn. The check before each buy
        // ensures the Wealthy achievement is reported only once all five are owned.
        foreach (string skin in new[] { "Smiley", "Ninja", "Alien", "King" })
        {
            Assert.DoesNotContain("ACHIEVEMENT_WEALTHY_ID", Log);
            Do("Content/" + skin + " OnButtonClicked", "PreviewParent/" + skin + " OnTapBegin", "wait 1.2");
        }
        Assert.Equal("5/5", Text("Shop/Bought_Items"));
        Assert.Contains("ACHIEVEMENT_WEALTHY_ID", Log);
    }

    [Fact]
    public void ShopOthers_CustomBackgroundIsBoughtPickedUsedAndKept()
    {
        // The German culture uses a comma as its decimal separator, so the prices and color values
        // below are also checked under it.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Ten dots are below the price of 50, so Buy leaves the item unbought, with its price
        // still shown and no picker opened.
        Dots = 10;
        Do("Menu OnShopClick", "UI OnOthersClick", "custom_background Clicked");
        Assert.True(Find("custom_background/Confirmation") != null);
        Do("custom_background NoBuy");
        Assert.True(Find("custom_background/Confirmation") == null);
        Do("CustomPicker OnClicked", "custom_background Buy");
        Assert.Equal("50", Text("custom_background/Price"));
        Assert.True(Find("ColorPicker") == null);

        Dots = 60;
        // With 60 dots the buy succeeds, 60 - 50 leaves 10, and the picker opens flagged as a
        // first-time pick.
        Do("custom_background Clicked", "custom_background Buy");
        Assert.Equal(10, Dots);
        Assert.True(Find("ColorPicker").GetComponent<ColorPicker>().FirstTime);

        Restart();
        Do("Menu OnShopClick");
        Assert.Equal("used", Text("custom_background/Price"));

        // Hue 0.5 at full saturation is cyan, (0,1,1). Setting red to 0.2 afterwards gives the
        // expected (0.2,1,1), which Accept applies to the camera and the preview.
        Do("default_pack Clicked", "CustomPicker OnClicked", "ColorPicker AssignColor Hue 0.5", "ColorPicker AssignColor Saturation 1", "ColorPicker AssignColor R 0.2", "Shop ColorPickerAccept");
        var picked = new Color(0.2f, 1, 1);
        Assert.True(Find("ColorPicker") == null);
        Assert.Equal(picked, Camera.main.backgroundColor);
        Assert.Equal(picked, Find("custom_background/Preview").GetComponent<RawImage>().color);
        Assert.Equal("used", Text("custom_background/Price"));
        Assert.Equal("not used", Text("default_pack/Price"));

        Restart();
        // Going through a game and the pause menu back to the shop checks that the color survives
        // that round trip, not only a restart.
        Do("Menu OnPlayClick", "GameController PauseButtonClicked", "PauseScreen OnMenuClick", "Menu OnShopClick");
        Assert.Equal(picked, Camera.main.backgroundColor);
        Assert.Equal(picked, Find("custom_background/Preview").GetComponent<RawImage>().color);
        Assert.Equal("used", Text("custom_background/Price"));

        // Choosing default_pack replaces the background and marks the custom one as not used.
        Do("default_pack Clicked");
        Assert.NotEqual(picked, Camera.main.backgroundColor);
        Assert.Equal("not used", Text("custom_background/Price"));

        Restart();
        // Clicking the owned custom background reapplies the saved color.
        Do("Menu OnShopClick", "custom_background Clicked");
        Assert.Equal(picked, Camera.main.backgroundColor);

        // A second click on the active custom background switches back to default_pack.
        Do("custom_background Clicked");
        Assert.Equal("used", Text("default_pack/Price"));
        Assert.Equal("not used", Text("custom_background/Price"));
    }

    [Fact]
    public void CashShop_ShowsStorePrices_DeclinedPurchasesChangeNothing()
    {
        // The short wait lets store prices arrive before the labels are read.
        Do("Menu OnShopClick", "Shop OnCashShopClicked", "wait 0.1");
        Assert.Equal("50 Dots: 0.99 EUR", Text("CashShop/50dots"));
        Assert.Equal("No Ads: 1.99 EUR", Text("CashShop/noads"));

        // Store.Pays is unset here, so every request fails: no dots are credited and the NoAds
        // button stays.
        Do("Purchaser Buy100Dots", "Menu OnNoAdsClick", "Purchaser RestorePurchases");
        Assert.Equal(0, Dots);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'noads'", Log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Log);
        Assert.True(Find("NoAds") != null);

        Do("Shop CloseCashShop");
        Assert.True(Find("CashShop") == null);
    }

    [Fact]
    public void CashShop_ApprovedPurchasesCreditDots_NoAdsHidesTheButtonAndStopsAds()
    {
        // With Store.Pays set, buying 500 dots credits both the balance and the on-screen money
        // and logs ACHIEVEMENT_GOOD_GUY_GREG_ID.
        Store.Pays = true;
        Do("Menu OnShopClick", "Shop OnCashShopClicked", "Purchaser Buy500Dots");
        Assert.Equal(500, Dots);
        Assert.Equal("500", Text("Shop/Money"));
        Assert.Contains("ACHIEVEMENT_GOOD_GUY_GREG_ID", Log);

        Do("Menu OnNoAdsClick");
        Assert.True(Find("NoAds") == null);
        Assert.Equal(500, Dots);

        // Once No Ads is owned, a round played through to the death screen logs no shown ad.
        Do("key Escape", "Menu OnPlayClick", "wait 91", "tap", "wait 1", "wait 15");
        Assert.True(Find("DeathScreen") != null);
        Assert.DoesNotContain("[ads] shown", Log);
    }
}
