using UnityEngine;

/// <summary>
/// Prefabs by name from Resources/Prefabs/&lt;folder&gt;, and an inactive holder for cached objects.
/// </summary>
public class GameResMgr : Singleton<GameResMgr>
{
    private GameObject m_CacheGo;

    public Object GetPrefab(string name, PrefabSubFolderName folder)
    {
        return Resources.Load<GameObject>("Prefabs/" + folder + "/" + name);
    }

    public Transform CacheTransform
    {
        get
        {
            if (m_CacheGo == null)
            {
                m_CacheGo = new GameObject("ResCache");
                m_CacheGo.SetActive(false);
            }
            return m_CacheGo.transform;
        }
    }
}
