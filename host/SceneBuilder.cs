/*
 * Builds the game's scene and its prefabs as Unity would load them: scene objects
 * are built inactive, wired, then activated so that Awake sees wired fields; prefabs sit under an
 * inactive "Prefabs" holder and never run. Sprites are blank placeholders with a size. The field
 * camera shows 6.3 units up; the UI camera has the same size, and the canvas is scaled so that its
 * 1280 x 720 canvas pixels (from the screen centre) fill that view, as Unity's Screen Space - Camera
 * canvas is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Build is the only public entry; the helpers below create objects, and the prefab helpers park
/// theirs under the shared prefabs holder. Each Build call makes a new holder and a new set of
/// roots.
/// </summary>
public static class SceneBuilder
{
    #region 数据
    /// <summary>
    /// Set at the start of Build; every prefab helper parents to it, so it must be set before
    /// BuildPrefabs, LifeBarPrefab and FingerPrefab run.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Shared by the Tower root and LineRangeTra, so the line range starts where the tower stands.
    /// </summary>
    static readonly Vector3 tower_pos = new Vector3(-9.3f, 0.3f, 0f);

    /// <summary>Enemy kinds: HP, walk speed, x where it stops to attack, wall damage a hit, seconds between hits, size, flags.</summary>
    static readonly (string name, int hp, float speed, float wall, int attack, float every, float size, string flags)[] enemy_kinds =
    {
        ("enemy01",    20, 1.2f,  -6.4f, 1, 1.5f, 1.0f, "light"),
        ("enemy02",    45, 0.9f,  -6.4f, 1, 1.2f, 1.2f, ""),
        ("enemy03",    30, 0.9f,  -2.0f, 1, 2.0f, 1.2f, "range"),
        ("enemy04",    30, 1.6f,  -6.6f, 1, 1.0f, 1.1f, "boom"),
        ("enemy05",   400, 0.7f,  -6.0f, 4, 2.5f, 2.4f, "boss"),
        ("enemy06",    35, 1.0f,  -6.4f, 1, 1.2f, 1.2f, "invisible"),
        ("enemy07",    25, 1.9f,  -6.4f, 1, 1.0f, 1.0f, "light"),
        ("enemy08",    60, 0.8f,  -6.4f, 2, 1.5f, 1.5f, "split"),
        ("enemy08_1",  20, 1.2f,  -6.4f, 1, 1.2f, 0.9f, "light"),
        ("enemy09",    70, 0.7f,  -1.0f, 1, 2.5f, 1.4f, "range"),
        ("enemy10",   120, 0.7f,  -6.4f, 3, 1.5f, 1.6f, ""),
    };
    #endregion

    #region 场景
    public static void Build()
    {
        // The holder is made inactive first, so every prefab parented under it stays inactive
        // however its own flag is set.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        prefabs = holder.transform;

        var roots = new List<GameObject>();
        // Both cameras sit at z -10 and the field objects at z 0.
        var cam = Root("Main Camera", roots, 0, 0, -10);
        cam.tag = "MainCamera";
        var main_cam = cam.AddComponent<Camera>();
        main_cam.orthographic = true;
        // An orthographic size of 6.3 is half the view height: 12.6 units tall, and 22.4 units
        // wide at 16:9.
        main_cam.orthographicSize = 6.3f;
        cam.AddComponent<CameraManager>();
        var ui_cam = Root("UICamera", roots, 0, 0, -10).AddComponent<Camera>();
        ui_cam.orthographic = true;
        // The UI camera copies the field camera's size, so one world unit covers the same screen
        // span in both.
        ui_cam.orthographicSize = main_cam.orthographicSize;
        Root("EventSystem", roots).AddComponent<EventSystem>();
        var layer = Root("Layer", roots);

        // The canvas (worldCamera: 720 canvas pixels fill its view) is activated last, with its parts.
        var canvas_rt = UI("Canvas", null, 0, 0, 1280, 720);
        // 2 × 6.3 / 720 = 0.0175 units per canvas pixel, so 720 canvas pixels are 12.6 units, the
        // full view height, and 1280 are 22.4 units.
        canvas_rt.localScale = Vector3.one * (2 * ui_cam.orthographicSize / 720);
        var canvas = canvas_rt.gameObject.AddComponent<Canvas>();
        canvas.worldCamera = ui_cam;
        // GameLoader's fields are wired while every root is still inactive, so they are already
        // set when it activates.
        var loader = Root("GameLoader", roots).AddComponent<GameLoader>();
        loader.UICanvas = canvas;
        loader.Layer = layer.transform;

        var pool = Root("GameObjectPool", roots).AddComponent<GameObjectPool>();
        Root("InputManager", roots).AddComponent<InputManager>();
        BuildSound(roots);
        BuildField(roots);
        // Fills the pool's prefab list and icon arrays before anything is activated.
        BuildPrefabs(pool);

        // The canvas joins the roots list last, after its parts are attached, so it is activated
        // after all other roots.
        roots.Add(canvas_rt.gameObject);
        var lbm = UI("LifeBarManager", canvas_rt, 0, 0, 1280, 720).gameObject.AddComponent<LifeBarManager>();
        // Both prefabs sit under the inactive holder; the manager only receives references to
        // them.
        lbm.LifeBarPrefab = LifeBarPrefab();
        lbm.FingerPrefab = FingerPrefab();
        BuildTopBar(canvas_rt);

        // Activated in order (Layer before GameLoader, which finds it in Awake); RockSpine, BladeStome,
        // SlowDown and ArcaneWall stay off until a cast turns them on.
        foreach (var go in roots)
        {
            // The four skill roots are matched by name; a renamed one would be activated here.
            if (go.name != "RockSpine" && go.name != "BladeStome" && go.name != "SlowDown" && go.name != "ArcaneWall")
            {
                go.SetActive(true);
            }
        }
    }

    static void BuildSound(List<GameObject> roots)
    {
        var go = Root("SoundManager", roots);
        go.AddComponent<AudioSource>();
        var sm = go.AddComponent<SoundManager>();
        sm.HitCoolDownTime = 0.1f;
        sm.BladeCoolDownTime = 0.2f;
        sm.TrackerCoolDownTime = 0.1f;
        // Starts at 1 and stops before max, so the enum's value 0 and max itself get no clip.
        for (int i = 1; i < (int)Eu_SoundEff.max; i++)
        {
            var e = (Eu_SoundEff)i;
            // Each clip is named after its enum value; HitArrow plays at 0.6 volume, every other
            // effect at 1.
            sm.EAPairList.Add(new EAPair { Key = e, Value = new AudioClip(e.ToString()), Volume = e == Eu_SoundEff.HitArrow ? 0.6f : 1f });
        }
        // Called only after the list holds every pair.
        sm.CheckEnum();

        var bgm = Root("BGMManager", roots);
        bgm.AddComponent<AudioSource>().clip = new AudioClip("bgm");
        bgm.AddComponent<BGMManager>().FadeSpeed = 1f;
    }

    static void BuildField(List<GameObject> roots)
    {
        var tower = Root("Tower", roots, tower_pos.x, tower_pos.y);
        SR(tower, "tower", 1.6f, 1.2f);
        // The laser child sits 10 units right of the tower, at world x 0.7, and its sprite is 20
        // units long and 0.3 tall.
        SR(Go("laser", tower.transform, 10, 0), "laser", 20, 0.3f);
        // Muzzle point 1.2 units right of the tower's centre.
        Go("BulletPos", tower.transform, 1.2f, 0);
        var t = tower.AddComponent<Tower>();
        t.LaserInterval = 0.1f;

        // The wall stands at x -7.5, between the tower at -9.3 and the enemies' stop points near
        // -6.4.
        var wall = Root("Wall", roots, -7.5f, -1f);
        SR(wall, "wall", 1f, 10f);
        wall.AddComponent<Animator>();
        wall.AddComponent<Wall>();

        // Hands enemy id 2 to SpawnManager's TestEnemyId field.
        Root("SpawnManager", roots).AddComponent<SpawnManager>().TestEnemyId = 2;

        var range = Root("SkillRange", roots);
        var sr = range.AddComponent<SkillRange>();
        // The range markers start with zero size; only their sprites and references are set here.
        sr.CircleRange = SR(Go("CircleRange", range.transform), "circle_range", 0, 0);
        sr.RectRange = SR(Go("RectRange", range.transform), "rect_range", 0, 0);
        // SkillRange sits at the origin, so this local position is also the tower's world
        // position; LineRange hangs 12.5 units further along it.
        sr.LineRangeTra = Go("LineRangeTra", range.transform, tower_pos.x, tower_pos.y).transform;
        sr.LineRange = SR(Go("LineRange", sr.LineRangeTra, 12.5f, 0), "line_range", 0, 0);

        var rock = Root("RockSpine", roots);
        SR(rock, "rock_spine", 3, 3);
        var ani = rock.AddComponent<Animator>();
        // The rock animator gets a Hit event at 0.3 s and an End event at 1.0 s.
        ani.AddEvent("Hit", 0.3f);
        ani.AddEvent("End", 1.0f);
        // RockSpine stays inactive after Build, because Build skips it by name.
        sr.RockSpine = rock.AddComponent<Eff>();

        var blade = Root("BladeStome", roots);
        var bs = blade.AddComponent<BladeStome>();
        bs.RoSpeed = 360;
        bs.MoveSpeed = 5;
        bs.Interval = 0.25f;
        bs.LifeTime = 6;
        // Only the child "blade" is assigned as RotaPart; the BladeStome root itself carries no
        // sprite.
        bs.RotaPart = SR(Go("blade", blade.transform), "blade", 4, 4).transform;
        sr.BladeStome = bs;

        var slow = Root("SlowDown", roots);
        var eff = Go("eff", slow.transform);
        SR(eff, "slow_down", 2, 2);
        var ani2 = eff.AddComponent<SlowDownEffAni>();
        // A single word sprite, 0.8 units above the effect's centre.
        ani2.Words = new[] { SR(Go("word", eff.transform, 0, 0.8f), "slow_word", 1, 0.4f).transform };
        ani2.ScaleSpeed = 0.05f;
        ani2.RotaSpeed = 60;
        ani2.Delate = 0.1f;
        var sd = slow.AddComponent<SlowDown>();
        sd.LifeTime = 5;
        // Effs points at the same child that carries SlowDownEffAni.
        sd.Effs = new[] { eff.transform };
        sr.SlowDown = sd;

        var arcane = Root("ArcaneWall", roots);
        SR(arcane, "arcane_wall", 0.6f, 9);
        var aw = arcane.AddComponent<ArcaneWall>();
        aw.MoveSpeed = 4;
        aw.Interval = 0.1f;
        aw.Trail = Go("trail", arcane.transform);
        // The trail lives on a child, not on the ArcaneWall root.
        aw.Trail.AddComponent<TrailRenderer>();
        sr.ArcaneWall = aw;
    }
    #endregion

    #region 预制体
    /// <summary>
    /// Order in the list: four views, the enemies in table order, the bullets, the two effects,
    /// then SkillItem and drag_item.
    /// </summary>
    static void BuildPrefabs(GameObjectPool pool)
    {
        var list = new List<GameObject>();
        pool.PrefabList = list;
        pool.SkillIcon = new Sprite[11];
        // Eleven icons indexed by Eu_SkillName, each named "icon_" plus the enum name, for example
        // icon_Fire for index 1.
        for (int i = 0; i < 11; i++)
        {
            pool.SkillIcon[i] = Spr("icon_" + (Eu_SkillName)i, 80, 80);
        }
        pool.EnemyPrevueIcon = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            // {0:00} pads the number: index 0 gives prevue_enemy01. Index 4, enemy05 in the table,
            // is 120 tall instead of 90.
            pool.EnemyPrevueIcon[i] = Spr(string.Format("prevue_enemy{0:00}", i + 1), 90, i == 4 ? 120 : 90);
        }
        pool.SkillBackGroundIcon = new[] { Spr("skill_bg_immediate", 100, 100), Spr("skill_bg_appoint", 100, 100) };

        list.Add(MenuViewPrefab());
        list.Add(MainViewPrefab());
        list.Add(CfgViewPrefab());
        list.Add(StateFinalViewPrefab());
        foreach (var k in enemy_kinds)
        {
            // One prefab per row of enemy_kinds, split_1 included.
            list.Add(EnemyPrefab(k.name, k.hp, k.speed, k.wall, k.attack, k.every, k.size, k.flags));
        }
        list.Add(BulletPrefab<Bullet>("normal_bullet", 20, 1.5f, 0.6f));
        var fire = BulletPrefab<FireBullet>("fire_bullet", 15, 1.3f, 1.0f);
        fire.GetComponent<FireBullet>().Interval = 0.2f;
        list.Add(fire);
        list.Add(BulletPrefab<FastBullect>("fast_bullet", 25, 1.5f, 0.6f));
        // The tracer gets move speed 0 here; its own FloatSpeed, PlusSpeed and MaxSpeed are set
        // below.
        var tracer = BulletPrefab<TracerBullet>("tracer_bullet", 0, 4, 0.6f);
        tracer.AddComponent<TrailRenderer>();
        var tb = tracer.GetComponent<TracerBullet>();
        tb.FloatSpeed = 2;
        tb.PlusSpeed = 30;
        tb.MaxSpeed = 20;
        list.Add(tracer);
        var shu = BulletPrefab<ShuRiKenBullet>("shu_ri_ken_bullet", 12, 2, 0.8f);
        SR(Go("model", shu.transform), "shu_ri_ken", 0.8f, 0.8f);
        shu.GetComponent<ShuRiKenBullet>().RoSpeed = 720;
        list.Add(shu);
        var sweep = BulletPrefab<ForceSweep>("force_sweep", 15, 2, 1);
        // The same TrailRenderer that is added is stored in the trail field.
        sweep.GetComponent<ForceSweep>().trail = sweep.AddComponent<TrailRenderer>();
        list.Add(sweep);
        // The enemy bullet is the only one with trigger distance 0.
        list.Add(BulletPrefab<EnemyBullet>("enemy_bullet", 6, 10, 0));
        foreach (var name in new[] { "die_eff", "boom_eff" })
        {
            var e = Go(name, prefabs);
            // boom_eff is 3.5 units square and die_eff 1.5.
            SR(e, name, name == "boom_eff" ? 3.5f : 1.5f, name == "boom_eff" ? 3.5f : 1.5f);
            e.AddComponent<EffBase>();
            list.Add(e);
        }

        var item = UI("SkillItem", prefabs, 0, 0, 100, 100);
        var si = item.gameObject.AddComponent<SkillItem>();
        si.BackGround = Img("BackGround", item, 0, 0, 100, 100);
        si.Icon = Img("Icon", item, 0, 0, 80, 80);
        list.Add(item.gameObject);

        var drag = UI("drag_item", prefabs, 0, 0, 100, 100);
        var di = drag.gameObject.AddComponent<DragItem>();
        // Unlike SkillItem, the drag item's images pass false, so they are not raycast targets.
        di.BG = Img("BG", drag, 0, 0, 100, 100, false);
        di.Icon = Img("Icon", drag, 0, 0, 80, 80, false);
        list.Add(drag.gameObject);
    }

    static GameObject EnemyPrefab(string name, int hp, float speed, float wall, int attack, float every, float size, string flags)
    {
        var go = Go(name, prefabs);
        // The body is 1.2 times taller than wide: size 2.4 (enemy05) gives 2.4 × 2.88 units.
        float w = size, h = size * 1.2f;
        var model = Go("model", go.transform);
        SR(model, name, w, h);
        // The row's seconds between hits go to the animator's loop event together with the
        // CanAttack and Hit names.
        model.AddComponent<Animator>().AddLoopEvent("CanAttack", "Hit", every);
        var ev = model.AddComponent<EnemyAnimatorEvent>();
        // Each flag is an exact string match and a kind has at most one flag; "" sets none of
        // them.
        ev.IsRange = flags == "range";
        ev.Attack = attack;
        // The shadow sits at the body's bottom edge, as wide as the body and 0.3 of that tall.
        SR(Go("shadow", go.transform, 0, -h / 2), "shadow", w, w * 0.3f);
        // The life bar anchor sits 0.25 units above the top of the body.
        Go("life_bar_pos", go.transform, 0, h / 2 + 0.25f);
        var en = go.AddComponent<Enemy>();
        en.OriginalHP = hp;
        en.MoveSpeed = speed;
        en.WallOffset = wall;
        en.IsLight = flags == "light";
        en.IsBoom = flags == "boom";
        en.IsBoss = flags == "boss";
        en.IsSplit = flags == "split";
        en.IsInvisible = flags == "invisible";
        en.InvisibTime = 3;
        return go;
    }

    static GameObject BulletPrefab<T>(string name, float speed, float life, float trigger) where T : Bullet_Base
    {
        var go = Go(name, prefabs);
        // Every bullet gets the same 0.6 × 0.2 sprite; only speed, lifetime and trigger distance
        // differ.
        SR(go, name, 0.6f, 0.2f);
        var b = go.AddComponent<T>();
        b.MoveSpeed = speed;
        b.LiftTime = life;
        b.TriggerDistance = trigger;
        return go;
    }

    static LifeBar LifeBarPrefab()
    {
        var rt = UI("LifeBar", prefabs, 0, 0, 60, 8);
        Img("LifeBarBack", rt, 0, 0, 60, 8, false);
        Img("LifeBarFill", rt, 0, 0, 60, 8, false);
        var s = rt.gameObject.AddComponent<Slider>();
        // Starts full, and interactable is off so the pointer cannot move it.
        s.value = 1;
        s.interactable = false;
        return rt.gameObject.AddComponent<LifeBar>();
    }

    static Finger FingerPrefab()
    {
        var img = Img("Finger", prefabs, 0, 0, 120, 120);
        img.gameObject.AddComponent<Animator>();
        var f = img.gameObject.AddComponent<Finger>();
        f.Icon = Img("Icon", img.transform, 0, 0, 70, 90, false).transform;
        // The button's click is bound persistently, by method name, to OnClick on the Finger just
        // added.
        img.gameObject.AddComponent<Button>().onClick.AddPersistentListener(f, "OnClick");
        return f;
    }
    #endregion

    #region 界面
    static void BuildTopBar(RectTransform canvas)
    {
        var rt = UI("TopBar", canvas, 0, 0, 1280, 720);
        var tb = rt.gameObject.AddComponent<TopBar>();
        // The bar is centred 335 above the canvas centre and 50 tall, so it spans y 310 to 360,
        // the top edge of a 720-high canvas.
        Img("Bar", rt, 0, 335, 1280, 50);
        Img("CoinIcon", rt, -610, 335, 36, 36, false);
        tb.CoinText = Txt("CoinText", rt, -500, 335, 160, 40, "0");
        Btn("CfgButton", rt, 600, 335, 64, 46, "Cfg").onClick.AddPersistentListener(tb, "CfgClick");
        // A full-canvas Image that takes the pointer, handed to TopBar as Mask.
        tb.Mask = Img("Mask", rt, 0, 0, 1280, 720).gameObject;
    }

    /// <summary>A view prefab: RectTransform, Animator and the view script, with its content under ShowPart.</summary>
    static T View<T>(string name, out RectTransform show, bool back = true) where T : BaseView
    {
        var rt = UI(name, prefabs, 0, 0, 1280, 720);
        rt.gameObject.AddComponent<Animator>();
        // Content goes under ShowPart, a full-size child, rather than directly under the view.
        show = UI("ShowPart", rt, 0, 0, 1280, 720);
        if (back)
        {
            // Raycast stays on, so the background takes the pointer.
            Img("Background", show, 0, 0, 1280, 720);
        }
        return rt.gameObject.AddComponent<T>();
    }

    static GameObject MenuViewPrefab()
    {
        var v = View<MenuView>("MenuView", out var show);
        v.AdCoin = 300;
        v.UpgradeItems = new UpgradeItem[11];
        for (int i = 0; i < 11; i++)
        {
            // Three columns 310 apart and rows 115 apart: i = 10 gives column 1, row 3, so x -160
            // and y -115.
            var b = Btn("UpgradeItem" + i, show, -470 + i % 3 * 310, 230 - i / 3 * 115, 300, 105, null, Eu_SoundEff.UI_Upgrade);
            var ui = b.gameObject.AddComponent<UpgradeItem>();
            var part = UI("IconPart", b.transform, -95, 0, 100, 100);
            ui.BackGround = Img("BackGround", part, 0, 0, 100, 100, false);
            ui.Icon = Img("Icon", part, 0, 0, 80, 80);
            // Pointer down on the icon calls OnIconClick on the UpgradeItem.
            Trigger(ui.Icon.gameObject, ui, (EventTriggerType.PointerDown, "OnIconClick"));
            ui.EquipIcon = Img("EquipIcon", b.transform, -135, 38, 24, 24, false).gameObject;
            ui.EnergyIcon = Img("EnergyIcon", b.transform, -135, -38, 24, 24, false).gameObject;
            ui.Message1 = Txt("Message1", b.transform, 55, 30, 180, 28, "");
            ui.Message2 = Txt("Message2", b.transform, 55, 0, 180, 28, "");
            ui.Coin = Txt("Coin", b.transform, 55, -32, 180, 28, "");
            v.UpgradeItems[i] = ui;
        }
        Txt("EquipLabel", show, -160, -190, 600, 26, "", Eu_Text.StartGameWithSkill);
        v.SkillGrids = new SkillGrid[5];
        for (int i = 0; i < 5; i++)
        {
            // Passing min leaves these buttons without a ButtonSound; the null label leaves them
            // without a Label.
            var b = Btn("SkillGrid" + (i + 1), show, -420 + i * 130, -270, 110, 110, null, Eu_SoundEff.min);
            var g = b.gameObject.AddComponent<SkillGrid>();
            g.BackGround = Img("BackGround", b.transform, 0, 0, 100, 100, false);
            g.Icon = Img("Icon", b.transform, 0, 0, 80, 80, false);
            g.Lock = Img("Lock", b.transform, 0, 0, 60, 60, false).gameObject;
            g.NewIcon = Img("NewIcon", b.transform, 40, 40, 30, 30, false).gameObject;
            v.SkillGrids[i] = g;
        }
        v.StageText = Txt("StageText", show, 480, 260, 280, 40, "");
        v.PrevueItems = new PrevueItem[3];
        for (int i = 0; i < 3; i++)
        {
            // The three preview frames sit at x 380, 480 and 580.
            var p = UI("PrevueItem" + i, show, 380 + i * 100, 150, 96, 96);
            Img("Frame", p, 0, 0, 96, 96, false);
            v.PrevueItems[i] = p.gameObject.AddComponent<PrevueItem>();
            v.PrevueItems[i].EnemyImage = Img("EnemyImage", p, 0, 0, 90, 90, false);
        }
        v.StartButton = Btn("StartButton", show, 480, -40, 260, 100, "Start", Eu_SoundEff.UI_GameStart);
        // The label is built from AdCoin, so AdCoin must be set before this line; with 300 it
        // reads "+300".
        v.AdButton = Btn("AdButton", show, 480, -170, 260, 70, "+" + v.AdCoin);
        var tips = Img("TipsView", show, 0, 0, 520, 80, false).gameObject;
        tips.AddComponent<CanvasGroup>();
        var tv = tips.AddComponent<TipsView>();
        tv.FadeTime = 0.3f;
        tv.ShowTime = 1.5f;
        v.TipsText = Txt("TipsText", tips.transform, 0, 0, 500, 60, "");
        // The tips panel starts inactive.
        tips.SetActive(false);
        v.TipsView = tips;
        return v.gameObject;
    }

    static GameObject MainViewPrefab()
    {
        // back is false, so this view gets no Background image.
        var v = View<MainView>("MainView", out var show, false);
        Txt("WallHPLabel", show, -590, 285, 90, 24, "", Eu_Text.WallHP);
        v.HPBar = Sld("HPBar", show, -390, 285, 300, 20, 1, false);
        v.StateBar = Sld("StateBar", show, 200, 285, 400, 16, 0, false);
        v.EnergyBar = Sld("EnergyBar", show, -390, 258, 300, 12, 1, false);
        v.ImmediateSkillBar = Bar<ImmediateSkillBar>("ImmediateSkillBar", show, -340, Eu_SkillName.Fire);
        v.AppointSkillBar = Bar<AppointSkillBar>("AppointSkillBar", show, 340, Eu_SkillName.RockSpine);
        // Index 0 is the appoint mask and index 1 the immediate mask; both start inactive.
        v.SkillBarMask = new[] { Img("AppointMask", show, 340, -300, 580, 116).gameObject, Img("ImmediateMask", show, -340, -300, 580, 116).gameObject };
        v.SkillBarMask[0].SetActive(false);
        v.SkillBarMask[1].SetActive(false);
        return v.gameObject;
    }

    static T Bar<T>(string name, RectTransform show, float x, Eu_SkillName first) where T : SkillBar
    {
        var bar = UI(name, show, x, -300, 570, 110);
        for (int i = 0; i < 5; i++)
        {
            // Five items 112 apart, at x -224, -112, 0, 112 and 224; names count up from first,
            // for example Item_Fire for the first immediate item.
            var img = Img("Item_" + (first + i), bar, (i - 2) * 112, 0, 100, 100);
            var item = img.gameObject.AddComponent<SkillBarItem>();
            item.Icon = Img("Icon", img.transform, 0, 0, 80, 80, false);
            item.Number = Txt("Number", img.transform, 35, -35, 30, 30, "0");
        }
        return bar.gameObject.AddComponent<T>();
    }

    static GameObject CfgViewPrefab()
    {
        var v = View<CfgView>("CfgView", out var show);
        var normal = UI("NormalPart", show, 0, 0, 720, 560);
        v.NormalPart = normal.gameObject;
        Img("Panel", normal, 0, 0, 720, 560, false);
        Txt("MusicLabel", normal, -250, 180, 160, 40, "", Eu_Text.Music);
        v.MusicSlider = Sld("MusicSlider", normal, 60, 180, 400, 40, 1, true);
        // Pointer down and up on the music slider call MusicDown and MusicUp on the view.
        Trigger(v.MusicSlider.gameObject, v, (EventTriggerType.PointerDown, "MusicDown"), (EventTriggerType.PointerUp, "MusicUp"));
        Txt("SoundLabel", normal, -250, 100, 160, 40, "Sound");
        v.SoundEffSlider = Sld("SoundEffSlider", normal, 60, 100, 400, 40, 1, true);
        Trigger(v.SoundEffSlider.gameObject, v, (EventTriggerType.PointerDown, "SoundEffDown"), (EventTriggerType.PointerUp, "SoundEffUp"));
        v.VolumeText = Txt("VolumeText", normal, 60, 240, 160, 40, "");
        Txt("DifficultyLabel", normal, -250, 10, 160, 40, "", Eu_Text.Difficulty);
        v.DToggle = new Toggle[2];
        // Both difficulty toggles join this one group on NormalPart.
        var group = normal.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < 2; i++)
        {
            // Index 0 is Easy at x -20 and index 1 is Normal at x 180.
            var img = Img(i == 0 ? "EasyToggle" : "NormalToggle", normal, -20 + i * 200, 10, 160, 50);
            var tg = img.gameObject.AddComponent<MyToggle>();
            tg.group = group;
            img.gameObject.AddComponent<ToggleSound>().Sound = Eu_SoundEff.UI_Toggle;
            var cc = img.gameObject.AddComponent<ToggleColorChange>();
            cc.OnColor = Color.white;
            cc.OffColor = new Color(0.5f, 0.5f, 0.5f, 1);
            Txt("Label", img.transform, 0, 0, 160, 50, "", i == 0 ? Eu_Text.Easy : Eu_Text.Normal);
            v.DToggle[i] = tg;
        }
        // The label starts empty; AutoLanguageText is given CreditTittle as its target.
        v.CreditButton = Btn("CreditButton", normal, -220, -150, 180, 70, "", Eu_SoundEff.UI_Toggle, Eu_Text.CreditTittle);
        v.MenuButton = Btn("MenuButton", normal, 0, -150, 180, 70, "Menu");
        v.ReturnButton = Btn("ReturnButton", normal, 220, -150, 180, 70, "Return");

        var credit = UI("CreditPart", show, 0, 0, 720, 560);
        v.CreditPart = credit.gameObject;
        Img("Panel", credit, 0, 0, 720, 560, false);
        v.CreditTittleText = Txt("CreditTittleText", credit, 0, 200, 600, 50, "");
        v.CreditText = Txt("CreditText", credit, 0, 20, 640, 300, "");
        v.CreditReturnButton = Btn("CreditReturnButton", credit, 0, -200, 200, 70, "Return");
        // The credit part starts inactive.
        credit.gameObject.SetActive(false);
        return v.gameObject;
    }

    static GameObject StateFinalViewPrefab()
    {
        var v = View<StateFinalView>("StateFinalView", out var show);
        v.WinPart = Txt("WinPart", show, 0, 80, 500, 90, "Victory").gameObject;
        // WinPart and FailPart share one position.
        v.FailPart = Txt("FailPart", show, 0, 80, 500, 90, "Defeat").gameObject;
        v.BackButton = Btn("BackButton", show, 0, -120, 240, 80, "Back");
        return v.gameObject;
    }
    #endregion

    #region 辅助
    static Sprite Spr(string name, float w, float h)
    {
        return new Sprite(name, new Vector2(w, h));
    }

    /// <summary>A scene root, inactive until Build activates it.</summary>
    static GameObject Root(string name, List<GameObject> roots, float x = 0, float y = 0, float z = 0)
    {
        // Go sets only x and y; z is set here, which the cameras need for their -10.
        var go = Go(name, null, x, y);
        go.transform.position = new Vector3(x, y, z);
        roots.Add(go);
        return go;
    }

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // Only parentless objects are deactivated; children keep their own flag and follow their
        // parent.
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            // false keeps the local values, so the localPosition set below is relative to the
            // parent.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static SpriteRenderer SR(GameObject go, string sprite, float w, float h)
    {
        var r = go.AddComponent<SpriteRenderer>();
        // The sprite is 100 pixels per unit, so a 1.6 × 1.2 unit tower gets a 160 × 120 sprite;
        // zero sizes give an empty sprite.
        r.sprite = Spr(sprite, w * 100, h * 100);
        r.size = new Vector2(w, h);
        return r;
    }

    static RectTransform UI(string name, Transform parent, float x, float y, float w, float h)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent == null)
        {
            // As in Go, a parentless UI object starts inactive.
            go.SetActive(false);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        var rt = go.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    static Image Img(string name, Transform parent, float x, float y, float w, float h, bool ray = true)
    {
        var img = UI(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        // The sprite is named after the object and sized in canvas pixels.
        img.sprite = Spr(name, w, h);
        img.raycastTarget = ray;
        return img;
    }

    static Text Txt(string name, Transform parent, float x, float y, float w, float h, string text, Eu_Text? auto = null)
    {
        var t = UI(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        // Texts never take the pointer.
        t.raycastTarget = false;
        if (auto != null)
        {
            // The AutoLanguageText is added only when a text id is given.
            t.gameObject.AddComponent<AutoLanguageText>().Target = auto.Value;
        }
        return t;
    }

    /// <summary>A button: an Image that takes the pointer, a Button, a ButtonSound (unless min) and a label.</summary>
    static Button Btn(string name, Transform parent, float x, float y, float w, float h, string label, Eu_SoundEff sound = Eu_SoundEff.UI_Toggle, Eu_Text? auto = null)
    {
        var img = Img(name, parent, x, y, w, h);
        var b = img.gameObject.AddComponent<Button>();
        // min is the value that means no sound.
        if (sound != Eu_SoundEff.min)
        {
            img.gameObject.AddComponent<ButtonSound>().Sound = sound;
        }
        // A null label adds no Label child; an empty string still adds one.
        if (label != null)
        {
            Txt("Label", img.transform, 0, 0, w, h, label, auto);
        }
        return b;
    }

    /// <summary>A slider on a background Image that takes the pointer; a HUD bar (not control) ignores it.</summary>
    static Slider Sld(string name, Transform parent, float x, float y, float w, float h, float value, bool control)
    {
        var img = Img(name, parent, x, y, w, h);
        Img("Fill", img.transform, 0, 0, w, h, false);
        var s = img.gameObject.AddComponent<Slider>();
        // The range is fixed to 0..1, so the value passed in is a fraction.
        s.minValue = 0;
        s.maxValue = 1;
        s.value = value;
        s.interactable = control;
        return s;
    }

    /// <summary>An EventTrigger whose entries call methods on target by persistent listeners.</summary>
    static void Trigger(GameObject go, Object target, params (EventTriggerType type, string method)[] binds)
    {
        var et = go.AddComponent<EventTrigger>();
        foreach (var b in binds)
        {
            var e = new EventTrigger.Entry();
            e.eventID = b.type;
            // The method is named by string and bound persistently on the target.
            e.callback.AddPersistentListener(target, b.method);
            et.triggers.Add(e);
        }
    }
    #endregion
}
