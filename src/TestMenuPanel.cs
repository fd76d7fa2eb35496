/*
 * Declares an empty panel that adds nothing to the Panel base.
 */
using UnityEngine;
using UnityEngine.UI;
using Map;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TestMenuPanel : Panel
{
}
