/*
 * Exercises the byte, colour, camera and GameObject helpers with xUnit facts, each building its
 * own inputs and checking results directly. The hierarchy facts build a Root, Child and Leaf
 * chain, so a helper must reach beyond direct children to pass. The destroy fact calls
 * StandIn.Tick before checking that destroyed objects compare equal to null.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The byte, colour, camera and GameObject utilities.
/// </summary>
public class UtilsTests
{
    [Fact]
    public void Int32IsWrittenAndReadLittleEndian()
    {
        byte[] bytes = new byte[6];
        Assert.Equal(4, ByteUtils.WriteInt32(bytes, 1, 0x12345678));
        // Writing 0x12345678 at offset 1 puts its lowest byte 0x78 first and leaves indexes 0 and
        // 5 untouched. The returned 4 is the number of bytes written.
        Assert.Equal(new byte[] { 0, 0x78, 0x56, 0x34, 0x12, 0 }, bytes);
        Assert.Equal(0x12345678, ByteUtils.GetInt32(bytes, 1));

        // Offset 2 overlaps the earlier write, and -2 checks that the sign survives the round
        // trip.
        ByteUtils.WriteInt32(bytes, 2, -2);
        Assert.Equal(-2, ByteUtils.GetInt32(bytes, 2));
    }

    [Fact]
    public void ColoursBecomeRichTextTags()
    {
        // Color.red comes out as six upper-case hex digits with no alpha.
        Assert.Equal("<color=#FF0000>a</color>", ColorUtils.SetTextColor("a", Color.red));
        Assert.Equal("<color=#2CE800>b</color>", ColorUtils.SetTextColor("b", "#2CE800"));
        // The hex of an int is not zero-padded.
        Assert.Equal("<color=#FF00>c</color>", ColorUtils.SetTextColor("c", 0xFF00));
    }

    [Fact]
    public void BarycentricWeightsRebuildThePointAndRangesClamp()
    {
        Vector3 a = new Vector3(0, 0, 0), b = new Vector3(4, 0, 0), c = new Vector3(0, 4, 0);
        // For P = (1,2,0), P = u·a + v·b + w·c gives 4v = 1 and 4w = 2, so v = 0.25, w = 0.5 and u
        // = 1 - v - w = 0.25.
        CameraUtils.Barycentric(new Vector3(1, 2, 0), a, b, c, out float u, out float v, out float w);
        Assert.Equal(0.25f, u, 4);
        Assert.Equal(0.25f, v, 4);
        Assert.Equal(0.5f, w, 4);

        int low = -3, high = 12, inside = 5;
        // The ref value is clamped to 0..10: -3 becomes 0, 12 becomes 10 and 5 stays.
        CameraUtils.LimitRange(0, ref low, 10);
        CameraUtils.LimitRange(0, ref high, 10);
        CameraUtils.LimitRange(0, ref inside, 10);
        Assert.Equal(new[] { 0, 10, 5 }, new[] { low, high, inside });
    }

    [Fact]
    public void HierarchySettingsReachEveryChild()
    {
        StandIn.Reset();
        GameObject root = new GameObject("Root", typeof(Canvas), typeof(SpriteRenderer));
        GameObject child = new GameObject("Child", typeof(Canvas), typeof(SpriteRenderer));
        GameObject leaf = new GameObject("Leaf", typeof(SpriteRenderer));
        child.transform.SetParent(root.transform);
        leaf.transform.SetParent(child.transform);

        GameObjectUtils.SetAllChildLayer(root, 5);
        GameObjectUtils.SetAllChildIsUnderMask(root, true);
        GameObjectUtils.SetSpriteAllChildSortingOrder(root, 7);
        GameObjectUtils.SetCanvasAllChildSortingOrder(root, 9);
        GameObjectUtils.SetAllChildCanvasEnable(root, false);

        Assert.Equal(5, leaf.layer);
        // True gives VisibleInsideMask even on the leaf two levels down; the later call with false
        // resets it to None.
        Assert.Equal(SpriteMaskInteraction.VisibleInsideMask, leaf.GetComponent<SpriteRenderer>().maskInteraction);
        Assert.Equal(7, leaf.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(9, child.GetComponent<Canvas>().sortingOrder);
        // The root's own Canvas is disabled too, so the object passed in is included.
        Assert.False(root.GetComponent<Canvas>().enabled);

        GameObjectUtils.SetAllChildIsUnderMask(root, false);
        Assert.Equal(SpriteMaskInteraction.None, leaf.GetComponent<SpriteRenderer>().maskInteraction);
    }

    [Fact]
    public void DestroyAllChildKeepsTheRootAndDropsTheTreeAtFrameEnd()
    {
        StandIn.Reset();
        GameObject root = new GameObject("Root");
        GameObject child = new GameObject("Child");
        GameObject leaf = new GameObject("Leaf");
        child.transform.SetParent(root.transform);
        leaf.transform.SetParent(child.transform);

        GameObjectUtils.DestroyAllChild(root);
        // Destruction is deferred, so the child still exists until the frame is ticked.
        Assert.True(child != null);
        StandIn.Tick(TestGame.Frame);

        Assert.True(root != null);
        Assert.True(child == null);
        Assert.True(leaf == null);
        Assert.Equal(0, root.transform.childCount);

        // Unlike DestroyAllChild, this also removes the root itself.
        GameObjectUtils.DestroyAll(root);
        StandIn.Tick(TestGame.Frame);
        Assert.True(root == null);
    }
}
