using UnityEngine;
using Xunit;

public class FrontEndTests
{
    // J2: Theseus picked on the keyboard starts floor 1 in spring with him
    [Fact]
    public void ChoosingTheseusStartsFloorOne()
    {
        Play.Boot();
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按开始加入")));
        Play.Press(KeyCode.RightArrow);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("提修斯")));
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Application.loadedLevelName == "GameLevel"));
        GameManager manager = Play.Manager;
        Assert.Equal(1, manager.NumPlayers);
        Assert.Equal(1, manager.PlayerIndices[0]);
        Assert.Equal(InputType.INPUT_Keyboard, manager.PlayerInputs[0]);
        Assert.True(Play.Until(() => manager.LevelNum == 1));
        Assert.Equal(LevelManager.LevelType.LEVEL_Spring, manager.Level.LevelTheme);
        Assert.NotNull(manager.ActivePlayers[0].GetComponent<Theseus>());
        Assert.Equal(0, Player.CurrentInfluence);
    }
}
