using UnityEngine;
using Xunit;

/// <summary>
/// The game run as the engine runs it: a blank scene with the scene's controller, frames, taps.
/// </summary>
public class EngineSceneTests
{
    [Fact]
    public void NewGameOnABlankScenePaysTheStartingCoinsForFloorOne()
    {
        Game.NewSaveFolder(Game.NOVICE_DONE);
        Engine.Reset();
        new GameObject("SceneController").AddComponent<GameSceneController>();
        Game.Frames(1);

        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);

        Assert.Equal("0", Game.Text("TopTile/coin"));
        Assert.Equal("1", Game.Text("SceneView/sceneView/corridors(Clone)/corridorsContent(Clone)/floor"));
        Assert.Equal("LV1", Game.Text("SceneView/sceneView/corridors(Clone)/corridorsContent(Clone)/grade"));
    }
}
