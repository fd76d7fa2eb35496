/*
 * Turns every non-text graphic under the object grey while the component is enabled. It keeps each
 * graphic's original colour so OnDisable can restore it and then forget it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, the images under the object show grey; disabling brings back their colours.
/// </summary>
public class ImageGrayFx : MonoBehaviour
{
    private readonly Dictionary<Graphic, Color> m_Colors = new Dictionary<Graphic, Color>();

    private void OnEnable()
    {
        foreach (Graphic graphic in this.GetComponentsInChildren<Graphic>(true))
        {
            // Text is skipped so labels keep their colour, and a graphic already stored keeps its
            // first saved colour.
            if (graphic is Text || this.m_Colors.ContainsKey(graphic))
            {
                continue;
            }
            Color color = graphic.color;
            this.m_Colors.Add(graphic, color);
            // Luminance weights: pure red (1,0,0) becomes a grey of 0.299, and alpha stays as it
            // was.
            float gray = color.r * 0.299f + color.g * 0.587f + color.b * 0.114f;
            graphic.color = new Color(gray, gray, gray, color.a);
        }
    }

    private void OnDisable()
    {
        foreach (KeyValuePair<Graphic, Color> pair in this.m_Colors)
        {
            if (pair.Key != null)
            {
                pair.Key.color = pair.Value;
            }
        }
        this.m_Colors.Clear();
    }
}
