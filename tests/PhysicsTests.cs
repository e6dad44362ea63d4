/*
 * Drives part pickup and statue building with mouse commands given in world coordinates, on copies
 * of the first part template.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>
    /// PartPrefabs[0] is the 1 by 1 Head.
    /// </summary>
    static GameObject Part(float x, float y) => Object.Instantiate(Play.Find<GameController>().PartPrefabs[0], new Vector3(x, y, 0), Quaternion.identity);

    static string Mouse(float x, float y)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        return $"mouse {p.x} {p.y}";
    }

    [Fact]
    public void APartPressedOnTheMaskFollowsTheMouseUntilReleased()
    {
        Play.Load(1);
        Play.Run("wait 7");
        GameObject part = Part(-3, 0);
        Pickup pickup = Play.Find<Pickup>();
        // Clicks made on the part, on the statue base and on empty ground, each released at once,
        // must leave nothing held.
        Play.Run(Mouse(-3, 0), "down", "up", "wait 5", Mouse(0, -1), "down", "up", Mouse(-3, -3), "down", "up");
        Assert.Null(pickup.CurrentSprite);
        Play.Run(Mouse(-2.8f, 0.1f), "down");
        // The anchor is the press point relative to the part: -2.8 - (-3) = 0.2.
        Assert.Equal(0.2f, part.GetComponent<TargetJoint2D>().anchor.x, 3);
        Play.Run(Mouse(-3.8f, 0.1f), "wait 0");
        // Moving the mouse to -3.8 keeps that 0.2 offset, so the part sits at -4.0.
        Assert.Equal(-4.0f, part.transform.position.x, 3);
        Play.Run("up");
        Assert.True(pickup.CurrentSprite == null && !part.GetComponent<TargetJoint2D>());
    }

    [Fact]
    public void APartDroppedOnTheStatueBeingBuiltBecomesPartOfIt()
    {
        Play.Load(1);
        Play.Run("wait 12");
        Statue[] statues = Play.Find<GameController>().StatueBases.ToArray();
        GameObject part = Part(-3, 0), loose = Part(16, 0), added = Part(32, 3);
        // (0, 0) lies inside the first statue's 3 by 4 trigger.
        Play.Run(Mouse(-3, 0), "down", Mouse(0, 0), "wait 0");
        Assert.True(part.transform.parent == statues[0].transform && !part.GetComponent<Rigidbody2D>() && Play.Named("Thud_player"));
        Assert.True(statues[0].StatueParts.Contains(part.transform) && part.transform.GetComponentInChildren<PolygonCollider2D>().usedByComposite);
        Assert.DoesNotContain(part.transform.GetComponentsInChildren<Collider2D>(), c => c.isTrigger);
        // The part at x 16 is on the second statue, which is not yet being built, so it stays
        // loose.
        Assert.True(loose.transform.parent == null && loose.GetComponent<Rigidbody2D>());
        statues[2].AddPart(added);
        Assert.True(added.transform.parent == statues[2].transform && !added.GetComponent<Rigidbody2D>() && statues[2].StatueParts.Contains(added.transform));
    }

    [Fact]
    public void APartKnockingIntoAStatueClicksWhenSlowAndThudsWhenFast()
    {
        Play.Load(1);
        Play.Run("wait 12");
        Transform slow = Part(16, 0.5f).transform, fast = Part(32, 2).transform;
        Play.Run("wait 0");
        // Lower the slow part 0.02 units a frame until it reaches y -1 or any one-shot starts.
        while (slow.position.y > -1 && !Engine.Objects.Any(o => o.name.EndsWith("_player")))
        {
            slow.position = slow.position - new Vector3(0, 0.02f, 0);
            Play.Run("wait 0");
        }
        Assert.True(Play.Named("Click_player"));
        // A jump of three units in one frame is the fast knock.
        fast.position = new Vector3(32, -1, 0);
        Play.Run("wait 0");
        Assert.True(Play.Named("Thud_player"));
    }
}
