/*
 * Keeps, per item id, the list of buildings that hold that item. A building is listed at most once
 * per id, and an id keeps an entry only while its list is non-empty. Nothing is saved:
 * SaveCacheData does nothing and InitModelCacheData empties the cache.
 */
using System.Collections.Generic;

/// <summary>
/// The item cache: which buildings hold each item.
/// </summary>
public class ItemModel : Model<ItemModel, BaseModelEvent>
{
    private Dictionary<int, List<BuildProxy>> m_ItemCache = new Dictionary<int, List<BuildProxy>>();

    public override string ModelName { get { return "ItemModel"; } }

    public override void InitModelCacheData()
    {
        m_ItemCache.Clear();
    }

    public void AddItemCache(ItemVoData item, BuildProxy owner)
    {
        List<BuildProxy> owners;
        if (!m_ItemCache.TryGetValue(item.Id, out owners))
        {
            owners = new List<BuildProxy>();
            m_ItemCache.Add(item.Id, owners);
        }
        // The check keeps a building listed once even when it adds several stacks of the same
        // item.
        if (!owners.Contains(owner))
        {
            owners.Add(owner);
        }
    }

    public void RemoveItemCache(ItemVoData item, BuildProxy owner)
    {
        List<BuildProxy> owners;
        // The short-circuit drops the id's entry only when this removal emptied its list; an
        // unknown id or building changes nothing.
        if (m_ItemCache.TryGetValue(item.Id, out owners) && owners.Remove(owner) && owners.Count == 0)
        {
            m_ItemCache.Remove(item.Id);
        }
    }

    public override void SaveCacheData()
    {
    }
}
