/*
 * Drives the menu's garage shop through UAZShopController. It checks buying upgrade levels,
 * refusing purchases without money or past the top level, and selling, paging and choosing skins.
 * Money, levels and skins live in PlayerPrefs, so tests seed them before loading the menu and read
 * them back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    static UAZShopController Shop => Get<UAZShopController>("UAZShopController");
    static string Price(string bar) => Get<Text>(bar + "Price").text;

    [Fact]
    public void BuyingAnUpgradeChargesItsPriceAndRaisesItsLevelAndBar()
    {
        PlayerPrefs.SetInt("money", 2000);
        Run("load menu", "press UAZShopController UAZShopController.BuyStat 0");
        // Speed level 1 costs 400, fills a fifth of the bar and prices the next level at 800.
        Assert.Equal(1600, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("UAZSpeedLevel"));
        Assert.Equal(0.2f, Obj("SpeedFill").transform.localScale.x, 3);
        Assert.Equal("800", Price("Speed"));
        Assert.Equal("1600", Get<Text>("moneyValue").text);

        Run("press UAZShopController UAZShopController.BuyStat 1", "press UAZShopController UAZShopController.BuyStat 2", "press UAZShopController UAZShopController.BuyStat 3");
        // First levels of friction, wheel and health cost 500, 300 and 300, and each next price
        // doubles.
        Assert.Equal(1600 - 500 - 300 - 300, PlayerPrefs.GetInt("money"));
        Assert.Equal(new[] { "1000", "600", "600" }, new[] { Price("Friction"), Price("Wheel"), Price("Health") });
    }

    [Fact]
    public void TooLittleMoneyOrTheLastLevelBuysNothing()
    {
        PlayerPrefs.SetInt("money", 399);
        Run("load menu", "press UAZShopController UAZShopController.BuyStat 0");
        // 399 is one short of 400, so nothing changes.
        Assert.Equal((399, 0), (PlayerPrefs.GetInt("money"), PlayerPrefs.GetInt("UAZSpeedLevel")));

        PlayerPrefs.SetInt("money", 100000);
        PlayerPrefs.SetInt("UAZWheelLevel", 4);
        Run("press UAZShopController UAZShopController.BuyStat 2");
        // Level 4 prices the last level at 1500; the buy reaches 5, showing SOLD and a full bar,
        // and the second press is refused.
        Assert.Equal("SOLD", Price("Wheel"));
        Assert.Equal(1f, Obj("WheelFill").transform.localScale.x, 3);
        Run("press UAZShopController UAZShopController.BuyStat 2");
        Assert.Equal((100000 - 1500, 5), (PlayerPrefs.GetInt("money"), PlayerPrefs.GetInt("UAZWheelLevel")));
    }

    [Fact]
    public void SkinsSellAtThePriceForTheNumberOwnedAndPagesWrapOntoTheCar()
    {
        PlayerPrefs.SetInt("money", 2000);
        PlayerPrefs.SetInt("UAZSkin_sold_3", 1);
        Run("load menu");
        // With one skin owned the next costs 500; after buying, with two owned, 750.
        Assert.Equal("500", Get<Text>("skinPrice").text);
        Run("press UAZShopController UAZShopController.BuyItem");
        Assert.Equal(1500, PlayerPrefs.GetInt("money"));
        Assert.False(Obj("buyButton").activeSelf);
        Assert.Equal("750", Get<Text>("skinPrice").text);

        Run("press UAZShopController UAZShopController.PrevPage");
        // Paging wraps at both ends, and the body material follows the page.
        Assert.Equal(6, Shop.currentPage);
        Assert.Equal("Skin6", Get<SkinnedMeshRenderer>("Body").material.name);
        Assert.True(Obj("buyButton").activeSelf);
        Run("press UAZShopController UAZShopController.NextPage", "press UAZShopController UAZShopController.NextPage");
        Assert.Equal("Skin1", Get<SkinnedMeshRenderer>("Body").material.name);
        Run("press UAZShopController UAZShopController.ChooseSkin");
        Assert.Equal(1, PlayerPrefs.GetInt("UAZCurrentSkin"));
    }
}
