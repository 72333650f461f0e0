/*
 * Checks that a clean save first shows the UI_ShowCG window, and that closing it sets CGFlag,
 * loads the SceneList table and starts guide step 1 in the level state.
 */
using GameCommon;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void CleanSaveShowsTheComicThenLoadsTablesAndBeginsTheTutorialLevel()
    {
        // A null save, where StoryTests passes JSON, starts from a clean save.
        GameFlow flow = Game.Start(null, 5f);
        Assert.True(UIManager.Instance.IsShowing("UI_ShowCG"));

        Game.Click("ReturnButton");
        Game.Run(3f);

        Assert.Equal(1, SaveDataManager.CGFlag);
        Assert.NotEmpty(DataFileManager.Instance.GetData<SceneData>("SceneList"));
        Assert.Equal(1, SaveDataManager.GuideProgress);
        Assert.Equal(GameFlow.GameMode.Level, flow.mode);
        Assert.Equal((long)GameFlowState.E_Level, flow.CurrentState);
    }
}
