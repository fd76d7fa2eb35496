/*
 * Builds equipment text: localized slot names, and multi-line tooltips made of the quality-colored
 * name, level, one name:value line per property, durability and description. Property labels come
 * from ActorProUtils.GetTypeName.
 */
using Items;
using UnityEngine;
using System.Collections.Generic;


public class EquipUtils
{

    /// <summary>
    /// 获取装备类别的名称
    /// </summary>
    public static string GetTypeName(ItemType type)
    {
        // Only the seven equipment slot types have labels; any other type gives an empty string.
        switch (type)
        {
            case ItemType.Weapon:
                return LaMgr.GetLa("Equip_Weapon");
            case ItemType.Hat:
                return LaMgr.GetLa("Equip_Hat");
            case ItemType.Coat:
                return LaMgr.GetLa("Equip_Coat");
            case ItemType.Glove:
                return LaMgr.GetLa("Equip_Glove");
            case ItemType.Shoe:
                return LaMgr.GetLa("Equip_Shoe");
            case ItemType.Necklace:
                return LaMgr.GetLa("Equip_Necklace");
            case ItemType.Ring:
                return LaMgr.GetLa("Equip_Ring");
        }
        return "";
    }

    public static string GetEquipTooltip(ItemVoData item)
    {
        if (item == null)
        {
            return null;
        }
        string ret = QualityUtils.OverlayQualityColor(item.Lo.Name, item.Lo.Quality) + "\n";
        ret += LaMgr.GetLa("Common_LevelDesc") + ":Lv." + item.Lo.Level + "\n";
        if (item.Lo.Pro != null && item.Lo.Pro.Count > 0)
        {
            var proList = GetEquipProDescList(item.Lo);
            for (int i = 0; i < proList.Count; i++)
            {
                ret += proList[i] + "\n";
            }
        }
        // Durability is shown as current/max, followed by a percent rounded up to a whole number.
        int durabilityPer = Mathf.CeilToInt(item.Vo.Durability / item.Lo.Durability * 100f);
        ret += LaMgr.GetLa("Common_DurabilityDesc") + ":" + item.Vo.Durability + "/" + item.Lo.Durability + "(" + durabilityPer + "%)" + "\n";
        ret += item.Lo.Desc;
        return ret;
    }

    /// <summary>
    /// Unlike the instance version, this tooltip has no level or durability lines.
    /// </summary>
    public static string GetEquipTooltip(Items.ItemConfigLO item)
    {
        if (item == null)
        {
            return null;
        }
        string ret = QualityUtils.OverlayQualityColor(item.Name, item.Quality) + "\n";
        if (item.Pro != null && item.Pro.Count > 0)
        {
            var proList = GetEquipProDescList(item);
            for (int i = 0; i < proList.Count; i++)
            {
                ret += proList[i] + "\n";
            }
        }
        ret += item.Desc;
        return ret;
    }

    /// <summary>
    /// Returns null rather than an empty list when there are no properties, so callers must check;
    /// both tooltips check Pro first.
    /// </summary>
    public static List<string> GetEquipProDescList(ItemConfigLO item)
    {
        if (item == null || item.Pro == null || item.Pro.Count <= 0)
        {
            return null;
        }
        return GetEquipProDescList(item.Pro);
    }

    public static List<string> GetEquipProDescList(Dictionary<ActorProType, int> dic)
    {
        if (dic == null || dic.Count <= 0)
        {
            return null;
        }
        var ret = new List<string>();
        // Adds one line per entry in the dictionary's enumeration order; HpMax gets the same label
        // as Hp, and a type without a label gives a line that starts with the colon.
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var key = ActorProUtils.GetTypeName(enumerator.Current.Key);
            var val = enumerator.Current.Value;
            ret.Add(key + ":" + val);
        }
        enumerator.Dispose();
        return ret;
    }
}
