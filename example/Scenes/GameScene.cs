// Scene 2, "gameScene", and scene 3, the boss demo that UIMainManager.GameGoVideo opens: the board (walls, spawn points,
// the managers of a stage), the camera that follows the ball, the touch pad, and the game's UI with its banners and popups.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// Builds the game scene in code: the touch canvas, the camera, the board with its walls, spawn
    /// points and stage managers, and the game canvas with its HUD, banners and popups.
    /// </summary>
    public static class GameScene
    {
        // the arena ConstValue.MapSize* and CameraFollow's clamp describe: x within 5.66, y from -3.08 to 3.8
        static readonly float[][] Walls = { new[] { -6.16f, 0.36f, 1f, 9f }, new[] { 6.16f, 0.36f, 1f, 9f }, new[] { 0f, 4.3f, 14f, 1f }, new[] { 0f, -3.58f, 14f, 1f } };

        /// <summary>
        /// Root objects from Obj start inactive, so every Set and Blanks below lands before any
        /// script wakes. The touch canvas is switched on first. The canvas, board and camera are
        /// switched on at the very end, in that order, once all of them are wired.
        /// </summary>
        public static void Build()
        {
            GameObject touch = Obj("TouchCanvas");
            Add<RectTransform>(touch).sizeDelta = MainScene.CanvasSize;
            touch.AddComponent<Canvas>();
            GameObject pad = UI("TouchPad", touch.transform);
            // Blanks gives each null engine-typed serialized field of the pad a blank child or
            // component, so the pad has something to reference when it wakes.
            Blanks(pad.AddComponent<TouchPad>());
            GameObject panel = UI("TouchPanel", touch.transform, typeof(Image));
            Add<RectTransform>(panel).sizeDelta = MainScene.CanvasSize;
            // The full-screen panel takes the touches and hands them to the pad made just above.
            panel.AddComponent<TouchPanel>().touchPad = pad.GetComponent<TouchPad>();
            Activate(touch);

            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().orthographicSize = 5f;
            // Sits at z -10, looking toward the board, which lies at z 0.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            CameraFollow follow = cam.AddComponent<CameraFollow>();

            GameObject board = Obj("Board");
            // Each entry is centre x, centre y, width and height. The left wall is centred at
            // -6.16 and is 1 wide, so its inner face is at -5.66. The top wall's inner face is 4.3
            // - 0.5 = 3.8 and the bottom's is -3.58 + 0.5 = -3.08, which together give the arena
            // bounds.
            foreach (float[] w in Walls)
            {
                GameObject wall = Obj("Wall", board.transform);
                wall.layer = LayerMask.NameToLayer("Wall");
                wall.transform.position = new Vector3(w[0], w[1], 0f);
                wall.AddComponent<BoxCollider2D>().size = new Vector2(w[2], w[3]);
            }
            GameLogic logic = board.AddComponent<GameLogic>();
            var spawns = new Transform[2];
            // The spawn x is i * 1.5 - 1.5, so i = 0 gives -1.5 and i = 1 gives 0. Both sit at y
            // -2.4, just inside the bottom face at -3.08.
            for (int i = 0; i < 2; i++)
            {
                spawns[i] = Obj("PlayerSpawnPos" + i, board.transform).transform;
                spawns[i].position = new Vector3(i * 1.5f - 1.5f, -2.4f, 0f);
            }
            Set(logic, "playerSpawnPos", spawns);
            // Runs after the spawn points are set; Blanks only fills fields that are still null.
            Blanks(logic);
            board.AddComponent<EnemySpawnManager>();
            UI_HpbarManager bars = board.AddComponent<UI_HpbarManager>();
            // The bar prefab is a scene prefab under the inactive holder, and each bar is
            // instantiated from it.
            Set(bars, "hpSpriteBarSrc", HpSpriteBar());
            Blanks(bars, "hpbarSrc");

            GameObject canvas = Obj("GameCanvas");
            Add<RectTransform>(canvas).sizeDelta = MainScene.CanvasSize;
            canvas.AddComponent<Canvas>();
            Transform root = canvas.transform;
            MainScene.Money(root);
            UIGameManager ui = UIManager(root);
            Enemies.PositionHelper(root);
            // Added after the UI exists, so its fields can point at the camera, the follow script
            // and the UI buttons. The board is still inactive, so it does not wake yet.
            GameManager game = board.AddComponent<GameManager>();
            Set(game, "cameraTrans", cam.transform);
            Set(game, "cameraFollow", follow);
            // The next-stage button calls UIGameManager.NextStage and is kept in the array that
            // the game shows on a clear.
            Set(game, "clearNextObjs", new[] { MainScene.Button(UI("NextStageButton", root, typeof(Image)), ui.NextStage) });
            Set(game, "animCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            Set(game, "holeObj", Obj("Hole", board.transform, false));
            // Each particle prefab is named after its own field. Enemies.Fx returns an already
            // built object of that name, so a repeat name shares one prefab.
            foreach (string src in new[] { "perfectParticleSrc", "hitParticleSrc", "iceGenerateParticleSrc", "explosionParticleSrc", "onepunchSrc",
                "playerDestroyParticleGreenSrc", "playerDestroyParticleRedSrc", "playerDestroyParticleYellowSrc" })
                Set(game, src, Enemies.Fx(src));
            Blanks(game, "messageSrc");
            // Get returns the array set just above; its buttons start hidden until the game shows
            // them.
            foreach (GameObject go in (GameObject[])Get(game, "clearNextObjs")) go.SetActive(false);
            MainScene.GetDirectionObject(root);
            GameObject swipe = UI("SwipeTiming", root);
            Blanks(swipe.AddComponent<SwipeTiming>());
            MainScene.Tutorial(root, "TutorialShoot", "TutorialEnemyTurn", "TutorialUnused", "TutorialGoWeapon", "TutorialUseWeapon");

            // SetActive(true) wakes each root's scripts as it runs, so the UI wakes before the
            // board's managers and the camera wakes last.
            Activate(canvas);
            Activate(board);
            Activate(cam);
        }

        // The ball every hero plays: a body, a circle, the ball's script, and the model with the hands the weapons hold.
        public static GameObject PlayerPrefab()
        {
            // Persistent, so it sits under the "Prefabs" holder that DontDestroyOnLoad keeps
            // across scene loads; the holder is inactive, so the prefab itself never wakes.
            GameObject go = Prefab("PlayerBall", true);
            go.tag = "Player";
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.3f;
            go.AddComponent<PlayerBall>();
            // The hand renderers hang under the sprite, inside the Model child.
            GameObject sprite = Obj("Sprite", Obj("Model", go.transform).transform);
            sprite.AddComponent<SpriteRenderer>();
            Obj("left hand", sprite.transform).AddComponent<SpriteRenderer>();
            Obj("right hand", sprite.transform).AddComponent<SpriteRenderer>();
            Obj("GhostSprites", go.transform).AddComponent<GhostSprites>();
            return go;
        }

        /// <summary>
        /// Blanks runs first so bottomSprite and topSprite hold blank renderers before the casts
        /// read them. Both are then sized 0.8 by 0.1.
        /// </summary>
        static GameObject HpSpriteBar()
        {
            GameObject go = Prefab("HpSpriteBar");
            HpSpriteBar bar = go.AddComponent<HpSpriteBar>();
            Blanks(bar);
            ((SpriteRenderer)Get(bar, "bottomSprite")).size = ((SpriteRenderer)Get(bar, "topSprite")).size = new Vector2(0.8f, 0.1f);
            return go;
        }

        // a text that floats up where the game says and goes: damage, critical damage, coins
        static GameObject FloatingText(string name)
        {
            // A scene prefab; each copy removes itself 0.8 seconds after it is made.
            GameObject go = Prefab(name);
            Add<RectTransform>(go);
            go.AddComponent<Text>();
            go.AddComponent<MessageText>();
            go.AddComponent<AutoDestroy>().duration = 0.8f;
            return go;
        }

        /// <summary>
        /// Returns the button's object, so the caller can store the same object in a field, as the
        /// pause popup does with its sound and music buttons.
        /// </summary>
        static GameObject Press(GameObject go, UnityAction onClick) => MainScene.Button(go, onClick);

        /// <summary>
        /// The popup is a UI object with an Image. It starts hidden, and Add reuses the Image if
        /// one is already among the components.
        /// </summary>
        static GameObject Popup(Transform root, string name, params Type[] components)
        {
            GameObject popup = UI(name, root, components);
            Add<Image>(popup);
            popup.SetActive(false);
            return popup;
        }

        // a banner that shows for a moment and hides itself
        static GameObject Banner(Transform root, string name, string text, float duration)
        {
            // AutoInActive hides the banner after duration seconds; both turn banners use 0.9.
            GameObject go = Popup(root, name, typeof(AutoInActive));
            go.GetComponent<AutoInActive>().duration = duration;
            MainScene.Text(name + "Text", go.transform, text);
            return go;
        }

        static UIGameManager UIManager(Transform root)
        {
            GameObject go = UI("UIGameManager", root);
            go.AddComponent<Camera>();
            UIGameManager ui = go.AddComponent<UIGameManager>();
            Set(ui, "uiCanvasRect", root.GetComponent<RectTransform>());
            Set(ui, "stageText", MainScene.Text("StageText", root));
            Set(ui, "leftEnemiesCountText", MainScene.Text("LeftEnemies", root));
            Set(ui, "manaText", MainScene.Text("Mana", root));

            GameObject status = UI("Status", root);
            Blanks(status.AddComponent<CharacterStatus>());
            // The status array holds a single CharacterStatus.
            ui.status = new[] { status.GetComponent<CharacterStatus>() };
            var selectors = new SelectorWeaponSlot[3];
            // Each of the three selectors gets a one-element selectedObj array with its own
            // "Selected" child. Blanks then fills the rest of its fields.
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = UI("WeaponSelector" + i, root, typeof(Image), typeof(Button));
                selectors[i] = slot.AddComponent<SelectorWeaponSlot>();
                Set(selectors[i], "selectedObj", new[] { UI("Selected" + i, slot.transform) });
                Blanks(selectors[i]);
            }
            Set(ui, "weaponSelectors", selectors);

            ui.enemyTurnObj = Banner(root, "EnemyTurn", "ENEMY TURN", 0.9f);
            ui.playerTurnObj = Banner(root, "PlayerTurn", "YOUR TURN", 0.9f);
            ui.turnBlackCanvas = Popup(root, "TurnBlack", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            // PERFECT stops time while it shows: its animator runs in unscaled time and hides it at the end
            GameObject perfect = Popup(root, "Perfect", typeof(Animator));
            perfect.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            perfect.AddComponent<AutoSyncInActive>();
            MainScene.Text("PerfectText", perfect.transform, "PERFECT");
            Set(ui, "perfectObj", perfect);
            Set(ui, "touchBlockObj", UI("TouchBlock", root, typeof(Image)));
            Set(ui, "damageTextSrc", FloatingText("DamageText"));
            Set(ui, "criticalDamageTextSrc", FloatingText("CriticalText"));
            Set(ui, "coinTextSrc", FloatingText("CoinText"));

            Set(ui, "pausePopupObj", PausePopup(root, ui));
            // The pause button and the popup's resume button both call GamePause.
            Press(UI("PauseButton", root), ui.GamePause);
            GameObject home = UI("GoHome", root);
            Press(UI("GoHomeButton", home.transform), ui.GoMain);
            // The rect stored is the GoHome container, not the button inside it.
            Set(ui, "goHomeRect", home.GetComponent<RectTransform>());

            GameObject over = Popup(root, "GameOverObj");
            // The hidden GameOverObj holds the popup, whose CanvasGroup is wired into GameOver.
            // Its three buttons call replay, home and the ads handler.
            GameOver gameOver = UI("GameOverPopup", over.transform, typeof(CanvasGroup)).AddComponent<GameOver>();
            Set(gameOver, "canvasGroup", gameOver.GetComponent<CanvasGroup>());
            Press(UI("RePlayButton", gameOver.transform), ui.RePlay);
            Press(UI("GameOverGoMain", gameOver.transform), ui.GoMain);
            Press(UI("ShowAdsButton", gameOver.transform), gameOver.ShowAds);
            // Blanks runs after the buttons are wired, so it fills only what is still null.
            Blanks(gameOver);
            Set(ui, "gameOverObj", over);
            Set(ui, "gameOverPopup", gameOver);

            GameObject bossClearObj = Popup(root, "BossClearObj");
            BossClear bossClear = UI("BossClearPopup", bossClearObj.transform, typeof(CanvasGroup)).AddComponent<BossClear>();
            Set(bossClear, "canvasGroup", bossClear.GetComponent<CanvasGroup>());
            Press(UI("BossClearGoMain", bossClear.transform), ui.GoMain);
            Blanks(bossClear);
            Set(ui, "bossClearObj", bossClearObj);
            Set(ui, "bossClearPopup", bossClear);

            GameObject ads = Popup(root, "AdsRecovery", typeof(CanvasGroup));
            Press(UI("AdsRegenerateButton", ads.transform), ui.AdsRegenerate);
            Set(ui, "adsCanvasgroup", ads.GetComponent<CanvasGroup>());

            GameObject item = Popup(root, "NewItemPopup", typeof(CanvasGroup));
            ui.newItemPopup = item.AddComponent<NewItemPopup>();
            Set(ui.newItemPopup, "canvasGroup", item.GetComponent<CanvasGroup>());
            Press(UI("EquipItemButton", item.transform), ui.newItemPopup.EquipThisItem);
            Blanks(ui.newItemPopup);

            GameObject best = UI("NewBestStage", root);
            NewBestStage newBest = best.AddComponent<NewBestStage>();
            // A scene prefab whose transform field is kept as it is.
            GameObject ruby = Prefab("RubyGoTarget");
            Blanks(ruby.AddComponent<RubyGoTarget>(), "transform");
            Set(newBest, "rubyObj", ruby);
            // Named returns null when no object called "Ruby" has been built, so one must exist
            // before this runs.
            Set(newBest, "targetTrans", Named("Ruby").transform);
            Blanks(newBest);
            Set(ui, "newBestStage", newBest);

            // Each name builds a hidden TextMeshPro object. It fills the fields named by adding
            // "Rect" and "Text" to it, such as bossNameRect and bossNameText.
            foreach (string boss in new[] { "outlineBossName", "bossName" })
            {
                GameObject name = UI(boss, root, typeof(TextMeshProUGUI));
                name.SetActive(false);
                Set(ui, boss + "Rect", name.GetComponent<RectTransform>());
                Set(ui, boss + "Text", name.GetComponent<TextMeshProUGUI>());
            }
            // Called last, so only fields left unwired get blanks.
            Blanks(ui);
            return ui;
        }

        // pause: resume, sound and music on and off, give up, home
        static GameObject PausePopup(Transform root, UIGameManager ui)
        {
            // The popup starts hidden; its resume button shares GamePause with the pause button.
            GameObject popup = Popup(root, "PausePopup");
            Transform p = popup.transform;
            Press(UI("ResumeButton", p), ui.GamePause);
            // The on and off buttons for sound and music are kept in the UI's fields as well as
            // wired to their handlers.
            Set(ui, "soundOn", Press(UI("SoundOnButton", p), ui.SoundOn));
            Set(ui, "soundOff", Press(UI("SoundOffButton", p), ui.SoundOff));
            Set(ui, "musicOn", Press(UI("MusicOnButton", p), ui.MusicOn));
            Set(ui, "musicOff", Press(UI("MusicOffButton", p), ui.MusicOff));
            Press(UI("GiveUpButton", p), ui.GameOverForce);
            Press(UI("PauseGoMain", p), ui.GoMain);
            return popup;
        }
    }
}
