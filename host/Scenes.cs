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
        menu.exitPanelPrefab = prefab("exit", () => panel<MainMenuExitPanel>("ExitPanel"));
        // the video button shows itself, so that the screen tells when it is on
        menu.adsButton = obj("AdsButton", canvas);
        menu.adsButton.AddComponent<UIElement>();
        // so does the offer banner, with its countdown
        menu.offerPanel = obj("OfferPanel", canvas);
        menu.offerPanel.AddComponent<UIElement>();
        menu.offerCountdown = obj("offerCountdown", menu.offerPanel.transform).AddComponent<TextMeshProUGUI>();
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
        // the first power-up button is set to the letter hint in the scene (the others take their type from the code)
        GameObject hint = obj("powerUpTypeLetterHint", puzzle.transform);
        hint.AddComponent<UnityEngine.UI.Button>();
        hint.AddComponent<PowerUp>().powerupUpType = PowerUp.PowerUpType.letterHint;
        puzzle.powerUpTypeLetterHint = hint;
        board.completedLevelPanelPrefab = prefab("completedLevel", completedLevel);
        board.failedLevelPanelPrefab = prefab("failedLevel", failedLevel);
        board.helpPanelPrefab = prefab("help", help);
    }

    // A popup whose script nothing asks for by type: the panel and its script.
    static GameObject panel<T>(string name) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.AddComponent<UIElement>();
        go.AddComponent<T>();
        return go;
    }

    // The completed level popup: the end of its Worchy's in-animation has an event that runs the fireworks and
    // fills the shape's bar; the time and the shape are in its inner popup.
    static GameObject completedLevel()
    {
        GameObject go = new GameObject("BoardLevelCompletePopUp");
        go.AddComponent<UIElement>();
        BoardLevelCompletePopUp popup = go.AddComponent<BoardLevelCompletePopUp>();
        popup.pnlPopup = obj("pnlPopup", go.transform).AddComponent<UIElement>();
        popup.timeField = obj("timeField", popup.pnlPopup.transform).AddComponent<TextMeshProUGUI>();
        popup.shapeTextField = obj("shapeTextField", popup.pnlPopup.transform).AddComponent<TextMeshProUGUI>();
        popup.shapeIcon = obj("shapeIcon", popup.pnlPopup.transform).AddComponent<UnityEngine.UI.Image>();
        popup.shapeIcon.gameObject.AddComponent<UnityEngine.UI.Scrollbar>();
        popup.pnlWorchy = obj("pnlWorchy", go.transform).AddComponent<UIElement>();
        popup.pnlWorchy.gameObject.AddComponent<InAnimationEvent>().methods = new[] { "runFireworks", "runLetterAnimation" };
        return go;
    }

    // An inner panel's in-animation event, wired to methods of the popup's script.
    class InAnimationEvent : MonoBehaviour
    {
        public string[] methods;
        void onInAnimationFinished() { foreach (string m in methods) Engine.sendMessage(transform.parent.gameObject, m); }
    }

    // The failed level popup: the end of its Worchy's falling-apart clip has an event that shows the buttons.
    static GameObject failedLevel()
    {
        GameObject go = new GameObject("BoardLevelFailPopUp");
        go.AddComponent<UIElement>();
        Animator worchy = go.AddComponent<Animator>();
        worchy.addBehaviour("WorchyFailedAnimation", new ClipEndEvent("onWorchyAnimationFinished"));
        go.AddComponent<BoardLevelFailPopUp>().worchyAnimation = worchy;
        return go;
    }

    // The help popup: its two-, three- and four-part panels hold that many places for the help components.
    static GameObject help()
    {
        GameObject go = new GameObject("HelpViewPopUp");
        go.AddComponent<UIElement>();
        HelpViewPopUp help = go.AddComponent<HelpViewPopUp>();
        help.twoComponentsPanel = places("twoComponentsPanel", go.transform, 2);
        help.threeComponentsPanel = places("threeComponentsPanel", go.transform, 3);
        help.fourComponentsPanel = places("fourComponentsPanel", go.transform, 4);
        return go;
    }

    static GameObject places(string name, Transform parent, int count)
    {
        GameObject panel = obj(name, parent);
        for (int i = 0; i < count; i++) obj("place" + i, panel.transform);
        return panel;
    }

    // An animation event at the end of a clip: the Animator's object gets the call, as from Unity's clip event.
    class ClipEndEvent : StateMachineBehaviour
    {
        readonly string method;
        public ClipEndEvent(string method) { this.method = method; }
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { Engine.sendMessage(animator.gameObject, method); }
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
