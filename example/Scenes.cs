/*
 * Builds the Title, Bar and Ending scenes that the Player loads by name: each object is made with
 * its components, their serialized fields are filled by reflection, and their events are wired to
 * one another. Register must run before Player.Load, which looks the builder up by name. The
 * builders run inside Load while it holds Awake and OnEnable back, so every field set here is
 * already in place when those messages arrive. Title's AnyKeyboardListener requests Bar. In Bar,
 * the dialog choices call the task bar's Translate methods, and its AllWordsTranslated event
 * starts the exit fade, whose completion loads Ending.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the Title, Bar and Ending scenes as their scene files would: every component with its
/// fields set and its events wired. Sprites are blank and clips are only a name and a length.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Player.Register("Title", BuildTitle);
        Player.Register("Bar", BuildBar);
        Player.Register("Ending", BuildEnding);
    }

    static void BuildTitle()
    {
        var generator = Make("Stars").AddComponent<StarGenerator>();
        // The template is an inactive child of the generator, so its StarBehavior gets no Awake or
        // OnEnable. The generator and the template refer to each other, which is why both exist
        // before either is filled.
        var template = Make("Star", generator.transform, false);
        template.AddComponent<SpriteRenderer>();
        // The star's colour range runs from a pale blue to a pale violet, and its size runs from
        // 0.05 to 0.2.
        Set(template.AddComponent<StarBehavior>(), new
        {
            generator,
            minColor = new Color(0.55f, 0.6f, 0.9f),
            maxColor = new Color(0.9f, 0.8f, 1f),
            sizeMin = 0.05f,
            sizeMax = 0.2f,
        });
        Set(generator, new { StarTemplate = template, MaxStarCount = 30 });

        var prompt = Make("PressAnyKey");
        prompt.AddComponent<SpriteRenderer>();
        // Keys at 0, 0.5 and 1 make the curve rise from 0 to 1 and fall back to 0, so it starts
        // and ends on the same value.
        var progression = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        Set(prompt.AddComponent<AlphaLoop>(), new { speed = 0.5f, progression });

        var start = Make("Start");
        var transition = start.AddComponent<SceneTransitionHelper>();
        start.AddComponent<AnyKeyboardListener>().toInvoke.AddListener(() => transition.TransitionToScene("Bar"));
    }

    static void BuildBar()
    {
        // A single clip instance is shared by the volume exception below and the jukebox's Play
        // choice.
        var track = new AudioClip("JukeBoxTrack", 20);
        var music = Make("Music");
        music.AddComponent<AudioSource>();
        var musicManager = Set(music.AddComponent<MusicManager>(), new
        {
            ambient = new AudioClip("Ambient", 30),
            volumeExceptions = new[] { new MusicManager.VolumeException { clip = track, volume = 0.7f } },
        });

        var lights = Make("Lights");
        // The fader sprite starts inactive, under the Lights object that holds the fade
        // components.
        var lightsFade = Set(lights.AddComponent<FadeManager>(), new { fader = MakeSprite("LightsFader", lights.transform, false) });
        var startFade = Set(lights.AddComponent<RandomScript_StartFade>(), new
        {
            manager = lightsFade,
            duration = 1f,
            beginColor = new Color(1, 0.9f, 0.6f, 0.6f),
            endColor = new Color(1, 0.9f, 0.6f, 0),
            minAlpha = 0.2f,
            maxAlpha = 0.5f,
            minDuration = 0.5f,
            maxDuration = 1.5f,
        });
        // All four party objects carry the PartyLight tag, and the root starts inactive, which
        // hides its children too. The Play choice later calls SetActive("PartyLight") on the
        // ActivationHelper, and the Order choice calls SetNonActive with the same tag.
        var partyLights = Make("PartyLights", null, false, "PartyLight");
        // DiscoSparkle is nested under DiscoBall, which is nested under PartyLights.
        Make("DiscoSparkle", Make("DiscoBall", partyLights.transform, false, "PartyLight").transform, false, "PartyLight");
        Make("Spotlight", partyLights.transform, false, "PartyLight");
        var party = Set(lights.AddComponent<ActivationHelper>(), new { root = partyLights.transform });

        // NeonSign sets two Blink fields. OpenSign keeps Blink's defaults.
        Set(MakeSprite("NeonSign").gameObject.AddComponent<Blink>(), new { useFades = true, fadeDuration = 0.5f });
        MakeSprite("OpenSign").gameObject.AddComponent<Blink>();

        var bar = Make("TaskBar");
        var bubble = MakeSprite("Bubble", bar.transform).gameObject;
        MakeText("BubbleLine", bubble.transform, "Help me read the three words of my task.");
        // The words are listed as First, Time and Here, matching the three Translate methods the
        // choices call below.
        var taskBar = Set(bar.AddComponent<TaskBar>(), new
        {
            audioSource = bar.AddComponent<AudioSource>(),
            translationAudioClip = new AudioClip("Translation", 1),
            preBubble0 = MakeSprite("PreBubble0", bar.transform).gameObject,
            preBubble1 = MakeSprite("PreBubble1", bar.transform).gameObject,
            bubble,
            bubblePrintoutHelper = Set(bubble.AddComponent<TextPrintoutHelper>(), new { root = bubble.transform, delayPerCharacter = 0.03f }),
            words = new List<TaskBarWord>
            {
                MakeWord(bar.transform, "WordFirst", "Qhorr", "first"),
                MakeWord(bar.transform, "WordTime", "Zlik", "time"),
                MakeWord(bar.transform, "WordHere", "Vuun", "here"),
            },
        });
        // The bubble has no Collider2D, so Player.Target never refuses its click. Clicking it
        // hides the task bar.
        bubble.AddComponent<Clickable>().onClicked.AddListener(taskBar.Hide);

        var exit = Make("Exit");
        var exitTransition = exit.AddComponent<SceneTransitionHelper>();
        var exitFade = Set(exit.AddComponent<FadeManager>(), new { fader = MakeSprite("ExitFader", exit.transform, false) });
        // The fields are looked up on the type of fadeArgs, not on FadeManager. The exit fade goes
        // from transparent black to opaque black over 1.5 seconds and stays active when it ends.
        Set(exitFade.fadeArgs, new { duration = 1.5f, beginColor = new Color(0, 0, 0, 0), endColor = new Color(0, 0, 0), activeWhenEnded = true });
        // Chain: AllWordsTranslated runs DoFade, and the end of that fade requests the Ending
        // scene. Player performs the load at the end of the frame.
        exitFade.fadeArgs.onFadeCompleted.AddListener(() => exitTransition.TransitionToScene("Ending"));
        taskBar.AllWordsTranslated.AddListener(exitFade.DoFade);

        var system = Make("DialogSystem");
        var dialogSystem = Set(system.AddComponent<DialogSystem>(), new
        {
            commonAudioSource = system.AddComponent<AudioSource>(),
            tickAudioClip = new AudioClip("Tick", 0.1f),
        });
        // Each dialog is a child of DialogSystem and holds its own body, box and text.
        var alienDialog = MakeDialog(system.transform, "AlienDialog", "Greetings, human. I cannot read my own task. Help me.");
        var jukeBoxDialog = MakeDialog(system.transform, "JukeBoxDialog", "An old jukebox hums in the corner.");
        // The listeners run in the order given: start the track, translate "time", start the light
        // cycling, then show the party lights.
        var play = MakeChoice(jukeBoxDialog, "Play", "Play a song",
            () => musicManager.StartPlaying(track),
            taskBar.TranslateWordTime,
            startFade.DoSwitchCycling,
            () => party.SetActive("PartyLight"));
        Make("PlayIcon", play.transform).AddComponent<Image>();
        // With no actions passed, this choice has only whatever DialogChoice does on its own.
        MakeChoice(jukeBoxDialog, "NotNow", "Not now");
        var mapDialog = MakeDialog(system.transform, "MapDialog", "A map of the quarter. A red dot says: you are here.");
        MakeChoice(mapDialog, "ReadMap", "Read the map", taskBar.TranslateWordHere, startFade.Do);
        var bartenderDialog = MakeDialog(system.transform, "BartenderDialog", "The bartender polishes a glass. What will it be?");
        MakeChoice(bartenderDialog, "Order", "The first round, please",
            taskBar.TranslateWordFirst,
            startFade.DoKillCycling,
            () => party.SetNonActive("PartyLight"));

        // The Alien's Clickable first opens its dialog, added in MakeObject, and then shows the
        // task bar.
        var alien = MakeObject<Alien>("Alien", alienDialog);
        alien.GetComponent<Clickable>().onClicked.AddListener(taskBar.Show);
        Set(Make("ObjectActivator").AddComponent<ObjectActivator>(), new
        {
            taskBar,
            dialogSystem,
            alien,
            jukeBox = MakeObject<JukeBox>("JukeBox", jukeBoxDialog),
            bartender = MakeObject<Bartender>("Bartender", bartenderDialog),
            map = MakeObject<Map>("Map", mapDialog),
        });
    }

    static void BuildEnding()
    {
        // The newsbar is moved to (3, -2), scaled to 0.4 and turned -15 degrees about z, so
        // Player.Show prints all three values.
        var newsbar = MakeSprite("Newsbar").transform;
        newsbar.position = new Vector3(3, -2, 0);
        newsbar.localScale = Vector3.one * 0.4f;
        newsbar.eulerAngles = new Vector3(0, 0, -15);

        var ending = Make("Ending");
        var fade = Set(ending.AddComponent<FadeManager>(), new { fader = MakeSprite("Fader", ending.transform, false) });
        // This fade runs the reverse of the exit fade, from opaque black to clear over 1.5
        // seconds. It does not set activeWhenEnded.
        Set(fade.fadeArgs, new { duration = 1.5f, beginColor = new Color(0, 0, 0), endColor = new Color(0, 0, 0, 0) });
        Set(ending.AddComponent<EndingController>(), new
        {
            fadeManager = fade,
            newsbar,
            photoDuration = 3f,
            transitionWholeDuration = 1.5f,
            wholeDuration = 4f,
            releaseDuration = 1f,
        });
    }

    /// <summary>
    /// A clickable, hoverable object of the bar whose click opens its dialog.
    /// </summary>
    static T MakeObject<T>(string name, Dialog dialog) where T : Component, new()
    {
        var go = MakeSprite(name).gameObject;
        // The collider makes Player.Target refuse clicks and hovers on this object whenever the
        // collider is disabled.
        go.AddComponent<Collider2D>();
        var clickable = go.AddComponent<Clickable>();
        clickable.onClicked.AddListener(dialog.Open);
        // The highlight is an active child sprite that the Hoverable receives as hoverRenderer.
        Set(go.AddComponent<Hoverable>(), new { hoverRenderer = MakeSprite(name + "Highlight", go.transform) });
        // T must declare a field named clickable, or Set throws.
        return Set(go.AddComponent<T>(), new { clickable });
    }

    /// <summary>
    /// A dialog: a body that closes it, and a box that holds its text and skips the printout.
    /// </summary>
    static Dialog MakeDialog(Transform system, string name, string text)
    {
        var go = Make(name, system);
        // The body trigger goes to the Dialog. The box trigger calls OnBoxClicked and ignores the
        // event data.
        var body = Make(name + "Body", go.transform).AddComponent<EventTrigger>();
        var box = Make(name + "Box", go.transform).AddComponent<EventTrigger>();
        var lines = Make(name + "Text", box.transform);
        MakeText(name + "Line", lines.transform, text);
        // The printout helper's root is the Text object inside the box, not the dialog itself.
        Set(go.AddComponent<TextPrintoutHelper>(), new { root = lines.transform, delayPerCharacter = 0.03f });
        var dialog = Set(go.AddComponent<Dialog>(), new { clickableBodyEventTrigger = body });
        box.AddListener(EventTriggerType.PointerClick, data => dialog.OnBoxClicked());
        return dialog;
    }

    static GameObject MakeChoice(Dialog dialog, string name, string text, params Action[] onSelected)
    {
        // A choice is a text object placed directly under the dialog, beside its Body and Box.
        var go = MakeText(name, dialog.transform, text);
        var choice = go.AddComponent<DialogChoice>();
        // Actions are added in argument order, and UnityEvent.Invoke calls them in that order.
        foreach (var action in onSelected)
        {
            choice.ChoiceSelected.AddListener(action);
        }
        return go;
    }

    static TaskBarWord MakeWord(Transform bar, string name, string alien, string human)
    {
        var go = Make(name, bar);
        var alienTypo = MakeText(name + "Alien", go.transform, alien);
        var humanTypo = MakeText(name + "Human", go.transform, human);
        return Set(go.AddComponent<TaskBarWord>(), new { alienTypo, humanTypo });
    }

    static GameObject MakeText(string name, Transform parent, string text)
    {
        var go = Make(name, parent);
        go.AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }

    static SpriteRenderer MakeSprite(string name, Transform parent = null, bool active = true)
        => Make(name, parent, active).AddComponent<SpriteRenderer>();

    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        // By default an object is tagged Untagged, is a root, and is active.
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        // An object made inactive here never receives Awake during the build, because Refresh does
        // nothing while a scene is being built.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Sets each property of values on the field of the same name, as a scene file sets serialized
    /// fields.
    /// </summary>
    static T Set<T>(T target, object values)
    {
        // Each property name must match a field of typeof(T), public or not. If no field matches,
        // GetField returns null and the call throws. A value of the wrong type makes SetValue
        // throw as well. Private fields declared in a base class of T are not found.
        foreach (var property in values.GetType().GetProperties())
        {
            typeof(T)
                .GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, property.GetValue(values));
        }
        return target;
    }
}
