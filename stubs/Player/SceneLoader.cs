// Stand-in for the engine's scene files (Unity scenes): builds each scene from one small table, then fills every
// public field still null as a scene would (a GameObject field gets a child named after it; a component field gets
// a child holding that component, filled the same way).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class SceneLoader
{
    /// <summary>Root objects of each scene: "Path:Component,Component" (a path with '/' makes a child of an earlier root).</summary>
    static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
    {
        { "SceneSplash", new[] { "SceneSplash:SceneSplash" } },
        { "SceneManager", new[] { "SceneManager:Kiwi_Scene", "SceneManager/Kiwi_Common:Kiwi_Common", "SceneManager/Kiwi_Camera:Kiwi_Camera",
            "SceneManager/Kiwi_ScreenFader:Kiwi_ScreenFader", "SceneManager/Kiwi_Admob:Kiwi_Admob", "SceneManager/Kiwi_Platform:Kiwi_Platform",
            "SceneManager/Kiwi_CPI:Kiwi_CPI", "SceneManager/PlayFabBase:PlayFabBase", "SceneManager/GlobalOption:GlobalOption",
            "SceneManager/LoadingUI:LoadingUI", "SceneManager/NoticePopup:NoticePopup" } },
        { "SceneTitle", new[] { "SceneTitle:SceneTitle" } },
        { "SceneLobby", new[] { "SceneLobby:SceneLobby", "Background:Background", "LobbyManager:LobbyManager", "EffectManager:EffectManager", "GemUI:GemUI" } },
        { "SceneGame", new[] { "SceneGame:SceneGame", "GameManager:GameManager", "EffectManager:EffectManager" } },
        { "SceneRaid", new[] { "SceneRaid:SceneRaid", "RaidManager:RaidManager", "EffectManager:EffectManager" } },
        { "SceneBlank", new string[0] },
    };

    /// <summary>Inspector values a scene would hold: "Class.field" -> value.</summary>
    static readonly Dictionary<string, string> values = new Dictionary<string, string>
    {
        { "Kiwi_Scene.startScene", "SceneTitle" },
        { "Kiwi_Common.client_version", "100" },
        { "Kiwi_Common.bundleIdentifier", Settings.BundleIdentifier },
        { "LobbyMenu_Ranking.tg_top_floor.group", "1" },
        { "LobbyMenu_Ranking.tg_top_boss.group", "1" },
        { "LobbyMenu_Ranking.tg_top_boss_damage.group", "1" },
        { "LobbyMenu_Ranking.rank_top_floor.leader_board", "TopFloor" },
        { "LobbyMenu_Ranking.rank_top_boss.leader_board", "TopBoss" },
        { "LobbyMenu_Ranking.rank_top_boss_damage.leader_board", "TopBossDamage" },
    };

    /// <summary>How many slots each list of slots holds: "Class.field" -> count.</summary>
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "BattleUnitUI.star_list", 5 },
        { "PopupEvolutionHero.stars", 5 },
        { "LobbyMenu_Raid.slots", 10 },
        { "RaidTeamUI.slots", 10 },
        { "RaidMenu_Main.monster_team.slots", 1 },
        { "BattleTeamUI.units", 4 },
        { "PopupBless.items", 4 },
        { "FloorUI.equipment_list", 4 },
        { "RaidMenu_Main.equipment_list", 4 },
        { "LobbyMenu_Equipments.slots", 4 },
        { "LobbyMenu_Tower.slots", 4 },
        { "PopupSelectHero.btn_hero", 4 },
        { "PopupSelectHero.unit_hero", 4 },
        { "PopupSummon.units", 10 },
    };

    /// <summary>The component on the item of each pool and list view: "Class.field" -> component.</summary>
    static readonly Dictionary<string, string> items = new Dictionary<string, string>
    {
        { "FloorUI.pool_reward", "TowerRewardItem" },
        { "PopupGemShop.pool", "GemItem" },
        { "PopupGoldShop.pool", "GoldItem" },
        { "RaidTeamUI.pool_damage", "DamageItem" },
        { "LobbyMenu_Hero.m_ListView", "UnitInventoryItem" },
        { "LobbyMenu_Equipments.m_ListView", "EquipItem" },
        { "LobbyMenu_Card.m_ListView", "SecretCardItem" },
        { "PopupTeamFormation.pool", "UnitTeamformationItem" },
        { "PopupMission.pool", "MissionItem" },
        { "PopupLevelUpHero.pool_levelup", "Animation" },
        { "BattleTeamUI.pool_damage", "DamageItem" },
        { "RankingBase.pool", "RankingItem" },
    };

    /// <summary>Components a scene puts on the object of a GameObject field: "Class.field" -> component.</summary>
    static readonly Dictionary<string, string> extras = new Dictionary<string, string>
    {
        { "LobbyMenu_Main.btn_mission", "NewAlert" },
    };

    static Dictionary<string, Type> types;
    /// <summary>The components the tables place, in this scene and in the scenes kept across loads.</summary>
    static List<Component> placed = new List<Component>();

    public static Type FindType(string name)
    {
        if (types == null)
        {
            types = new Dictionary<string, Type>();
            foreach (Assembly a in new[] { typeof(SceneLoader).Assembly, typeof(GameObject).Assembly })
                foreach (Type t in a.GetTypes())
                    if (!t.IsNested && !types.ContainsKey(t.Name)) types[t.Name] = t;
        }
        Type found;
        return types.TryGetValue(name, out found) ? found : null;
    }

    public static void Build(string scene)
    {
        EngineLoop.BeginBuild();
        Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
        placed.RemoveAll(c => !c);
        List<Component> created = new List<Component>();
        foreach (string entry in scenes[scene])
        {
            string[] parts = entry.Split(':');
            string path = parts[0];
            int slash = path.LastIndexOf('/');
            GameObject go = new GameObject(path.Substring(slash + 1));
            if (slash >= 0) go.transform.SetParent(made[path.Substring(0, slash)].transform, false);
            made[path] = go;
            foreach (string name in parts[1].Split(','))
            {
                Component c = go.AddComponent(FindType(name));
                created.Add(c);
                placed.Add(c);
            }
        }
        foreach (Component c in created) Fill(c, 0, null);
        EngineLoop.EndBuild();
    }

    /// <summary>owner is "Class.field" of the field the component was made for; its own entries ("Class.field.sub") come first.</summary>
    static void Fill(Component c, int depth, string owner)
    {
        // Only public instance fields are filled here. Unity also restores private fields marked
        // SerializeField from a scene, and this loader leaves those at their defaults.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
            string key = KeyOf(c.GetType(), f, values.ContainsKey, owner);
            if (key != null) { f.SetValue(c, Parse(values[key], f.FieldType)); continue; }
            object current = f.GetValue(c);
            Type ft = f.FieldType;
            if (ft == typeof(GameObject) && current == null)
            {
                // A GameObject field still null gets a new child named after the field. Unity
                // leaves an unassigned reference null when it loads a scene and never creates an
                // object for it.
                GameObject child = Child(c.gameObject, f.Name);
                if (f.Name == "POPUP" || f.Name == "MENU") AddEntries(c.GetType(), child, f.Name == "POPUP" ? "POPUP_LIST" : "MENU_LIST");
                string extraKey = KeyOf(c.GetType(), f, extras.ContainsKey, owner);
                if (extraKey != null) Fill(child.AddComponent(FindType(extras[extraKey])), depth + 1, null);
                f.SetValue(c, child);
            }
            else if (typeof(Component).IsAssignableFrom(ft) && current == null && depth < 6)
                f.SetValue(c, Make(c, f, ft, f.Name, depth, owner));
            else if (Element(ft) != null && (current == null || ((IList)current).Count == 0))
            {
                string sizeKey = KeyOf(c.GetType(), f, sizes.ContainsKey, owner);
                int n = sizeKey == null ? 0 : sizes[sizeKey];
                IList list = ft.IsArray ? Array.CreateInstance(Element(ft), n) : (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++)
                {
                    string name = f.Name + "_" + i;
                    object item = Element(ft) == typeof(GameObject) ? Child(c.gameObject, name) : Make(c, f, Element(ft), name, depth, owner);
                    if (ft.IsArray) list[i] = item; else list.Add(item);
                }
                f.SetValue(c, list);
            }
        }
    }

    static Component Make(Component owner, FieldInfo f, Type type, string name, int depth, string ownerKey)
    {
        // A component field takes the first already placed component of its exact type, so every
        // such field of that type points at the same object. In Unity each reference points
        // wherever the scene set it, or is null when unassigned.
        foreach (Component existing in placed)
            if (existing.GetType() == type) return existing;
        if (type.IsAbstract) return null;
        GameObject child = Child(owner.gameObject, name);
        Component made = type == typeof(Transform) ? child.transform : child.AddComponent(type);
        if (made is EffectObject) child.AddComponent<ParticleSystem>(); // a blank effect, as an effect's art would be
        string itemKey = KeyOf(owner.GetType(), f, items.ContainsKey, ownerKey);
        string path = KeyOf(owner.GetType(), f, k => true, null);
        FieldInfo itemField = type.GetField("item");
        if (itemKey != null && itemField != null)
        {
            GameObject template = Child(child, "item");
            template.SetActive(false);
            Component row = template.AddComponent(FindType(items[itemKey]));
            Fill(row, depth + 1, null);
            itemField.SetValue(made, template);
        }
        Fill(made, depth + 1, path);
        return made;
    }

    static void AddEntries(Type manager, GameObject parent, string listName)
    {
        Type list = manager.GetNestedType(listName);
        string prefix = manager.Name.Replace("Manager", "Menu_");
        foreach (string entry in Enum.GetNames(list))
        {
            if (entry == "NONE") continue;
            string className = listName == "POPUP_LIST" ? entry.Replace("_", "") : prefix + entry.Substring("Menu_".Length);
            Type t = FindType(className) ?? typeof(PopupBase);
            GameObject go = Child(parent, entry);
            go.SetActive(false);
            Fill(go.AddComponent(t), 1, null);
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static string KeyOf(Type type, FieldInfo f, Func<string, bool> has, string owner)
    {
        if (owner != null && has(owner + "." + f.Name)) return owner + "." + f.Name;
        for (Type t = type; t != null; t = t.BaseType)
            if (has(t.Name + "." + f.Name)) return t.Name + "." + f.Name;
        return null;
    }

    static Type Element(Type t)
    {
        Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        return e != null && (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e)) ? e : null;
    }

    static object Parse(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(string)) return text;
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
