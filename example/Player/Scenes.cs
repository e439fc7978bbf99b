/*
 * Builds each scene's objects in code when EngineHost loads it. Register lists one builder per
 * build index, and each builder makes a tree of GameObjects with Make, attaches the game's
 * components with Add, fills their fields and wires buttons to their methods. Components are not
 * woken while a builder runs: EngineHost calls Awake and OnEnable on the active ones after it
 * returns, so the fields set here are in place before the game's Awake, Start and Update see them.
 * A button whose listener must call a component is made first, and the listener is added once that
 * component exists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// What the Unity scene files would hold: each scene's objects, with the game's components, the
// field values the scripts look up and the buttons wired to the methods the scene would call.
public static class Scenes
{
    // Scenes in build order: 0 Title, 1 Book, 2-8 LevelScene01-07 (level n is build index n+1).
    public static void Register()
    {
        EngineHost.AddScene("Title", Title);
        EngineHost.AddScene("Book", Book);
        // All seven level scenes use the same Level builder, so every level scene holds the same
        // objects.
        for (int n = 1; n <= 7; n++) EngineHost.AddScene("LevelScene0" + n, Level);
    }

    static void Title()
    {
        GameControl control = Add<GameControl>(Make("GameControl"));
        control._privacy = Make("Privacy", control.gameObject, active: false);
        // The lambda reads GameControl.instance when the button is pressed, not during the build,
        // when no Awake has run yet.
        Button("PrivacyClose", control._privacy, () => GameControl.instance.ShowPanel_provacy_close());
        XMLSave save = Add<XMLSave>(Make("XMLSave"));
        MusicController music = Add<MusicController>(Make("MusicController"));
        music.audiosource = Add<AudioSource>(music.gameObject);
        // Clips named bgm_1 to bgm_4; the SoundClips below are se_1 to se_10.
        music.MusicClips = Enumerable.Range(1, 4).Select(i => new AudioClip("bgm_" + i)).ToArray();
        SoundController sound = Add<SoundController>(Make("SoundController"));
        sound.audiosource = Add<AudioSource>(sound.gameObject);
        sound.SoundClips = Enumerable.Range(1, 10).Select(i => new AudioClip("se_" + i)).ToArray();
        Add<admobdemo>(Make("admobdemo"));

        GameObject canvas = Canvas();
        // Make's numbers are x, y, width and height: the title art sits 200 px above the centre
        // and measures 1200 by 400.
        GameObject titleArt = Make("Title", canvas, 0, 200, 1200, 400);
        Add<Image>(titleArt);
        Title title = Add<Title>(titleArt);
        title.JPSprite1 = new Sprite("title_jp_1");
        title.JPSprite2 = new Sprite("title_jp_2");
        title.ENSprite1 = new Sprite("title_en_1");
        title.ENSprite2 = new Sprite("title_en_2");
        GameObject titleText = Make("TitleText", titleArt);
        Add<Image>(titleText);
        Add<Animation>(titleText);
        GameObject logo = Make("Logo", canvas, 0, 420, 300, 100);
        Add<LogoAnimation>(logo);
        Make("LogoMark", logo);
        GameObject loop = Make("SpriteLoop", canvas, -600, -200);
        Add<Image>(loop);
        Add<SwapSpriteAnimation>(loop).sprites = Enumerable.Range(1, 3).Select(i => new Sprite("loop_" + i)).ToArray();
        // The button is made with no listener, then LoadScene is added and the listener wired to
        // it; pressing the button asks for the Book scene.
        LoadScene load = Add<LoadScene>(Button("StartButton", canvas, null, 0, -300));
        load.GetComponent<Button>().onClick.AddListener(() => load.LoadScenceForName("Book"));
        Button("PrivacyButton", canvas, () => GameControl.instance.ShowPanel_privacy(), 800, -480);
        // The method group binds to this scene's XMLSave object at build time.
        Button("ResetButton", canvas, save.ResetXml, 600, -480);
        SoundBT soundButton = SoundButton(canvas);
        // SoundOnButton calls Open on the SoundBT of the SoundButton at (200, -480), not on a
        // component of its own.
        Button("SoundOnButton", canvas, soundButton.Open, 400, -480);
    }

    static void Book()
    {
        Add<XMLSave>(Make("XMLSave"));
        GameObject canvas = Canvas();
        GameObject book = Make("Book", canvas, 0, 0, 1600, 1000);
        Add<BookPro>(book);
        // Paper k holds the pages of levels 2k and 2k+1, named Page(2k-1) and Page(2k).
        for (int k = 0; k <= 6; k++)
        {
            // Every paper starts inactive, so no page shows until a paper is activated.
            GameObject paper = Make("Paper" + k, book, active: false);
            for (int page = 2 * k - 1; page <= 2 * k; page++)
            {
                // The even page goes on the right: for k = 3, Page5 is at x -400 and Page6 at x
                // 400, both 700 by 900; paper 0 holds Page-1 and Page0.
                GameObject pageObject = Make("Page" + page, paper, page == 2 * k ? 400 : -400, 0, 700, 900);
                GameObject level = Make("Page" + page + "Level", pageObject, 0, -300);
                Add<Text>(level);
                Add<PageLevel>(level);
                // The New and Star markers start hidden, 80 px to either side of the level
                // object's centre and 40 px above it.
                Add<Image>(Make("Page" + page + "New", level, 80, 40, active: false));
                Add<Image>(Make("Page" + page + "Star", level, -80, 40, active: false));
            }
        }
        Sence sence = Add<Sence>(Make("Sence"));
        GameObject fade = Make("Fade", canvas, 0, 0, 1920, 1080);
        // The fade image covers the whole canvas, and with raycastTarget off it is no raycast
        // target; its Animation becomes Sence.anim.
        Add<Image>(fade).raycastTarget = false;
        sence.anim = Add<Animation>(fade);
        // PlayButton reads the position just given, so it must be called after Button.
        PlayButton(Button("PlayLeft", canvas, sence.OnPlayleft, -400, -350));
        PlayButton(Button("PlayRight", canvas, sence.OnPlayright, 400, -350));

        // The last argument, false, makes the MoreGame panel start hidden.
        GameObject panel = Make("MoreGame", canvas, 0, 0, 1200, 800, false);
        MoreGame moreGame = Add<MoreGame>(panel);
        moreGame.MoreGameContainer = Make("MoreGameContainer", panel).transform;
        // A single entry sits in the container, with an icon and a name 60 px below it.
        GameObject entry = Button("MoreGameEntry", moreGame.MoreGameContainer.gameObject, null);
        Add<Image>(Make("Icon", entry));
        Add<Text>(Make("Name", entry, 0, -60));
        moreGame.Infors = new System.Collections.Generic.List<MoreGameInfor>
        {
            new MoreGameInfor { AndroidName = "Spot the Garden", AndroidLink = "https://moregames.example/spot-the-garden", AndroidIcon = new Sprite("icon_garden") },
            new MoreGameInfor { AndroidName = "Spot the Harbour", AndroidLink = "https://moregames.example/spot-the-harbour", AndroidIcon = new Sprite("icon_harbour") },
        };
        Button("MoreGameClose", panel, moreGame.OnBtnCloseClick, 550, 350);
        Button("MoreGameButton", canvas, moreGame.Show, 800, 450);

        Levebutton levelButton = Add<Levebutton>(Button("LevelButton", canvas, null, -800, 300));
        levelButton.scene = "LevelScene01";
        levelButton.leve = 1;
        // The scene name and the level number go to SeletLevle in one string joined by '|'.
        LoadScene load = Add<LoadScene>(Button("Level3Button", canvas, null, -800, 200));
        load.GetComponent<Button>().onClick.AddListener(() => load.SeletLevle("LevelScene03|3"));

        GameObject single = Make("SinglePage", canvas, 800, 0, 300, 400);
        SinglePage singlePage = Add<SinglePage>(single);
        singlePage.LevelName = "Stage1";
        Make("frame", single);
        // The New and Clear images start hidden; the background and the number are handed over as
        // Images.
        singlePage.newImageGO = Make("SinglePageNew", single, active: false);
        singlePage.clearImageGO = Make("SinglePageClear", single, active: false);
        singlePage.bgImage = Add<Image>(Make("SinglePageBg", single));
        singlePage.currentSubstateImage = Add<Image>(Make("SinglePageNumber", single, 0, -150));
        Button("SinglePageReload", single, singlePage.ReloadData, 0, -250);

        LoadScene back = Add<LoadScene>(Button("BackButton", canvas, null, -850, 450));
        // Build index 0 is the Title scene.
        back.GetComponent<Button>().onClick.AddListener(() => back.LoadScenceForNum(0));
    }

    static void Level()
    {
        GameObject canvas = Canvas();
        // The picture: four groups of ten hidden items; Item_Button shows the level's group and two
        // decoys. Every fourth item is under 100 px.
        GameObject bg = Make("BG", canvas, 0, 0, 3000, 1688);
        Item_Button itemButton = Add<Item_Button>(bg);
        for (int g = 0; g < 4; g++)
        {
            GameObject group = Make("Hidden" + g, bg, active: false);
            for (int i = 0; i < 10; i++)
            {
                bool small = i % 4 == 0;
                // Worked example: group 1, item 3 sits at x = -1300 + 840 + 20 = -440 and y = 600
                // - 350 - 150 = 100, 160 by 120; items 0, 4 and 8 of each group are 80 by 60.
                GameObject item = Make("Hidden" + g + "_" + i, group, -1300 + i * 280 + g * 20, 600 - g * 350 - i % 2 * 150, small ? 80 : 160, small ? 60 : 120);
                Image image = Add<Image>(item);
                image.sprite = new Sprite("item" + g + "_" + i);
                image.raycastTarget = false;
            }
        }
        // The list bar: groups 0 and 2 are pictures, 1 and 3 are filled with text by Item_Select.
        GameObject bar = Make("Bar", canvas, 0, -475, 1400, 150);
        Item_Select select = Add<Item_Select>(bar);
        select.ItemMaterial = new Material("ItemMaterial");
        for (int g = 0; g < 4; g++)
        {
            GameObject list = Make("List" + g, bar, active: false);
            // The loop condition fails at once for odd groups, so List1 and List3 stay empty here.
            // Each picture in an even group uses its hidden item's sprite name: List2_5 and
            // Hidden2_5 both show item2_5.
            for (int i = 0; g % 2 == 0 && i < 10; i++)
                Add<Image>(Make("List" + g + "_" + i, list, 0, 0, 160, 120)).sprite = new Sprite("item" + g + "_" + i);
        }
        Add<NumChange>(Add<Text>(Make("Num", canvas, -850, 480)).gameObject);

        // Prefabs has no parent and starts inactive, so the templates under it are not woken while
        // it stays so; EngineHost.Copy activates a copy that lands under an active parent.
        GameObject prefabs = Make("Prefabs", null, active: false);
        select.TextPerfab = Make("TextItem", prefabs);
        Add<Text>(select.TextPerfab).fontSize = 40;
        itemButton.Tx = Make("FoundEffect", prefabs);
        Add<Image>(itemButton.Tx).raycastTarget = false;
        itemButton.TipTx = Make("Effect1", prefabs);
        Add<ParticleSystem>(itemButton.TipTx);

        Add<XMLSave>(Make("XMLSave"));
        Add<CSVReader>(Make("CSVReader")).csvFile = Resources.Load<TextAsset>("ItemName");
        Add<LanguageControl>(Make("LanguageControl")).moveSpeed = 20;
        GameObject languageChange = Make("LanguageChange", canvas, 850, -380);
        foreach (string language in new[] { "CN", "US", "KO", "JP" })
        {
            // Each flag is a Button named by its language code and wired to its own
            // LanguageNum.OnClick; Num is left at 0 here.
            GameObject flag = Button(language, languageChange, null);
            LanguageNum num = Add<LanguageNum>(flag);
            num.Language = language;
            flag.GetComponent<Button>().onClick.AddListener(num.OnClick);
        }

        TimeLimit timeLimit = Add<TimeLimit>(Make("TimeLimit"));
        timeLimit.timeText = Add<Text>(Make("Time", canvas, 0, 480));
        // Djs is an inactive child of TimeLimit that carries the countdown clip.
        timeLimit.Djs = Make("Djs", timeLimit.gameObject, active: false);
        Add<AudioSource>(timeLimit.Djs).clip = new AudioClip("countdown");

        GameTouch touch = Add<GameTouch>(Make("GameTouch"));
        touch.BG = bg;
        touch.TouchPerfab = Make("TouchMark", prefabs);
        touch.CantTouchPerfab = Make("CantTouch", prefabs);
        // Only CantTouchImage gets a size, the full 1920 by 1080, and an Image that takes no
        // raycasts.
        touch.CantTouchImagePerfab = Make("CantTouchImage", prefabs, 0, 0, 1920, 1080);
        Add<Image>(touch.CantTouchImagePerfab).raycastTarget = false;

        Pause pause = Add<Pause>(Make("Pause"));
        // Pause and Continue share a spot and the same OnClick; only PauseButton starts active.
        pause.PauseButton = Button("PauseButton", canvas, pause.OnClick, 850, 480);
        pause.ContinueButton = Button("ContinueButton", canvas, pause.OnClick, 850, 480, false);
        // TipButton and TipClose both call Tip; WatchButton calls TipMod.
        Button("TipButton", canvas, itemButton.Tip, 700, 480);
        itemButton.TipWindow = Make("TipWindow", canvas);
        // The prompt starts hidden inside a TipWindow that is active.
        GameObject prompt = Make("TipPrompt", itemButton.TipWindow, 0, 0, 800, 500, false);
        Add<Image>(prompt);
        Add<Text>(Make("TipText", prompt, 0, 80));
        Button("WatchButton", prompt, itemButton.TipMod, -150, -180);
        Button("TipClose", prompt, itemButton.Tip, 150, -180);
        itemButton.LoadingImage = Make("LoadingImage", canvas, 0, 0, 1920, 1080, false);
        Add<Image>(itemButton.LoadingImage);
        Add<LoadingText>(Add<Text>(Make("LoadingText", itemButton.LoadingImage)).gameObject);

        GameObject ended = Make("EndedWindow", canvas);
        // Win and Lose are hidden Buttons with no listener.
        GameObject win = Button("Win", ended, null, 0, 0, false);
        Make("WinTitle", win, 0, 200);
        Make("WinStars", win, 0, -100);
        GameObject lose = Button("Lose", ended, null, 0, 0, false);
        Make("LoseTitle", lose, 0, 200);

        LoadScene back = Add<LoadScene>(Button("BackButton", canvas, null, -850, 400));
        back.GetComponent<Button>().onClick.AddListener(() => back.GameBack("Book"));
        Button("DebugButton", canvas, itemButton.DebugMod, 550, 480);
        // The returned SoundBT is not kept here, since no other level button calls it.
        SoundButton(canvas);
    }

    // From paper Limit on, the buttons move to layout B.
    static void PlayButton(GameObject button)
    {
        ScenePlayButton play = Add<ScenePlayButton>(button);
        float x = button.GetComponent<RectTransform>().anchoredPosition.x, y = button.GetComponent<RectTransform>().anchoredPosition.y;
        play.Limit = 4;
        play.PositionA = new Vector2(x, y);
        play.PositionB = new Vector2(x, y - 60);
        // For PlayLeft at (-400, -350): A = (-400, -350), B = (-400, -410), zB = 5; PlayRight gets
        // zB = -5.
        play.zB = x < 0 ? 5 : -5;
        play.SizeA = new Vector2(240, 90);
        play.SizeB = new Vector2(200, 80);
    }

    static SoundBT SoundButton(GameObject canvas)
    {
        GameObject button = Button("SoundButton", canvas, null, 200, -480);
        SoundBT sound = Add<SoundBT>(button);
        sound.soundActive = new Sprite("b_sound1");
        sound.soundInactive = new Sprite("b_sound2");
        // The listener is added only now, after SoundBT exists, because Button was given none.
        button.GetComponent<Button>().onClick.AddListener(sound.OnClick);
        return sound;
    }

    static GameObject Canvas()
    {
        // Each scene builds its own 1920 by 1080 root Canvas, centred at (0, 0).
        GameObject canvas = Make("Canvas", null, 0, 0, 1920, 1080);
        Add<Canvas>(canvas);
        return canvas;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Make(name, parent, x, y, 160, 80, active);
        // EngineHost.Click checks this Image's raycastTarget, so a button whose Image has it off
        // cannot be clicked.
        Add<Image>(go);
        Button button = Add<Button>(go);
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
    {
        // No RectTransform is added: the new object's own one is fetched and set, and its scale is
        // reset to one.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.localScale = Vector3.one;
        rect.sizeDelta = new Vector2(w, h);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();
}
