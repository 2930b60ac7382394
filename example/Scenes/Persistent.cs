// The objects that live for the whole run (they keep themselves with DontDestroyOnLoad), created in the opening scene.
using System.Collections.Generic;
using EZObjectPools;
using Percent;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Persistent
    {
        /// <summary>
        /// Each name becomes one generated clip in AudioManager's list. PlaySFX finds clips by
        /// exact name, so a sound call works only if its string appears here, as the default button
        /// click "Click_Electronic_06" does.
        /// </summary>
        static readonly string[] Sounds =
        {
            "8BIT_RETRO_Hit_Bump_Deep_Zap_mono", "8BIT_RETRO_Powerup_Spawn_Reverse_Repeating_Fading_Zaps_mono", "Click_Electronic_06",
            "Click_Electronic_14", "EXPLOSION_Medium_Fused_Impact_Rumbling_Tail_stereo", "EXPLOSION_Short_Impact_Explosion_stereo",
            "EXPLOSION_Subtle_Dark_stereo", "EXPLOSION_Subtle_Muffled_Dark_stereo", "FIREARM_Shotgun_Model_01b_Fire_Single_RR1_stereo",
            "IMPACT_Energy_Solid_14_mono", "Mana Potion 2", "RELOAD_Pump_stereo", "SHOCK_RIFLE_Deep_Dropping_Tail_02_mono", "Venom (DPS)",
            "WHOOSH_Air_Fast_Wind_RR3", "WHOOSH_Air_Very_Slow_RR7_mono", "explosion_large_rnd_01", "freeze_over", "open_next",
            "player_destroy", "player_skill_active3", "shotgun_fire", "ui_equip", "ui_inapp_buy", "ui_menu_button_beep_10",
            "ui_money_increase", "ui_payment_cost", "ui_popup_close", "ui_popup_open", "ui_preview_off", "ui_preview_on", "ui_upgrade"
        };

        // In the order the managers read each other in Awake: the save, the data, the inventory, the words, the services.
        public static void Build()
        {
            Single<PlayerInfo>("@PlayerInfo");

            // CharacterDataManager.Awake indexes characterDataList by id without a null check, so
            // the list has to be loaded in this callback, before Kit.Activate; a repeated id keeps
            // only its first entry.
            Single<CharacterDataManager>("CharacterDataManager", false, c =>
            {
                Kit.LoadData(c, "characters.json");
                // Every character shares the one player prefab fetched here, outside the loop, and
                // gets a blank icon named after the character.
                GameObject ball = GameScene.PlayerPrefab();
                foreach (CharacterData d in c.characterDataList)
                {
                    d.icon = Kit.Blank<Sprite>(d.name);
                    d.playerSrc = ball;
                }
            });
            Single<WeaponDataManager>("WeaponDataManager", false, w =>
            {
                Kit.LoadData(w, "weapons.json");
                foreach (WeaponData d in w.weaponDataList)
                {
                    // Each weapon gets a set of 3 icon sprites and 9 game sprites from Kit.Blanks,
                    // named from the weapon name plus a suffix.
                    d.icon = Kit.Blanks<Sprite>(d.name + "_icon", 3);
                    d.gameSprite = Kit.Blanks<Sprite>(d.name + "_sprite", 9);
                }
            });
            Single<EnemyDataManager>("EnemyDataManager", false, e =>
            {
                Kit.LoadData(e, "enemies.json");
                foreach (EnemyData d in e.enemyDataList)
                {
                    d.icon = Kit.Blank<Sprite>(d.enemyId.ToString());
                    // EnemySpawnManager.Spawn instantiates enemyPrefabSrc and takes its EnemyBase
                    // component, so the prefab from Enemies.Prefab must carry one for every enemy
                    // id in the loaded list.
                    d.enemyPrefabSrc = Enemies.Prefab(d.enemyId);
                }
            });
            // No per-entry setup is needed: StageDataManager.FindStage reuses these layouts in
            // turn for stage numbers the file does not list.
            Single<StageDataManager>("StageDataManager", false, s => Kit.LoadData(s, "stages.json"));
            // Only the item box is registered here; EnemySpawnManager.SpawnMapObject spawns
            // nothing for an id whose data or source prefab is null.
            Single<MapObjectDataManager>("MapObjectDataManager", false, m => m.mapObjDataList = new List<MapObjectData>
            {
                new MapObjectData { name = "ItemBox", id = EMapObject.ItemBox, mapObjSrc = ItemBox() }
            });
            Single<InventoryManager>("@InventoryManager");
            // Automatic mode with English as defaultLanguage, and a single blank font entry that
            // covers English only.
            Single<LanguageManager>("LanguageManager", true, l =>
            {
                Kit.LoadData(l, "words.json");
                l.mode = LanguageManager.Mode.AUTO;
                l.defaultLanguage = SystemLanguage.English;
                l.fonts = new[] { new LanguageManager.Fonts { lang = SystemLanguage.English, font = Kit.Blank<Font>("Font") } };
            });
            // The string names AudioManager's private sfxClips field. The clips' names are the
            // Sounds entries, which AudioManager.FindClip compares with ==.
            Single<AudioManager>("AudioManager", false, a => Kit.Set(a, "sfxClips", Clips(Sounds)));
            // BGMManager.PlayBGM looks music up the same way, so only these two names can play.
            Single<BGMManager>("BGMManager", false, b => Kit.Set(b, "bgmClips", Clips("Tomorrowville", "Renegade_Jubilee")));
            // Built by hand because FrontUI's fields hold child objects and a prefab, not plain
            // data.
            FrontUIObject();
            Single<GoogleAnalyticsV3>("GoogleAnalyticsV3");
            Single<CrossPromotion>("CrossPromotion");
            Single<Startup>("Startup");
            Single<ADManager>("ADManager");
            // Adds a tracker beside the store manager, then sets one field per product name to a
            // fixed prefix plus that name.
            Single<IapManager>("IapManager", false, iap =>
            {
                iap.gameObject.AddComponent<Percent.Event.PercentTracker>();
                foreach (string id in new[] { "inapp_no_ads", "inapp_coin_double", "inapp_pack_00", "inapp_pack_01", "inapp_pack_02",
                    "inapp_diamond_00", "inapp_diamond_01", "inapp_diamond_02", "inapp_diamond_03", "inapp_diamond_04" })
                    Kit.Set(iap, id, "com.example.royalstrike." + id);
            });
            Single<SocialPlatformManager>("SocialPlatformManager");
            Pools();
        }

        // One manager on its own object: fields set before it wakes, as the scene file would hold them.
        static T Single<T>(string name, bool keep = false, System.Action<T> wire = null) where T : Component
        {
            // wire runs between AddComponent and Kit.Activate, so a manager's Awake sees the data
            // wire loaded; a null wire leaves the component's defaults.
            GameObject go = Kit.Obj(name);
            T c = go.AddComponent<T>();
            wire?.Invoke(c);
            Kit.Activate(go, keep);
            return c;
        }

        /// <summary>
        /// Makes one-second mono clips (44100 samples at 44100 Hz, not streamed) with no sample
        /// data written; the managers find them by these names.
        /// </summary>
        static List<AudioClip> Clips(params string[] names)
        {
            var list = new List<AudioClip>();
            foreach (string n in names) list.Add(AudioClip.Create(n, 44100, 1, 44100, false));
            return list;
        }

        // The fader over every scene, with its loading block and the stage number it slides in between stages.
        static void FrontUIObject()
        {
            GameObject root = Kit.Obj("FrontUI");
            Kit.Add<RectTransform>(root);
            root.AddComponent<Canvas>();
            FrontUI front = root.AddComponent<FrontUI>();
            // The fade object carries an Image and a CanvasGroup, and FrontUI.Fade drives the
            // CanvasGroup's alpha. Because it is a child, not the root, SetFadeActive may switch
            // it off without disabling FrontUI.
            Kit.Set(front, "fadeCanvasGroup", Kit.UI("Fade", root.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            // The loading block is a child Image that FrontUI.Awake switches off at start.
            Kit.Set(front, "inAppLoadingObj", Kit.UI("InAppLoading", root.transform, typeof(Image)));
            // nextStagePivot is left unset, so FrontUI.NextStageSceneChange puts each copy of this
            // number under FrontUI's own transform.
            GameObject number = Kit.Prefab("NextStageNumber", true);
            Kit.Blanks(Kit.Add<NextStageNumber>(number));
            Kit.Set(front, "nextStageNumberSrc", number.GetComponent<NextStageNumber>());
            Kit.Blanks(front);
            // Activated last, after every field is in place, since FrontUI.Awake reads
            // fadeCanvasGroup and inAppLoadingObj.
            Kit.Activate(root);
        }

        // A box the ball breaks to find an item; the enemies pass over it.
        static GameObject ItemBox()
        {
            GameObject box = Kit.Prefab("ItemBox", true);
            box.AddComponent<SpriteRenderer>();
            BoxCollider2D col = box.AddComponent<BoxCollider2D>();
            // A 0.6 by 0.6 trigger: other colliders pass through it and only raise trigger events.
            col.size = new Vector2(0.6f, 0.6f);
            col.isTrigger = true;
            // myId is what EnemySpawnManager.AliveMapObjectSave writes to the save, so a reloaded
            // box comes back as the same kind.
            box.AddComponent<MapObject>().myId = EMapObject.ItemBox;
            return box;
        }

        // ObjectPoolManager finds its pools among its children when it wakes. The weapons' triggers have no body of their
        // own, so they meet only moving bodies (enemies, the ball), as their layers would in the project.
        static void Pools()
        {
            GameObject root = Kit.Obj("ObjectPoolManager");
            // A trigger circle carrying PlayerAttack, with AutoInActive set to 0.3 s, shorter than
            // the 0.5 s that Effect gives the plain particle templates.
            Pool(root, "Explosion", 10, t =>
            {
                t.AddComponent<PlayerAttack>();
                t.AddComponent<CircleCollider2D>().isTrigger = true;
                t.AddComponent<ParticleSystem>();
                t.AddComponent<AutoInActive>().duration = 0.3f;
            });
            Pool(root, "ZOROFX", 10, t => Effect(t));
            Pool(root, "EnemyHealParticle", 10, t => Effect(t));
            Pool(root, "GuideArrow", 10, t => t.AddComponent<SpriteRenderer>());
            Pool(root, "TankMissile", 6, t =>
            {
                t.AddComponent<SpriteRenderer>();
                CircleCollider2D col = t.AddComponent<CircleCollider2D>();
                col.isTrigger = true;
                // The missile's hit area is a 0.1-radius trigger circle.
                col.radius = 0.1f;
                Kit.Blanks(t.AddComponent<TankMissile>());
            });
            Pool(root, "BloodItem", 6, t =>
            {
                t.AddComponent<SpriteRenderer>();
                var col = t.AddComponent<CircleCollider2D>();
                col.isTrigger = true;
                var blink = t.AddComponent<BlinkColorSprite>();
                Kit.Blanks(blink);
                BloodItem item = t.AddComponent<BloodItem>();
                // BloodItem receives its collider, blinker and particle prefab by field name. The
                // particle prefab is a separate object set up like the other effects.
                Kit.Set(item, "collider2D", col);
                Kit.Set(item, "blink", blink);
                GameObject fx = Kit.Prefab("BloodParticle", true);
                Effect(fx);
                Kit.Set(item, "bloodParticleSrc", fx);
            });
            root.AddComponent<ObjectPoolManager>();
            Kit.Activate(root);
        }

        static void Pool(GameObject root, string name, int size, System.Action<GameObject> template)
        {
            // The template prefab takes a "Template" suffix and the pool object a "Pool" suffix,
            // while PoolName keeps the bare name, for example "Explosion".
            GameObject t = Kit.Prefab(name + "Template", true);
            template(t);
            EZObjectPool pool = Kit.Obj(name + "Pool", root.transform).AddComponent<EZObjectPool>();
            pool.PoolName = name;
            pool.Template = t;
            // size is the starting count; with AutoResize on, the pool may grow past it.
            pool.PoolSize = size;
            pool.AutoResize = true;
        }

        static void Effect(GameObject go)
        {
            // Shared setup for particle effects: a ParticleSystem and an AutoInActive with a 0.5 s
            // duration.
            go.AddComponent<ParticleSystem>();
            go.AddComponent<AutoInActive>().duration = 0.5f;
        }
    }
}
