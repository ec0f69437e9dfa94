/*
 * Drives the Title, Bar and Ending scenes through Player and checks what a player would see: named
 * objects, their components, colours, positions and the console lines that stand for sounds. Each
 * test begins with Player.Load or with Dismiss, which loads the Bar itself, so no test relies on
 * the scene another one left. Time moves only where a test calls Player.Wait or Player.Frame, so
 * each timing assertion is a window around a number of seconds after the previous step.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, through the example's scenes.
/// </summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// The test expects thirty star clones half a second after the Title loads. It follows the star
    /// nearest the centre, which must move outward and not lose alpha over the next half second.
    /// After twenty more seconds every star must lie inside |x| &lt; 9 and |y| &lt; 5.1, which
    /// holds only if stars flying past that box are brought back.
    /// </summary>
    [Fact]
    public void StarsFlyOutGrowingOpaqueAndComeBackWhenTheyLeaveTheView()
    {
        Player.Load("Title");
        Player.Wait(0.5f);
        var stars = Player.Objects.Where(g => g.name == "Star(Clone)").ToList();
        Assert.Equal(30, stars.Count);
        var star = stars.OrderBy(s => Distance(s)).First();
        var (distance, alpha) = (Distance(star), star.GetComponent<SpriteRenderer>().color.a);

        Player.Wait(0.5f);
        Assert.True(Distance(star) > distance);
        Assert.True(star.GetComponent<SpriteRenderer>().color.a >= alpha);

        Player.Wait(20);
        Assert.All(stars, s => Assert.True(Math.Abs(s.transform.position.x) < 9 && Math.Abs(s.transform.position.y) < 5.1f));
    }

    /// <summary>
    /// This is the sum of |x| and |y|, enough to rank stars and to see one move outward: a star at
    /// (3, -4) gives 7.
    /// </summary>
    static float Distance(GameObject star) => Math.Abs(star.transform.position.x) + Math.Abs(star.transform.position.y);

    /// <summary>
    /// The alpha windows sample a loop: about 1 after one second, about 0 after two, and about 0.5
    /// half a second later, so the prompt fades down and comes back up. Escape counts as any key.
    /// The Alien is found with no Wait after the key, so the Bar must be loaded within that call.
    /// </summary>
    [Fact]
    public void PromptLoopsItsAlphaAndAnyKeyLoadsTheBar()
    {
        Player.Load("Title");
        var prompt = Get<SpriteRenderer>("PressAnyKey");
        Player.Wait(1);
        Assert.InRange(prompt.color.a, 0.95f, 1);
        Player.Wait(1);
        Assert.InRange(prompt.color.a, 0, 0.05f);
        Player.Wait(0.5f);
        Assert.InRange(prompt.color.a, 0.45f, 0.55f);

        Player.Key(KeyCode.Escape);
        Assert.NotNull(Find("Alien"));
    }

    /// <summary>
    /// Before the alien is dismissed, a jukebox click leaves its dialog hidden. Clickable reads the
    /// Collider2D's enabled flag, so the dismissed alien stops taking clicks. The bubble is checked
    /// only after a second has passed.
    /// </summary>
    [Fact]
    public void AlienGatesTheBarUntilClicked()
    {
        Player.Load("Bar");
        Player.Click("JukeBox");
        Assert.False(Find("JukeBoxDialog").activeSelf);
        Player.Hover("Alien");
        Assert.True(Get<SpriteRenderer>("AlienHighlight").enabled);

        Player.Click("Alien");
        Assert.True(Get<Alien>("Alien").IsDismissed);
        Assert.False(Clickable("Alien"));
        Assert.False(Get<SpriteRenderer>("AlienHighlight").enabled);
        Assert.True(Get<Dialog>("AlienDialog").IsOpened);
        Player.Wait(1);
        Assert.True(Find("Bubble").activeSelf);
    }

    /// <summary>
    /// After 0.3 s the line holds 1 to 15 characters, so the text is still typing. The jukebox
    /// collider is off while this dialog is open.
    /// </summary>
    [Fact]
    public void DialogTypesItsTextAndABodyClickSkipsThenCloses()
    {
        Player.Load("Bar");
        Player.Click("Alien");
        var dialog = Get<Dialog>("AlienDialog");
        var line = Get<TextMeshProUGUI>("AlienDialogLine");
        var bodyClicked = false;
        dialog.ClickableBodyClicked.AddListener(() => bodyClicked = true);
        Player.Wait(0.3f);
        Assert.InRange(line.text.Length, 1, 15);
        Assert.False(Clickable("JukeBox"));

        // Opened again while typing, it still types its whole text.
        dialog.Open();
        // This body click lands while the text is typing, so it only completes the text: the
        // dialog stays open and bodyClicked stays false.
        Player.Click("AlienDialogBody");
        Player.Wait(1);
        Assert.False(dialog.IsPrintoutInProgress);
        Assert.Equal("Greetings, human. I cannot read my own task. Help me.", line.text);
        Assert.False(bodyClicked);

        var output = Output(() => Player.Click("AlienDialogBody"));
        Assert.True(bodyClicked);
        Assert.False(dialog.IsOpened);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Contains("sound: Tick", output);
        Assert.True(Clickable("JukeBox"));
    }

    /// <summary>
    /// The two-second Wait lets the jukebox dialog finish typing, because a choice clicked
    /// mid-typing only skips the text. Hovering NotNow returns Play's text and icon to white, so
    /// the hover colour follows the pointer rather than sticking.
    /// </summary>
    [Fact]
    public void ChoiceHoverColoursItAndAClickRunsItAndCloses()
    {
        Dismiss();
        Player.Click("JukeBox");
        Player.Wait(2);
        Player.Hover("Play");
        Assert.Equal(Color.gray, Get<TextMeshProUGUI>("Play").color);
        Assert.Equal(Color.gray, Get<Image>("PlayIcon").color);
        Player.Hover("NotNow");
        Assert.Equal(Color.white, Get<TextMeshProUGUI>("Play").color);
        Assert.Equal(Color.white, Get<Image>("PlayIcon").color);

        Player.Click("Play");
        Assert.False(Get<Dialog>("JukeBoxDialog").IsOpened);
        Assert.True(Get<TaskBar>("TaskBar").IsWordTimeTranslated);
    }

    /// <summary>
    /// The expected timing is PreBubble0 at once, PreBubble1 after 0.3 s and the Bubble after 0.6
    /// s, which then shows only 1 to 3 characters.
    /// </summary>
    [Fact]
    public void TaskBarPopsItsBubblesAndTranslatesAWord()
    {
        Player.Load("Bar");
        Player.Click("Alien");
        Assert.True(Find("PreBubble0").activeSelf);
        Assert.False(Find("PreBubble1").activeSelf);
        Player.Wait(0.3f);
        Assert.True(Find("PreBubble1").activeSelf);
        Assert.False(Find("Bubble").activeSelf);
        Player.Wait(0.3f);
        Assert.True(Find("Bubble").activeSelf);
        Assert.InRange(Get<TextMeshProUGUI>("BubbleLine").text.Length, 1, 3);

        // Hidden while typing and shown again, it types its whole text.
        Player.Click("Bubble");
        // Show is called right after the hiding click, and 2.1 s is then enough for the bubble
        // line to be typed in full.
        Get<TaskBar>("TaskBar").Show();
        Player.Wait(2.1f);
        Assert.Equal("Help me read the three words of my task.", Get<TextMeshProUGUI>("BubbleLine").text);

        Player.Wait(1.5f);
        // The alien dialog is closed first, since an open dialog left the jukebox unclickable in
        // the dialog test.
        Player.Click("AlienDialogBody");
        Choose("Map", "ReadMap");
        // Reading the map swaps the alien word for the human one. The human word starts tinted and
        // scaled, and within a second it settles to white, unit scale and no rotation.
        var human = Find("WordHereHuman");
        Assert.False(Find("WordHereAlien").activeSelf);
        Assert.True(human.activeSelf);
        Assert.NotEqual(Color.white, human.GetComponent<TextMeshProUGUI>().color);
        Assert.NotEqual(Vector3.one, human.transform.localScale);
        Player.Wait(1);
        Assert.Equal(Color.white, human.GetComponent<TextMeshProUGUI>().color);
        Assert.Equal(Vector3.one, human.transform.localScale);
        Assert.Equal(Vector3.zero, human.transform.eulerAngles);

        Player.Click("Bubble");
        Assert.False(Find("Bubble").activeSelf);
        Assert.False(Find("PreBubble0").activeSelf);
    }

    /// <summary>
    /// The bartender is off at first and stays off after the jukebox word alone. It turns on only
    /// once the map word is also in, and each object's collider turns off once its own word is
    /// translated. The hover before the jukebox choice lets the test check that its highlight is
    /// cleared too.
    /// </summary>
    [Fact]
    public void EachObjectTakesClicksOnlyWhileItsWordIsMissing()
    {
        Dismiss();
        Assert.True(Clickable("JukeBox"));
        Assert.True(Clickable("Map"));
        Assert.False(Clickable("Bartender"));

        Player.Hover("JukeBox");
        Choose("JukeBox", "Play");
        Assert.False(Clickable("JukeBox"));
        Assert.False(Get<SpriteRenderer>("JukeBoxHighlight").enabled);
        Assert.False(Clickable("Bartender"));

        Choose("Map", "ReadMap");
        Assert.False(Clickable("Map"));
        Assert.True(Clickable("Bartender"));

        Choose("Bartender", "Order");
        Assert.False(Clickable("Bartender"));
    }

    /// <summary>
    /// Music starts as Ambient at volume 0.5. The Play choice swaps in JukeBoxTrack at 0.7, and by
    /// 20.1 s later Ambient is back at its own volume.
    /// </summary>
    [Fact]
    public void AmbientPlaysUntilATrackIsChosenAndReturnsAfterIt()
    {
        Dismiss();
        var source = Get<AudioSource>("Music");
        Assert.Equal(("Ambient", 0.5f, true), (source.clip.name, source.volume, source.isPlaying));

        Choose("JukeBox", "Play");
        Assert.Equal(("JukeBoxTrack", 0.7f), (source.clip.name, source.volume));
        Player.Wait(20.1f);
        Assert.Equal(("Ambient", 0.5f), (source.clip.name, source.volume));
    }

    /// <summary>
    /// ReadMap raises the fader to alpha 0.5 to 0.6 and hides it within a second, a single fade.
    /// After Play the fader is still up three seconds later, so it keeps cycling until Order hides
    /// it between 0.5 s and 0.65 s.
    /// </summary>
    [Fact]
    public void LightsFadeOnceOrCycleColoursUntilKilled()
    {
        Dismiss();
        var fader = Get<SpriteRenderer>("LightsFader");
        Choose("Map", "ReadMap");
        Assert.True(fader.gameObject.activeSelf);
        Assert.InRange(fader.color.a, 0.5f, 0.6f);
        Player.Wait(1);
        Assert.False(fader.gameObject.activeSelf);

        Choose("JukeBox", "Play");
        Player.Wait(3);
        Assert.True(fader.gameObject.activeSelf);
        Assert.InRange(fader.color.a, 0.2f, 0.5f);

        Choose("Bartender", "Order");
        Player.Wait(0.5f);
        Assert.True(fader.gameObject.activeSelf);
        Player.Wait(0.15f);
        Assert.False(fader.gameObject.activeSelf);
    }

    [Fact]
    public void SignsBlinkOneAtOnceAndOneWithFades()
    {
        Player.Load("Bar");
        var faded = Get<SpriteRenderer>("NeonSign");
        var plain = Get<SpriteRenderer>("OpenSign");
        bool fadedHalfway = false, plainOn = false, plainOff = false;
        // At the fixed 1/60 s step, 60 * 20 = 1200 frames make twenty seconds. The neon sign must
        // show a middle alpha at some frame, so it fades. The open sign must be seen both on and
        // off while its alpha stays 1, so it only toggles.
        for (int i = 0; i < 60 * 20; i++)
        {
            Player.Frame();
            fadedHalfway |= faded.enabled && faded.color.a > 0.1f && faded.color.a < 0.9f;
            plainOn |= plain.enabled;
            plainOff |= !plain.enabled;
            Assert.Equal(1, plain.color.a);
        }
        Assert.True(fadedHalfway && plainOn && plainOff);
    }

    [Fact]
    public void PartyLightsTurnOnWithTheTrackAndOffWithTheFirstRound()
    {
        var lights = new[] { "PartyLights", "DiscoBall", "DiscoSparkle", "Spotlight" };
        // Map is chosen before Order because the bartender turns clickable only after the map
        // word.
        Dismiss();
        Assert.All(lights, name => Assert.False(Find(name).activeSelf));
        Choose("JukeBox", "Play");
        Assert.All(lights, name => Assert.True(Find(name).activeSelf));
        Choose("Map", "ReadMap");
        Choose("Bartender", "Order");
        Assert.All(lights, name => Assert.False(Find(name).activeSelf));
    }

    /// <summary>
    /// At 1.4 s after Order the exit fader is nearly opaque and the Ending scene's Newsbar is not
    /// loaded yet. By 1.6 s it is.
    /// </summary>
    [Fact]
    public void LastWordFadesTheBarToBlackThenLoadsTheEnding()
    {
        Dismiss();
        Choose("JukeBox", "Play");
        Choose("Map", "ReadMap");
        var fader = Get<SpriteRenderer>("ExitFader");
        Assert.False(fader.gameObject.activeSelf);

        Choose("Bartender", "Order");
        Player.Wait(1.4f);
        Assert.True(fader.gameObject.activeSelf);
        Assert.InRange(fader.color.a, 0.9f, 1);
        Assert.DoesNotContain(Player.Objects, g => g.name == "Newsbar");
        Player.Wait(0.2f);
        Assert.NotNull(Find("Newsbar"));
    }

    /// <summary>
    /// The Wait calls add up: at 2.9 s the fader is gone with the newsbar at (3, -2, 0), at 4.6 s
    /// it sits centred at unit scale tilted 3.5, and at 8.8 s it has shrunk to zero and turned to
    /// 180. Vector3 does not override Equals, so these comparisons are exact, field by field.
    /// </summary>
    [Fact]
    public void EndingFadesInThenBringsTheNewsbarOverAndReleasesIt()
    {
        Player.Load("Ending");
        Player.Frame();
        var fader = Get<SpriteRenderer>("Fader");
        Assert.True(fader.gameObject.activeSelf);
        Assert.InRange(fader.color.a, 0.9f, 1);
        var newsbar = Find("Newsbar").transform;

        Player.Wait(2.9f);
        Assert.False(fader.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, -2, 0), newsbar.position);

        Player.Wait(1.7f);
        Assert.Equal((Vector3.zero, Vector3.one, new Vector3(0, 0, 3.5f)), (newsbar.position, newsbar.localScale, newsbar.eulerAngles));

        Player.Wait(4.2f);
        Assert.Equal((Vector3.zero, new Vector3(0, 0, 180)), (newsbar.localScale, newsbar.eulerAngles));
    }
}
