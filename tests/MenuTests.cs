/*
 * Checks the first scene: the logo fades in, the flags follow, Up and Down move the highlight
 * between the Spanish and English flags, and submitting loads the matching menu scene.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void LanguageChoiceShowsFlagsAfterLogoAndLoadsTheChosenScene()
    {
        EngineHost.LoadScene(Scenes.First);
        FirstScene first = Object.FindObjectOfType<FirstScene>();
        // After 2.5 seconds the logo is past half alpha. By 8.5 seconds the flags are fully shown
        // with Spanish, entry 0, highlighted.
        EngineHost.RunSeconds(2.5f);
        Assert.True(first.logo.alpha > 0.5f);
        EngineHost.RunSeconds(6f);
        Assert.Equal(1f, first.banderas.alpha);
        Assert.Equal(first.colorOn, first.espFlag.color);

        // Up at entry 0 stays there; Down lights English and dims Spanish.
        Push(0, "MoveVertical", 1f);
        Assert.Equal(0, first.currentOption);
        Assert.Equal(first.colorOn, first.espFlag.color);

        Push(0, "MoveVertical", -1f);
        Assert.Equal(first.colorOn, first.engFlag.color);
        Assert.Equal(first.colorOff, first.espFlag.color);

        Hold(0, "UISubmit");
        EngineHost.RunSeconds(3.5f);
        Assert.Equal(Scenes.MenuEng, SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ChoosingSpanishLoadsTheSpanishScene()
    {
        EngineHost.LoadScene(Scenes.First);
        EngineHost.RunSeconds(8.5f);
        // Jump also confirms, here on the Spanish entry the cursor starts on.
        Hold(0, "Jump");
        EngineHost.RunSeconds(3.5f);
        Assert.Equal(Scenes.MenuEsp, SceneManager.GetActiveScene().name);
    }
}
