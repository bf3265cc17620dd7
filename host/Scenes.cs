// The game's scenes and the prefabs whose content the game's code cannot ask for by itself, as Unity would
// load them: the objects the code looks up by tag, the scripts on them and their references, in the start
// order the code needs. References not set here get the engine stand-in's blank placeholders.
using System;
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;

public static class Scenes
{
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void build(string scene)
    {
        switch (scene)
        {
            case "PreStart":
                new GameObject("PreStart").AddComponent<PreStart>();
                break;
            case "Start":
                common();
                new GameObject("GameManager").AddComponent<GameManager>();
                soundManager();
                break;
            case "MainMenu":
                mainMenu();
                break;
            case "Board":
                board();
                break;
        }
    }

    static GameObject obj(string name, Transform parent, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // Canvas and UIManager: in every scene the game's scripts look them up by tag.
    static Transform common()
    {
        Transform canvas = obj("Canvas", null, "Canvas").transform;
        obj("UIManager", null, "UIManager").AddComponent<UIManager>();
        return canvas;
    }

    // Lives on from the Start scene; its Start takes its sixteen sounds by index.
    static void soundManager()
    {
        GameObject sound = obj("SoundManager", null);
        sound.AddComponent<SoundManager>();
        for (int i = 0; i < 16; i++) sound.AddComponent<AudioSource>();
    }

    static GameObject prefab(string key, Func<GameObject> make)
    {
        if (!prefabs.TryGetValue(key, out GameObject go))
        {
            go = make();
            Engine.asPrefab(go);
            prefabs[key] = go;
        }
        return go;
    }

    static TutorialController tutorialController(Transform canvas)
    {
        TutorialController tutorial = obj("TutorialController", canvas).AddComponent<TutorialController>();
        foreach (TutorialController.TutorialStep step in Enum.GetValues(typeof(TutorialController.TutorialStep)))
        {
            if (step == TutorialController.TutorialStep.None) continue;
            string field = "tutorial" + step + "Prefab";
            GameObject panel = prefab(field, () =>
            {
                GameObject go = new GameObject("Tutorial" + step);
                go.AddComponent<UIElement>();
                go.AddComponent<TutorialPanel>().tutorialStep = step;
                return go;
            });
            typeof(TutorialController).GetField(field).SetValue(tutorial, panel);
        }
        return tutorial;
    }

    static void mainMenu()
    {
        Transform canvas = common();
        TutorialController tutorial = tutorialController(canvas);
        MainMenuController menu = obj("MainMenu", canvas, "MainMenuController").AddComponent<MainMenuController>();
        menu.tutorial = tutorial;
        menu.dailyRewardPrefab = prefab("roulette", roulette);
        menu.exitPanelPrefab = prefab("exit", exitPanel);
        // the video button shows itself, so that the screen tells when it is on
        menu.adsButton = obj("AdsButton", canvas);
        menu.adsButton.AddComponent<UIElement>();
        // the four lists, each with the grid that the menu fills
        foreach (string list in new[] { "Pack", "Level", "Quest", "Shop" })
        {
            UIElement panel = obj(list + "List", canvas).AddComponent<UIElement>();
            panel.isVisible = false;
            typeof(MainMenuController).GetField("contentPanel" + list).SetValue(menu, panel);
            typeof(MainMenuController).GetField("contentPanel" + list + "Grid").SetValue(menu, obj(list + "Grid", panel.transform));
        }
        // the settings menus slide in by their Animator's bool "isHidden": hidden and still at first
        SettingsManager settings = obj("Settings", canvas).AddComponent<SettingsManager>();
        foreach (string panel in new[] { "contentPanel", "contentPanelLanguage" })
        {
            Animator animator = obj(panel, settings.transform).AddComponent<Animator>();
            animator.SetBool("isHidden", true);
            animator.enabled = false;
            typeof(SettingsManager).GetField(panel).SetValue(settings, animator);
        }
    }

    static void board()
    {
        Transform canvas = common();
        BoardControllerPuzzle puzzle = obj("BoardControllerPuzzle", canvas, "BoardControllerPuzzle").AddComponent<BoardControllerPuzzle>();
        BoardController board = obj("Board", canvas, "Board").AddComponent<BoardController>();
        obj("BoardTopBar", canvas, "BoardTopBar").AddComponent<BoardTopInfoBar>();
        board.boardControllerPuzzle = puzzle;
        board.tutorial = tutorialController(canvas);
        board.dailyRewardPanelPrefab = prefab("roulette", roulette);
        puzzle.boardController = board;
        puzzle.letterPrefab = prefab("letter", letter);
        board.rateUsPanelPrefab = prefab("rateUs", () => panel<RateUsPopUp>("RateUsPopUp"));
    }

    // A popup whose script nothing asks for by type: the panel and its script.
    static GameObject panel<T>(string name) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.AddComponent<UIElement>();
        go.AddComponent<T>();
        return go;
    }

    // The daily roulette: a day picture for each day of the multipliers, six wheel portions, a spin curve.
    static GameObject roulette()
    {
        GameObject go = obj("DailyRoulette", null, "DailyRewardPanel");
        go.AddComponent<UIElement>();
        SharedDailyRoulette roulette = go.AddComponent<SharedDailyRoulette>();
        roulette.days = new SharedDailyRouletteDaypic[5];
        for (int i = 0; i < roulette.days.Length; i++) roulette.days[i] = obj("day" + i, go.transform).AddComponent<SharedDailyRouletteDaypic>();
        roulette.portions = new SharedDailyRoulettePortion[6];
        for (int i = 0; i < roulette.portions.Length; i++) roulette.portions[i] = obj("portion" + i, go.transform).AddComponent<SharedDailyRoulettePortion>();
        roulette.animationCurves = new List<AnimationCurve> { new AnimationCurve() };
        return go;
    }

    // The exit panel: its buttons and out animation are the script's.
    static GameObject exitPanel()
    {
        GameObject go = new GameObject("ExitPanel");
        go.AddComponent<UIElement>();
        go.AddComponent<MainMenuExitPanel>();
        return go;
    }

    // A letter of the board: its text, and the animator states the letter's code waits on.
    static GameObject letter()
    {
        GameObject go = new GameObject("Letter");
        BoardLetter letter = go.AddComponent<BoardLetter>();
        obj("value", go.transform).AddComponent<TextMeshProUGUI>();
        Animator animator = obj("letterAnim", go.transform).AddComponent<Animator>();
        animator.entryState = "LetterNormalState";
        animator.setClip("HintAnimation", 1f, true);
        animator.addBehaviour("LetterDoubleValueAnimation", new BoardLetterDoubleValue());
        letter.letterAnim = animator;
        return go;
    }
}
