/*
 * Pins down the edge cases behind the jobs: a choice clicked while its dialog still types,
 * repeated translation calls, the bartender's gate, a track with no volume of its own, a repeated
 * lights switch and a reopened dialog. Each test starts from Player.Load or Dismiss and uses the
 * shared SceneTest helpers.
 */
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where a fault would hide.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void ChoiceClickedWhileTypingOnlySkipsTheText()
    {
        Dismiss();
        Player.Click("JukeBox");
        Player.Click("Play");
        Assert.True(Get<Dialog>("JukeBoxDialog").IsOpened);
        Assert.False(Get<TaskBar>("TaskBar").IsWordTimeTranslated);

        Player.Wait(0.7f);
        Player.Click("Play");
        Assert.True(Get<TaskBar>("TaskBar").IsWordTimeTranslated);
    }

    /// <summary>
    /// Five calls translate three distinct words, so Split yields four pieces and three Translation
    /// sounds. AllWordsTranslated fires on the call that completes the set and again on the repeat
    /// after it, giving two.
    /// </summary>
    [Fact]
    public void TranslationSoundsOncePerWordWhileAllWordsTranslatedFiresOnEachLaterCall()
    {
        Player.Load("Bar");
        var taskBar = Get<TaskBar>("TaskBar");
        var allTranslated = 0;
        taskBar.AllWordsTranslated.AddListener(() => allTranslated++);

        var output = Output(() =>
        {
            taskBar.TranslateWordTime();
            taskBar.TranslateWordTime();
            taskBar.TranslateWordHere();
            taskBar.TranslateWordFirst();
            taskBar.TranslateWordHere();
        });
        Assert.Equal(3, output.Split("sound: Translation").Length - 1);
        Assert.Equal(2, allTranslated);
    }

    [Fact]
    public void BartenderWaitsForTimeAndHereButNotFirst()
    {
        Dismiss();
        var taskBar = Get<TaskBar>("TaskBar");
        taskBar.TranslateWordHere();
        Player.Frame();
        Assert.False(Clickable("Bartender"));

        taskBar.TranslateWordFirst();
        taskBar.TranslateWordTime();
        Player.Frame();
        Assert.False(Clickable("Bartender"));
    }

    [Fact]
    public void TrackWithoutVolumeExceptionPlaysAtNonAmbientVolume()
    {
        Player.Load("Bar");
        Player.Frame();
        Get<MusicManager>("Music").StartPlaying(new AudioClip("Other", 5));
        Assert.Equal(("Other", 1f), (Get<AudioSource>("Music").clip.name, Get<AudioSource>("Music").volume));
    }

    /// <summary>
    /// The second switch, two seconds in, fades the cycle out: the fader is still up at 0.55 s and
    /// is hidden with alpha 0 by 0.65 s. A third switch shows it again with no Wait.
    /// </summary>
    [Fact]
    public void SecondSwitchFadesTheCycleOutThenHidesTheFader()
    {
        Player.Load("Bar");
        var lights = Get<RandomScript_StartFade>("Lights");
        var fader = Get<SpriteRenderer>("LightsFader");
        lights.DoSwitchCycling();
        Player.Wait(2);
        lights.DoSwitchCycling();
        Player.Wait(0.55f);
        Assert.True(fader.gameObject.activeSelf);
        Player.Wait(0.1f);
        Assert.False(fader.gameObject.activeSelf);
        Assert.Equal(0, fader.color.a);

        lights.DoSwitchCycling();
        Assert.True(fader.gameObject.activeSelf);
    }

    [Fact]
    public void ReopenedDialogTypesItsTextAgainFromTheStart()
    {
        Dismiss();
        Choose("JukeBox", "NotNow");
        Player.Click("JukeBox");
        Assert.True(Get<Dialog>("JukeBoxDialog").IsPrintoutInProgress);
        Assert.InRange(Get<TextMeshProUGUI>("JukeBoxDialogLine").text.Length, 1, 3);
    }
}
