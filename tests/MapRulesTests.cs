using Xunit;

/// <summary>BattleMap's position-to-tile conversions, with the worked examples of its comments.</summary>
public class MapRulesTests
{
    [Fact]
    public void PositionsRoundToTheNearestTileHalfwayUp()
    {
        Assert.Equal(new UnityEngine.Vector3(1512, -588, 0), BattleMap.SetPosition(18, 7));
        Assert.Equal(2, BattleMap.PositionToCoordinateX(130));
        Assert.Equal(1, BattleMap.PositionToCoordinateX(125));
        Assert.Equal(7, BattleMap.PositionToCoordinateY(-600));
        Assert.Equal(8, BattleMap.PositionToCoordinateY(-630));
        Assert.Equal(-1, BattleMap.PositionToCoordinateLeftX(0));
        Assert.Equal(2, BattleMap.PositionToCoordinateRightX(130));
        Assert.Equal(-1, BattleMap.PositionToCoordinateUpY(10));
        Assert.Equal(8, BattleMap.PositionToCoordinateDownY(-600));
    }

    [Fact]
    public void TheSecondRowOrColumnIsTakenOnlyPastTheColliderMargin()
    {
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
}
