// The host's part of the start: builds the one scene that Unity would load (UI root, BattleMap
// with the hero and camera, every panel, one object per manager script, the prefabs) with every
// inspector field set, then activates it so that Awake runs as at a scene load.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The layer given to every UI object; Program.Clickables accepts only layer 5, so objects made
    /// here on layer 0 are not click targets.
    /// </summary>
    const int UI = 5;

    /// <summary>
    /// Set by Build. Program walks the scene from here, so objects outside it, such as the prefabs,
    /// are neither shown nor clicked.
    /// </summary>
    public static GameObject Root;

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to the parent; the
    /// layer defaults to UI.
    /// </summary>
    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, int layer = UI)
    {
        GameObject go = new GameObject(name) { layer = layer };
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>A click target as NGUI has it: a collider on the object.</summary>
    static GameObject Clickable(GameObject go) { Add<BoxCollider>(go).size = new Vector3(100, 100, 1); return go; }

    /// <summary>
    /// Closed with MakeGenericMethod over component types known only at run time, as in Fill and
    /// Prefab.
    /// </summary>
    static readonly MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent");

    /// <summary>
    /// Fills a component's null public fields (GameObjects and components) with child objects of
    /// the field's type, named after the field; buttons get a collider to take clicks.
    /// </summary>
    static T Fill<T>(T comp, params string[] skip) where T : Component
    {
        foreach (FieldInfo f in comp.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields listed in skip, fields marked HideInInspector and fields already holding an
            // object are left alone; skip is for fields the caller sets itself right afterwards.
            if (skip.Contains(f.Name) || f.GetCustomAttribute<HideInInspector>() != null || f.GetValue(comp) as UnityEngine.Object) continue;
            bool isGo = f.FieldType == typeof(GameObject);
            // Only GameObject fields and Component fields other than Transform are filled; a
            // Transform field is passed over because each object already has its own.
            if (!isGo && (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Transform))) continue;
            // The child takes the field's name and the layer of the component's object, so fields
            // filled on a layer-0 map object stay off the UI layer.
            GameObject child = Go(f.Name, comp.transform, 0, 0, comp.gameObject.layer);
            if (isGo) { f.SetValue(comp, child); continue; }
            // For a UILabel field named title, this adds a child "title" with a new UILabel and
            // stores that component in the field.
            f.SetValue(comp, addComponent.MakeGenericMethod(f.FieldType).Invoke(child, null));
            // UIButton fields also get a collider, so Program's click command can reach them.
            if (f.FieldType == typeof(UIButton)) Clickable(child);
        }
        return comp;
    }

    /// <summary>
    /// Registers the object with Resources under the full path and names it after the last segment:
    /// "Effector/Prefab/Bomb1" gives "Bomb1". It is not placed under Root.
    /// </summary>
    static GameObject Prefab(string path, params Type[] parts)
    {
        GameObject go = new GameObject(path.Split('/').Last());
        Resources.Add(path, go);
        foreach (Type t in parts) addComponent.MakeGenericMethod(t).Invoke(go, null);
        return go;
    }

    /// <summary>
    /// A list item prefab on the UI layer: its script's fields are filled, and the item's own
    /// object gets a collider as its click target.
    /// </summary>
    static GameObject ItemPrefab<T>(string path) where T : Component, new()
    {
        GameObject go = Prefab(path);
        go.layer = UI;
        Fill(Add<T>(go));
        Clickable(go);
        return go;
    }

    static void Prefabs()
    {
        GameObject mapItem = Prefab("MapItem", typeof(UISprite));
        // The tile's MapItemBox points at the tile's own sprite, whose name Program.Cell reads to
        // draw the map.
        mapItem.AddComponent<MapItemBox>().uiSprite = mapItem.GetComponent<UISprite>();
        Prefab("MapGoods", typeof(UISprite), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(60, 60, 1);
        GameObject tips = Prefab("ShowTips");
        Go("Label", tips.transform).AddComponent<UILabel>();
        // Each bomb prefab and the TNT prefab carries an Animator, a SpriteRenderer and a 60 by 60
        // collider.
        foreach (string bomb in new[] { "Bomb1", "Bomb2", "Bomb3", "TNTPrefab" })
            Prefab("Effector/Prefab/" + bomb, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(60, 60, 1);
        Prefab("Effector/Prefab/Finger", typeof(SpriteRenderer));
        foreach (string monster in new[] { "Monster1", "Monster2" })
        {
            GameObject m = Prefab("Effector/Prefab/" + monster, typeof(BoxCollider));
            m.GetComponent<BoxCollider>().size = new Vector3(60, 60, 1);
            // Each monster prefab keeps its Animator and SpriteRenderer on a child "Body" on layer
            // 0.
            Go("Body", m.transform, 0, 0, 0).AddComponent<Animator>().gameObject.AddComponent<SpriteRenderer>();
        }
        Prefab("Effector/Prefab/HeroPrfeab", typeof(Animator));
        GameObject eBa = Prefab("Effector/Prefab/eBaPrefab", typeof(Animator));
        Go("Body", eBa.transform, 0, 0, 0).AddComponent<SpriteRenderer>();
        Prefab("Effector/Prefab/cunzhang", typeof(Animator), typeof(SpriteRenderer));
        Prefab("Effector/Prefab/Lightning", typeof(Animator));
        foreach (string effector in new[] { "ShapeEffector", "FireEffector" })
            Go("Body", Prefab("Effector/Prefab/" + effector, typeof(Animator)).transform, 0, 0, 0).AddComponent<SpriteRenderer>();
    }

    public static GameObject Build()
    {
        // Prefabs are registered before any scene object exists.
        Prefabs();
        Root = new GameObject("UI Root") { layer = UI };
        // Root is inactive from here on, so every object added below is inactive in the hierarchy
        // while its components are added and its fields wired.
        Root.SetActive(false);
        // 1440 UI units span 2 world units, so 720 units directly under Root make one world unit.
        Root.transform.localScale = new Vector3(2f / 1440, 2f / 1440, 2f / 1440);

        // The map, the hero and the camera share BattleMap's space.
        GameObject mapGo = Go("BattleMap", Root.transform, 0, 0, 0);
        BattleMap map = Add<BattleMap>(mapGo);
        GameObject background = Go("BackGround", mapGo.transform, 0, 0, 0);
        Add<UISprite>(background).spriteName = "BackGround";
        background.SetActive(false);
        GameObject village = Go("Village", mapGo.transform, 0, -588, 0);
        // Hero and camera both start at (1512, -588) in the map's space, on the village's row at y
        // = -588.
        GameObject heroGo = Go("Hero", mapGo.transform, 1512, -588, 0);
        HeroScript hero = Add<HeroScript>(heroGo);
        hero.animator = Add<Animator>(heroGo);
        hero.spriteRender = Add<SpriteRenderer>(heroGo);
        hero.status = Add<Status>(heroGo);
        Add<BoxCollider>(heroGo).size = new Vector3(60, 70, 1);
        hero.firestarPrefab = Add<Animator>(Go("firestar", mapGo.transform, 0, 0, 0));
        hero.pullPrefab = Add<Animator>(Go("pull", mapGo.transform, 0, 0, 0));
        // comboEffectorSpriteRenderer is skipped so that the next line can put the renderer on the
        // comboEffector object Fill creates here, not on a new child; the two lines must stay in
        // this order.
        Fill(hero, "comboEffectorSpriteRenderer");
        hero.comboEffectorSpriteRenderer = Add<SpriteRenderer>(hero.comboEffector.gameObject);
        // Several objects Fill just made start hidden; TargetArrow first gets a SpriteRenderer.
        hero.queyang.SetActive(false);
        hero.TargetArrow.AddComponent<SpriteRenderer>();
        hero.TargetArrow.SetActive(false);
        hero.comboShowText.gameObject.SetActive(false);
        // The four direction objects sit 100 units above, below, left and right of the hero.
        hero.upGo.transform.localPosition = new Vector3(0, 100, 0);
        hero.downGo.transform.localPosition = new Vector3(0, -100, 0);
        hero.leftGo.transform.localPosition = new Vector3(-100, 0, 0);
        hero.rightGo.transform.localPosition = new Vector3(100, 0, 0);
        GameObject camGo = Go("Main Camera", mapGo.transform, 1512, -588, 0);
        // The MainCamera tag lets Camera.main find this camera; panels parented to it follow it,
        // and Program.Path ends paths at its name.
        camGo.tag = "MainCamera";
        Add<Camera>(camGo);
        Transform screen = camGo.transform;

        // The village NPCs: cunZhang's child 0 is its name; the others' 1 is the name, 2 the badge.
        GameObject npcs = Go("NPCContainer", village.transform);
        // Each NPC gets a collider; its icon sprite is "npc" plus the id, so id 3 gives "npc3",
        // and its hint sits at (40, 60), hidden.
        GameObject Npc(string name, int id, float x)
        {
            GameObject npc = Clickable(Go(name, npcs.transform, x, 0));
            if (id != 1) Add<UISprite>(Go("Icon", npc.transform)).spriteName = "npc" + id;
            Add<UILabel>(Go("Name", npc.transform, 0, 60));
            if (id == 1) return npc;
            GameObject hint = Go("Hint", npc.transform, 40, 60);
            Add<UISprite>(hint).spriteName = "Hint";
            hint.SetActive(false);
            return npc;
        }

        // Main panels UI1-UI7 and the loading backdrop.
        GameControy control = Add<GameControy>(Go("GameControy", Root.transform));
        // NPCContainer is skipped and set to the village's container on the next line; without the
        // skip Fill would create an empty child for it.
        Fill(control, "NPCContainer");
        control.NPCContainer = npcs;
        // The main panels and the loading backdrop move under the camera, so they follow it and
        // Program.Path starts their paths at the panel's name.
        foreach (GameObject ui in new[] { control.UI1, control.UI2, control.UI3, control.UI4, control.UI5, control.UI6, control.UI7, control.LoadBack })
            ui.transform.parent = screen;
        // The load button and version label move into UI7, so they show and hide with that panel.
        control.BeginLoadClick.transform.parent = control.UI7.transform;
        Clickable(control.BeginLoadClick);
        control.Version.transform.parent = control.UI7.transform;
        Add<UITexture>(control.LoadBack);

        UIEvent ev = Add<UIEvent>(Go("UIEvent", Root.transform));
        ev.cunZhang = Npc("cunZhang", 1, -400);
        ev.businessman = Npc("businessman", 3, -200);
        ev.Upgrade = Npc("Upgrade", 4, 0);
        ev.EndLess = Npc("EndLess", 5, 200);
        ev.girl = Npc("girl", 6, 400);
        ev.Finger = Go("Finger", npcs.transform);
        Add<UISprite>(ev.Finger).spriteName = "Finger";
        ev.Finger.SetActive(false);
        Transform ui1 = control.UI1.transform, ui2 = control.UI2.transform, ui3 = control.UI3.transform, ui4 = control.UI4.transform, ui5 = control.UI5.transform;
        // A clickable button whose sprite shares its name, e.g. sprite "1" for the first prop
        // slot.
        UIButton Button(string name, Transform parent, float x, float y)
        {
            GameObject b = Clickable(Go(name, parent, x, y));
            Add<UISprite>(b).spriteName = name;
            return Add<UIButton>(b);
        }
        // These pad buttons' positions are what Program.Touch presses.
        ev.left = Button("left", ui1, -1000, -500);
        ev.right = Button("right", ui1, -700, -500);
        ev.up = Button("up", ui1, 900, -400);
        ev.down = Button("down", ui1, 900, -650);
        ev.props1 = Button("1", ui2, 300, -600);
        ev.props2 = Button("2", ui2, 450, -600);
        ev.props3 = Button("3", ui2, 600, -600);
        // Each prop slot holds an icon and a count label as its children.
        ev.props1Sprite = Add<UISprite>(Go("Icon", ev.props1.transform));
        ev.props1Num = Add<UILabel>(Go("Num", ev.props1.transform));
        ev.props2Sprite = Add<UISprite>(Go("Icon", ev.props2.transform));
        ev.props2Num = Add<UILabel>(Go("Num", ev.props2.transform));
        ev.props3Sprite = Add<UISprite>(Go("Icon", ev.props3.transform));
        ev.props3Num = Add<UILabel>(Go("Num", ev.props3.transform));
        ev.MoneyNum = Add<UILabel>(Go("MoneyNum", ui3, -900, 650));
        ev.DiamondNum = Add<UILabel>(Go("DiamondNum", ui3, -600, 650));
        ev.bagSprite = Button("bagSprite", ui4, 1100, 600);
        ev.close = Button("close", ui4, 1200, 650);
        ev.ResPanel = Clickable(Go("ResPanel", ui4, 800, 650));
        Add<UISprite>(ev.ResPanel).spriteName = "Recharge";
        ev.endLessFloor = Add<UISlider>(Go("endLessFloor", ui5, 0, 650));
        ev.endLessFloor.gameObject.SetActive(false);
        ev.UseTipsPanel = Clickable(Go("UseTipsPanel", screen, 0, -300));
        Add<UISprite>(Go("Icon", ev.UseTipsPanel.transform));
        ev.UseTipsPanel.SetActive(false);
        ev.Loading = Go("Loading", screen);
        Add<UITexture>(ev.Loading);
        ev.LoadingTxt = Add<UILabel>(Go("LoadingTxt", ev.Loading.transform));
        ev.Loading.SetActive(false);
        // chapter, made by Fill under GameControy, moves into UI5.
        control.chapter.transform.parent = ui5;

        // The stamina panel, with the rank list inside it.
        PowerPanel power = Fill(Add<PowerPanel>(Go("PowerPanel", screen)));
        ev.powerPanel = power;
        UISprite[] powers = { power.power1, power.power2, power.power3, power.power4, power.power5 };
        for (int i = 0; i < 5; i++) { powers[i].transform.localPosition = new Vector3(-400 + 150 * i, 300, 0); powers[i].spriteName = "Power"; }
        power.gameObject.SetActive(false);
        GameObject rank = Go("UIRank", power.transform);
        // PrefabItem is skipped so that it holds the registered prefab rather than a scene child;
        // each Prefab field below is skipped the same way.
        RankValueScript rankValue = Fill(Add<RankValueScript>(rank), "PrefabItem");
        rankValue.PrefabItem = ItemPrefab<RankItemValueScript>("Panel/RankItem");
        // The prefab's rank background starts hidden.
        rankValue.PrefabItem.GetComponent<RankItemValueScript>().myRankBg.gameObject.SetActive(false);

        // The map's own widgets and panels.
        map.heroScript = hero;
        map.villageObject = village;
        map.backGroundObject = background;
        // Oxygen, blood and the heroM label sit in UI5; Program.Map prints heroM's text in its
        // header.
        map.heroOxygen = Add<UISprite>(Go("heroOxygen", ui5, -300, 600));
        map.heroOxygen.spriteName = "Oxygen";
        map.heroBlood = Add<UISprite>(Go("heroBlood", ui5, -300, 550));
        map.heroBlood.spriteName = "Blood";
        map.heroM = Add<UILabel>(Go("heroM", ui5, 300, 600));
        map.gameOverPanelScript = Fill(Add<GameOver>(Go("GameOver", screen)));
        Clickable(map.gameOverPanelScript.levelModel);
        // These GameOver widgets move under endLess, so they show only when endLess is active.
        foreach (Component c in new Component[] { map.gameOverPanelScript.reach, map.gameOverPanelScript.diamond, map.gameOverPanelScript.god, map.gameOverPanelScript.confirm })
            c.transform.parent = map.gameOverPanelScript.endLess.transform;
        map.gameOverPanelScript.gameObject.SetActive(false);
        map.bossBlood = Fill(Add<BossBlood>(Go("BossBlood", screen, 0, 500)));
        map.bossBlood.blood.spriteName = "BossBlood";
        map.bossBlood.gameObject.SetActive(false);
        map.chapterLogShow = Fill(Add<ChapterLogShow>(Go("ChapterLogShow", screen, 0, 100)));
        map.chapterLogShow.gameObject.SetActive(false);
        GameObject hearts = Go("HeroHeart", screen, 0, 400);
        map.heroHeart = Fill(Add<HeroHeart>(hearts));
        // heart is an array, which Fill passes over, so five sprites are made here at x = 80 to
        // 400 in steps of 80.
        map.heroHeart.heart = Enumerable.Range(1, 5).Select(i => Add<UISprite>(Go("heart" + i, hearts.transform, i * 80, 0))).ToArray();
        foreach (UISprite heart in map.heroHeart.heart) heart.spriteName = "Heart";
        map.heroHeart.resurgeLabel.gameObject.SetActive(false);
        // The resurge button lives under HeroHeart, so hiding hearts hides it too.
        ev.resurgeButton = Add<UISprite>(Clickable(Go("resurgeButton", hearts.transform, 500, 0)));
        ev.resurgeButton.spriteName = "Resurge";
        hearts.SetActive(false);

        // One object for each manager script, each holding its panel.
        GameObject Manager(string name) { return Go(name, Root.transform); }
        // A panel under the camera carrying a script V with its fields filled; skip names go on to
        // Fill.
        GameObject Panel<V>(string name, params string[] skip) where V : Component, new()
        {
            GameObject panel = Go(name, screen);
            Fill(Add<V>(panel), skip);
            return panel;
        }
        GameObject taskGo = Manager("TaskScript");
        TaskScript task = Add<TaskScript>(taskGo);
        // The task panel goes into UI6.
        task.UITask = Panel<TaskValueScript>("UITask");
        task.UITask.transform.parent = control.UI6.transform;
        // StoryScript shares the TaskScript object.
        StoryScript story = Add<StoryScript>(taskGo);
        story.UIStory = Clickable(Panel<StoryValueScript>("UIStory"));
        StoryValueScript storyValue = story.UIStory.GetComponent<StoryValueScript>();
        // An assignment's value is the assigned transform, so both the player and LbDialoguL end
        // up under DialogueBgL; the next line does the same with DialogueBgR.
        storyValue.player.transform.parent = storyValue.LbDialoguL.transform.parent = storyValue.DialogueBgL.transform;
        storyValue.Npc.transform.parent = storyValue.LbDialoguR.transform.parent = storyValue.DialogueBgR.transform;

        GameObject bag = Panel<BagValueScript>("UIBag", "PrefabBagItem", "PrefabMineItem");
        BagValueScript bagValue = bag.GetComponent<BagValueScript>();
        bagValue.PrefabBagItem = ItemPrefab<BagItemValueScript>("Panel/BagItem");
        bagValue.PrefabBagItem.GetComponent<BagItemValueScript>().Selected.gameObject.SetActive(false);
        bagValue.PrefabMineItem = ItemPrefab<MineItemValueScript>("Panel/MineItem");
        // Quick slots get the same item script as bag cells, with their fields filled.
        foreach (GameObject quick in new[] { bagValue.Quick1, bagValue.Quick2, bagValue.Quick3 }) Fill(Add<BagItemValueScript>(quick));
        foreach (UIButton tag in new[] { bagValue.TagBag, bagValue.TagMine }) Add<UISprite>(tag.gameObject);
        // Grid belongs to the Bag tab, and the mine grid, total price and sell button to the Mine
        // tab, so each tab's widgets hide with it.
        bagValue.Grid.transform.parent = bagValue.Bag.transform;
        foreach (Component c in new Component[] { bagValue.MineGrid, bagValue.TotalPrice, bagValue.Sell }) c.transform.parent = bagValue.Mine.transform;
        Add<BagScript>(Manager("BagScript")).UIBag = bag;

        GameObject grow = Panel<GrowValueScript>("UIGrow", "PrefabGrowItem");
        GrowValueScript growValue = grow.GetComponent<GrowValueScript>();
        growValue.PrefabGrowItem = ItemPrefab<GrowItemScript>("Panel/GrowItem");
        growValue.PrefabGrowItem.GetComponent<GrowItemScript>().Selected.spriteName = "Selected";
        Add<UILabel>(Go("Label", growValue.Upgrad.transform));
        Clickable(growValue.Recharge);
        // The upgrade button, cost value and cost icon move under CanUpgrade and show only with
        // it.
        growValue.Upgrad.transform.parent = growValue.CanUpgrade.transform;
        growValue.CostValue.transform.parent = growValue.CanUpgrade.transform;
        growValue.CostIcon.transform.parent = growValue.CanUpgrade.transform;
        Add<GrowScript>(Manager("GrowScript")).UIGrow = grow;

        GameObject shop = Panel<ShopValueScript>("UIShop", "PrefabShopItem");
        shop.GetComponent<ShopValueScript>().PrefabShopItem = ItemPrefab<ShopItemValueScript>("Panel/ShopItem");
        Add<ShopScript>(Manager("ShopScript")).UIShop = shop;

        GameObject pop = Panel<PopValueScript>("UIPop");
        PopValueScript popValue = pop.GetComponent<PopValueScript>();
        // The purchase widgets go into ShopContainer and Msg into LessResContainer, so each
        // container carries its own set.
        foreach (Component c in new Component[] { popValue.Icon, popValue.Name, popValue.Max, popValue.Add, popValue.Sub, popValue.BuyNum, popValue.TotalCost, popValue.CostType })
            c.transform.parent = popValue.ShopContainer.transform;
        popValue.Msg.transform.parent = popValue.LessResContainer.transform;
        Add<PopMsgScript>(Manager("PopMsgScript")).UIPop = pop;

        Add<RechargeScript>(Manager("RechargeScript")).UIRecharge = Panel<RechargeValueScript>("UIRecharge");
        // The rank panel is the UIRank object built inside PowerPanel.
        Add<RankScript>(Manager("RankScript")).UIRank = rank;

        GameObject trophy = Panel<TrophyValueScript>("UITrophy", "PrefabItem");
        TrophyItemValueScript trophyItem = ItemPrefab<TrophyItemValueScript>("Panel/TrophyItem").GetComponent<TrophyItemValueScript>();
        trophy.GetComponent<TrophyValueScript>().PrefabItem = trophyItem.gameObject;
        // Each trophy item gets five star sprites, Rewards holds RewardsValue, and the Finish text
        // is set on the prefab.
        foreach (UISprite star in new[] { trophyItem.star1, trophyItem.star2, trophyItem.star3, trophyItem.star4, trophyItem.star5 }) star.spriteName = "Star";
        trophyItem.RewardsValue.transform.parent = trophyItem.Rewards.transform;
        trophyItem.Finish.text = "已完成";
        Add<TrophyScript>(Manager("TrophyScript")).UITrophy = trophy;

        GameObject pause = Panel<PauseValueScript>("UIPause");
        PauseValueScript pauseValue = pause.GetComponent<PauseValueScript>();
        // These labels double as buttons through their colliders, and their texts are set here.
        foreach (UILabel label in new[] { pauseValue.NewGame, pauseValue.LoadGame, pauseValue.QuitGame, pauseValue.MainGuide, pauseValue.EndLessGuide }) Clickable(label.gameObject);
        pauseValue.NewGame.text = "新游戏"; pauseValue.LoadGame.text = "读取游戏"; pauseValue.QuitGame.text = "退出游戏";
        pauseValue.MainGuide.text = "声音开"; pauseValue.EndLessGuide.text = "声音关";
        Add<PauseScript>(Manager("PauseScript")).UIPause = pause;

        GameObject guide = Panel<GuideValueScript>("UIGuide");
        Add<UITexture>(guide.GetComponent<GuideValueScript>().MainGuide);
        Add<GuideScript>(Manager("GuideScript")).UIGuide = guide;

        // The broadcast panel is clickable as a whole.
        Add<BroadcastScript>(Manager("BroadcastScript")).UIBroadcast = Clickable(Panel<BroadcastValueScript>("UIBroadcast"));

        GameObject quickBuy = Go("QuickBuy", screen, 1500, 200);
        QuickBuyValueScript quickValue = Fill(Add<QuickBuyValueScript>(quickBuy));
        Clickable(quickValue.Item);
        foreach (Component c in new Component[] { quickValue.Icon, quickValue.Price, quickValue.Des }) c.transform.parent = quickValue.Item.transform;
        quickValue.Des.gameObject.SetActive(false);
        // The tween slides QuickBuy from its start at (1500, 200) to (1100, 200).
        TweenPosition tween = Add<TweenPosition>(quickBuy);
        tween.from = quickBuy.transform.localPosition;
        tween.to = new Vector3(1100, 200, 0);
        Add<QuickBuyScript>(quickBuy);

        AudioManager audio = Add<AudioManager>(Manager("AudioManager"));
        audio.audioSource = Add<AudioSource>(audio.gameObject);
        // Every public AudioClip field gets a clip named after the field, so walk gets "walk".
        foreach (FieldInfo f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(audio, new AudioClip(f.Name));
        Add<AnalyseScript>(Manager("AnalyseScript"));
        Add<Example>(Manager("Example"));
        Add<UmengManager>(Manager("UmengManager"));
        Add<HttpScript>(Manager("HttpScript")).url = "http://127.0.0.1:18080/";
        Mask mask = Add<Mask>(Manager("Mask"));
        // The mask's sprite sits under the camera, and the mask gets the hero's and the camera's
        // transforms.
        mask.spriteRender = Add<SpriteRenderer>(Go("MaskSprite", screen));
        mask.hero = heroGo.transform;
        mask.camera = camGo.transform;
        Add<BeginLoad>(Manager("BeginLoad"));

        Root.SetActive(true);
        return Root;
    }
}
