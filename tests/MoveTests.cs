/*
 * Drives the hero with timed touches to check walking, flying, falling and fall damage, and
 * digging with its oxygen cost and tile steps. Also covers soil that does not give, the window of
 * active tiles and monsters around the camera, and linked soil collapsing. Tile states are read
 * from sprite names through Tile, and map cells from BattleMap.mapData. Most tests start at task 2
 * without NoGuides, so a guide can open and must be closed before play goes on.
 */
using UnityEngine;
using Xunit;

/// <summary>Walking, flying, falling, digging, the map window and linked soil.</summary>
public class MoveTests
{
    /// <summary>
    /// Reads a tile's state from its sprite. The dug sprite 1001 and corner sprites read as '.';
    /// any other sprite reads as the last character of its name, which steps as the tile is struck,
    /// so 1043 reads '3'.
    /// </summary>
    static char Tile(int x, int y)
    {
        string name = BattleMap.instance.mapItemArray[x, y].uiSprite.spriteName;
        return name == "1001" || name.StartsWith("Conner") ? '.' : name[name.Length - 1];
    }

    [Fact]
    public void TheHeroWalksToWallsFliesAndFallsWithFallDamageBelowGround()
    {
        Play.Start(2);
        Play.Touch(3, "left");
        // Walking left from 18,7 stops at column 13 against a wall.
        Assert.Equal((13, 7), Play.HeroCell);
        float y = Play.Hero.transform.localPosition.y;
        Play.Touch(0.5f, "up", "right");
        // Half a second of up and right lifts the hero more than 40 units; he lands on row 7 again
        // with no fall damage on the surface.
        Assert.True(Play.Hero.transform.localPosition.y > y + 40);
        Assert.True(Play.HeroCell.x > 13);
        Play.Wait(1.5f);
        Assert.Equal(7, Play.HeroCell.y);
        Play.Sees("UI5/heroBlood [Blood]\n");
        Play.Touch(3, "right");
        Play.Wait(3);
        // The fall from row 7 to row 21 reads as 21 - 7 = 14 M and costs 0.30 of the bar.
        Assert.Equal((21, 21), Play.HeroCell);
        Play.Sees("UIGuide/MainGuide <HurtShow>");
        Play.Click("Close");
        Play.Sees("UI5/heroM: 14 M");
        Play.Sees("UI5/heroBlood [Blood] fill 0.70");
        Play.NoErrors();
    }

    [Fact]
    public void EachStrokeCostsOxygenAndStepsTheTileUntilItIsDug()
    {
        Play.Start(2);
        Play.Touch(0.4f, "down");
        // The cell under the start takes three timed strokes, and its icon steps 3, 5, then dug.
        Assert.Equal('3', Tile(18, 8));
        Play.Touch(0.5f, "down");
        Assert.Equal('5', Tile(18, 8));
        Play.Touch(0.6f, "down");
        Assert.Equal('.', Tile(18, 8));
        Assert.Equal(100000, BattleMap.instance.mapData[18, 8]);
        Assert.Equal("1001", BattleMap.instance.mapItemArray[18, 8].uiSprite.spriteName);
        Play.Wait(0.5f);
        // The hero then drops to 18,9, which reads as 2 M.
        Assert.Equal((18, 9), Play.HeroCell);
        Play.Sees("UI5/heroM: 2 M");
        Play.Touch(0.4f, "down");
        Play.Sees("UI5/heroOxygen [Oxygen] fill 0.98");
        Play.Touch(1.2f, "down");
        Play.Touch(1.6f, "right", "down");
        Assert.Equal(100000, BattleMap.instance.mapData[19, 10]);
        // At zero oxygen the no-oxygen guide opens; after it, 2 s of digging leaves 17,10 only at
        // step '1', and the ResPanel shows.
        Play.Hero.oxygen = 0;
        Play.Wait(0.1f);
        Play.Sees("UIGuide/MainGuide <PowerreplyShow>");
        Play.Click("Close");
        Play.Touch(2, "left", "down");
        Assert.Equal('1', Tile(17, 10));
        Assert.True(UIEvent.instance.ResPanel.activeSelf);
        Play.Touch(1.5f, "up");
        Assert.True(Play.HeroCell.y <= 7);
        // Rising to row 7 or above refills oxygen to 60 and hides the panel.
        Assert.Equal(60, Play.Hero.oxygen);
        Assert.False(UIEvent.instance.ResPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void HardSoilAndRockDoNotGive()
    {
        Play.Start(2);
        Play.Touch(0.9f, "left");
        Assert.Equal((15, 7), Play.HeroCell);
        Play.Touch(2, "down");
        // Hard soil at 15,8 keeps 101000 through 2 s of digging and costs no oxygen; rock at 7,9
        // keeps 102000.
        Assert.Equal(101000, BattleMap.instance.mapData[15, 8]);
        Assert.Equal(60, Play.Hero.oxygen);
        Play.PutHero(8, 9);
        Play.Touch(2, "left", "down");
        Assert.Equal(102000, BattleMap.instance.mapData[7, 9]);
        Play.NoErrors();
    }

    [Fact]
    public void OnlyTilesAndMonstersNearTheCameraAreActiveAndTheCameraFollows()
    {
        Play.Start(2);
        // From the start cell 18,7, column 6 is 12 columns away and active while column 5, 13
        // away, is not; row 17 is 10 rows down and active while row 18, 11 down, is not.
        Assert.True(BattleMap.instance.mapItemArray[6, 17].gameObject.activeSelf);
        Assert.False(BattleMap.instance.mapItemArray[5, 17].gameObject.activeSelf);
        Assert.False(BattleMap.instance.mapItemArray[18, 18].gameObject.activeSelf);
        Assert.True(BattleMap.instance.monsterList[15].monsterList[0].activeSelf);
        Assert.False(BattleMap.instance.monsterList[28].monsterList[0].activeSelf);
        Play.Touch(1, "left");
        Assert.Equal(Play.Hero.transform.localPosition.x, Camera.main.transform.localPosition.x);
        Assert.Equal(Play.Hero.transform.localPosition.y, Camera.main.transform.localPosition.y);
        Play.Touch(2, "right");
        Play.Wait(3);
        Play.Click("Close");
        // After the fall the camera sits on row 21, so row 31, 10 down, is active and row 10, 11
        // up, is not.
        Assert.Equal(21, BattleMap.PositionToCoordinateY(Camera.main.transform.localPosition.y));
        Assert.True(BattleMap.instance.mapItemArray[18, 31].gameObject.activeSelf);
        Assert.False(BattleMap.instance.mapItemArray[18, 10].gameObject.activeSelf);
        Assert.True(BattleMap.instance.monsterList[28].monsterList[0].activeSelf);
        // Ending and beginning the level again brings the window back to the surface.
        BattleMap.instance.EndGameLavel();
        BattleMap.instance.BeginGameLevel();
        Play.Wait(5);
        Assert.True(BattleMap.instance.mapItemArray[18, 8].gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void DiggingOneLinkedCellCollapsesItsGroupInWaves()
    {
        Play.Start(2);
        Play.PutHero(3, 19);
        // Strokes go one frame at a time so the loop stops on the frame the cell's thousands part
        // reaches 100 (100000 / 1000), before the linked cells fall.
        for (int n = 0; n < 100 && BattleMap.instance.mapData[3, 20] / 1000 != 100; n++) Play.Touch(Engine.FrameTime, "down");
        Assert.Equal(104260, BattleMap.instance.mapData[2, 20]);
        // The group falls outward in waves: 2,20 after 0.25 s, 5,20 about 0.2 s later, then 5,21,
        // whose tile child is hidden as it goes.
        Play.Wait(0.25f);
        Assert.Equal(100000, BattleMap.instance.mapData[2, 20]);
        Assert.Equal(104260, BattleMap.instance.mapData[5, 20]);
        Play.Wait(0.2f);
        Assert.Equal(100000, BattleMap.instance.mapData[5, 20]);
        Play.Wait(0.2f);
        Assert.Equal(100000, BattleMap.instance.mapData[5, 21]);
        Assert.False(BattleMap.instance.mapItemArray[5, 21].transform.GetChild(0).gameObject.activeSelf);
        float oxygen = Play.Hero.oxygen;
        // Striking an already dug cell costs no oxygen.
        BattleMap.instance.mapItemArray[2, 20].ReduceSoil(2, 20, out bool over);
        Assert.Equal(oxygen, Play.Hero.oxygen);
        Play.NoErrors();
    }

    [Fact]
    public void EachStrokeTakesTheDigUpgradesDamageAndStepsTheIconByTheHealthLeft()
    {
        // With DugLv 2, three strokes clear 10,22; over turns true on the third only, and each
        // stroke costs 1 oxygen, taking it from 60 to 57.
        Play.Start(2, ("DugLv", 2));
        MapItemBox tile = BattleMap.instance.mapItemArray[10, 22];
        string icons = "";
        bool over = false;
        for (int n = 0; n < 3; n++)
        {
            Assert.False(over);
            tile.ReduceSoil(10, 22, out over);
            icons += tile.uiSprite.spriteName + " ";
        }
        Assert.Equal("1043 1045 Conner3 ", icons);
        Assert.True(over);
        Assert.Equal(100000, BattleMap.instance.mapData[10, 22]);
        Assert.Equal(57, Play.Hero.oxygen);
    }
}
