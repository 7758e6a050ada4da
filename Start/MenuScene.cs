/*
 * Builds the menu scene in code: Register tells Engine to run Build for scene 0 and to create a
 * lone EmptySceneManager for scene 6. BuildMenu creates the Menu object inactive and fills the
 * public Menu fields it can through reflection by field type (blank assets, Texture2D arrays sized
 * from s_ArraySizes, child objects, new components). It then sets the fields that need more and
 * activates the object. BuildMobileHud assembles the HUD hierarchy the same way. Press holds a key
 * through HostInput for a number of frames.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

// What the menu scene (scene 0) holds: the Menu component with its inspector fields. Textures and fonts are blank
// placeholders named after their field and index, so that what is printed says which item is drawn; arrays are
// sized as menu.cs indexes them. Scene 6 holds the empty-scene manager; every other scene loads empty (scenes are not
// written).
public static class MenuScene
{
    /// <summary>
    /// Lengths of the Texture2D[] fields, looked up by field name in Placeholder; a Texture2D[]
    /// field missing here stays unset.
    /// </summary>
    static readonly Dictionary<string, int> s_ArraySizes = new Dictionary<string, int>
    {
        { "logos", 5 }, { "activeMenupoints", 22 }, { "menuPoints", 22 }, { "controls", 2 }, { "acceptButtons", 2 },
        { "backButtons", 2 }, { "sliderSprites", 3 }, { "sliderSpritesVertical", 3 }, { "backgrounds", 3 },
        { "mWorldScramblerOn", 2 }, { "mWorldScramblerOff", 2 }, { "mVsyncOn", 2 }, { "mVsyncOff", 2 },
        { "mGraphicsLow", 2 }, { "mGraphicsMed", 2 }, { "mGraphicsHigh", 2 }, { "mBrightnessCompare", 2 },
        { "mHeadlineChapters", 4 }, { "mQuoteSymboleTex", 2 },
    };

    public static void Register()
    {
        // The lambda defers Build; nothing is built at registration.
        Engine.RegisterScene(0, "Menu", () => Build());
        RegisterEmptyScene();
    }

    // Scene 6 holds only the manager that hands the game on (scene 2 would in the demo; here it is chapter 1's scene).
    public static void RegisterEmptyScene()
    {
        Engine.RegisterScene(6, "EmptySceneManager", () => new GameObject("EmptySceneManager", typeof(EmptySceneManager)));
    }

    public static void Press(KeyCode key, int frames = 1)
    {
        // The key is held down for the given number of frames, then one more frame runs with it
        // released; e.g. Press(KeyCode.RightArrow, 60) runs 61 frames in all.
        HostInput.SetKey(key, true);
        Engine.RunFrames(frames);
        HostInput.SetKey(key, false);
        Engine.RunFrames(1);
    }

    public static Menu Build()
    {
        Menu menu = BuildMenu();
        BuildMobileHud();
        return menu;
    }

    // The Menu object and what it reads beside it (music mixer, input manager), without the HUD.
    public static Menu BuildMenu()
    {
        GameObject menuObject = new GameObject("Menu");
        menuObject.tag = "menu";
        // Inactive while built, so Menu does not wake before its fields are filled; Unity runs
        // Awake on components of an inactive object only once it is activated below.
        menuObject.SetActive(false);
        Menu menu = menuObject.AddComponent<Menu>();
        for (int i = 0; i < 4; i++) menuObject.AddComponent<AudioSource>();
        foreach (FieldInfo field in typeof(Menu).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = Placeholder(field, menuObject.transform);
            // Placeholder returns null for types it does not handle, and the field keeps its
            // default.
            if (value != null) field.SetValue(menu, value);
        }
        // Rect[] has no case in Placeholder, so it is set here.
        menu.controlsRect = new Rect[2];
        // m_RestartMessage is a child object made by the loop; its Text is added here.
        menu.m_RestartMessageLabel = menu.m_RestartMessage.AddComponent<Text>();
        menu.menuSegmentCuts.cutsCamera = menu.menuSegmentCuts.gameObject.AddComponent<Camera>();
        menu.menuSegmentCuts.cutsParent = new GameObject("cutsParent").transform;
        // The field name ends in Prefab, so the loop skipped it; CreditsTranslations builds it
        // instead.
        menu.creditsTranslationsPrefab = CreditsTranslations();
        menu.mMiniGameView.cellTextures = new[] { (Texture2D)Asset(typeof(Texture2D), "mMiniGameView.cellTextures[0]"),
            (Texture2D)Asset(typeof(Texture2D), "mMiniGameView.cellTextures[1]") };
        menu.mMiniGameView.cellValues = new[] { 0, 1 };
        menu.mMiniGameView.columns = 2;
        var mixer = menuObject.AddComponent<AudioMixerMenu>();
        mixer.masterVolume = 1f;
        mixer.menuAudio = new AudioClip[4];
        mixer.menuVolumes = new[] { 1f, 1f, 1f, 1f };
        // The clips are blank AudioClips named menuAudio[0] to menuAudio[3].
        for (int i = 0; i < 4; i++) mixer.menuAudio[i] = (AudioClip)Asset(typeof(AudioClip), "menuAudio[" + i + "]");
        // A separate root object; the reference to it is not kept.
        new GameObject("MyInput", typeof(MyInput));
        menu.adTimeInterval = 600f;
        menuObject.SetActive(true);
        return menu;
    }

    // The credits' headings, one child each, as menu.cs reads them by name.
    static GameObject CreditsTranslations()
    {
        GameObject prefab = HostAssets.NewPrefab("CreditsTranslations");
        string[] names = { "0 a game by", "1 executive producer", "2 written and directed by", "3 art director",
            "4 technical director", "5 project management", "6 game design", "7 programming", "8 environment artists",
            "9 character design", "10 technical artist", "11 level design", "12 animation", "13 visual effects",
            "14 assistant artist", "15 music & sound design", "16 music", "17 sound", "18 published by",
            "19 managing director", "20 executive producer", "21 pr & marketing", "22 sales and distribution",
            "23 development", "24 office administration", "25 special thanks to" };
        foreach (string name in names)
        {
            var child = new GameObject(name);
            child.transform.SetParent(prefab.transform, false);
            // The English text is what follows the first space, e.g. "15 music & sound design"
            // gives "music & sound design"; the full name, index included, stays the child's name.
            child.AddComponent<TranslatableString>().english = name.Substring(name.IndexOf(' ') + 1);
        }
        return prefab;
    }

    // The mobile HUD (uGUI) that the menu and the game talk to through MobileManager.Instance and Hint_Menu.Instance.
    public static MobileManager BuildMobileHud()
    {
        GameObject hud = new GameObject("MobileHud", typeof(RectTransform), typeof(Canvas));
        // Inactive for the same reason as the menu object, until the hierarchy and sprites are
        // set.
        hud.SetActive(false);
        MobileManager manager = hud.AddComponent<MobileManager>();
        hud.AddComponent<ChapterResultPanel>();
        hud.AddComponent<QuotePanelManager>();
        hud.AddComponent<Game_Stats_Manager>();
        hud.AddComponent<QuotationManager>().qoutationsCount = 23;
        // An empty array, not null, for hint panels.
        hud.AddComponent<Hint_Menu>().hintStatePanels = new GameObject[0];
        manager.dPadButtons = Child(hud, "DPad");
        // Up and Down each get an image with Arrow and TouchArea children.
        foreach (string arrow in new[] { "Up", "Down" })
        {
            GameObject arrowButton = Child(manager.dPadButtons, arrow, typeof(Image));
            Child(arrowButton, "Arrow", typeof(Image));
            Child(arrowButton, "TouchArea", typeof(Image));
        }
        manager.fixedJoysticks = Child(hud, "FixedJoysticks");
        Child(manager.fixedJoysticks, "Joystick_Touchspace");
        manager.touchJoystick = Child(hud, "TouchJoystick", typeof(RectTransform));
        TouchJoystick joystick = manager.touchJoystick.AddComponent<TouchJoystick>();
        joystick.m_JoystickImageOrigin = Child(manager.touchJoystick, "Origin", typeof(Image)).GetComponent<Image>();
        joystick.m_JoystickImage = Child(manager.touchJoystick, "Stick", typeof(Image)).GetComponent<Image>();
        joystick.m_JoyStickPic = joystick.m_JoystickImage.rectTransform;
        manager.jumpButton = TouchButton(hud, "Jump");
        manager.actionButton = TouchButton(hud, "Action");
        manager.actionButton2 = TouchButton(hud, "Action2");
        manager.hintImg = TouchButton(hud, "Hint");
        // Unlike TouchButton, the Scramble button gets no Animator.
        GameObject scramble = Child(hud, "Scramble");
        manager.scrambleButton = Child(scramble, "Button", typeof(Image)).GetComponent<Image>();
        Child(scramble, "TouchArea", typeof(Image));
        manager.mainMenu = Child(hud, "MainMenu");
        Child(manager.mainMenu, "ResetMenu");
        GameObject buttons = Child(manager.mainMenu, "MainMenuButtons");
        Child(buttons, "Sound", typeof(Image), typeof(Button));
        Child(Child(buttons, "Share"), "ShareAnimation", typeof(Animator));
        GameObject selector = Child(manager.mainMenu, "SegmentSelector");
        Child(selector, "SegmentChapter", typeof(Text));
        Child(selector, "SegmentCounter", typeof(Text));
        Child(selector, "FoundQuotations", typeof(Text));
        foreach (FieldInfo field in typeof(MobileManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (field.FieldType == typeof(Sprite)) field.SetValue(manager, Asset(typeof(Sprite), field.Name));
        hud.SetActive(true);
        return manager;
    }

    // A HUD touch button: its image, with the touch area beside it.
    static Image TouchButton(GameObject hud, string name)
    {
        GameObject holder = Child(hud, name);
        Child(holder, "TouchArea", typeof(Image));
        // The Button child carries an Animator as well; its Image is what the caller stores.
        return Child(holder, "Button", typeof(Image), typeof(Animator)).GetComponent<Image>();
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        // worldPositionStays false keeps the default local position, rotation and scale under the
        // new parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static object Placeholder(FieldInfo field, Transform parent)
    {
        Type type = field.FieldType;
        // Single textures, fonts and materials become blank assets named after the field.
        if (type == typeof(Texture2D) || type == typeof(Font) || type == typeof(Material))
            return Asset(type, field.Name);
        if (type == typeof(Texture2D[]))
        {
            int size;
            if (!s_ArraySizes.TryGetValue(field.Name, out size)) return null;
            var textures = new Texture2D[size];
            // Elements are named with their index, e.g. logos[0] to logos[4].
            for (int i = 0; i < size; i++) textures[i] = (Texture2D)Asset(type.GetElementType(), field.Name + "[" + i + "]");
            return textures;
        }
        if (type == typeof(GUISkin)) return new GUISkin();
        if (type == typeof(MenuSelection) || type == typeof(TableSelectionView)) return Activator.CreateInstance(type);
        // GameObject fields whose name ends in Prefab stay unset; any other GameObject field gets
        // an empty child named after it.
        if (type == typeof(GameObject) && !field.Name.EndsWith("Prefab"))
        {
            var child = new GameObject(field.Name);
            child.transform.SetParent(parent, false);
            return child;
        }
        // Any MonoBehaviour field except World gets a new component of its type on its own named
        // child.
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && type != typeof(World))
        {
            var child = new GameObject(field.Name);
            child.transform.SetParent(parent, false);
            return child.AddComponent(type);
        }
        return null;
    }

    static UnityEngine.Object Asset(Type type, string name)
    {
        // Texture2D goes through its sized constructor; other types use Activator with nonPublic
        // true, so a non-public parameterless constructor also serves.
        var asset = type == typeof(Texture2D) ? new Texture2D(256, 256) : (UnityEngine.Object)Activator.CreateInstance(type, true);
        asset.name = name;
        return asset;
    }
}
