/*
 * Runs editor context-menu tools and OnValidate methods by click on a running offline game, then
 * checks their effects: no errors in the log, cell labels, dice floor scale, rebuilt coin names,
 * renumbered character IDs and player sorting layers. A second test opens the level scene and
 * checks that LightsEarth.Fix places every light at distance se from the globe and fills lights
 * from them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The editor's context-menu tools and OnValidate, run as the editor runs them (click).</summary>
public class ToolTests : GameTest
{
    [Fact]
    public void BoardPlayerAndDataToolsRun()
    {
        StartOffline();
        // Data is broken first so that OnValidate has something to repair: the empty coin name is
        // rebuilt and the wrong ID is renumbered into the 0 to 4 sequence.
        CoinDB.Instance.Coins[1].Name = "";
        CharacterDB.Instance.Characters[3].Id = 9;
        string log = Out("click Environment.FixCells", "click Environment.FixCells2", "click DiceCameraController.SetCol",
            "click Cell.FindTramsfrom", "click ItemBoxCoud.FindSmokeRenderers", "click PlayerSettings[1].SetLayers",
            "click PlayerSettings[1].SetEdits", "click PlayerSettings[1].OnValidate", "click CoinDB.OnValidate", "click CharacterDB.OnValidate",
            "click CharacterDB.SetRTL", "click DiceDB.OnValidate", "click ItemDB.SetActiveAllItems", "click LevelManager.Check");
        Assert.DoesNotContain("Error", log);
        // This line is logged by LevelManager.Check.
        Assert.Contains("Level:4,Xp:60", log);
        var cell = Environment.Instance.GetCell(37);
        Assert.Equal("37", cell.GraphicNumber.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(new[] { "Digit4", "Digit8" }, cell.CellNumber.GetComponentsInChildren<SpriteRenderer>().Select(s => s.sprite.name));
        var dice = Object.FindObjectOfType<DiceCameraController>();
        // After SetCol, the floor's depth is twice the camera's orthographic size, which is the
        // full height the camera sees.
        Assert.Equal(dice.MyCamera.orthographicSize * 2, dice.FloorT.localScale.z, 0.01);
        Assert.Equal("CoinPack 2 - 1,500 coin - 5,000 toman", CoinDB.Instance.Coins[1].Name);
        Assert.Contains("%", DiceDB.Instance.ChancesLog);
        Assert.Equal(Enumerable.Range(0, 5), CharacterDB.Instance.Characters.Select(c => c.Id));
        // After the player tools run, PlayerNumberTextMesh2 is null by Unity's ==.
        Assert.True(CoreManager.Instance.Players[1].Controller.MyPlayerSettings.PlayerNumberTextMesh2 == null);
        Assert.Equal("Player", CoreManager.Instance.Players[1].Controller.GetComponentInChildren<MeshRenderer>().sortingLayerName);
    }

    [Fact]
    public void LightsEarthFixPutsTheLightsOnTheGlobe()
    {
        ToSelectLevel();
        Run("click UI_Menu_SelectLevel.OnSelectClick", "wait 0.5", "click LightsEarth.Fix");
        var earth = One<LightsEarth>();
        Assert.All(earth.my, l => Assert.Equal(earth.se, Vector3.Distance(l.transform.position, earth.transform.position), 0.01));
        // The lights list must match the EarthLight components of my, in the same order.
        Assert.Equal(earth.my.Select(l => l.GetComponent<EarthLight>()), earth.lights);
    }
}
