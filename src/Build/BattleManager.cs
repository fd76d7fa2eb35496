/*
 * Keeps one stack of idle bullets per BulletType. GetBulletMono pops a live one or instantiates
 * the type's prefab, and RecoverBulletMono hides a bullet, parents it under the cache transform
 * and pushes it on its type's stack. GetBattleCount scans the shared static list of unit
 * colliders.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Bullets from their prefabs (Builds/Bullet_&lt;type&gt;), pooled by type, and the battles going
/// on: the enemies alive on the map.
/// </summary>
public class BattleManager : Singleton<BattleManager>
{
    private Dictionary<BulletType, Stack<BulletMono>> m_Bullets = new Dictionary<BulletType, Stack<BulletMono>>();

    public BulletMono GetBulletMono(BulletType type)
    {
        Stack<BulletMono> pool;
        if (m_Bullets.TryGetValue(type, out pool))
        {
            // Objects Unity has destroyed compare equal to null, so they are popped and dropped
            // until a live bullet turns up or the stack runs out.
            while (pool.Count > 0)
            {
                BulletMono cached = pool.Pop();
                if (cached != null)
                {
                    return cached;
                }
            }
        }
        GameObject go = (GameObject)Object.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab("Bullet_" + type, PrefabSubFolderName.Builds));
        BulletMono bullet = go.GetComponent<BulletMono>();
        // The type is stored on the bullet so RecoverBulletMono can push it back onto the matching
        // stack.
        bullet.Type = type;
        return bullet;
    }

    public void RecoverBulletMono(BulletMono bullet)
    {
        bullet.gameObject.SetActive(false);
        bullet.transform.SetParent(Singleton<GameResMgr>.Instance.CacheTransform);
        if (!m_Bullets.ContainsKey(bullet.Type))
        {
            m_Bullets.Add(bullet.Type, new Stack<BulletMono>());
        }
        m_Bullets[bullet.Type].Push(bullet);
    }

    /// <summary>
    /// The enemies alive on the map.
    /// </summary>
    public int GetBattleCount()
    {
        int count = 0;
        for (int i = 0; i < UnitColliderHandler.Colliders.Count; i++)
        {
            UnitColliderHandler collider = UnitColliderHandler.Colliders[i];
            IUnit unit = collider == null ? null : collider.Unit;
            if (unit != null && !unit.IsDead && RangeHandler.GetForceType(unit) == ForceType.Enemy)
            {
                count++;
            }
        }
        return count;
    }
}
