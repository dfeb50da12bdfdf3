/*
 * Drives the menu scene's shops end to end. Each test builds the scene with MenuScene and adds the
 * shop prefabs it needs (LevelUpMenu, PropMenu, IapMenu, GiftMenu). It then steps a frame, opens a
 * menu through the character screen and presses buttons. Finally it checks PlayerPrefs balances,
 * label texts and whether the purchase tip appeared. PayStandIn.payNextOrder decides whether the
 * next order gets paid, and JavaLog records the outgoing calls that PayCalls counts. Every test
 * ends by requiring Host.exceptions to be empty.
 */
using System;
using JavaStandIns;
using UnityEngine;
using Xunit;

/// <summary>Character level-up, the prop shop and recharge / in-app purchase.</summary>
public class ShopTests : TestWorld
{
    // ---- the menu scene the shop screens open in ----
    GameObject managers;

    /// <summary>
    /// Builds a store entry whose diamonds and coins are what the pack grants when paid: product
    /// 001 gives 60 diamonds, 003 gives 5000 coins. Name and description are derived from the id,
    /// so 001 is named pack001, the name the order-check toast starts with. For 007, lockId 2 and
    /// tag GIFT03 show up after payment as the PlayerPrefs keys 2Solve and GIFT03.
    /// </summary>
    static storeInfo Product(string id, float price, int diamonds, int coins, int lockId = -1, params string[] unlockTags)
    {
        return new storeInfo { productId = id, price = price, productName = "pack" + id, description = "d" + id, Diamonds_75 = diamonds, Coins_75 = coins, lockId = lockId, UnLockTags = unlockTags };
    }

    /// <summary>The managers of the menu scene, the character screen under MajorUI, and the menus MenuLoader finds.</summary>
    void MenuScene(int coins = 0, int diamonds = 0)
    {
        // The balances are seeded in PlayerPrefs before any manager exists; the tests then compare
        // these keys with DataManager's totals.
        PlayerPrefs.SetInt("TotalCoins", coins);
        PlayerPrefs.SetInt("TotalDiamond", diamonds);
        UiPrefab("Mask", typeof(UIPanel));
        // TipShown detects a purchase by looking for this prefab's clone, and its Tip child
        // carries the sprite listener.
        GameObject tip = UiPrefab("PurchaseSuccess", typeof(UIPanel));
        Child(tip, "Tip", typeof(UISprite), typeof(SpriteListener));
        // All managers share one object named Managers, and that name appears as the callback
        // target in the logged Pay call.
        managers = Make("Managers", typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(NGUIDelloc), typeof(fadeManager),
            typeof(AudioManager), typeof(DataManager), typeof(ValidDatas), typeof(CoinDuplicator), typeof(foreverDataSaver), typeof(GamePillingListener), typeof(Example),
            typeof(GameManager), typeof(GAMEHUNGLISTENER));
        managers.GetComponent<AudioManager>().effectClips = new AudioClip[13];
        // Six values, one per level 0 to 5. They line up with the percentages the level-up row
        // shows: level 1 shows 10%, level 5 shows 50%.
        managers.GetComponent<ValidDatas>().roles = new[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
        GamePillingListener gpl = managers.GetComponent<GamePillingListener>();
        // Must equal the level-up row's fullLevelProductId below, both 006.
        gpl.fullLevelId = "006";
        // Product 002 is left out on purpose, so the D60 button, which maps to 002, starts no
        // payment.
        gpl.sInfos = new[] { Product("001", 6f, 60, 0), Product("003", 4f, 0, 5000), Product("007", 2f, 10, 1000, 2, "GIFT03"), Product("006", 8f, 0, 0) };
        Make("Main Camera", typeof(Camera), typeof(CameraController)).tag = "MainCamera";
        Add<BeingHitEffect>("BeingHitEffect");
        GameObject hero = Host.NewPrefab("Hero");
        // Four character slots, so characterId values 0 to 3 used by the tests all have a prefab.
        Built<StaticData>("StaticData", d => { d.characterPrefab = new[] { hero, hero, hero, hero }; d.characterTitle = new string[4]; });
        // MajorUI is where startGameMenuManager loads the menus that Open asks for.
        Make("MajorUI", typeof(UIPanel), typeof(startGameMenuManager)).GetComponent<startGameMenuManager>().hidePanels = new UIPanel[0];
        GameObject select = UiPrefab("CharacterSelectionNew", typeof(UIPanel));
        Child(select, "TipPoint");
        // The listener's static instance is what Open and the gift test call into, so this must
        // exist before any menu opens.
        NewCharacterSelectionListener ncs = select.AddComponent<NewCharacterSelectionListener>();
        ncs.btnGift001 = Button(select, "Gift001"); ncs.btnGift002 = Button(select, "Gift002"); ncs.btnGift003 = Button(select, "Gift003");
        ncs.btnPre = Button(select, "Pre"); ncs.btnNext = Button(select, "Next"); ncs.btnLock = Button(select, "Lock");
        ncs.lockPanels = new UIPanel[0];
        ncs.uiCamera = Child(select, "UICamera", typeof(Camera)).GetComponent<Camera>();
        ncs.touchArea_LeftTop = Child(select, "TouchLeftTop").transform; ncs.touchArea_RightButtom = Child(select, "TouchRightBottom").transform;
        ncs.TipPoint = select.transform.Find("TipPoint");
        GameObject effect = Host.NewPrefab("SelectEffect");
        effect.AddComponent<NcCurveAnimation>();
        Built<CharacterSelectionSceneryListener>("Scenery", c => { c.cameraTransform = Make("CameraPoint").transform; c.playerTransform = Make("PlayerPoint").transform; c.selectionEffect = effect; });
    }

    /// <summary>
    /// Creates n children named name0 to name(n-1), all at alpha 0, so a test can tell a lit sprite
    /// by its alpha of 1.
    /// </summary>
    static UISprite[] Sprites(GameObject parent, string name, int n)
    {
        UISprite[] s = new UISprite[n];
        for (int i = 0; i < n; i++) { s[i] = Child(parent, name + i, typeof(UISprite)).GetComponent<UISprite>(); s[i].alpha = 0f; }
        return s;
    }

    /// <summary>
    /// A level-up row: five level icons, the label the cost is written to (MoneyIcons) and the
    /// label the percentage goes to (DiscriptionLabel).
    /// </summary>
    static itemInfo Row(GameObject parent, string name)
    {
        return new itemInfo { levelIcons = Sprites(parent, name + "Icon", 5), MoneyIcons = Child(parent, name + "Money", typeof(UILabel)).GetComponent<UILabel>(), DiscriptionLabel = Child(parent, name + "Text", typeof(UILabel)).GetComponent<UILabel>() };
    }

    /// <summary>A shop menu prefab (LEVELUP / Prop): the listener with its balance labels and back button.</summary>
    static GameObject ShopMenu(string menu)
    {
        // Open later finds the clone of this prefab by the name 640_1136 plus the menu name plus
        // (Clone).
        GameObject p = UiPrefab(menu, typeof(UIPanel), typeof(LevelUpMenuListener));
        LevelUpMenuListener l = p.GetComponent<LevelUpMenuListener>();
        l.coinCountLabel = Child(p, "Coins", typeof(UILabel)).GetComponent<UILabel>();
        l.diamondCountLabel = Child(p, "Diamonds", typeof(UILabel)).GetComponent<UILabel>();
        l.backButton = Button(p, "Back").GetComponent<UISprite>();
        l.mtConfigs = new multyTransformConfig[0];
        return p;
    }

    /// <summary>The LEVELUP menu's character row: "Blood" level 0-5, five coin costs, an icon of two frames, a full-level button.</summary>
    static void LevelUpMenu()
    {
        GameObject row = Child(ShopMenu("LEVELUP"), "BloodRow");
        Child(row, "TipPoint").transform.position = new Vector3(1, 2, 0);
        CharacterLevelUpManager m = row.AddComponent<CharacterLevelUpManager>();
        // Cost to rise from level n to n+1 is coinCost[n]: 0 to 1 costs 100 (350 becomes 250), 3
        // to 4 costs 400 (5000 becomes 4600), 4 to 5 costs 500 (4600 becomes 4100). The icon
        // frames are looked up as resources, so the first test registers icon/a.
        m.lInfo = new LevelInfo { itemName = "Blood", iconSeriaze = new[] { "a", "b" }, coinCost = new[] { 100, 200, 300, 400, 500 } };
        m.item = Row(row, "Cur");
        m.item.icon = Child(row, "Icon", typeof(UITexture)).GetComponent<UITexture>();
        m.nextItemInfo = Row(row, "Next");
        m.BuyBtn = Button(row, "Buy");
        m.btnFullLevel = Button(row, "FullLevel");
        m.bloodSprites_Current = Sprites(row, "CurBlood", 6);
        m.bloodSprites_Next = Sprites(row, "NextBlood", 6);
        m.tipPoint = row.transform.Find("TipPoint");
        // Ties the full-level button to the store entry 006 set in MenuScene.
        m.fullLevelProductId = "006";
    }

    /// <summary>The Prop menu: one row per prop name at coins/diamonds each, the limit banner, the purchase recorder.</summary>
    static void PropMenu(int coinUse, int diamondUse, params string[] props)
    {
        GameObject menu = ShopMenu("Prop");
        // Records the order in which prop kinds are bought; the three-kinds test reads that order
        // back from foreverDataSaver.
        menu.AddComponent<RankAsBoughtSequence>();
        GameObject banner = Child(menu, "LimitTip", typeof(UISprite), typeof(multyTransformConfig), typeof(PROP_USE_ENABLE));
        banner.GetComponent<PROP_USE_ENABLE>().uifManager = Button(banner, "Close").GetComponent<UIFadeManager>();
        // The banner's start and target points are looked up by name under this root, outside the
        // menu.
        GameObject points = new GameObject("640_1136Points");
        Child(points, "StartPointLimitTip").transform.position = new Vector3(0, 0, 0);
        Child(points, "TargetPointLimitTip").transform.position = new Vector3(0, 9, 0);
        foreach (string prop in props)
        {
            GameObject row = Child(menu, prop);
            propsManager m = row.AddComponent<propsManager>();
            m.lInfo = new LevelInfo { itemName = prop, iconSeriaze = new string[0] };
            m.item = new itemInfo { levelIcons = new UISprite[0] };
            // The prop count is stored under prop name plus this key plus the character id, for
            // example ShieldpropCount0.
            m.refferKey = "propCount";
            // The cost label reflects both amounts: with 200 and 2 the test expects the text
            // 200金币2钻.
            m.coinUse = coinUse; m.diamondUse = diamondUse;
            m.BuyBtn = Button(row, "Buy");
            m.costLabel = Child(row, "Cost", typeof(UILabel)).GetComponent<UILabel>();
            m.propCountLabel = Child(row, "Count", typeof(UILabel)).GetComponent<UILabel>();
            m.additiveDiscriptionLabel = Child(row, "Text", typeof(UILabel)).GetComponent<UILabel>();
            m.tipPoint = row.transform;
        }
    }

    /// <summary>The IAP menu: a pack button (001), the four pack buttons of ShopListenerUI, a store button (003).</summary>
    static void IapMenu()
    {
        GameObject iap = UiPrefab("IAP", typeof(UIPanel), typeof(ShopListenerUI));
        PurchaseButton pack = Button(iap, "Pack001", typeof(PurchaseButton)).GetComponent<PurchaseButton>();
        pack.productId = "001"; pack.animSeriaze = new string[0]; pack.successTipPoint = iap.transform;
        ShopListenerUI shop = iap.GetComponent<ShopListenerUI>();
        shop.Diamonds_75 = Button(iap, "D75"); shop.Diamonds_60 = Button(iap, "D60"); shop.Coins_75 = Button(iap, "C75"); shop.Coins_60 = Button(iap, "C60");
        // An empty product id, which the tests show starts no payment for the C60 button.
        shop.Diamonds001 = "001"; shop.Diamonds002 = "002"; shop.Coins003 = "003"; shop.Coins004 = "";
        Button(iap, "Store003", typeof(storeButton)).GetComponent<storeButton>().productId = "003";
    }

    /// <summary>Opens a menu as the character screen does (startGameMenuManager loads it under MajorUI).</summary>
    static GameObject Open(string menu)
    {
        // Goes through the character screen the way a player would, then waits three frames for
        // the menu to load before looking it up.
        NewCharacterSelectionListener.instance.ChartInOut(true, menu);
        Host.Step(3);
        return GameObject.Find("640_1136" + menu + "(Clone)");
    }

    static GameObject Find(GameObject menu, string path) { return menu.transform.Find(path).gameObject; }
    /// <summary>
    /// Fifteen frames let the button's fade finish, since the purchase only goes out after it.
    /// </summary>
    static void Press(GameObject button) { Host.Click(button); Host.Step(15); }
    static int Coins { get { return PlayerPrefs.GetInt("TotalCoins"); } }
    static int Diamonds { get { return PlayerPrefs.GetInt("TotalDiamond"); } }
    static bool TipShown { get { return GameObject.Find("640_1136PurchaseSuccess(Clone)") != null; } }

    // ---- character level-up with coins ----
    [Fact]
    public void LevelUpSpendsCoinsAndRaisesTheCharacterLevel()
    {
        // Starting at level 0 with 350 coins, exactly enough for levels 1 and 2.
        MenuScene(coins: 350);
        LevelUpMenu();
        Texture2D first = new Texture2D(2, 2);
        // The icon's first frame, so the test can check the icon restarts on that texture after a
        // level-up.
        Host.RegisterResource("icon/a", first);
        Host.Step(1);
        CharacterLevelUpManager row = Open("LEVELUP").GetComponentInChildren<CharacterLevelUpManager>();
        Assert.Equal("100金币", row.item.MoneyIcons.text);
        Assert.Equal("0%", row.item.DiscriptionLabel.text);

        Host.StepSeconds(1f);
        // Level 0 to 1 costs 100: the stored level becomes 1, the stored balance and DataManager
        // both read 250, and the row moves on to the 200 cost.
        Press(row.BuyBtn);
        Assert.Equal(1, PlayerPrefs.GetInt("BloodCharacter0"));
        Assert.Equal(250, Coins);
        Assert.Equal(250, DataManager.instance.getTotalCoins());
        Assert.Equal("200金币", row.item.MoneyIcons.text);
        Assert.Equal("10%", row.item.DiscriptionLabel.text);
        Assert.Equal("20%", row.nextItemInfo.DiscriptionLabel.text);
        Assert.Equal(1f, row.item.levelIcons[0].alpha);
        Assert.Equal("250", LevelUpMenuListener.instance.coinCountLabel.text);
        Assert.True(TipShown);
        // Each of these 80 frames must still show the first frame.
        for (int i = 0; i < 80; i++, Host.Step()) Assert.Same(first, row.item.icon.mainTexture); // the icon starts over, holding its first frame 2 s
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LevelUpShortOfCoinsChangesNothingAndRoutesToTheIapMenu()
    {
        // 50 coins is below the 100 needed for level 1.
        MenuScene(coins: 50);
        LevelUpMenu();
        IapMenu();
        Host.Step(1);
        CharacterLevelUpManager row = Open("LEVELUP").GetComponentInChildren<CharacterLevelUpManager>();
        Press(row.BuyBtn);
        Host.Step(5);
        Assert.Equal(0, PlayerPrefs.GetInt("BloodCharacter0"));
        Assert.Equal(50, Coins);
        Assert.False(TipShown);
        // Instead of buying, the LEVELUP menu closes and the IAP menu opens.
        Assert.Null(GameObject.Find("640_1136LEVELUP(Clone)"));
        Assert.NotNull(GameObject.Find("640_1136IAP(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LevelUpIgnoresAClickWhileTheButtonFadesAndStopsAtTheTopLevel()
    {
        // Set before the scene is built, so the row opens at level 3, where the next step costs
        // 400.
        PlayerPrefs.SetInt("BloodCharacter0", 3);
        MenuScene(coins: 5000);
        LevelUpMenu();
        Host.Step(1);
        CharacterLevelUpManager row = Open("LEVELUP").GetComponentInChildren<CharacterLevelUpManager>();
        Host.Click(row.BuyBtn);
        // Two taps, but only one level is gained and only 400 is taken.
        Press(row.BuyBtn);  // a second tap while the first one's fade plays
        Assert.Equal(4, PlayerPrefs.GetInt("BloodCharacter0"));
        Assert.Equal(4600, Coins);

        Press(row.BuyBtn);
        Assert.Equal(5, PlayerPrefs.GetInt("BloodCharacter0"));
        Assert.Equal(4100, Coins);
        // At level 5 the cost label switches to the top-level text and the percentage reads 50%.
        Assert.Equal("满级", row.item.MoneyIcons.text);
        Assert.Equal("50%", row.item.DiscriptionLabel.text);
        // A press at the top level takes nothing and leaves the level at 5.
        Press(row.BuyBtn);
        Assert.Equal(5, PlayerPrefs.GetInt("BloodCharacter0"));
        Assert.Equal(4100, Coins);
        Assert.Empty(Host.exceptions);
    }

    // ---- prop shop ----
    [Fact]
    public void PropBuySpendsCoinsAndDiamondsAndCountsTheProp()
    {
        MenuScene(coins: 500, diamonds: 3);
        PropMenu(200, 2, "Shield");
        Host.Step(1);
        propsManager row = Open("Prop").GetComponentInChildren<propsManager>();
        // The cost label shows both coin and diamond prices, and the count label starts at zero.
        Assert.Equal("200金币2钻", row.costLabel.text);
        Assert.Equal("已拥有:0", row.propCountLabel.text);

        // 500 minus 200 leaves 300 coins, 3 minus 2 leaves 1 diamond, and slot 0 for character 0
        // now holds Shield.
        Press(row.BuyBtn);
        Assert.Equal(1, PlayerPrefs.GetInt("ShieldpropCount0"));
        Assert.Equal("已拥有:1", row.propCountLabel.text);
        Assert.Equal(300, Coins);
        Assert.Equal(1, Diamonds);
        Assert.Equal("Shield", foreverDataSaver.getMyDataSaver().getPureValue(0, "0"));
        Assert.True(TipShown);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PropShopHoldsAtMostThreeKindsPerCharacterInPurchaseOrder()
    {
        MenuScene(coins: 1000);
        PropMenu(100, 0, "A", "B", "C", "D");
        Host.Step(1);
        GameObject menu = Open("Prop");
        // Four buys at 100 each, but only three kinds (B, A, C), so 1000 becomes 600.
        foreach (string p in new[] { "B", "A", "B", "C" }) Press(Find(menu, p + "/Buy"));
        Assert.Equal(600, Coins);

        // A fourth kind is refused: no count, no coins taken, and the limit banner is shown.
        Press(Find(menu, "D/Buy"));
        Assert.Equal(0, PlayerPrefs.GetInt("DpropCount0"));
        Assert.Equal(600, Coins);
        Host.Step(40);
        Assert.Equal(Vector3.zero, Find(menu, "LimitTip").transform.position);  // the limit banner slid in

        // A kind already held can still be bought, which makes its count 2 and costs another 100.
        Press(Find(menu, "A/Buy"));
        Assert.Equal(2, PlayerPrefs.GetInt("ApropCount0"));
        foreverDataSaver saver = foreverDataSaver.getMyDataSaver();
        // Slots hold kinds in first-purchase order, B before A even though A was bought twice;
        // slot 3 stays empty.
        Assert.Equal(new[] { "B", "A", "C" }, new[] { saver.getPureValue(0, "0"), saver.getPureValue(1, "0"), saver.getPureValue(2, "0") });
        Assert.Null(saver.getPureValue(3, "0"));

        // The limit is per character: character 1 has no kinds yet, so D goes through, and 500
        // becomes 400.
        itemManager.characterId = 1;
        Press(Find(menu, "D/Buy"));
        Assert.Equal(1, PlayerPrefs.GetInt("DpropCount1"));
        Assert.Equal(400, Coins);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PropShortOfDiamondsSpendsNothingAndRoutesToTheIapMenu()
    {
        // Coins are ample but 1 diamond is below the 2 needed, so neither currency is touched.
        MenuScene(coins: 1000, diamonds: 1);
        PropMenu(100, 2, "Shield");
        IapMenu();
        Host.Step(1);
        Press(Open("Prop").GetComponentInChildren<propsManager>().BuyBtn);
        Assert.Equal(0, PlayerPrefs.GetInt("ShieldpropCount0"));
        Assert.Equal(1000, Coins);
        Assert.Equal(1, Diamonds);
        Assert.Null(foreverDataSaver.getMyDataSaver().getPureValue(0, "0"));
        Assert.NotNull(GameObject.Find("640_1136IAP(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    // ---- recharge / in-app purchase ----
    static int PayCalls { get { return JavaLog.calls.FindAll(c => c.StartsWith("net.SOLTARIX.mm.UnityEntry.Pay(")).Count; } }

    [Fact]
    public void PaidPackGrantsItsDiamondsOnceAndShowsTheTip()
    {
        MenuScene(coins: 10, diamonds: 1);
        IapMenu();
        Host.Step(1);
        GameObject pack = Find(Open("IAP"), "Pack001");
        // Only the next order is paid, as the second press below shows.
        PayStandIn.payNextOrder = true;
        Press(pack);  // the order goes out once the button's fade has played
        Assert.Contains("net.SOLTARIX.mm.UnityEntry.Pay(JavaStandIns.UnityPlayerActivity, MM_PAYCODE_PREFIX01, Managers, OnPurchaseSuccess)", JavaLog.calls);
        // Pack 001 grants 60 diamonds and no coins: 1 plus 60 makes 61, and coins stay at 10.
        Assert.Equal(61, Diamonds);
        Assert.Equal(61, DataManager.instance.getTotalDiamond());
        Assert.Equal(10, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("BuyBehavior"));
        Assert.True(TipShown);
        // A paid purchase also reports the pack's price of 6 to analytics.
        Assert.Contains("GA.Pay(6, Source10, 1)", Umeng.UmengLog.sent);

        Host.Step(100);
        // A second order still calls Pay, making two calls, but it grants nothing and shows no
        // tip.
        Press(pack);  // the next order is not paid
        Assert.Equal(2, PayCalls);
        Assert.Equal(61, Diamonds);
        Assert.False(TipShown);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void UnpaidOrdersFromEveryShopButtonGrantNothing_UnknownProductsStartNoPayment()
    {
        MenuScene(coins: 10, diamonds: 1);
        IapMenu();
        Host.Step(1);
        GameObject iap = Open("IAP");
        // Each of these buttons maps to a product in the store list (001 or 003), so each one
        // starts a payment: four calls.
        foreach (string b in new[] { "Pack001", "D75", "C75", "Store003" }) Press(Find(iap, b));
        Assert.Equal(4, PayCalls);
        Assert.Equal(10, Coins);
        Assert.Equal(1, Diamonds);
        // No purchase was made, so the BuyBehavior key is never written.
        Assert.False(PlayerPrefs.HasKey("BuyBehavior"));
        Assert.False(TipShown);

        Press(Find(iap, "D60"));  // product 002 is not in the store list
        Press(Find(iap, "C60"));  // no product id set
        Assert.Equal(4, PayCalls);

        PayStandIn.payNextOrder = true;
        // Once paid, C75 grants product 003's 5000 coins: 10 becomes 5010.
        Press(Find(iap, "C75"));
        Assert.Equal(5010, Coins);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>The GIFT menu: its accept button (GIFTRECEPT + MenuClick) and close button.</summary>
    static void GiftMenu()
    {
        GameObject gift = UiPrefab("GIFT", typeof(UIPanel));
        GameObject accept = Button(gift, "Accept", typeof(MenuClick), typeof(GIFTRECEPT));
        accept.GetComponent<MenuClick>().metroPanel = gift.GetComponent<UIPanel>();
        GIFTRECEPT g = accept.GetComponent<GIFTRECEPT>();
        g.exitCollider = Button(gift, "Close").GetComponent<BoxCollider>();
        g.uiCam = Child(gift, "UICamera", typeof(Camera)).GetComponent<Camera>();
    }

    [Fact]
    public void PaidGiftPackUnlocksItsCharacterAndItsGiftButtonGoes()
    {
        MenuScene();
        GiftMenu();
        Host.Step(1);
        NewCharacterSelectionListener ncs = NewCharacterSelectionListener.instance;
        // Opening gift 003 sets the static product id to 007, the product with lockId 2 and tag
        // GIFT03.
        Host.Click(ncs.btnGift003);
        Host.Step(20);
        GameObject gift = GameObject.Find("640_1136GIFT(Clone)");
        Assert.Equal("007", GIFTRECEPT.productId);
        PayStandIn.payNextOrder = true;
        Host.Click(Find(gift, "Accept"));
        Host.Step(15);
        Assert.True(TipShown);
        Assert.Contains(JavaLog.calls, c => c.Contains("MM_PAYCODE_PREFIX07"));
        // Product 007 grants 10 diamonds and 1000 coins and sets both unlock keys; only the gift
        // 003 button is hidden afterwards.
        Assert.Equal(10, Diamonds);
        Assert.Equal(1000, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("2Solve"));
        Assert.Equal(1, PlayerPrefs.GetInt("GIFT03"));
        Assert.False(ncs.btnGift003.activeSelf);
        Assert.True(ncs.btnGift001.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FullLevelIsBoughtForTheChosenCharacterOnlyWhenPaid()
    {
        MenuScene();
        LevelUpMenu();
        Host.Step(1);
        // A static chosen-character id; the full level goes to this character's level key.
        itemManager.characterId = 2;
        GameObject menu = Open("LEVELUP");
        GameObject full = Find(menu, "BloodRow/FullLevel");
        // Unpaid, so one Pay call is made but the level stays 0.
        Press(full);
        Assert.Equal(1, PayCalls);
        Assert.Equal(0, PlayerPrefs.GetInt("BloodCharacter2"));

        PayStandIn.payNextOrder = true;
        Press(full);
        // Paid, the character jumps straight to level 5, lighting sprite index 5. The
        // FullLevelCharacter key used during the purchase is gone afterwards.
        Assert.Equal(5, PlayerPrefs.GetInt("BloodCharacter2"));
        Assert.Equal(1f, menu.GetComponentInChildren<CharacterLevelUpManager>().bloodSprites_Current[5].alpha);
        Assert.False(PlayerPrefs.HasKey("FullLevelCharacter"));
        // A character already at level 5 starts no new payment, so the count stays at 2.
        Press(full);  // already at the top level: no purchase
        Assert.Equal(2, PayCalls);

        // paid while the menu has closed: the stored character gets the level
        itemManager.characterId = 3;
        PayStandIn.payNextOrder = true;
        // Click without the usual 15 frames, then destroy the menu at once, so the payment settles
        // with no menu left.
        Host.Click(full);
        UnityEngine.Object.DestroyImmediate(menu);
        Host.Step(2);
        Assert.Equal(5, PlayerPrefs.GetInt("BloodCharacter3"));
        // The level must go to the character stored for the purchase (3), with no level written
        // under the default character 0.
        Assert.False(PlayerPrefs.HasKey("BloodCharacter0"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void OrderCheckGrantsAPaidPendingOrderOnceAndTearsUpAnUnpaidOne()
    {
        PayStandIn.payNextOrder = true;
        // Settles a paid order aimed at an object named Gone, which does not exist in the scene,
        // so nothing is granted at this point.
        PayStandIn.Settle("00000042", "Gone", "OnPurchaseSuccess", "001");  // paid, but the game was gone before the answer came
        Host.Step(1);
        // These two keys stand for an order left pending from a run that ended before its answer
        // arrived.
        PlayerPrefs.SetString("OrderId", "00000042");
        PlayerPrefs.SetString("PurchasingProduct", "001");
        MenuScene();
        managers.AddComponent<OrderCheck>();
        Host.Step(3);
        // OrderCheck does nothing until currentActivity.gfanUserId is set.
        Assert.Equal(0, Diamonds);  // waits for the Gfan login
        UnityPlayer.currentActivity.gfanUserId = 10001;
        Host.Step(3);
        Assert.Equal(60, Diamonds);
        Assert.Equal(new[] { "pack001已到账" }, JavaLog.toasts);
        // The pending order is granted once, toasted once, and both keys are cleared.
        Assert.False(PlayerPrefs.HasKey("OrderId"));
        Assert.False(PlayerPrefs.HasKey("PurchasingProduct"));
        // A second OrderCheck finds no pending order, so the balance stays 60.
        managers.AddComponent<OrderCheck>();
        Host.Step(3);
        Assert.Equal(60, Diamonds);

        // This order id was never settled as paid, so OrderCheck clears the keys without granting
        // anything or adding a toast.
        PlayerPrefs.SetString("OrderId", "00000099");
        PlayerPrefs.SetString("PurchasingProduct", "001");
        managers.AddComponent<OrderCheck>();
        Host.Step(3);
        Assert.Equal(60, Diamonds);
        Assert.False(PlayerPrefs.HasKey("OrderId"));
        Assert.Single(JavaLog.toasts);
        Assert.Empty(Host.exceptions);
    }
}
