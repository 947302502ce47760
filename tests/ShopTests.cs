/*
 * Drives the menu's skin shop, redeem codes, ad reward button and cards, the rating reward and the
 * coin label. Menu sets up three noodle skins (two owned) and three bowl skins (one owned), the
 * starting coins and any extra objects. Those objects are built inside the scene callback so they
 * exist when the scene starts. Purchases and rewards change the GameManager save, which the tests
 * check in PlayerPrefs under "SaveData". Shown collects the messages displayed, so several tests
 * compare the exact sequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.DevKit;
using Xunit;
using Mode = GameManager.ProgramRunMode;

/// <summary>The skin shop, redeem codes, ad rewards, rating and the on-screen messages.</summary>
public class ShopTests : GameTest
{
    static GameManager Menu(int money, System.Action build = null)
    {
        Scene("GameMenu", () =>
        {
            var game = Manager(Mode.Game_SDKFunc);
            game.skinInfosNoodle = SkinsOf(true, true, false);
            game.skinInfosWan = SkinsOf(true, false, false);
            game.saveData.Money = money;
            Toasts();
            // Runs inside the scene build, so objects it adds set themselves up together with the
            // manager.
            build?.Invoke();
        });
        return SingleMono<GameManager>.Instance;
    }

    static SkinSelect Shop()
    {
        // The shop copies the SkinIcon template once per noodle skin; Lock starts active and Owned
        // inactive on the template.
        var shop = Add<SkinSelect>("NoodleShop");
        var icon = Add<SkinIcon>("SkinIcon", shop.transform);
        icon.SelectToggle = icon.gameObject.AddComponent<Toggle>();
        icon.Icon = Add<Image>("Icon", icon.transform);
        icon.Price = Add<Text>("Price", icon.transform);
        icon.enableDisActive = new[] { Child("Lock", icon.transform) };
        icon.enableActive = new[] { Child("Owned", icon.transform, false) };
        shop.skinIconPrefab = icon;
        return shop;
    }

    [Fact]
    public void TheShopListsSkinsSelectsOwnedOnesAndBuysOthersOnConfirm()
    {
        SkinSelect shop = null;
        SureButton sure = null;
        var game = Menu(250, () => { shop = Shop(); sure = Add<SureButton>("Sure"); });
        var icons = shop.GetComponentsInChildren<SkinIcon>();
        // Prices read 100, 200 and 300; the two owned skins show Owned, and only the current skin
        // 0 is toggled on.
        Assert.Equal(new[] { "100", "200", "300" }, icons.Select(i => i.Price.text));
        Assert.Same(game.skinInfosNoodle[2].icon, icons[2].Icon.sprite);
        Assert.Equal(new[] { true, true, false }, icons.Select(i => i.enableActive[0].activeSelf));
        Assert.Equal(new[] { true, false, false }, icons.Select(i => i.SelectToggle.isOn));
        Assert.False(sure.gameObject.activeSelf);

        // Picking an owned skin makes it current at once; picking the unowned third one shows the
        // confirm button instead.
        icons[1].SelectToggle.isOn = true;
        Assert.Equal(1, game.saveData.curSkinNoodle);
        icons[2].SelectToggle.isOn = true;
        Assert.True(sure.gameObject.activeSelf);
        // 250 coins are short of 300, so nothing is bought and the coins stay put.
        sure.ClickSure();
        Assert.Equal(250, game.saveData.Money);
        Assert.False(icons[2].enableActive[0].activeSelf);

        sure.gameObject.SetActive(false);
        game.saveData.Money = 1000;
        // Toggling off and on again raises a fresh selection so the confirm button applies to the
        // third skin again.
        icons[2].SelectToggle.isOn = false;
        icons[2].SelectToggle.isOn = true;
        sure.ClickSure();
        // 1000 minus 300 leaves 700, and the skin is marked owned and saved.
        Assert.Equal(700, game.saveData.Money);
        Assert.True(icons[2].enableActive[0].activeSelf);
        Assert.Equal(new[] { "钱不够啊", "购买了皮肤" }, Shown());
        Assert.Contains("[true,true,true]", PlayerPrefs.GetString("SaveData"));

        shop.gameObject.SetActive(false);
        Host.Run(1);
        // A frame after the shop is hidden, its copies are gone and only the template remains
        // among all children, active or not.
        Assert.Single(shop.GetComponentsInChildren<SkinIcon>(true));
    }

    [Fact]
    public void TheCurrentSkinDressesTheLevel()
    {
        ApplySkin noodle = null, bowl = null;
        var game = Menu(0, () =>
        {
            noodle = Add<ApplySkin>("Noodle");
            noodle.images = new[] { Add<Image>("a"), Add<Image>("b") };
            noodle.lineRenderer = noodle.gameObject.AddComponent<LineRenderer>();
            bowl = Add<ApplySkin>("Wan2");
            bowl.skinType = ApplySkin.SkinType.Wan2;
            bowl.images = new[] { Add<Image>("c"), Add<Image>("d") };
        });
        var pics = game.skinInfosNoodle[0].pics;
        // The noodle takes skin 0's first two pictures, and its line uses the first one's texture.
        Assert.Equal(new[] { pics[0], pics[1] }, noodle.images.Select(i => i.sprite));
        Assert.Same(pics[0].texture, noodle.lineRenderer.material.mainTexture);
        // Wan2 puts skin 0's third picture into its first image and leaves the second image empty.
        Assert.Same(game.skinInfosWan[0].pics[2], bowl.images[0].sprite);
        Assert.Null(bowl.images[1].sprite);
    }

    [Fact]
    public void ACodeGrantsItsRewardsOnceAndBadCodesGrantNothing()
    {
        Code code = null;
        var game = Menu(0, () =>
        {
            code = Add<Code>("Code");
            // A code is the head GIFTAB followed by a number from 10 to 99.
            code.codeStrs = new[] { new Code.CodeStr { head = "GIFTAB", NumberRangeL = 10, NumberRangeR = 99, GiveMoney = 500, GiveSkinNoodle = 1, GiveSkinWan = 2 } };
        });
        // A save from before the last two bowls were added.
        game.saveData.skinInfosWan.RemoveRange(1, 2);
        var input = Add<InputField>("Input");
        // Rejected in turn: five digits (even though 42 is in range), a wrong head, 100 (out of
        // range) and a non-digit.
        foreach (var bad in new[] { "GIFTAB00042", "GIFTXX000042", "GIFTAB000100", "GIFTAB00004x" })
        {
            input.text = bad;
            code.EnterCode(input);
        }
        Assert.Equal(Enumerable.Repeat("兑换码无效", 4), Shown());
        input.text = "GIFTAB000042";
        code.EnterCode(input);
        // The good code pays 500 coins and grants noodle skin 2 and two bowls, growing the
        // shortened bowl list back to three owned.
        Assert.Equal(500, game.saveData.Money);
        Assert.Equal(new[] { true, true, true }, game.saveData.skinInfosNoodle);
        Assert.Equal(new[] { true, true, true }, game.saveData.skinInfosWan);
        Assert.Contains("\"codeUsed\":[\"GIFTAB\"]", PlayerPrefs.GetString("SaveData"));
        input.text = "GIFTAB000043";
        code.EnterCode(input);
        // Skip(4) passes over the four rejection messages; a second code with the same head is
        // refused and pays nothing.
        Assert.Equal(new[] { "金币+500", "新的面条!", "新的碗!", "新的碗!", "已使用该类型兑换码" }, Shown().Skip(4));
        Assert.Equal(500, game.saveData.Money);
    }

    [Fact]
    public void AnAdGivesThreeHundredCoinsAndHidesTheButtonForItsCooldown()
    {
        AdsHelpFunc button = null;
        // A cdTime of 1 second hides the button after a reward and brings it back by frame 61.
        var game = Menu(0, () => { button = Add<AdsHelpFunc>("AdButton"); button.cdTime = 1; });
        button.GotMoneyByAds();
        // Off mobile the reward is granted at once: 300 coins, a saved balance and a videoM event.
        Assert.Equal(300, game.saveData.Money);
        Assert.Equal(new[] { "取得了奖励 300鸡蛋币" }, Shown());
        Assert.Contains("300", PlayerPrefs.GetString("SaveData"));
        Assert.Contains("TJGsa.Event: videoM", Log.ToString());
        Assert.False(button.gameObject.activeSelf);
        Host.Run(61);
        Assert.True(button.gameObject.activeSelf);

        // No ad to show: the button comes back for another try.
        Application.platform = RuntimePlatform.Android;
        button.GotMoneyByAds();
        Assert.True(button.gameObject.activeSelf);
        // Two more messages appear and the coins are not paid again.
        Assert.Equal(new[] { "取得了奖励 300鸡蛋币", "广告没有准备好", "广告播放无效" }, Shown());
    }

    [Fact]
    public void TheAdButtonHidesInDevelopmentAndOnVivoWithoutAds()
    {
        KBI<VELMENEX.DevKit.APP.Manager>.instance.channel = "vivo";
        AdsHelpFunc button = null;
        Menu(0, () => button = Add<AdsHelpFunc>("AdButton"));
        // With this channel string and ads off, the button hides; with ads on it shows, and in
        // development mode it hides again.
        Assert.False(button.gameObject.activeSelf);

        TJCfg.adOpen = true;
        Menu(0, () => button = Add<AdsHelpFunc>("AdButton"));
        Assert.True(button.gameObject.activeSelf);
        SingleMono<GameManager>.Instance.programRunMode = Mode.Game_Development;
        Menu(0, () => button = Add<AdsHelpFunc>("AdButton"));
        Assert.False(button.gameObject.activeSelf);
    }

    static AdsRewardX Cards(bool adsNeed)
    {
        var cards = Add<AdsRewardX>("Cards");
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var card = Add<AdsRewardGrid>("Card", prefabs.transform);
        // Children are added in the order AdsIcon, Money, Wan, Back, which gives the indexes
        // checked when a card is turned.
        card.AdsIcon = Add<Image>("AdsIcon", card.transform);
        card.textMoney = Add<Text>("Money", card.transform);
        card.textWanSkinCount = Add<Text>("Wan", card.transform);
        card.Bac = Child("Back", card.transform).transform;
        // A reward is dealt when its Chance is above the draw, so the first is never dealt.
        cards.rewardsList = new[] { new AdsRewardX.Reward { Icon = card, Money = 999, Chance = 0 }, new AdsRewardX.Reward { Icon = card, Money = 40, WanSkinCount = 2 } };
        // A NoAdsChance of -1 makes every card ask for an ad, and 1 makes none of them ask.
        cards.NoAdsChance = adsNeed ? -1 : 1;
        cards.adsRewardGrids = new[] { Child("Slot1", cards.transform).transform, Child("Slot2", cards.transform).transform };
        cards.adsRewardGrids[1].position = new Vector3(3, 0, 0);
        // Dao has a Mask so the test can see when its animation turns it off and back on.
        cards.Dao = Add<Mask>("Dao", cards.transform).gameObject;
        cards.Dao.AddComponent<RectTransform>();
        cards.Dao.AddComponent<People.People_T_Event>();
        return cards;
    }

    [Fact]
    public void RewardCardsAreDealtTurnedAndPointedAt()
    {
        AdsRewardX cards = null;
        var game = Menu(0, () => cards = Cards(false));
        var grids = cards.GetComponentsInChildren<AdsRewardGrid>();
        Assert.Equal(2, grids.Length);
        // Each slot gets one card, parented under it; only the second reward is ever dealt.
        Assert.Same(cards.adsRewardGrids[1], grids[1].transform.parent);
        Assert.Equal("40", grids[0].textMoney.text);
        Assert.Equal("2", grids[0].textWanSkinCount.text);
        Assert.False(grids[0].AdsIcon.enabled);

        cards.TrunAllGrid(true);
        // Turning the cards hides AdsIcon, Money and Wan and shows only Back.
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => grids[0].transform.GetChild(i).gameObject.activeSelf));
        cards.AniDao(grids[1]);
        Assert.False(cards.Dao.GetComponent<Mask>().enabled);
        Host.Run(100);
        Assert.True(cards.Dao.GetComponent<Mask>().enabled);
        // The knife ends its last step short of the card, 40 units above it.
        Assert.InRange(cards.Dao.transform.position.x, 2.8f, 3);
        Assert.InRange(cards.Dao.transform.position.y, 40, 50);
        // Taking the reward the knife points at pays the card's 40 coins.
        cards.GetRewardFromDaoSelect();
        Assert.Equal(40, game.saveData.Money);
    }

    [Fact]
    public void ACardGrantsItsRewardAfterItsAdAndNothingWhenTheAdIsRefused()
    {
        AdsRewardX cards = null;
        var game = Menu(0, () => cards = Cards(true));
        var grid = cards.GetComponentsInChildren<AdsRewardGrid>()[0];
        Assert.True(grid.AdsIcon.enabled);
        grid.GetReward();
        // Off mobile the ad is skipped, so by frame 31 the 40 coins and two bowls are paid and no
        // incentive ad is logged.
        Host.Run(31);
        Assert.Equal(40, game.saveData.Money);
        Assert.Equal(new[] { true, true, true }, game.saveData.skinInfosWan);
        Assert.DoesNotContain("ShowIncent", Log.ToString());

        Application.platform = RuntimePlatform.Android;
        TestNetwork.On(TJAds.Type.reward1).answer.Add(EventType.不发奖励);
        Menu(0, () => cards = Cards(true));
        cards.GetComponentsInChildren<AdsRewardGrid>()[0].GetReward();
        // On Android a refused ad pays nothing; the coins stay at 40.
        Host.Run(5);
        Assert.Equal(40, game.saveData.Money);

        // Each card keeps its own ad draw: its icon shows whether it asks for an ad.
        Menu(0, () => { cards = Cards(true); cards.NoAdsChance = 0.5f; cards.adsRewardGrids = Enumerable.Range(0, 20).Select(i => Child("Slot", cards.transform).transform).ToArray(); });
        Assert.All(cards.GetComponentsInChildren<AdsRewardGrid>(), g => Assert.Equal(g.rewardData.adsNeed, g.AdsIcon.enabled));
    }

    [Fact]
    public void RatingTheGameMarksTheSaveOpensTheStoreAndGivesABowl()
    {
        var game = Menu(0);
        // Rating marks the save, asks the SDK to rate the game and grants one bowl, taking the
        // owned count from 1 to 2.
        Level(Mode.Game_SDKFunc, 10).MarkYes();
        Assert.True(game.saveData.marked);
        Assert.Contains("TJSDKBase.RateGame", Log.ToString());
        Assert.Equal(2, game.saveData.skinInfosWan.Count(b => b));
        Assert.Equal(new[] { "新的碗皮肤 ! 请在商店中确认" }, Shown());
    }

    [Fact]
    public void TipsRotateAndTheCoinLabelFollowsTheCoinsUntilDestroyed()
    {
        Money money = null;
        var game = Menu(7, () => { money = Add<Money>("Money"); money.text = Add<Text>("Coins"); });
        Assert.Equal("7", money.text.text);
        game.saveData.Money = 8;
        // The label follows coin changes at once, without a frame.
        Assert.Equal("8", money.text.text);
        Object.Destroy(money);
        Host.Run(1);
        game.saveData.Money = 9;
        // Once its component is destroyed, the label keeps its last value, 8.
        Assert.Equal("8", money.text.text);
        // Tips rotate and wrap: h1, h2, then back to h0.
        Assert.Equal(new[] { "h1", "h2", "h0" }, new[] { game.GetHelpInfo(), game.GetHelpInfo(), game.GetHelpInfo() });
        Assert.Equal(new[] { "f1", "p1" }, new[] { game.GetHelpInfoFail(), game.GetHelpInfoPass() });
    }
}
