/*
 * Checks BattleMap's static conversions between map cells and local positions, and its
 * corner-sprite choice, against worked values. The first two tests call only static methods. The
 * third attaches a BattleMap and a UISprite to bare GameObjects and runs every wall-side pattern
 * through that one sprite, so each case overwrites the previous name and rotation.
 */
using Xunit;
using UnityEngine;

/// <summary>BattleMap's position-to-tile conversions, with the worked examples of its comments.</summary>
public class MapRulesTests
{
    [Fact]
    public void PositionsRoundToTheNearestTileHalfwayUp()
    {
        // Both coordinates step by 84 units, x to the right and y downward: 18 × 84 = 1512 and 7 ×
        // 84 = 588.
        Assert.Equal(new UnityEngine.Vector3(1512, -588, 0), BattleMap.SetPosition(18, 7));
        // 130 / 84 ≈ 1.55 rounds up to 2, and 125 / 84 ≈ 1.49 rounds down to 1.
        Assert.Equal(2, BattleMap.PositionToCoordinateX(130));
        Assert.Equal(1, BattleMap.PositionToCoordinateX(125));
        // Rows work the same with the sign flipped: 600 / 84 ≈ 7.14 gives 7, and 630 / 84 = 7.5
        // gives 8.
        Assert.Equal(7, BattleMap.PositionToCoordinateY(-600));
        Assert.Equal(8, BattleMap.PositionToCoordinateY(-630));
        // The edge-side lookups are not clamped, so left of x 0 and above y 10 both give -1.
        Assert.Equal(-1, BattleMap.PositionToCoordinateLeftX(0));
        Assert.Equal(2, BattleMap.PositionToCoordinateRightX(130));
        Assert.Equal(-1, BattleMap.PositionToCoordinateUpY(10));
        Assert.Equal(8, BattleMap.PositionToCoordinateDownY(-600));
    }

    [Fact]
    public void TheSecondRowOrColumnIsTakenOnlyPastTheColliderMargin()
    {
        // Row 7's center is -588, so -600 is 12 below it and stays in one row, -601 is 13 below
        // and adds row 8, and -570 is 18 above and adds row 6; columns use the same 12-unit
        // allowance around 1512.
        YY yy = BattleMap.PositionToCoordinateLeftRightYY(-600);
        Assert.Equal((7, 7), (yy.y1, yy.y2));
        yy = BattleMap.PositionToCoordinateLeftRightYY(-601);
        Assert.Equal((7, 8), (yy.y1, yy.y2));
        yy = BattleMap.PositionToCoordinateLeftRightYY(-570);
        Assert.Equal((7, 6), (yy.y1, yy.y2));
        XX xx = BattleMap.PositionToCoordinateUpDownXX(1512 + 13);
        Assert.Equal((18, 19), (xx.x1, xx.x2));
        xx = BattleMap.PositionToCoordinateUpDownXX(1512 - 13);
        Assert.Equal((18, 17), (xx.x1, xx.x2));
        xx = BattleMap.PositionToCoordinateUpDownXX(1512 + 12);
        Assert.Equal((18, 18), (xx.x1, xx.x2));
    }

    [Fact]
    public void TheCornerSpriteAndItsTurnFollowTheWallSides()
    {
        UISprite sprite = new UnityEngine.GameObject("tile").AddComponent<UISprite>();
        BattleMap map = new UnityEngine.GameObject("map").AddComponent<BattleMap>();
        (bool, bool, bool, bool, string, float)[] cases =
        {
            (true, true, true, true, "Conner3", 0), (false, false, false, false, "1001", 0),
            (true, true, false, false, "Conner1", -90), (false, true, true, false, "Conner1", 0),
            (false, false, true, true, "Conner1", 90), (true, false, false, true, "Conner1", 180),
            (true, true, true, false, "Conner2", -90), (false, true, true, true, "Conner2", 0),
            (true, false, true, true, "Conner2", 90), (true, true, false, true, "Conner2", 180),
            (true, false, true, false, "1001", 0), (false, false, false, true, "1001", 0),
        };
        // Adjacent pairs give Conner1, turned a quarter more at each step round from left-down;
        // three sides give Conner2; a lone side or an opposite pair falls back to 1001.
        foreach ((bool left, bool down, bool right, bool up, string name, float turn) in cases)
        {
            map.GetMapConnerSpriteName(sprite, left, down, right, up);
            Assert.Equal(name, sprite.spriteName);
            Assert.Equal(turn, sprite.transform.rotation.eulerAngles.z);
        }
    }
}
