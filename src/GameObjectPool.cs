/*
 * Reuses and spawns scene objects by name. Awake indexes the prefab list by name. GetObject takes
 * an inactive child of this object, or else instantiates the matching prefab. ReturnObject
 * deactivates an object and parents it back here so it can be reused. The class also maps ids to
 * icon sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameObjectPool : MonoBehaviour
{
    public List<GameObject> PrefabList;

    private Dictionary<string, GameObject> prefab_dict;

    public static GameObjectPool Instance;

    public bool NoReturn;

    public Sprite[] SkillIcon;
    public Sprite[] EnemyPrevueIcon;
    public Sprite[] SkillBackGroundIcon;

    public Sprite GetEnemyPrevueIcon(int id)
    {
        // Ids are one-based, so id 1 reads index 0.
        id -= 1;
        return EnemyPrevueIcon[id];
    }

    public Sprite GetSkillIcon(Eu_SkillName id)
    {
        // Skills without their own icon fall back to the first sprite.
        if ((int) id < SkillIcon.Length)
        {
            return SkillIcon[(int) id];
        }

        return SkillIcon[0];
    }

    public Sprite GetSkillBackGroundIcon(Eu_SkillName id)
    {
        if (id <= Eu_SkillName.ShuRiKen)
        {
            return SkillBackGroundIcon[0];
        }

        return SkillBackGroundIcon[1];
    }

    private void Awake()
    {
        Instance = this;
        prefab_dict = new Dictionary<string, GameObject>();
        foreach (var prefab in PrefabList)
        {
            // Dictionary.Add throws if two prefabs share a name.
            prefab_dict.Add(prefab.name, prefab);
        }
    }

    public GameObject GetObject(string name)
    {
        bool is_spawn;
        return GetObject(name, out is_spawn);
    }

    public GameObject GetObject(string name, out bool is_spawn)
    {
        is_spawn = false;
        // Find only searches the pool's direct children, which are the returned objects.
        Transform child = transform.Find(name);
        if (child != null)
        {
            child.SetParent(null);
            child.gameObject.SetActive(true);
            return child.gameObject;
        }

        GameObject go = null;
        if (prefab_dict.TryGetValue(name, out go))
        {
            is_spawn = true;
            GameObject Child = Object.Instantiate(go);
            // Instantiate adds a "(Clone)" suffix to the name, so restoring the prefab name lets
            // Find match the object once it is returned.
            Child.name = go.name;
            return Child;
        }

        Debug.LogError("找不到Prefab " + name);
        return null;
    }

    public void ReturnObject(GameObject go)
    {
        if (NoReturn)
        {
            Object.Destroy(go);
        }

        go.SetActive(false);
        if (!NoReturn)
            go.transform.SetParent(transform);
    }
}
