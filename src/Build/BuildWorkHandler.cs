/*
 * Keeps one marker object per worker id under a container set by Init; AddWorker does nothing
 * before Init or for an id already shown, RemoveWorker destroys one marker and Clear destroys all
 * of them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a marker in the building's workers container for each resident working inside.
/// </summary>
public class BuildWorkHandler
{
    private Transform m_Container;
    private Dictionary<long, GameObject> m_Workers = new Dictionary<long, GameObject>();

    public void Init(Transform container)
    {
        m_Container = container;
    }

    public void AddWorker(long id)
    {
        if (m_Container == null || m_Workers.ContainsKey(id))
        {
            return;
        }
        GameObject marker = new GameObject("Worker_" + id);
        marker.AddComponent<SpriteRenderer>();
        marker.transform.SetParent(m_Container);
        // Each marker sits 0.1 further right per marker already shown; the third one added, for
        // example, sits at x 0.2.
        marker.transform.localPosition = new Vector3(m_Workers.Count * 0.1f, 0f, 0f);
        m_Workers.Add(id, marker);
    }

    public void RemoveWorker(long id)
    {
        GameObject marker;
        if (m_Workers.TryGetValue(id, out marker))
        {
            Object.Destroy(marker);
            m_Workers.Remove(id);
        }
    }

    public void Clear()
    {
        foreach (GameObject marker in m_Workers.Values)
        {
            Object.Destroy(marker);
        }
        m_Workers.Clear();
    }
}
