/*
 * The scene tests' base: each test starts from an empty save and a cleared scene, may save values
 * before it boots the host's scene (SceneBuilder.Build), then drives it as a player would: pointer
 * presses at the controls' screen rectangles, keys, and frames. Any Error or Exception logged while
 * the test runs fails it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class SceneTest : IDisposable
{
    #region 数据
    private readonly List<string> errors = new List<string>();

    /// <summary>
    /// The ground of each row, where an enemy's shadow stands (SpawnManager's spawn points).
    /// </summary>
    protected static readonly float[] RowY = { 2f, 0.5f, -1f, -2.5f, -4f };
    #endregion

    #region 开关
    protected SceneTest()
    {
        Application.logMessageReceived += OnLog;
        Clear();
        PlayerPrefs.DeleteAll();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Clear();
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    private static void Clear()
    {
        EnemyManager.CleanEnemy();
        EnemyManager.AllEnemyDie = null;
        UnityStub.Reset();
    }

    private void OnLog(string condition, string stack, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
            errors.Add(type + ": " + condition);
    }

    /// <summary>
    /// Builds the scene as the host does and runs the frames in which the menu opens.
    /// </summary>
    protected static void Boot()
    {
        SceneBuilder.Build();
        UnityStub.Frame();
        UnityStub.Frame();
    }

    /// <summary>
    /// A restart: the scene goes and comes back, the save stays.
    /// </summary>
    protected static void Restart()
    {
        Clear();
        Boot();
    }

    /// <summary>
    /// Boots at a stage (not the tutorial) with the given skills equipped and starts the level.
    /// </summary>
    protected static void StartLevel(int stage, bool spawn, params Eu_SkillName[] equip)
    {
        Save(Eu_PlayerData.CurrentGameState, stage);
        Save(Eu_PlayerData.TrueGameState, stage);
        for (int i = 0; i < equip.Length; i++)
            Save(Eu_PlayerData.EquipSkill1 + i, (int)equip[i]);
        Boot();
        PressStart(spawn);
    }

    /// <summary>
    /// Presses the menu's Start and waits until the level's view is up. With spawn false, SpawnManager
    /// spawns nothing, so a test places its enemies (and kills pay nothing: the reward is set as
    /// spawning starts).
    /// </summary>
    protected static void PressStart(bool spawn)
    {
        SpawnManager.Instance.TestNotSpawn = !spawn;
        Click(At("Canvas/MenuView/ShowPart/StartButton"));
        Run(0.6f);
        Assert.True(IsActive("Canvas/MainView"));
        if (!spawn)
        {
            // StartSpawn readies SpawnManager's rows, which SpawnExternal needs; without spawning, the
            // debug key A does, and its enemies go back to the pool at once.
            Key(KeyCode.A);
            EnemyManager.CleanEnemy();
        }
    }
    #endregion

    #region 存档
    protected static void Save(Eu_PlayerData key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    protected static int Saved(Eu_PlayerData key)
    {
        return PlayerData.Instance.GetPlayerData(key);
    }
    #endregion

    #region 输入
    protected static void Run(float seconds)
    {
        UnityStub.Run(seconds);
    }

    /// <summary>
    /// Runs frames until the condition holds (true) or the time is up (false).
    /// </summary>
    protected static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition())
                return true;
            UnityStub.Frame();
        }
        return condition();
    }

    protected static void Press(Vector2 p)
    {
        UnityStub.PointerDown(p.x, p.y);
        UnityStub.Frame();
    }

    protected static void Move(Vector2 p)
    {
        UnityStub.PointerMove(p.x, p.y);
        UnityStub.Frame();
    }

    protected static void Release()
    {
        UnityStub.PointerUp();
        UnityStub.Frame();
    }

    protected static void Click(Vector2 p)
    {
        Press(p);
        Release();
    }

    protected static void Key(KeyCode key)
    {
        UnityStub.PressKey(key);
        UnityStub.Frame();
    }
    #endregion

    #region 查找
    /// <summary>
    /// An object by its path from a root ("Canvas/MenuView/ShowPart/StartButton"), inactive ones too.
    /// </summary>
    protected static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in UnityStub.Roots())
        {
            if (root.name != parts[0])
                continue;
            if (parts.Length == 1)
                return root;
            Transform t = root.transform.Find(parts[1]);
            if (t != null)
                return t.gameObject;
        }
        return null;
    }

    protected static T Get<T>(string path) where T : Component
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no " + path);
        return go.GetComponent<T>();
    }

    protected static bool IsActive(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    protected static string TextOf(string path)
    {
        return Get<Text>(path).text;
    }

    /// <summary>
    /// The screen point at the centre of a UI object's rectangle.
    /// </summary>
    protected static Vector2 At(string path)
    {
        Camera ui = Find("Canvas").GetComponent<Canvas>().worldCamera;
        return ui.WorldToScreenPoint(Get<Transform>(path).position);
    }

    /// <summary>
    /// The screen point where the field camera shows a world point.
    /// </summary>
    protected static Vector2 AtWorld(Vector3 p)
    {
        return Camera.main.WorldToScreenPoint(p);
    }

    /// <summary>
    /// Active objects of that name anywhere in the scene (enemies, bullets, effects, pickups).
    /// </summary>
    protected static List<GameObject> Active(string name)
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in UnityStub.Roots())
            Collect(root.transform, name, list);
        return list;
    }

    private static void Collect(Transform t, string name, List<GameObject> list)
    {
        if (!t.gameObject.activeSelf)
            return;
        if (t.name == name)
            list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
            Collect(t.GetChild(i), name, list);
    }

    /// <summary>
    /// Live enemies on the field (they live under Layer).
    /// </summary>
    protected static int EnemyCount()
    {
        int n = 0;
        Transform layer = Find("Layer").transform;
        for (int i = 0; i < layer.childCount; i++)
        {
            GameObject go = layer.GetChild(i).gameObject;
            if (go.activeSelf && go.GetComponent<Enemy>() != null)
                n++;
        }
        return n;
    }

    /// <summary>
    /// Two screen points less than a pixel apart.
    /// </summary>
    protected static bool Near(Vector2 a, Vector2 b)
    {
        return Mathf.Abs(a.x - b.x) < 1f && Mathf.Abs(a.y - b.y) < 1f;
    }

    /// <summary>
    /// Places an enemy of that kind on a row at x, as SpawnManager does.
    /// </summary>
    protected static Enemy Spawn(string kind, int row, float x)
    {
        return SpawnManager.Instance.SpawnExternal(kind, row, 0f, x);
    }

    /// <summary>
    /// A skill's slot in the level's skill bars.
    /// </summary>
    protected static string Slot(Eu_SkillName skill)
    {
        string bar = skill <= Eu_SkillName.ShuRiKen ? "ImmediateSkillBar" : "AppointSkillBar";
        return "Canvas/MainView/ShowPart/" + bar + "/Item_" + skill;
    }

    protected static string SpriteOf(string path)
    {
        return Get<Image>(path).sprite.name;
    }
    #endregion
}
