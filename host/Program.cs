// The start of the game on this machine: does Unity's part and no more. It builds the scenes that the game
// loads (Scenes.cs), runs the frames on game time, prints what a player would see change, and takes typed
// input, one line each:
//   tap <Script>[#n | [field=value,...]].<method> [args...]   a tap on a public method of a script in the scene
//   look                                                      the visible panels and their texts, the menu's balances, and whether music plays
//   board                                                     the board's letters as a grid, and the words to find
//   wait <seconds>                                            let game time pass
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        start();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) command(line);
        PlayerPrefs.Save();
    }

    // Builds the first scene, as a phone starts the game.
    public static void start()
    {
        string seed = Environment.GetEnvironmentVariable("WORDSEARCH_SEED");
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));

        Engine.sceneBuilder = Scenes.build;
        Engine.sceneLoaded += name => Console.WriteLine("[scene] " + name);
        UIElement.changed += Panels.onChanged;

        SceneManager.LoadScene("PreStart");
        Engine.runFrame();
    }

    public static void command(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        try { run(line); }
        catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message); }
    }

    static void run(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Engine.runFor(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "tap":
                tap(rest);
                Engine.runFrame();
                break;
            case "look":
                Panels.look();
                break;
            case "board":
                Panels.board();
                break;
            case "quit":
                Engine.quitRequested = true;
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    // tap BoardLetter[row=1,col=2].clickOnWord   tap PackButton#3.clickOnPack   tap UIManager.onTapOnLanguage de
    static void tap(string text)
    {
        int space = text.IndexOf(' ');
        string target = space < 0 ? text : text.Substring(0, space);
        string[] args = space < 0 ? new string[0] : text.Substring(space + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int dot = target.LastIndexOf('.');
        string method = target.Substring(dot + 1);
        MonoBehaviour script = Scripts.find(target.Substring(0, dot));
        // GameManager lives on from the Start scene: no button reaches it but through the scene's scripts
        if (script is GameManager) throw new Exception("no button of the scene reaches GameManager");

        MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) throw new Exception("no public method " + method + " with " + args.Length + " arguments on " + script.GetType().Name);
        ParameterInfo[] parameters = m.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++) values[i] = Scripts.convert(args[i], parameters[i].ParameterType);
        m.Invoke(script, values);
    }
}

// Finds the scripts of the scene by type, index or field values.
public static class Scripts
{
    public static MonoBehaviour find(string selector)
    {
        string typeName = selector, filter = null;
        int index = 0;
        int bracket = selector.IndexOf('[');
        int hash = selector.IndexOf('#');
        if (bracket >= 0)
        {
            typeName = selector.Substring(0, bracket);
            filter = selector.Substring(bracket + 1, selector.LastIndexOf(']') - bracket - 1);
        }
        else if (hash >= 0)
        {
            typeName = selector.Substring(0, hash);
            index = int.Parse(selector.Substring(hash + 1));
        }

        List<MonoBehaviour> found = all(typeName);
        if (filter != null)
        {
            foreach (string condition in filter.Split(','))
            {
                string[] pair = condition.Split('=');
                found = found.Where(s => Convert.ToString(fieldValue(s, pair[0].Trim()), CultureInfo.InvariantCulture) == pair[1].Trim()).ToList();
            }
        }
        if (index >= found.Count) throw new Exception("no " + selector + " in the scene");
        return found[index];
    }

    public static List<MonoBehaviour> all(string typeName)
    {
        return Engine.findAll<MonoBehaviour>().Where(s => s.GetType().Name == typeName).ToList();
    }

    public static object fieldValue(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new Exception("no field " + name + " on " + target.GetType().Name);
    }

    public static object convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type.IsEnum) return Enum.Parse(type, text);
        throw new Exception("cannot type a " + type.Name);
    }
}

// What the player sees: panels shown and hidden, their texts, the board.
public static class Panels
{
    static readonly HashSet<UIElement> shown = new HashSet<UIElement>();

    public static string nameOf(GameObject go)
    {
        string name = go.name.Replace("(Clone)", "");
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            if (script.GetType().Assembly != typeof(UIElement).Assembly)
                return script.GetType().Name + (name == script.GetType().Name || name.EndsWith("Prefab") ? "" : " " + name);
        return name;
    }

    // A panel is a UIElement that no other UIElement holds.
    static bool isPanel(UIElement element)
    {
        for (Transform t = element.transform.parent; t != null; t = t.parent)
            if (t.GetComponent<UIElement>() != null) return false;
        return true;
    }

    public static void onChanged(UIElement element, string what)
    {
        if (what != "show" && what != "hide" && what != "destroy")
        {
            // the animation events of a panel reach its scripts
            Engine.sendMessage(element.gameObject, what);
            return;
        }
        if (!isPanel(element)) return;
        if (what == "show" && shown.Add(element))
        {
            Console.WriteLine("[show] " + nameOf(element.gameObject));
            printTexts(element.gameObject, "  ");
        }
        else if (what != "show" && shown.Remove(element))
        {
            Console.WriteLine("[hide] " + nameOf(element.gameObject));
        }
    }

    // The texts and bars of the panel, but for those in an inner panel that is hidden.
    static void printTexts(GameObject panel, string indent)
    {
        foreach (TextMeshProUGUI text in panel.GetComponentsInChildren<TextMeshProUGUI>())
            if (!string.IsNullOrEmpty(text.text) && !inHiddenPart(text.transform, panel)) Console.WriteLine(indent + text.name + ": " + text.text);
        foreach (Scrollbar bar in panel.GetComponentsInChildren<Scrollbar>())
            if (!inHiddenPart(bar.transform, panel)) Console.WriteLine(indent + bar.name + " bar: " + bar.size.ToString("0.00", CultureInfo.InvariantCulture));
    }

    static bool inHiddenPart(Transform t, GameObject panel)
    {
        for (; t != null && t != panel.transform; t = t.parent)
        {
            UIElement part = t.GetComponent<UIElement>();
            if (part != null && !part.isVisible) return true;
        }
        return false;
    }

    public static void look()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (UIElement element in Engine.findAll<UIElement>())
        {
            if (!element.isVisible || !isPanel(element)) continue;
            Console.WriteLine("panel " + nameOf(element.gameObject));
            printTexts(element.gameObject, "  ");
        }
        settings();
        // the main menu's balances: the pencils (soft currency) and the coins (hard currency)
        foreach (MainMenuController menu in Engine.findAll<MainMenuController>())
            Console.WriteLine("pencils " + menu.softCurrencyBalance.text + " coins " + menu.hardCurrencyBalance.text);
        if (Engine.findAll<AudioSource>().Any(a => a.isPlaying && a.loop)) Console.WriteLine("music playing");
    }

    // The settings menus are on screen while their Animator is on and not "isHidden": the icons that show, the flags.
    static void settings()
    {
        foreach (MonoBehaviour s in Scripts.all("SettingsManager"))
        {
            if (open(s, "contentPanel"))
            {
                Console.WriteLine("panel Settings");
                foreach (string icon in new[] { "audioButtonDisableIcon", "notificationsButtonDisableIcon" })
                    if (((Image)Scripts.fieldValue(s, icon)).enabled) Console.WriteLine("  " + icon);
                Console.WriteLine("  langButtonSprite: " + ((GameObject)Scripts.fieldValue(s, "langButtonSprite")).GetComponent<Image>().sprite?.name);
            }
            if (open(s, "contentPanelLanguage"))
            {
                Console.WriteLine("panel Languages");
                foreach (Transform flag in ((GameObject)Scripts.fieldValue(s, "contentLanguageButtons")).transform)
                    if (flag.gameObject.activeSelf) Console.WriteLine("  LanguageButton: " + flag.GetComponent<Image>().sprite?.name);
            }
        }
    }

    static bool open(MonoBehaviour s, string field)
    {
        Animator panel = (Animator)Scripts.fieldValue(s, field);
        return panel.enabled && !panel.GetBool("isHidden");
    }

    public static void board()
    {
        List<MonoBehaviour> letters = Scripts.all("BoardLetter");
        if (letters.Count == 0) { Console.WriteLine("no board"); return; }
        int rows = letters.Max(l => (int)Scripts.fieldValue(l, "row")) + 1;
        int cols = letters.Max(l => (int)Scripts.fieldValue(l, "col")) + 1;
        string[,] grid = new string[rows, cols];
        foreach (MonoBehaviour l in letters)
        {
            TextMeshProUGUI value = (TextMeshProUGUI)Scripts.fieldValue(l, "value");
            string face = value == null ? "?" : value.text;
            if (value != null && value.canvasRenderer.GetAlpha() == 0f) face = ".";
            grid[(int)Scripts.fieldValue(l, "row"), (int)Scripts.fieldValue(l, "col")] = face;
        }
        Console.WriteLine("row\\col " + string.Join(" ", Enumerable.Range(0, cols)));
        for (int r = 0; r < rows; r++)
        {
            StringBuilder sb = new StringBuilder(r.ToString().PadLeft(7) + " ");
            for (int c = 0; c < cols; c++) sb.Append((grid[r, c] ?? " ") + " ");
            Console.WriteLine(sb.ToString().TrimEnd());
        }
        // each word to find, and what else the player sees of it: a rush word's countdown or blur, an arcade word's cover
        foreach (MonoBehaviour w in Scripts.all("BoardWordToFindElement"))
        {
            TextMeshProUGUI word = (TextMeshProUGUI)Scripts.fieldValue(w, "word");
            Console.WriteLine("word " + word.text + (word.fontStyle == FontStyles.Strikethrough ? " (found)" : ""));
            TextMeshProUGUI countdown = (TextMeshProUGUI)Scripts.fieldValue(w, "rushModeTimer");
            GameObject blur = (GameObject)Scripts.fieldValue(w, "rushModeGraphic");
            GameObject cover = (GameObject)Scripts.fieldValue(w, "arcadeModeGraphic");
            if (countdown != null && countdown.gameObject.activeInHierarchy) Console.WriteLine("countdown " + word.text + " " + countdown.text);
            float size = blur != null && blur.activeInHierarchy ? blur.GetComponent<Image>().material.GetFloat("_Size") : 0f;
            if (size > 0) Console.WriteLine("blurred " + word.text + " " + size.ToString(CultureInfo.InvariantCulture));
            if (cover != null && cover.activeInHierarchy) Console.WriteLine("covered " + word.text);
        }
        // the staplers, the letters being swiped, the clock and the coins of the top bar
        foreach (MonoBehaviour l in letters)
            if ((int)Scripts.fieldValue(l, "jumpingRockID") != -1) Console.WriteLine("stapler " + Scripts.fieldValue(l, "row") + "," + Scripts.fieldValue(l, "col"));
        foreach (MonoBehaviour bar in Scripts.all("BoardSelectedWordBar"))
        {
            string selected = ((TextMeshProUGUI)Scripts.fieldValue(bar, "wordText")).text;
            if (!string.IsNullOrEmpty(selected)) Console.WriteLine("selected " + selected);
        }
        foreach (MonoBehaviour bar in Scripts.all("BoardTopInfoBar"))
            Console.WriteLine("time " + ((TextMeshProUGUI)Scripts.fieldValue(bar, "timeField")).text + " coins " + ((TextMeshProUGUI)Scripts.fieldValue(bar, "hardCurrencyBalance")).text);
    }
}
