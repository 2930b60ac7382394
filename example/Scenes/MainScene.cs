// Scene 1, "mainScene": the main menu with its five tabs (status, weapons, home, heroes, store), the stage and boss popups,
// the settings, the tutorial and the reward animation. Every object a menu script follows is here; the rest is blank art.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// Builds the main menu in code: Build makes the camera and canvas, then hands each tab, popup
    /// and template to a builder that creates children under a given parent and passes them to the
    /// menu scripts through Set, by member name.
    /// </summary>
    public static class MainScene
    {
        // Screen points: the canvas sits at the world origin with the screen's size, so a UI position is a screen pixel.
        public static readonly Vector2 CanvasSize = new Vector2(1242f, 2208f);

        /// <summary>
        /// Order matters here: Money runs first because GetDirectionObject later needs Ruby and
        /// Coin; the five tabs exist before the manager so their CanvasGroups can be stored on it;
        /// Settings gets the manager because its buttons bind to the manager's methods; the
        /// tutorial is moved to the end last so nothing built after it lands on top.
        /// </summary>
        public static void Build()
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // At z = -10 the camera sits behind the origin, where the canvas lies, looking along
            // +z toward it.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Activate(cam);

            GameObject canvas = Obj("MainCanvas");
            Add<RectTransform>(canvas).sizeDelta = CanvasSize;
            canvas.AddComponent<Canvas>();
            Transform root = canvas.transform;

            Money(root);
            // Five tutorial steps; Tutorial shows only the first, TutorialStage, and hides the
            // other four.
            GameObject tutorial = Tutorial(root, "TutorialStage", "TutorialStageSlot", "TutorialWeaponTab", "TutorialWeaponDrag", "TutorialStatus");
            // Transform.Find matches a child by name, so this string must equal the one passed to
            // Tutorial; a mismatch returns null and this line throws. The lambda reads
            // UIMainManager.Instance at click time, so it doesn't matter that the manager is
            // created further down.
            Button(tutorial.transform.Find("TutorialStatus").gameObject, () => UIMainManager.Instance.TutorialStatusOver());
            // Index order here is the tab number: ChangeMain(num) below receives 0 for status
            // through 4 for store, and Tab leaves only HomeTab, index 2, active.
            var tabs = new CanvasGroup[5];
            tabs[0] = Tab(root, "StatusTab", StatusTab);
            tabs[1] = Tab(root, "WeaponTab", WeaponTab);
            tabs[2] = Tab(root, "HomeTab", HomeTab);
            tabs[3] = Tab(root, "HeroTab", HeroTab);
            tabs[4] = Tab(root, "StoreTab", StoreTab);

            GameObject managerObj = UI("UIMainManager", root);
            UIMainManager manager = managerObj.AddComponent<UIMainManager>();
            Set(manager, "mainSceneCanvasGroups", tabs);
            var actives = new GameObject[5];
            var inactives = new GameObject[5];
            GameObject bottom = UI("BottomButtons", root);
            // Each tab gets two sibling objects under BottomButtons: TabButtonOn i, with no
            // button, and TabButton i, which calls ChangeMain(i); both arrays keep the same index
            // as tabs.
            for (int i = 0; i < 5; i++)
            {
                // The copy is needed because a for loop shares one i across iterations: capturing
                // i would make every button call ChangeMain(5) once the loop ends.
                int num = i;
                actives[i] = UI("TabButtonOn" + i, bottom.transform);
                inactives[i] = Button(UI("TabButton" + i, bottom.transform), () => manager.ChangeMain(num));
            }
            Set(manager, "bottomButtonsActives", actives);
            Set(manager, "bottomButtonsInActives", inactives);
            Set(manager, "cheatObjs", new[] { UI("CheatButton", root) });
            Set(manager, "centerMessagePivot", UI("CenterMessagePivot", root).transform);
            Set(manager, "centerMessageSrc", CenterMessage());
            // 44100 samples at 44100 Hz on one channel make a one-second mono clip; the last
            // argument false asks for a non-streamed clip.
            Set(manager, "titleAudioClip", AudioClip.Create("title", 44100, 1, 44100, false));
            Set(manager, "shopAudioClip", AudioClip.Create("shop", 44100, 1, 44100, false));
            // The touch block gets an Image; the next line reads it back under the same member
            // name and switches it off, so the menu starts with it hidden.
            Set(manager, "touchBlockObj", UI("TouchBlock", root, typeof(Image)));
            ((GameObject)Get(manager, "touchBlockObj")).SetActive(false);
            Set(manager, "mainNameText", Text("MainName", root, "主页"));

            // Each popup is built inactive by Popup and stored on the manager; the settings popup
            // is stored under pausePopupObj.
            Set(manager, "stagePopupObj", StagePopup(root));
            Set(manager, "bossPopupObj", BossPopup(root));
            Set(manager, "pausePopupObj", Settings(root, manager));
            Set(manager, "newUpdatePopup", NewUpdatePopup(root));
            Blanks(manager, "titleAudioSource", "shopAudioSource");
            // Must follow Money: it hands the Ruby and Coin objects that Money made at the top of
            // Build to the reward animation.
            GetDirectionObject(root);
            // Unity UI draws later siblings over earlier ones, so moving the tutorial to the last
            // child of the canvas puts its black image and pointers over the tabs, the popups and
            // everything added after it.
            tutorial.transform.SetAsLastSibling();

            Activate(canvas);
        }

        // ---- shared pieces ----

        static CanvasGroup Tab(Transform root, string name, Action<Transform> fill)
        {
            // Creates the tab object with a CanvasGroup, lets fill add its contents, then hides it
            // unless its name is exactly HomeTab; renaming the home tab in Build would leave every
            // tab hidden at start.
            GameObject tab = UI(name, root, typeof(CanvasGroup));
            fill(tab.transform);
            if (name != "HomeTab") tab.SetActive(false);
            return tab.GetComponent<CanvasGroup>();
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            // Adds a named child carrying a Text and sets its string, empty unless given; the Text
            // is returned so callers can pass it straight to Set.
            Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        // The button the scene file wires to a method.
        public static GameObject Button(GameObject go, UnityAction onClick)
        {
            // Adds an Image and a Button whose click runs onClick, and returns the same object, so
            // a call can be nested in UI and Set and later read back with GetComponent<Button>.
            Add<Image>(go);
            Add<Button>(go).onClick.AddListener(onClick);
            return go;
        }

        static GameObject Popup(Transform root, string name)
        {
            // A popup is a named child with an Image that starts inactive, so nothing of it shows
            // until something activates it.
            GameObject popup = UI(name, root, typeof(Image));
            popup.SetActive(false);
            return popup;
        }

        static GameObject CenterMessage()
        {
            // Template for the center messages, handed to the manager as centerMessageSrc; it
            // carries a Text, a MessageText and an AutoDestroy whose duration is 1.5.
            GameObject msg = Prefab("CenterMessage");
            Add<RectTransform>(msg);
            msg.AddComponent<Text>();
            msg.AddComponent<MessageText>();
            msg.AddComponent<AutoDestroy>().duration = 1.5f;
            return msg;
        }

        public static void Money(Transform root)
        {
            // Creates Coin and Ruby under the given root, each with its own text script and a
            // value Text child; GetDirectionObject depends on these two names.
            GameObject coin = UI("Coin", root, typeof(CoinText));
            Text("CoinValue", coin.transform);
            GameObject ruby = UI("Ruby", root, typeof(RubyText));
            Text("RubyValue", ruby.transform);
        }

        public static void GetDirectionObject(Transform root)
        {
            // Builds the reward animation: a GetDirection with a GetSlot template that has an icon
            // Image and a timing curve, plus the Ruby and Coin transforms stored as its ruby and
            // gold target transforms.
            GameObject go = UI("GetDirection", root);
            GetDirection direction = go.AddComponent<GetDirection>();
            GameObject slot = Prefab("GetSlot");
            Add<RectTransform>(slot);
            GetSlot getSlot = slot.AddComponent<GetSlot>();
            Set(getSlot, "iconImage", slot.AddComponent<Image>());
            // Keyframe(time, value) gives both keys zero tangents, so the curve eases in and out
            // from 0 to 1 as 3t²−2t³: t = 0.25 gives about 0.16, t = 0.5 gives 0.5.
            getSlot.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            Blanks(getSlot);
            Set(direction, "getObjectSrc", slot);
            Set(direction, "rubyTargetTrans", Named("Ruby").transform);
            Set(direction, "goldTargetTrans", Named("Coin").transform);
        }

        // the black image and one blank pointer a step, the first one up: the menu's and the game's tutorial
        public static GameObject Tutorial(Transform root, params string[] steps)
        {
            // Every step name becomes an Image child of TutorialManager with a TutorialTarget, in
            // the order given; the array stored on the manager keeps that order, and with no steps
            // it is empty.
            GameObject go = UI("TutorialManager", root, typeof(CanvasGroup));
            TutorialManager tutorial = go.AddComponent<TutorialManager>();
            Set(tutorial, "blackImage", UI("TutorialBlack", go.transform, typeof(Image)).GetComponent<Image>());
            Set(tutorial, "canvasGroup", go.GetComponent<CanvasGroup>());
            var objs = new GameObject[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                objs[i] = UI(steps[i], go.transform, typeof(Image));
                Blanks(objs[i].AddComponent<TutorialTarget>());
                // True only for index 0, so with five steps the first is shown and the other four
                // start hidden.
                objs[i].SetActive(i == 0);
            }
            Set(tutorial, "tutorialObjs", objs);
            return go;
        }

        // ---- home: stages, bosses, settings, the hidden tap ----

        static void HomeTab(Transform tab)
        {
            // Five buttons, each reading UIMainManager.Instance when clicked rather than when
            // built; StageButton here and StageClose in StagePopup both go through StageSetActive,
            // with true and false.
            Button(UI("StageButton", tab), () => UIMainManager.Instance.StageSetActive(true));
            Button(UI("BossButton", tab), () => UIMainManager.Instance.OpenBossPopup());
            Button(UI("VideoButton", tab), () => UIMainManager.Instance.GameGoVideo());
            Button(UI("SettingButton", tab), () => UIMainManager.Instance.SettingSetActive(true));
            Button(UI("HiddenButton", tab), () => UIMainManager.Instance.Hidden());
        }

        static GameObject StagePopup(Transform root)
        {
            // Builds the stage list popup: one StageSlot template whose own button calls its
            // Enter, a content transform for the list, and a close button.
            GameObject popup = Popup(root, "StagePopup");
            StagePopup stages = popup.AddComponent<StagePopup>();
            GameObject slot = Prefab("StageSlot");
            Add<RectTransform>(slot);
            StageSlot stageSlot = slot.AddComponent<StageSlot>();
            // Button returns the slot itself, so GetComponent<Button> picks up the Button it just
            // added, which is stored as the slot's myButton.
            Set(stageSlot, "myButton", Button(slot, stageSlot.Enter).GetComponent<Button>());
            Set(stageSlot, "numText", Text("Num", slot.transform));
            Blanks(stageSlot);
            Set(stages, "numSrc", slot);
            Set(stages, "contentTrans", UI("StageContent", popup.transform).transform);
            Button(UI("StageClose", popup.transform), () => UIMainManager.Instance.StageSetActive(false));
            Blanks(stages, "touchCheck");
            return popup;
        }

        static GameObject BossPopup(Transform root)
        {
            // Same layout as StagePopup with BossStageSlot: a template whose button calls Enter
            // and whose five texts are children named after the members they fill, a BossList
            // parent, and a COMING SOON text placed inside that list.
            GameObject popup = Popup(root, "BossPopup");
            BossStageSlotManager bosses = popup.AddComponent<BossStageSlotManager>();
            GameObject slot = Prefab("BossStageSlot");
            Add<RectTransform>(slot);
            BossStageSlot bossSlot = slot.AddComponent<BossStageSlot>();
            Set(bossSlot, "myButton", Button(slot, bossSlot.Enter).GetComponent<Button>());
            foreach (string t in new[] { "bossNameText", "leftTimeText", "goldRewardText", "rubyRewardText", "rewardText" })
                Set(bossSlot, t, Text(t, slot.transform));
            Blanks(bossSlot);
            Set(bosses, "slotSrc", slot);
            GameObject list = UI("BossList", popup.transform);
            Set(bosses, "parentTrans", list.transform);
            Set(bosses, "comingSoonTrans", Text("ComingSoon", list.transform, "COMING SOON").transform);
            Button(UI("BossClose", popup.transform), () => UIMainManager.Instance.CloseBossPopup());
            Blanks(bosses);
            return popup;
        }

        static GameObject Settings(Transform root, UIMainManager manager)
        {
            // Needs the manager, which Build creates first, because these buttons bind to its
            // methods directly and the four sound and music buttons are stored back on it; the
            // popup returned becomes pausePopupObj.
            GameObject popup = Popup(root, "SettingPopup");
            Set(manager, "soundOn", Button(UI("SoundOnButton", popup.transform), manager.SoundOn));
            Set(manager, "soundOff", Button(UI("SoundOffButton", popup.transform), manager.SoundOff));
            Set(manager, "musicOn", Button(UI("MusicOnButton", popup.transform), manager.MusicOn));
            Set(manager, "musicOff", Button(UI("MusicOffButton", popup.transform), manager.MusicOff));
            Button(UI("FacebookButton", popup.transform), manager.OpenURLFaceBook);
            Button(UI("YoutubeButton", popup.transform), manager.OpenURLYoutube);
            Button(UI("MoreGamesButton", popup.transform), manager.OpenURLMoreGames);
            Button(UI("ResetButton", popup.transform), manager.Reset);
            Button(UI("SettingClose", popup.transform), () => manager.SettingSetActive(false));
            return popup;
        }

        static GameObject NewUpdatePopup(Transform root)
        {
            // Popup already gives this an Image; the CanvasGroup added here is stored as myCanvas
            // on NewUpdate, and both buttons call methods of that same NewUpdate.
            GameObject popup = Popup(root, "NewUpdatePopup");
            Add<CanvasGroup>(popup);
            NewUpdate update = popup.AddComponent<NewUpdate>();
            Set(update, "myCanvas", popup.GetComponent<CanvasGroup>());
            Button(UI("UpdateButton", popup.transform), update.GoUpdate);
            Button(UI("UpdateClose", popup.transform), update.Close);
            Blanks(update);
            return popup;
        }

        // ---- status: the old stage picker, achievements and the leaderboard ----

        static void StatusTab(Transform tab)
        {
            // A UI_Main stage picker with a one-entry character list and two arrows built by Hold,
            // plus leaderboard and achievement buttons that go through UIMainManager.Instance at
            // click time.
            UI_Main picker = UI("StagePicker", tab).AddComponent<UI_Main>();
            GameObject characters = UI("CharacterSelect", tab, typeof(CanvasGroup));
            Set(picker, "characterSelectCanvas", characters.GetComponent<CanvasGroup>());
            Set(picker, "characterRectTransforms", new[] { (RectTransform)UI("Character0", characters.transform).transform });
            Set(picker, "stageText", Text("PickerStage", picker.transform));
            Hold(UI("StageDownButton", picker.transform), picker.StageDown, picker.TouchStop);
            Hold(UI("StageUpButton", picker.transform), picker.StageUp, picker.TouchStop);
            // Named is given the arrows' names right after Hold created them, so these two lines
            // must stay below the Hold calls.
            Set(picker, "prevBtnObj", Named("StageDownButton"));
            Set(picker, "nextBtnObj", Named("StageUpButton"));
            Button(UI("LeaderBoardButton", tab), () => UIMainManager.Instance.OpenLeaderBoard());
            Button(UI("AchievementButton", tab), () => UIMainManager.Instance.OpenAchievement());
        }

        // An arrow held down: CustomButton runs onDown a frame after the press and onUp on release.
        static void Hold(GameObject go, UnityAction down, UnityAction up)
        {
            // The onDownEvent and onUpEvent values are read back and cast to UnityEvent, so
            // CustomButton must already hold both events once it is added; a null there would
            // throw on AddListener.
            Add<Image>(go);
            CustomButton button = go.AddComponent<CustomButton>();
            button.onUpColor = Color.white;
            ((UnityEvent)Get(button, "onDownEvent")).AddListener(down);
            ((UnityEvent)Get(button, "onUpEvent")).AddListener(up);
        }

        // ---- weapons ----

        static void WeaponTab(Transform tab)
        {
            // Built first: WeaponInfo fetches WeaponContentInfo through Named for every card,
            // including those in WeaponSlotPrefab; HeroTab's cards rely on it too, which Build
            // satisfies by building WeaponTab before HeroTab.
            GameObject info = WeaponInfoPrefab();
            UI_Weapon weapons = tab.gameObject.AddComponent<UI_Weapon>();

            GameObject list = UI("WeaponList", tab, typeof(ScrollRect));
            Set(weapons, "weaponScrollRect", list.GetComponent<ScrollRect>());
            WeaponSlotManager slots = list.AddComponent<WeaponSlotManager>();
            GameObject content = UI("WeaponContent", list.transform);
            // x = 621 is half of the 1242-wide canvas, so the list content starts centred
            // horizontally, 700 up.
            content.transform.localPosition = new Vector3(621f, 700f, 0f);
            Set(slots, "contentPivot", (RectTransform)content.transform);
            Set(slots, "slotSrc", WeaponSlotPrefab(info));
            Set(weapons, "weaponSlotManager", slots);

            GameObject equip = UI("EquipSlots", tab);
            Set(weapons, "equipSlotTrans", (RectTransform)equip.transform);
            var equipSlots = new WeaponEquipSelectSlot[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = UI("Equip" + (i + 1), equip.transform);
                // x = 300 + 321·i puts the three slots at 300, 621 and 942, the middle one on the
                // canvas centre line, all at y 1500; each gets a 200 by 200 collider for the
                // dragged slot's trigger to meet.
                slot.transform.localPosition = new Vector3(300f + 321f * i, 1500f, 0f);
                slot.AddComponent<BoxCollider2D>().size = new Vector2(200f, 200f);
                WeaponInfo slotInfo = WeaponInfo(slot);
                equipSlots[i] = slot.AddComponent<WeaponEquipSelectSlot>();
                equipSlots[i].weaponInfo = slotInfo;
                equipSlots[i].index = i;
                // The equip slot's outline is the Outline image its own WeaponInfo card created;
                // the glow child is created and then hidden through the value Set stored.
                Set(equipSlots[i], "outLineImage", slotInfo.outlineImage);
                Set(equipSlots[i], "glowObj", UI("Glow", slot.transform));
                ((GameObject)Get(equipSlots[i], "glowObj")).SetActive(false);
            }
            Set(weapons, "weaponEquipSelectSlot", equipSlots);

            // the slot that follows the finger while a weapon is dragged; its trigger finds the nearest equip slot
            GameObject selected = UI("SelectedWeaponSlot", tab.parent);
            selected.AddComponent<BoxCollider2D>().size = new Vector2(150f, 150f);
            // Unity 2D reports trigger contacts only when at least one of the two colliders has a
            // Rigidbody2D; the equip slots have none, so this kinematic body, which physics won't
            // move, is what lets the trigger fire against them.
            selected.GetComponent<BoxCollider2D>().isTrigger = true;
            selected.AddComponent<Rigidbody2D>().isKinematic = true;
            Set(weapons, "selectWeaponSlotTrans", (RectTransform)selected.transform);
            Set(weapons, "selectWeaponInfo", WeaponInfo(UI("SelectedWeaponInfo", selected.transform)));
            weapons.weaponSelectedSlot = selected.AddComponent<WeaponSelectedSlot>();
            selected.SetActive(false);

            Set(weapons, "royalPowerText", Text("RoyalPower", tab));
            // RoyalInfoButton opens the panel and the panel itself is a button that closes it,
            // both through UI_Weapon.Instance at click time; the panel starts hidden.
            Button(UI("RoyalInfoButton", tab), () => UI_Weapon.Instance.RoyalInfoSetActive(true));
            GameObject royal = UI("RoyalInfo", tab);
            Button(royal, () => UI_Weapon.Instance.RoyalInfoSetActive(false));
            Set(weapons, "royalInfoTrans", royal.transform);
            royal.SetActive(false);

            // A CanvasGroup with a VideoPlayer, stored separately as previewVideoCanvasGroup and
            // previewPlayer; PreviewBack calls BackPreview on this tab's UI_Weapon, and the whole
            // preview starts hidden.
            GameObject preview = UI("PreviewVideo", tab, typeof(CanvasGroup));
            Set(weapons, "previewVideoCanvasGroup", preview.GetComponent<CanvasGroup>());
            Set(weapons, "previewPlayer", preview.AddComponent<VideoPlayer>());
            Button(UI("PreviewBack", preview.transform), weapons.BackPreview);
            preview.SetActive(false);
            Set(weapons, "evolution", Evolution(tab));
            EvolutionPopup(tab, weapons);
            Blanks(weapons, "videoPlayer", "weaponInfo");
        }

        // The weapon card used everywhere: level, name, attack, icon, outline and its ability lines.
        static WeaponInfo WeaponInfo(GameObject go)
        {
            // Each text member gets a child of the same name; outlineImage is assigned directly
            // instead of through Set, and equip slots reuse it. abilityInfoSrc comes from Named,
            // so WeaponInfoPrefab must have run first.
            WeaponInfo info = go.AddComponent<WeaponInfo>();
            foreach (string t in new[] { "levelText", "nameText", "contentText", "costText", "atkText", "atkTotalText" })
                Set(info, t, Text(t, go.transform));
            Set(info, "iconImage", UI("Icon", go.transform, typeof(Image)).GetComponent<Image>());
            info.outlineImage = UI("Outline", go.transform, typeof(Image)).GetComponent<Image>();
            Set(info, "pivotTrans", UI("Abilities", go.transform).transform);
            Set(info, "abilityInfoSrc", Named("WeaponContentInfo"));
            return info;
        }

        static GameObject WeaponInfoPrefab()
        {
            // One ability line template, a WeaponContentInfo with Name and Value texts; WeaponInfo
            // cards receive it as abilityInfoSrc.
            GameObject line = Prefab("WeaponContentInfo");
            Add<RectTransform>(line);
            WeaponContentInfo content = line.AddComponent<WeaponContentInfo>();
            Set(content, "nameText", Text("Name", line.transform));
            Set(content, "contentText", Text("Value", line.transform));
            return line;
        }

        static GameObject WeaponSlotPrefab(GameObject abilityLine)
        {
            // The scroll list's slot template: an Image and Button on the slot, a WeaponInfo card
            // under Info, a Drag child with WeaponSlotDrag, and buy, upgrade and evolution buttons
            // bound to this WeaponSlot's methods.
            GameObject slot = Prefab("WeaponSlot");
            Add<RectTransform>(slot);
            Add<Image>(slot);
            slot.AddComponent<Button>();
            WeaponSlot weaponSlot = slot.AddComponent<WeaponSlot>();
            Set(weaponSlot, "weaponInfo", WeaponInfo(UI("Info", slot.transform)));
            UI("Drag", slot.transform, typeof(Image), typeof(WeaponSlotDrag));
            Set(weaponSlot, "buyObj", Button(UI("BuyButton", slot.transform), weaponSlot.Buy));
            // Button gave BuyButton an Image, and this reads it back from the stored buyObj; the
            // price text is placed under the same object.
            Set(weaponSlot, "buyBtnImage", ((GameObject)Get(weaponSlot, "buyObj")).GetComponent<Image>());
            Set(weaponSlot, "buyPriceText", Text("BuyPrice", ((GameObject)Get(weaponSlot, "buyObj")).transform));
            Set(weaponSlot, "upgradeObj", Button(UI("UpgradeButton", slot.transform), weaponSlot.Upgrade));
            Set(weaponSlot, "upgradePriceText", Text("UpgradePrice", ((GameObject)Get(weaponSlot, "upgradeObj")).transform));
            Set(weaponSlot, "evolutionObj", Button(UI("EvolutionButton", slot.transform), weaponSlot.OpenEvolutionPopup));
            Blanks(weaponSlot, "haveNotObj");
            return slot;
        }

        static Evolution Evolution(Transform tab)
        {
            // A hidden panel with three EvolutionSlot grades named Grade0 to Grade2 in array
            // order, its own CanvasGroup and a content text; rectTransform is a public field set
            // directly.
            GameObject go = UI("Evolution", tab, typeof(CanvasGroup));
            Evolution evolution = go.AddComponent<Evolution>();
            evolution.rectTransform = (RectTransform)go.transform;
            var grades = new EvolutionSlot[3];
            for (int i = 0; i < 3; i++)
            {
                grades[i] = UI("Grade" + i, go.transform).AddComponent<EvolutionSlot>();
                Blanks(grades[i]);
            }
            Set(evolution, "evolutionSlots", grades);
            Set(evolution, "canvasGroup", go.GetComponent<CanvasGroup>());
            Set(evolution, "contentText", Text("EvolutionContent", go.transform));
            go.SetActive(false);
            return evolution;
        }

        static void EvolutionPopup(Transform tab, UI_Weapon weapons)
        {
            // Parented to the weapon tab, so it lives inside it. Yes and No are both stored in
            // evolutionYesInactiveObjs, and No and Close both call EvolutionClose.
            GameObject popup = Popup(tab, "EvolutionPopup");
            Set(weapons, "evolutionPopupObj", popup);
            Set(weapons, "evolutionPriceText", Text("EvolutionPrice", popup.transform));
            Set(weapons, "evolutionNameText", Text("EvolutionName", popup.transform));
            Set(weapons, "boxTrans", UI("EvolutionBox", popup.transform).transform);
            GameObject yes = Button(UI("EvolutionYes", popup.transform), weapons.EvolutionYes);
            GameObject no = Button(UI("EvolutionNo", popup.transform), weapons.EvolutionClose);
            Set(weapons, "evolutionYesInactiveObjs", new[] { yes, no });
            Set(weapons, "closeButtonObj", Button(UI("EvolutionClose", popup.transform), weapons.EvolutionClose));
        }

        // ---- heroes ----

        static void HeroTab(Transform tab)
        {
            // SelectCharacter sits on the tab object and takes the CanvasGroup that Tab created
            // there. HeroWeapons is created for verticalRectTransform2 before the loop, because
            // the loop looks it up with Named to parent the three weapon holders.
            SelectCharacter select = tab.gameObject.AddComponent<SelectCharacter>();
            Set(select, "canvasGroup", tab.GetComponent<CanvasGroup>());
            Set(select, "verticalRectTransform", new[] { (RectTransform)UI("HeroTop", tab).transform, (RectTransform)UI("HeroStats", tab).transform });
            Set(select, "verticalRectTransform2", new[] { (RectTransform)UI("HeroWeapons", tab).transform });

            CharacterInfo main = CharacterInfo(UI("SelectedHero", tab));
            Set(main, "slotColor", SlotColor(main.gameObject));
            Set(select, "mainSelectedCharacterInfo", main);
            // The selected hero's card is also the sole entry of characterList.
            Set(select, "characterList", new[] { main });

            var infos = new WeaponInfo[3];
            var slotTrans = new RectTransform[3];
            for (int i = 0; i < 3; i++)
            {
                // Same per-iteration copy as in Build: without it every holder would call
                // OpenWeaponDetailInfo(3).
                int index = i;
                GameObject holder = UI("HeroWeapon" + (i + 1), Named("HeroWeapons").transform);
                infos[i] = WeaponInfo(holder);
                slotTrans[i] = (RectTransform)UI("HeroWeaponSlot" + (i + 1), holder.transform).transform;
                // The holder becomes a button after WeaponInfo filled it; HeroWeaponSlot i is its
                // child and goes into weaponSlotTrans at the same index.
                Button(holder, () => SelectCharacter.Instance.OpenWeaponDetailInfo(index));
            }
            Set(select, "mainSelectedWeaponInfo", infos);
            Set(select, "weaponSlotTrans", slotTrans);
            GameObject detail = Popup(tab, "WeaponDetail");
            Add<CanvasGroup>(detail);
            Set(select, "weaponDetailCanvasGroup", detail.GetComponent<CanvasGroup>());
            Set(select, "weaponDetailTrans", UI("WeaponDetailPivot", detail.transform).transform);
            Set(select, "mainSelectedWeaponDetailInfo", WeaponInfo(UI("WeaponDetailInfo", detail.transform)));
            Button(UI("WeaponDetailClose", detail.transform), () => SelectCharacter.Instance.CloseWeaponDetailInfo());
            Blanks(UI("WeaponDetailMasks", detail.transform).AddComponent<WeaponDetailPopup>());

            foreach (string t in new[] { "atkText", "hpText", "bonusAtkText", "bonusHpText", "upgradePriceText" })
                Set(select, t, Text(t, tab));
            Button(UI("HeroUpgradeButton", tab), () => SelectCharacter.Instance.Upgrade());
            // The lambda reads changeCharListCanvas at click time, so setting that member a few
            // lines below is enough. It activates the list and sets alpha to 1 before asking
            // SelectCharacter to open it.
            Button(UI("ChangeHeroButton", tab), () =>
            {
                CanvasGroup list = (CanvasGroup)Get(SelectCharacter.Instance, "changeCharListCanvas");
                list.gameObject.SetActive(true);
                list.alpha = 1f;
                SelectCharacter.Instance.SelectedCharacterChangeListOpen();
            });
            Set(select, "changeCharListCanvas", ChangeList(tab));
            Blanks(select, "evolutionBtnObj", "evolutionPopupCanvasGroup", "evolutionPanelTrans", "abilityGridParent", "panelTrans");
        }

        public static CharacterInfo CharacterInfo(GameObject go)
        {
            // Hero card: Name, Level and Content texts plus an Icon image; used for the selected
            // hero, the change-list template and the skin preview.
            CharacterInfo info = go.AddComponent<CharacterInfo>();
            Set(info, "nameText", Text("Name", go.transform));
            Set(info, "level", Text("Level", go.transform));
            Set(info, "content", Text("Content", go.transform));
            Set(info, "iconImage", UI("Icon", go.transform, typeof(Image)).GetComponent<Image>());
            return info;
        }

        static CharacterSlotColor SlotColor(GameObject go)
        {
            // One ColorFrame image, an empty but non-null texts array, and an Animator on the card
            // itself.
            CharacterSlotColor color = go.AddComponent<CharacterSlotColor>();
            Set(color, "images", new[] { UI("ColorFrame", go.transform, typeof(Image)).GetComponent<Image>() });
            Set(color, "texts", new Text[0]);
            color.anim = go.AddComponent<Animator>();
            return color;
        }

        static CanvasGroup ChangeList(Transform tab)
        {
            // The hero change list starts inactive; its ChangeCharSlot template carries an Image,
            // a Button and a CharacterInfo card, and the CanvasGroup returned is the one the
            // ChangeHeroButton lambda reveals.
            GameObject canvas = UI("ChangeCharacterList", tab, typeof(CanvasGroup));
            ChangeCharacterListManager list = canvas.AddComponent<ChangeCharacterListManager>();
            GameObject slot = Prefab("ChangeCharSlot");
            Add<RectTransform>(slot);
            slot.AddComponent<Image>();
            slot.AddComponent<Button>();
            CharacterInfo(slot);
            ChangeCharSlot change = slot.AddComponent<ChangeCharSlot>();
            Blanks(change);
            Set(list, "slotSrc", slot);
            Set(list, "listTrans", UI("ChangeCharacterContent", canvas.transform).transform);
            Button(UI("ChangeCharacterClose", canvas.transform), () => SelectCharacter.Instance.CharacterChangeListClose());
            canvas.SetActive(false);
            return canvas.GetComponent<CanvasGroup>();
        }

        // ---- store: rubies (in-app), gold, packages, etc. (no ads, coin double), heroes' skins ----

        static void StoreTab(Transform tab)
        {
            UI_Store store = tab.gameObject.AddComponent<UI_Store>();
            LoadData(store, "store.json");
            // Runs after LoadData and walks goldDataList as it stands then, giving each entry an
            // icon made by Blank<Sprite> from the entry's name.
            foreach (StoreData d in (System.Collections.Generic.List<StoreData>)Get(store, "goldDataList")) d.icon = Blank<Sprite>(d.name);
            // Panel order is the index OnPanelNum gets: 0 ruby, 1 gold, 2 package, 3 etc, 4 skin;
            // all five panels start hidden.
            string[] names = { "RubyPanel", "GoldPanel", "PackagePanel", "EtcPanel", "SkinPanel" };
            var panels = new CanvasGroup[5];
            var on = new GameObject[5];
            var off = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                int num = i;
                panels[i] = UI(names[i], tab, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
                panels[i].gameObject.SetActive(false);
                on[i] = UI(names[i] + "TabOn", tab);
                off[i] = Button(UI(names[i] + "Tab", tab), () => UI_Store.Instance.OnPanelNum(num));
            }
            Set(store, "panelGroups", panels);
            Set(store, "activeButtons", on);
            Set(store, "inActiveButtons", off);
            Set(store, "ribbonNameText", Text("Ribbon", tab));

            Transform ruby = panels[0].transform, gold = panels[1].transform, package = panels[2].transform, etc = panels[3].transform;
            // Five in-app ruby buttons and five gold offers, each passing its own copied index;
            // ruby buttons call TryRuby and gold ones OpenPopup.
            for (int i = 0; i < 5; i++)
            {
                int num = i;
                Button(UI("RubyIap" + i, ruby), () => UI_Store.Instance.TryRuby(num));
                Button(UI("GoldOffer" + i, gold), () => UI_Store.Instance.OpenPopup(num));
            }
            Set(store, "rubyAdsCooltimeCheck", AdsButton(ruby, "RubyAds", ERewardType.RUBY));
            Set(store, "goldAdsCooltimeCheck", AdsButton(gold, "GoldAds", ERewardType.GOLD));

            // The starter package's buy button and its sold-out sign are siblings under one
            // SoldOutCheckPackage; the sign is built with a null action and so has no Button.
            SoldOutCheckPackage starter = UI("StarterPackage", package).AddComponent<SoldOutCheckPackage>();
            Set(starter, "starterPackage", Offer(starter.transform, "StarterPackButton", "STARTER PACKAGE", () => UI_Store.Instance.BuyPackage(0)));
            Set(starter, "starterPackageSoldout", Offer(starter.transform, "starterPackageSoldout", "SOLD OUT", null));
            Set(store, "soldOutCheckPackage", starter);
            // Index i of this array is the weapon given to the CheckPackageWeapon on Package i,
            // and the same i goes to BuyPackage; index 0 is also what the starter button passes.
            EWeapon[] packWeapons = { EWeapon.Lighter, EWeapon.Triforce, EWeapon.Lightning };
            var checks = new CheckPackageWeapon[3];
            for (int i = 0; i < 3; i++)
            {
                int num = i;
                GameObject pack = Button(UI("Package" + i, package), () => UI_Store.Instance.BuyPackage(num));
                checks[i] = pack.AddComponent<CheckPackageWeapon>();
                Set(checks[i], "weaponType", packWeapons[i]);
                Blanks(checks[i]);
            }
            Set(store, "checkPackageWeapons", checks);

            // Same pattern as the starter package for no-ads and coin double: each offer and its
            // sold-out sign are siblings under one SoldOutCheck.
            SoldOutCheck soldOut = UI("SoldOut", etc).AddComponent<SoldOutCheck>();
            Set(soldOut, "noads", Offer(soldOut.transform, "NoAdsButton", "NO ADS", () => UI_Store.Instance.BuyNoads()));
            Set(soldOut, "noadsSoldout", Offer(soldOut.transform, "noadsSoldout", "SOLD OUT", null));
            Set(soldOut, "coinDouble", Offer(soldOut.transform, "CoinDoubleButton", "COIN x2", () => UI_Store.Instance.BuyCoinDouble()));
            Set(soldOut, "coinDoubleSoldolut", Offer(soldOut.transform, "coinDoubleSoldolut", "SOLD OUT", null));
            Set(store, "soldOutCheck", soldOut);
            Button(UI("RestoreButton", etc), () => UI_Store.Instance.Restore());
            // The PrivacyPolicy component lives on its own Privacy object; the button holds a
            // delegate to its OpenPolicy.
            Button(UI("PrivacyButton", etc), UI("Privacy", etc).AddComponent<PrivacyPolicy>().OpenPolicy);

            SkinShop(panels[4].transform);

            // Store popup with name, content and price texts; its buy button is stored on UI_Store
            // rather than on StorePopup, and the close button calls StorePopup.Close.
            GameObject popup = Popup(tab, "StorePopup");
            StorePopup storePopup = popup.AddComponent<StorePopup>();
            foreach (string t in new[] { "nameText", "contentText", "priceText" }) Set(storePopup, t, Text(t, popup.transform));
            Set(store, "buyButton", Button(UI("StoreBuyButton", popup.transform), () => { }).GetComponent<Button>());
            Button(UI("StorePopupClose", popup.transform), storePopup.Close);
            Blanks(storePopup);
            Set(store, "storePopup", storePopup);
        }

        // an offer's button, or its sold-out sign, with the words its art shows
        static GameObject Offer(Transform parent, string name, string words, UnityAction buy)
        {
            // With a null buy the object keeps just its text and gets no Image or Button;
            // otherwise Button adds both and wires buy.
            GameObject go = UI(name, parent);
            Text("Offer", go.transform, words);
            return buy == null ? go : Button(go, buy);
        }

        static AdsButtonCheck AdsButton(Transform parent, string name, ERewardType reward)
        {
            // reward is a parameter, so each lambda keeps its own value; it reaches ShowAds as its
            // int value and is also stored as the check's myReward, with the same Button as
            // myButton and a Time text child.
            GameObject go = Button(UI(name, parent), () => UI_Store.Instance.ShowAds((int)reward));
            AdsButtonCheck check = go.AddComponent<AdsButtonCheck>();
            check.myReward = reward;
            Set(check, "myButton", go.GetComponent<Button>());
            Set(check, "timeText", Text(name + "Time", go.transform));
            Blanks(check);
            return check;
        }

        static void SkinShop(Transform panel)
        {
            // Template SkinSlot: clicking the slot calls Select, its buy button calls Buy, and the
            // Image and price text are read back from the stored buyBtnObj. The manager gets three
            // parents, for ads, gold and ruby skins, and a CharacterInfo preview.
            SkinSlotManager skins = UI("SkinShop", panel).AddComponent<SkinSlotManager>();
            GameObject slot = Prefab("SkinSlot");
            Add<RectTransform>(slot);
            SkinSlot skin = slot.AddComponent<SkinSlot>();
            Button(slot, skin.Select);
            Set(skin, "buyBtnObj", Button(UI("SkinBuyButton", slot.transform), skin.Buy));
            Set(skin, "btnImage", ((GameObject)Get(skin, "buyBtnObj")).GetComponent<Image>());
            Set(skin, "priceText", Text("SkinPrice", ((GameObject)Get(skin, "buyBtnObj")).transform));
            Set(skin, "nameText", Text("SkinName", slot.transform));
            Set(skin, "colorChageImages", new Graphic[] { UI("SkinColor", slot.transform, typeof(Image)).GetComponent<Image>() });
            Blanks(skin);
            Set(skins, "slotSrc", slot);
            Set(skins, "adsTrans", UI("AdsSkins", skins.transform).transform);
            Set(skins, "goldTrans", UI("GoldSkins", skins.transform).transform);
            Set(skins, "rubyTrans", UI("RubySkins", skins.transform).transform);
            Set(skins, "charInfo", CharacterInfo(UI("SkinPreview", skins.transform)));
        }
    }
}
