using UnityEngine.UI;

/// <summary>
/// The game's text label.
/// </summary>
public class AdvancedText : Text
{
}
