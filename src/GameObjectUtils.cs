/*
 * Recursive helpers over a GameObject and all its descendants: destroying the tree or only the
 * children, and setting canvas sort order, canvas enabling, layer, sprite sort order or sprite
 * mask mode on every object. Each helper returns at once for a null object and visits children
 * depth first by index.
 */
using UnityEngine;

public class GameObjectUtils
{

    public static void DestroyAll(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        // The child count is read once; Unity defers Destroy to the end of the frame, so
        // GetChild(i) still finds every child while the loop runs.
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            DestroyAll(gameObject.transform.GetChild(i).gameObject);
        }
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Destroys every descendant but leaves the object itself in place.
    /// </summary>
    public static void DestroyAllChild(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            DestroyAll(gameObject.transform.GetChild(i).gameObject);
        }
    }

    public static void Destroy(GameObject gameObject)
    {
        if (gameObject != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    public static void SetCanvasAllChildSortingOrder(GameObject gameObject, int layer)
    {
        if (gameObject == null)
        {
            return;
        }
        // The same sorting order goes to every Canvas in the tree, the root included, so nested
        // canvases no longer differ in order.
        if (gameObject.GetComponent<Canvas>() != null)
        {
            gameObject.GetComponent<Canvas>().sortingOrder = layer;
        }
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            SetCanvasAllChildSortingOrder(gameObject.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Toggles only the Canvas components; the GameObjects themselves stay active.
    /// </summary>
    public static void SetAllChildCanvasEnable(GameObject gameObject, bool enable)
    {
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.GetComponent<Canvas>() != null)
        {
            gameObject.GetComponent<Canvas>().enabled = enable;
        }
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            SetAllChildCanvasEnable(gameObject.transform.GetChild(i).gameObject, enable);
        }
    }

    public static void SetAllChildLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        // The root's layer is set as well as the children's.
        go.layer = layer;
        int count = go.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            SetAllChildLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    public static void SetAllChildIsUnderMask(GameObject go, bool value)
    {
        if (go == null)
        {
            return;
        }
        var spriteRenderer = go.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            // True sets VisibleInsideMask and false sets None, so a renderer set to
            // VisibleOutsideMask is overwritten either way; the property is written only when it
            // differs.
            if (value)
            {
                if (spriteRenderer.maskInteraction != SpriteMaskInteraction.VisibleInsideMask)
                {
                    spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                }
            }
            else
            {
                if (spriteRenderer.maskInteraction != SpriteMaskInteraction.None)
                {
                    spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
                }
            }
        }
        int count = go.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            SetAllChildIsUnderMask(go.transform.GetChild(i).gameObject, value);
        }
    }

    public static void SetSpriteAllChildSortingOrder(GameObject gameObject, int layer)
    {
        if (gameObject == null)
        {
            return;
        }
        // Sets the same sortingOrder on every SpriteRenderer in the tree, the root included;
        // objects without one are skipped, but their children are still visited.
        if (gameObject.GetComponent<SpriteRenderer>() != null)
        {
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = layer;
        }
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            SetSpriteAllChildSortingOrder(gameObject.transform.GetChild(i).gameObject, layer);
        }
    }
}
