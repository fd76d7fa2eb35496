using System;
using System.Collections.Generic;

/// <summary>
/// Reuses pooled objects by type: Impl takes a recovered one or makes a new one, Recover resets
/// an object and keeps it for the next Impl.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    private readonly Dictionary<Type, Stack<IPoolInstance>> m_Pools = new Dictionary<Type, Stack<IPoolInstance>>();

    public T Impl<T>() where T : IPoolInstance, new()
    {
        return (T)Impl(typeof(T));
    }

    public object Impl(Type type)
    {
        IPoolInstance item;
        Stack<IPoolInstance> pool;
        if (m_Pools.TryGetValue(type, out pool) && pool.Count > 0)
        {
            item = pool.Pop();
        }
        else
        {
            item = (IPoolInstance)Activator.CreateInstance(type);
        }
        item.Impl();
        return item;
    }

    /// <summary>
    /// An object already in its pool is not kept twice, so it is never handed out twice.
    /// </summary>
    public void Recover(IPoolInstance item)
    {
        if (item == null)
        {
            return;
        }
        item.Recover();
        Stack<IPoolInstance> pool;
        if (!m_Pools.TryGetValue(item.GetType(), out pool))
        {
            pool = new Stack<IPoolInstance>();
            m_Pools.Add(item.GetType(), pool);
        }
        if (!pool.Contains(item))
        {
            pool.Push(item);
        }
    }
}
