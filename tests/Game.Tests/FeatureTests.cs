/*
 * End-to-end tests of the game: every test begins with Start or EnterLevel1 from GameTest, then
 * clicks objects by name, advances simulated seconds with Run and sends page, tap, drag and pinch
 * commands through Program.Command. Results are read from the Scene name, saved values, which
 * named objects exist, sprites, texts, positions and the messages the engine stubs print, counted
 * with Count.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each feature of the game, run through the Player's scenes.
public class FeatureTests : GameTest
{
    [Fact]
    public void SaveFile_IsCreatedWithDefaults_AndResetRestoresThem()
    {
        Start();
        Assert.Equal("true", Saved("Sound"));
        Assert.Equal("JP", Saved("Language"));
        Assert.Equal("0", Saved("Paper"));
        // Range(0, 20) covers Level_0 to Level_19, so a fresh save holds twenty level entries.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal("0", Saved("Level_" + i)));
        SetSaved(("Paper", "3"), ("Level_2", "4"));
        Click("ResetButton");
        Assert.Equal("0", Saved("Paper"));
        Assert.Equal("0", Saved("Level_2"));
    }

    [Fact]
    public void Title_ShowsArtBySystemLanguage_AnimatesAndOpensPrivacy()
    {
        // systemLanguage reads CurrentUICulture, so ja-JP selects Japanese art; the finally resets
        // the culture even if Start throws.
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        try { Start(); }
        finally { CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture; }
        Assert.Equal("title_jp_2", Get<Image>("Title").sprite.name);
        Assert.Equal("title_jp_1", Get<Image>("TitleText").sprite.name);
        Transform logo = Find("Logo").transform;
        Vector3 mark = Find("LogoMark").transform.position;
        // The slide is still under way at 3 s, with LogoMark unmoved, and ends at exactly 0 by 6
        // s.
        Run(3);
        Assert.True(logo.localPosition.x < 0);
        Assert.Equal(mark, Find("LogoMark").transform.position);
        Run(3);
        Assert.Equal(0f, logo.localPosition.x);
        Assert.StartsWith("loop_", Get<Image>("SpriteLoop").sprite.name);
        Click("PrivacyButton");
        Assert.NotNull(Find("Privacy"));
        Click("PrivacyClose");
        Assert.Null(Find("Privacy"));
    }

    [Fact]
    public void SoundSwitch_MutesAndUnmutes_AndIsRestoredAtStart()
    {
        Start();
        // One click mutes both sources and stores "false".
        Click("SoundButton");
        Assert.True(MusicController.Music.audiosource.mute);
        Assert.True(SoundController.Sound.audiosource.mute);
        Assert.Equal("false", Saved("Sound"));
        // After Boot the mute and the b_sound2 icon must come back from the stored "false" alone.
        Boot(start: true);
        Assert.True(MusicController.Music.audiosource.mute);
        Assert.Equal("b_sound2", Get<Image>("SoundButton").sprite.name);
        Click("SoundButton");
        Assert.False(MusicController.Music.audiosource.mute);
        Assert.Equal("true", Saved("Sound"));
        // This click mutes again, so SoundOnButton is checked undoing a mute.
        Click("SoundButton");
        Click("SoundOnButton");
        Assert.False(SoundController.Sound.audiosource.mute);
        Assert.Equal("b_sound1", Get<Image>("SoundButton").sprite.name);
        Assert.Equal("true", Saved("Sound"));
    }

    [Fact]
    public void Music_TrackOneOnTitleAndBook_TrackTwoInLevels_EffectsAndPause()
    {
        Start();
        AudioSource music = MusicController.Music.audiosource;
        Assert.Equal("bgm_1", music.clip.name);
        Click("StartButton");
        // The text matches what the AudioSource stub prints for PlayOneShot.
        Assert.Equal(1, Count("plays se_8 once"));
        Click("PlayRight");
        Assert.Equal("bgm_1", music.clip.name);
        // Still bgm_1 right after PlayRight, so the switch to bgm_2 follows the move into the
        // level, not the click.
        Run(1.5f);
        Assert.Equal("bgm_2", music.clip.name);
        Assert.True(music.isPlaying);
        Click("PauseButton");
        Assert.False(music.isPlaying);
        Click("ContinueButton");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SceneChanges_ByNameNumberAndLevel_BackKeepsThePage()
    {
        Start();
        Click("StartButton");
        Assert.Equal("Book", Scene);
        Click("BackButton");
        Assert.Equal("Title", Scene);
        Click("StartButton");
        Run(0.1f);
        Click("LevelButton");
        Assert.Equal("LevelScene01", Scene);
        Run(0.1f);
        Click("BackButton");
        Click("Level3Button");
        Assert.Equal("LevelScene03", Scene);
        Run(0.1f);
        Click("BackButton");
        Assert.Equal("Book", Scene);
        // These tests place page 0 alone on paper 0, then two pages a paper, page n showing level
        // n+1; level 3 is page 2, on paper 1.
        Assert.Equal("1", Saved("Paper"));
        Run(0.1f);
        Assert.NotNull(Find("Paper1"));
    }

    [Fact]
    public void Book_OpensOnSavedPage_ShowsProgress_AndPlayStartsTheLevel()
    {
        Start();
        // Page3 shows Level_4 as 4/4 with a star, Page4 shows Level_5 as 2/4 without one, still
        // marked New.
        SetSaved(("Paper", "2"), ("Level_4", "4"), ("Level_5", "2"));
        Click("StartButton");
        Run(0.1f);
        Assert.NotNull(Find("Paper2"));
        Assert.Null(Find("Paper0"));
        Assert.Equal("4/4", Get<Text>("Page3Level").text);
        Assert.NotNull(Find("Page3Star"));
        Assert.Equal("2/4", Get<Text>("Page4Level").text);
        Assert.Null(Find("Page4Star"));
        Assert.NotNull(Find("Page4New"));
        // The argument is a paper number; PlayLeft sits at y -410 on paper 4 and -350 on paper 2.
        Program.Command("page", "4");
        Assert.Equal(new Vector2(-400, -410), Get<RectTransform>("PlayLeft").anchoredPosition);
        Program.Command("page", "2");
        Assert.Equal(new Vector2(-400, -350), Get<RectTransform>("PlayLeft").anchoredPosition);
        // The fade plays first; within a second level 4, the left page of paper 2, loads and New_4
        // is stored as false.
        Click("PlayLeft");
        Assert.Equal("blackback", Get<Animation>("Fade").playing);
        Run(1);
        Assert.Equal("LevelScene04", Scene);
        Assert.Equal(4, GameControl.instance.LevelNum);
        Assert.Equal("2", Saved("Paper"));
        Assert.Equal("false", Saved("New_4"));
    }

    [Fact]
    public void Book_PapersFourAndFive_OpenLinks()
    {
        Start();
        Click("StartButton");
        Run(0.1f);
        Program.Command("page", "4");
        Click("PlayLeft");
        Click("PlayRight");
        Program.Command("page", "5");
        Click("PlayLeft");
        Run(1.1f);
        Assert.Equal("Book", Scene);
        // URLs come from the "open url:" lines of the OpenURL stub, last path segment only, in
        // click order; the scene stays Book, so these buttons start no level.
        Assert.Equal(new[] { "link-a", "link-c", "link-b" },
            Output.ToString().Split('\n').Where(l => l.StartsWith("open url:")).Select(l => l.Trim().Split('/').Last()));
    }

    [Fact]
    public void SinglePage_ShowsArtFromPrefs_OnStartAndReload()
    {
        Start();
        Click("StartButton");
        Run(0.1f);
        Assert.NotNull(Find("SinglePageNew"));
        Assert.Null(Find("SinglePageClear"));
        Assert.Equal("no_0", Get<Image>("SinglePageNumber").sprite.name);
        Assert.Equal("bg_1", Get<Image>("SinglePageBg").sprite.name);
        // With 0, 25 and 40 leading 1s out of 40 characters the number sprite is no_0, no_2 and
        // no_4; Reload rereads it in place.
        PlayerPrefs.SetString("Stage1", new string('1', 25) + new string('0', 15));
        Click("SinglePageReload");
        Assert.Null(Find("SinglePageNew"));
        Assert.Equal("no_2", Get<Image>("SinglePageNumber").sprite.name);
        PlayerPrefs.SetString("Stage1", new string('1', 40));
        Boot(start: true);
        Click("StartButton");
        Run(0.1f);
        Assert.NotNull(Find("SinglePageClear"));
        Assert.Equal("no_4", Get<Image>("SinglePageNumber").sprite.name);
    }

    [Fact]
    public void MoreGames_ListsEntries_OpensALink_AndCloses()
    {
        Start();
        Click("StartButton");
        Click("MoreGameButton");
        // Entries are named by index, child 0 holding the icon and child 1 the title.
        Assert.Equal("Spot the Garden", Find("0").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("icon_harbour", Find("1").transform.GetChild(0).GetComponent<Image>().sprite.name);
        Click("1");
        Assert.Equal(1, Count("open url: https://moregames.example/spot-the-harbour"));
        Click("MoreGameClose");
        Assert.Null(Find("MoreGame"));
    }

    [Fact]
    public void LevelStart_PictureGroup_ListsFiveAndShowsTwoDecoys()
    {
        EnterLevel1(0);
        Assert.True(Item_Select.instance.kind);
        Assert.NotNull(Find("Hidden0"));
        Assert.Equal(3, Enumerable.Range(0, 4).Count(g => Find("Hidden" + g) != null));
        // Five slots 335 apart from -670 to 670, centred on 0; the sixth waits at x 5000 until an
        // item is found.
        Assert.Equal(new[] { -670f, -335, 0, 335, 670, 5000 }, Enumerable.Range(0, 6).Select(i => Get<RectTransform>("List0_" + i).anchoredPosition.x));
        // Only the five listed items take raycasts, so the sixth cannot be clicked yet.
        Assert.Equal(new[] { true, true, true, true, true, false }, Enumerable.Range(0, 6).Select(i => Get<Image>("Hidden0_" + i).raycastTarget));
    }

    [Fact]
    public void LevelStart_TextGroup_NamesInTheCurrentLanguage()
    {
        EnterLevel1(1);
        Assert.False(Item_Select.instance.kind);
        Assert.NotNull(Find("List1"));
        Text[] labels = Item_Select.instance.items.Select(i => i.GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "靴", "ギター", "ランプ", "帽子", "本", "ティーポット", "ろうそく", "鍵", "時計", "傘" }, labels.Select(l => l.text));
        // All ten names exist, but only five are placed; the rest sit at x -5000.
        Assert.Equal(5, labels.Count(l => l.GetComponent<RectTransform>().anchoredPosition.x != -5000));
    }

    [Fact]
    public void Finding_ShowsEffect_GrowsCopy_HidesBoth_ShiftsBar_CountsDown()
    {
        EnterLevel1();
        Click("Hidden0_0");
        // Parented to BG, the clone follows the background's pan and zoom.
        GameObject copy = Find("Hidden0_0(Clone)");
        Assert.Same(Find("BG").transform, copy.transform.parent);
        Assert.NotNull(Find("FoundEffect(Clone)"));
        float scale = copy.transform.localScale.x;
        // The copy grows within 0.5 s; by 1.1 s it is inactive and the effect is gone.
        Run(0.5f);
        Assert.True(copy.transform.localScale.x > scale);
        Run(0.6f);
        Assert.False(copy.activeSelf);
        Assert.Null(Find("FoundEffect(Clone)"));
        Assert.Null(Find("Hidden0_0"));
        // The waiting slot moves from 5000 to 670, the last visible place, and the count falls
        // from 10 to 9.
        Assert.Equal(670f, Get<RectTransform>("List0_5").anchoredPosition.x);
        Assert.Equal("9/10", Get<Text>("Num").text);
    }

    [Fact]
    public void Touch_DragPansWithinBounds_PinchZooms_TapsMark_SixthTapCosts10s()
    {
        EnterLevel1();
        Program.Command("tap", "500", "500");
        Assert.NotNull(Find("TouchMark(Clone)"));
        // Read after the first tap, so the next five together must cost exactly 10 s.
        float before = TimeLimit.instance.limitTime;
        for (int i = 0; i < 5; i++) Program.Command("tap", "500", "500");
        Assert.Equal(before - 10, TimeLimit.instance.limitTime);
        Assert.NotNull(Find("CantTouch(Clone)"));
        RectTransform bg = Get<RectTransform>("BG");
        Program.Command("drag", "960", "540", "100", "50");
        Assert.Equal(new Vector2(100, 50), bg.anchoredPosition);
        // Arguments are start x, y and a move; from x 100 another 1000 would reach 1100, but
        // panning stops at 540.
        Program.Command("drag", "100", "540", "1000", "0");
        Assert.Equal(540f, bg.anchoredPosition.x);
        // Scale follows the ratio of the last two numbers: 600/300 takes 1 to 2, 800/200 would
        // reach 8 but stops at 3, and 100/800 would give 0.375 but stops at 1.
        Program.Command("pinch", "960", "540", "300", "600");
        Assert.Equal(2f, bg.localScale.x);
        Program.Command("pinch", "960", "540", "200", "800");
        Assert.Equal(3f, bg.localScale.x);
        Program.Command("pinch", "960", "540", "800", "100");
        Assert.Equal(1f, bg.localScale.x);
    }

    [Fact]
    public void Timer_CountsDownFrom180_SoundsFrom40_AndLosesAtTimeOut()
    {
        EnterLevel1();
        Run(1);
        // From 180 at 1 s to 40 at 141 s is one per second; Djs appears only at 40.
        Assert.Equal("180", Get<Text>("Time").text);
        Run(139);
        Assert.Null(Find("Djs"));
        Run(1);
        Assert.Equal("40", Get<Text>("Time").text);
        Assert.True(Get<AudioSource>("Djs").isPlaying);
        Assert.Equal(1, Count("plays countdown"));
        // Another 41 s would reach -1, but the display stops at 0.
        Run(41);
        Assert.Equal("0", Get<Text>("Time").text);
        Assert.NotNull(Find("Lose"));
        Assert.False(GameControl.instance.WinOrLose);
    }

    [Fact]
    public void Win_SavesProgress_ShowsWindowWithBanner_AndReturnsToTheBook()
    {
        EnterLevel1();
        for (int i = 0; i < 10; i++) FindFirst();
        Assert.NotNull(Find("Win"));
        // A first win stores 1, later shown on Page0 as 1/4; Paper stays 0 because level 1 is on
        // paper 0.
        Assert.Equal("1", Saved("Level_1"));
        Assert.Equal("0", Saved("Paper"));
        Assert.Equal(1, Count("banner shown at Center"));
        Assert.Equal(new Vector2(0, 260), Get<RectTransform>("WinTitle").anchoredPosition);
        Click("Win");
        Assert.Equal("Book", Scene);
        Run(0.1f);
        Assert.Equal("1/4", Get<Text>("Page0Level").text);
    }

    [Fact]
    public void Lose_ShowsWindow_Interstitial_AndReturnsToTheBook()
    {
        EnterLevel1();
        TimeLimit.instance.limitTime = 0;
        Run(1);
        Assert.NotNull(Find("Lose"));
        Assert.Equal(1, Count("plays se_1 once"));
        Assert.Equal(0, Count("interstitial shown"));
        // The interstitial comes not with the Lose window but within the next 3 s.
        Run(3);
        Assert.Equal(1, Count("interstitial shown"));
        Assert.Null(Find("LoadingImage"));
        Click("Lose");
        Assert.Equal("Book", Scene);
        Assert.Equal("0", Saved("Level_1"));
    }

    [Fact]
    public void Pause_StopsTheClock_AndContinueResumes()
    {
        EnterLevel1();
        Click("PauseButton");
        Assert.Null(Find("PauseButton"));
        Assert.NotNull(Find("ContinueButton"));
        float left = TimeLimit.instance.limitTime;
        // Three paused seconds leave limitTime unchanged.
        Run(3);
        Assert.Equal(left, TimeLimit.instance.limitTime);
        Click("ContinueButton");
        Run(2);
        Assert.True(TimeLimit.instance.limitTime < left);
        Assert.NotNull(Find("PauseButton"));
    }

    [Fact]
    public void Hint_PromptStopsTime_VideoMarksAnItem_OnlyThatItemCounts()
    {
        EnterLevel1();
        Click("TipButton");
        // The prompt stops time and watching the video restores a scale of 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.StartsWith("Hintの前に", Get<Text>("TipText").text);
        Click("WatchButton");
        Assert.Equal(1, Count("rewarded shown"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("LoadingImage"));
        GameObject hinted = Find("Effect1(Clone)").transform.parent.gameObject;
        Assert.Contains(hinted, Item_Button.instance.items.Take(5));
        Vector2 itemPosition = hinted.GetComponent<RectTransform>().anchoredPosition;
        // BG is panned to the negated item position, clamped by the same PositionLimit as touch
        // panning.
        Assert.Equal(GameTouch.instance.PositionLimit(-itemPosition), Get<RectTransform>("BG").anchoredPosition);
        // During a hint only the marked item counts: another of the first five leaves lave at 10.
        Click(Item_Button.instance.items.Take(5).First(i => i != hinted).name);
        Assert.Equal(10, Item_Select.instance.lave);
        Click(hinted.name);
        Assert.Equal(9, Item_Select.instance.lave);
    }

    [Fact]
    public void DebugMode_TurnsRemainingItemsGreenAndBack()
    {
        EnterLevel1();
        Click("DebugButton");
        // Colours are compared exactly, as the Color stub's == does.
        Assert.All(Item_Button.instance.items, i => Assert.Equal(Color.green, i.GetComponent<Image>().color));
        Assert.Equal(Color.green, Get<SpriteRenderer>("Hidden0_0").color);
        Click("DebugButton");
        Assert.All(Item_Button.instance.items, i => Assert.Equal(Color.white, i.GetComponent<Image>().color));
    }

    [Fact]
    public void Language_FlagsOpen_AChoiceIsSaved_AndNamesChange()
    {
        EnterLevel1(1);
        Click("JP");
        Assert.True(LanguageControl.instance.isExpand);
        // One second after the click CN has reached y 360; choosing US returns it to 0.
        Run(1);
        Assert.Equal(360f, Get<RectTransform>("CN").anchoredPosition.y);
        Click("US");
        Assert.False(LanguageControl.instance.isExpand);
        Assert.Equal("US", Saved("Language"));
        Assert.Equal("Shoe", Item_Select.instance.items[0].GetComponent<Text>().text);
        Assert.Equal(3f, Item_Select.instance.items[0].GetComponent<TextSpacing>()._textSpacing);
        Assert.Equal(0f, Get<RectTransform>("CN").anchoredPosition.y);
        Click("TipButton");
        Assert.StartsWith("Watch the video", Get<Text>("TipText").text);
    }

    [Fact]
    public void Ads_TopBannerOnTheBookOnly()
    {
        Start();
        Click("StartButton");
        Run(0.1f);
        // Shown on entering the book, removed when a level starts, shown again on return: two in
        // all.
        Assert.Equal(1, Count("banner shown at Top"));
        Click("PlayRight");
        Assert.Equal(1, Count("banner removed"));
        Run(1.5f);
        Click("BackButton");
        Run(0.1f);
        Assert.Equal(2, Count("banner shown at Top"));
    }

    [Fact]
    public void LoadingText_AnimatesWhileTimeIsStopped()
    {
        EnterLevel1();
        Click("PauseButton");
        Item_Button.instance.LoadingImage.SetActive(true);
        Assert.Equal("Loading", Get<Text>("LoadingText").text);
        // Two dots within 1.1 s while the level is paused.
        Run(1.1f);
        Assert.Equal("Loading..", Get<Text>("LoadingText").text);
    }

    [Fact]
    public void TextSpacing_SpreadsCharactersByTheLanguagesSpacing()
    {
        EnterLevel1(1);
        Text label = Item_Select.instance.items[1].GetComponent<Text>();
        Assert.Equal("ギター", label.text);
        // Lefts step by 25 across the three characters of ギター.
        Assert.Equal(new[] { -30f, -5f, 20f }, EngineHost.CharacterLefts(label));
    }
}
