/*
 * Boots the game and drives each level from start to end. Awake builds the data, config, ad and
 * view singletons, and Start caches the unlocked skill ids and opens the menu. StartState begins a
 * level and creates the drop list that DropItem fills as enemies die. A level ends through
 * StateWin (reached via the callback set by AllEnemySpawned), StateFail or StateQuit, and each
 * path stops the tower and skill range and empties the drop list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLoader : MonoBehaviour
{
    /// <summary>
    /// Ids of unlocked skills, read in Start and reread after each win; DropItem picks from it and
    /// IsSkillUnlock searches it.
    /// </summary>
    private int[] unlock_skills;
    public static GameLoader Instance;
    public Transform Layer;
    public Canvas UICanvas;
    /// <summary>
    /// Pickups now on the field; StartState creates it, so DropItem, StateEnd and StateQuit need
    /// StartState to have run first.
    /// </summary>
    private List<SkillItem> dropItemList;
    public int TestState;
    private int count;

    private void Awake()
    {
        Instance = this;
        new PlayerData();
        new ConfigManager();
        Layer = GameObject.Find("Layer").transform;
        new MenuVIewCtrl();
        new ADManager();
        new MainViewCtrl();
        new CfgViewCtrl();
        new StateFinalViewCtrl();
    }

    // Start is called before the first frame update
    void Start()
    {
        int n = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        if (n == 0)
        {
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill1, (int)Eu_SkillName.Fire);
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill2, (int)Eu_SkillName.RockSpine);
        }
        unlock_skills = ConfigManager.Instance.GetUnlockSkills(false);
        ViewManager.Open(Eu_ViewName.MenuView);
    }

    public Vector3 WorldToUI(Vector3 world_pos)
    {
        // Projects the point to screen space with the main camera, then back out through the
        // canvas camera, keeping the canvas's own z so the result lies on the UI plane.
        Vector3 screen_p = Camera.main.WorldToScreenPoint(world_pos);
        Vector3 _pos = UICanvas.worldCamera.ScreenToWorldPoint(screen_p);
        Vector3 end_pos = new Vector3(_pos.x, _pos.y, UICanvas.GetComponent<RectTransform>().anchoredPosition3D.z);
        return end_pos;
    }

    public void AllEnemySpawned()
    {
        // EnemyManager calls this delegate when the last enemy dies; StateEnd and StateQuit reset
        // it to null, so a win fires at most once per level.
        EnemyManager.AllEnemyDie = StateWin;    
    }

    public void DropItem(Vector3 pos)
    {
        if (EnemyManager.IsAllEnemyDie)
        {
            return;
        }

        // No drops while CurrentGameState is 0, the level that StartState runs through
        // SpawnManager.State1.
        if(PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState) == 0)
        {
            return;
        }

        bool can_drop = ConfigManager.Instance.GetSkillDropOdds();
        if (can_drop)
        {
            // The upper bound is exclusive, so with three unlocked ids r is 0, 1 or 2, each
            // equally likely.
            int r = Random.Range(0, unlock_skills.Length);
            int n = unlock_skills[r];
            SkillItem item = GameObjectPool.Instance.GetObject("SkillItem").GetComponent<SkillItem>();
            item.SetSkillId(n, pos);
            dropItemList.Add(item);
        }
    }

    public bool IsSkillUnlock(Eu_SkillName name)
    {
        int n = (int)name;
        for (int i = 0; i < unlock_skills.Length; i++)
        {
            if(unlock_skills[i] == n)
            {
                return true;
            }
        }

        return false;
    }

    public void StateWin()
    {
        PlayerData.Instance.StateWin();
        // Reloads after PlayerData.StateWin so skills unlocked by the win can drop in the next
        // level.
        unlock_skills = ConfigManager.Instance.GetUnlockSkills(false);
        StateEnd(true);
    }

    public void StateFail()
    {
        SpawnManager.Instance.StopSpawn();
        EnemyManager.CleanEnemy();
        StateEnd(false);
    }

    public void StateQuit()
    {
        SpawnManager.Instance.StopSpawn();
        EnemyManager.CleanEnemy();
        SkillRange.Instance.StateEnd();
        Tower.Instance.StateEnd();
        EnemyManager.AllEnemyDie = null;

        while (dropItemList.Count > 0)
        {
            SkillItem item = dropItemList[0];
            item.OnStateEnd();
            dropItemList.Remove(item);
        }
    }

    private void StateEnd(bool is_win)
    {
        BGMManager.Instance.StopPlayFade(false);
        SkillRange.Instance.StateEnd();
        Tower.Instance.StateEnd();
        EnemyManager.AllEnemyDie = null;
        ViewManager.SwitchView(Eu_ViewName.MainView, Eu_ViewName.StateFinalView, 0f, 0.6f);

        // Removing by value stays correct even if OnStateEnd already removed the item through
        // RemoveDropItem, since the count has still dropped.
        while (dropItemList.Count > 0)
        {
            SkillItem item = dropItemList[0];
            item.OnStateEnd();
            dropItemList.Remove(item);
        }

        Tower.Instance.ResetRota();
        StateFinalViewCtrl.Instance.StateCase(is_win);
    }

    public void StartState()
    {
        // String Invoke calls PlayBGM after one second, so renaming that method stops the music
        // from starting.
        Invoke("PlayBGM", 1);
        dropItemList = new List<SkillItem>();
        ViewManager.SwitchView(Eu_ViewName.MenuView, Eu_ViewName.MainView, 0.4f, 0.6f);
        EnemyManager.ReadDamage();
        Tower.Instance.ReadParam2();
        Wall.Instance.ReadWallHP();

        if(PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState) == 0)
        {
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill1, (int)Eu_SkillName.Fire);
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.EquipSkill2, (int)Eu_SkillName.RockSpine);
            SpawnManager.Instance.State1();
        }
        else
        {
            SpawnManager.Instance.StartSpawn();
        }       
    }

    public void RemoveDropItem(SkillItem item)
    {
        dropItemList.Remove(item);
    }

    public int GetDropItemNumber()
    {
        return dropItemList.Count;
    }

    private void PlayBGM()
    {
        BGMManager.Instance.StartPlay();
    }
}
