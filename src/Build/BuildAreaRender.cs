/*
 * Grows a pool of translucent green child sprites and lays them out as a square around the
 * building's cell; cells beyond the square are kept but hidden, so a smaller size reuses them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the cells of an affect area: every cell within size cells of the building's cell.
/// </summary>
public class BuildAreaRender : MonoBehaviour
{
    private List<GameObject> m_Cells = new List<GameObject>();

    public void Fill(int size)
    {
        int side = size * 2 + 1;
        while (m_Cells.Count < side * side)
        {
            GameObject cell = new GameObject("AreaCell");
            cell.AddComponent<SpriteRenderer>().color = new Color(0f, 1f, 0f, 0.3f);
            cell.transform.SetParent(transform);
            m_Cells.Add(cell);
        }
        Vector3 origin = IsometricUtils.GetWorldPosition(Vector2Int.zero, true);
        for (int i = 0; i < m_Cells.Count; i++)
        {
            bool isUsed = i < side * side;
            m_Cells[i].SetActive(isUsed);
            if (isUsed)
            {
                // Index i maps row by row onto the square: for size 1, side is 3, i 4 gives offset
                // (0, 0), the centre, and i 0 gives (-1, -1).
                Vector2Int offset = new Vector2Int(i % side - size, i / side - size);
                m_Cells[i].transform.localPosition = IsometricUtils.GetWorldPosition(offset, true) - origin;
            }
        }
    }
}
