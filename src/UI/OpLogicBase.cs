using UnityEngine;

/// <summary>
/// Finds the objects of a panel's view by child name, at any depth, inactive ones too.
/// </summary>
public class OpLogicBase
{
    private readonly GameObject m_Root;

    public OpLogicBase(GameObject root)
    {
        m_Root = root;
    }

    /// <summary>
    /// The first child of that name, depth first; null when absent.
    /// </summary>
    public GameObject GetGameObject(string childName)
    {
        Transform child = Find(m_Root.transform, childName);
        return child != null ? child.gameObject : null;
    }

    public T GetComponent<T>(string childName)
    {
        GameObject go = GetGameObject(childName);
        return go != null ? go.GetComponent<T>() : default(T);
    }

    private static Transform Find(Transform parent, string childName)
    {
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform child = parent.GetChild(i);
            if (child.name == childName)
            {
                return child;
            }
            Transform found = Find(child, childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
