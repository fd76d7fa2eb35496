/*
 * Draws a closed 36-point circle with a LineRenderer that Awake adds, in the object's local space
 * so it moves with the object. DrawCircle needs Awake to have run first.
 */
using UnityEngine;

/// <summary>
/// Draws a range as a circle of line segments.
/// </summary>
public class RangePainter : MonoBehaviour
{
    private const int Segments = 36;
    private LineRenderer m_Line;

    private void Awake()
    {
        m_Line = gameObject.AddComponent<LineRenderer>();
        m_Line.useWorldSpace = false;
        m_Line.loop = true;
    }

    public void DrawCircle(float radius, Vector2 offset, float lineWidth)
    {
        m_Line.startWidth = lineWidth;
        m_Line.endWidth = lineWidth;
        m_Line.positionCount = Segments;
        for (int i = 0; i < Segments; i++)
        {
            // Points sit 10 degrees apart, and loop joins the last point back to the first.
            float angle = i * Mathf.PI * 2f / Segments;
            m_Line.SetPosition(i, new Vector3(offset.x + Mathf.Cos(angle) * radius, offset.y + Mathf.Sin(angle) * radius, 0f));
        }
    }
}
