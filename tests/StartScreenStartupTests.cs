/*
 * Checks the first launch, which asks for a name, shows the default hero and location unlocked,
 * and saves the name "Player". It then checks that a restart greets by name and brings back the
 * hero and location picked before it.
 */
using UnityEngine;
using Xunit;

public class StartScreenStartupTests
{
    [Fact]
    public void FirstStartAsksForANameAndSecondStartRestoresTheChoice()
    {
        using var play = new Play();
        string first = play.Do("show");
        Assert.Contains("SetNameWindowTitle: Input name: ", first);
        Assert.Contains("Hero [Character_JellyBear]\nHeroName: Jelly bear\n", first);
        Assert.Contains("Location [LvlUI_sahara]\nLocationName: Desert\n", first);
        Assert.DoesNotContain("HeroLock", first);
        Assert.DoesNotContain("LocationLock", first);
        Assert.Equal("Player", PlayerPrefs.GetString(GameController.PlayerNameSaveKey, null));

        play.Do("OnClick_CharacterRight", "OnClick_LevelLeft");
        string second = play.Restart() + play.Do("show");
        Assert.DoesNotContain("SetNameWindow", second);
        Assert.Contains("Hello Player!", second);
        Assert.Contains("Hero [Character_Knight]", second);
        Assert.Contains("Location [LvlUI_rockies]", second);
    }
}
