/*
 * Tests that boot the game through GameTest's engine host, drive it with clicks, timed frame runs
 * and commands, and then check the active scene, singleton state, UI sprites and text, the save
 * file and counted output lines. Where a test changes the save with SetSaved, it does so after
 * Start, because SetSaved edits tags that already exist in data.xml. The next click then reads the
 * edited value.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the features rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void SaveFile_MissingTagsAreAddedBack()
    {
        // The file holds only four of the expected tags. Start must add every missing tag with its
        // default and leave the four given values alone.
        File.WriteAllText(Path.Combine(Data, "data.xml"),
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Objects><SystemLanguage>English</SystemLanguage><Paper>2</Paper><Level_4>3</Level_4><New_5>false</New_5></Objects>");
        Start();
        Assert.Equal("true", Saved("Sound"));
        Assert.Equal("JP", Saved("Language"));
        Assert.Equal("2", Saved("Paper"));
        Assert.Equal("3", Saved("Level_4"));
        Assert.Equal("false", Saved("New_5"));
        Assert.Equal("0", Saved("Level_5"));
        // New_4 defaults to "true" even though New_5 was saved as "false", so each missing tag
        // gets its default on its own.
        Assert.Equal("true", Saved("New_4"));
        // Level_0 through Level_19 must all exist after the repair, not just the levels near the
        // saved ones.
        Assert.All(Enumerable.Range(0, 20), i => Assert.NotNull(Saved("Level_" + i)));
    }

    [Fact]
    public void LevelSelect_OpensTheLevelWithItsSavedGroup()
    {
        Start();
        // Progress 2 for level 3 must come through as GroupNum 2 when that level is opened from
        // the level buttons.
        SetSaved(("Level_3", "2"));
        Click("StartButton");
        Click("Level3Button");
        Assert.Equal("LevelScene03", Scene);
        Assert.Equal(3, GameControl.instance.LevelNum);
        Assert.Equal(2, GameControl.instance.GroupNum);
    }

    [Fact]
    public void SinglePage_ReloadOfAClearedPageShowsFour()
    {
        Start();
        Click("StartButton");
        Run(0.1f);
        // Forty '1' characters under the Stage1 key make the reload show the cleared mark and the
        // no_4 number sprite.
        PlayerPrefs.SetString("Stage1", new string('1', 40));
        Click("SinglePageReload");
        Assert.NotNull(Find("SinglePageClear"));
        Assert.Equal("no_4", Get<Image>("SinglePageNumber").sprite.name);
    }

    [Fact]
    public void ClearedLevel_PicksAnyGroup_IsClear_AndKeepsItsProgress()
    {
        // Progress 4 counts as cleared. The group is then any of 0 to 3, kind is true for even
        // groups, and winning again leaves the saved 4 unchanged.
        EnterLevel1(4);
        Assert.True(GameControl.instance.isClear);
        Assert.InRange(GameControl.instance.GroupNum, 0, 3);
        Assert.Equal(GameControl.instance.GroupNum % 2 == 0, Item_Select.instance.kind);
        for (int i = 0; i < 10; i++) FindFirst();
        Run(2);
        Assert.Equal("4", Saved("Level_1"));
        Assert.Equal(0, Count("banner shown at Center"));
        // A cleared level's win shows the interstitial, not the centre banner.
        Assert.Equal(1, Count("interstitial shown"));
    }

    [Fact]
    public void Bar_BringsInTheNextItemPastTheFifth_ThenCompacts()
    {
        EnterLevel1();
        // At first only five items are pressable. Hidden0_5 becomes a raycast target after one
        // item is found.
        Assert.False(EngineHost.Click("Hidden0_5"));
        FindFirst();
        Assert.True(Get<Image>("Hidden0_5").raycastTarget);
        for (int i = 0; i < 5; i++) FindFirst();
        Assert.Equal(4, Item_Select.instance.lave);
        Assert.Equal(new[] { "List0_6", "List0_7", "List0_8", "List0_9" }, Item_Select.instance.items.Take(4).Select(o => o.name));
        // With four slots left, the slots sit 335 apart, starting from -670.
        Assert.Equal(new[] { -670f, -335, 0, 335 }, Item_Select.instance.items.Take(4).Select(o => o.GetComponent<RectTransform>().anchoredPosition.x));
        // Pressing the third slot's item directly removes it from the bar, and the later items
        // move up.
        Click("Hidden0_8");
        Assert.Equal(new[] { "List0_6", "List0_7", "List0_9" }, Item_Select.instance.items.Take(3).Select(o => o.name));
        Assert.Equal("3/10", Get<Text>("Num").text);
    }

    [Fact]
    public void Bar_AGroupOfEightItems_IsWonWhenAllEightAreFound()
    {
        Start();
        Click("StartButton");
        Run(1);
        Click("PlayRight");
        while (Scene != "LevelScene01") EngineHost.Frame();
        // Before the level's first frame, its picture group and list lose their last two items.
        foreach (Transform group in new[] { Item_Button.instance.transform.GetChild(0), Item_Select.instance.transform.GetChild(0) })
            for (int i = 0; i < 2; i++)
            {
                // SetParent(null) detaches the item at once, while Unity only destroys it at the
                // end of the frame. Without detaching, the second GetChild(8) would return the
                // same item again instead of the former tenth.
                Transform item = group.GetChild(8);
                item.SetParent(null);
                Object.Destroy(item.gameObject);
            }
        Run(0.1f);
        Assert.Equal(8, Item_Select.instance.lave);
        for (int i = 0; i < 8; i++) FindFirst();
        Run(2);
        Assert.Equal(0, Item_Select.instance.lave);
        Assert.NotNull(Find("Win"));
        // Fresh progress 0 becomes 1 after the eight-item win.
        Assert.Equal("1", Saved("Level_1"));
    }

    [Fact]
    public void Wins_AlternateMiddleBannerAndInterstitial()
    {
        EnterLevel1();
        for (int i = 0; i < 10; i++) FindFirst();
        Run(2.5f);
        // The first win shows the centre banner. The second win, which uses group kind false,
        // shows the interstitial instead.
        Assert.Equal(1, Count("banner shown at Center"));
        Assert.Equal(0, Count("interstitial shown"));
        Click("Win");
        Run(0.1f);
        Click("PlayRight");
        Run(1.5f);
        Assert.False(Item_Select.instance.kind);
        for (int i = 0; i < 10; i++) FindFirst();
        Run(2.5f);
        Assert.Equal(1, Count("banner shown at Center"));
        Assert.Equal(1, Count("interstitial shown"));
        Assert.Equal(Vector2.zero, Get<RectTransform>("WinTitle").anchoredPosition);
        Assert.Equal("2", Saved("Level_1"));
    }

    [Fact]
    public void TapPenalty_NeverTakesTheClockBelowZero()
    {
        EnterLevel1();
        // Six taps that hit no item start from 5 seconds. The clock must stop at 0, and se_2 is
        // played only once, even after a seventh tap.
        TimeLimit.instance.limitTime = 5;
        for (int i = 0; i < 6; i++) Program.Command("tap", "500", "500");
        Assert.Equal(0f, TimeLimit.instance.limitTime);
        Assert.Equal(1, Count("plays se_2 once"));
        Program.Command("tap", "500", "500");
        Assert.Equal(1, Count("plays se_2 once"));
    }

    [Fact]
    public void Hint_ClosingThePromptResumesWithoutAVideo()
    {
        EnterLevel1();
        Click("TipButton");
        // Opening the hint prompt stops the music. Closing it restores timeScale 1 and the music,
        // with no rewarded video and no Effect1 effect.
        Assert.False(MusicController.Music.audiosource.isPlaying);
        Click("TipClose");
        Assert.Null(Find("TipPrompt"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(MusicController.Music.audiosource.isPlaying);
        Assert.Equal(0, Count("rewarded shown"));
        Assert.Null(Find("Effect1(Clone)"));
    }

    [Fact]
    public void Flags_SavedLanguageIsOnTop_AndAChoiceMovesToTheTop()
    {
        Start();
        // The saved language must start as the last icon in countryIcon and as child 3 of
        // LanguageChange.
        SetSaved(("Language", "KO"));
        Click("StartButton");
        Click("PlayRight");
        Run(1.5f);
        string[] Order() => LanguageControl.instance.countryIcon.Select(i => i.GetComponent<LanguageNum>().Language).ToArray();
        Assert.Equal("KO", Order().Last());
        Assert.Equal("KO", Find("LanguageChange").transform.GetChild(3).name);
        Click("KO");
        Click("CN");
        Assert.Equal("CN", Order().Last());
        Assert.Equal("CN", Find("LanguageChange").transform.GetChild(3).name);
        // After the reorder, the Num values still run 0 to 3 in icon order, and CN is saved and
        // current.
        Assert.Equal(new[] { 0, 1, 2, 3 }, LanguageControl.instance.countryIcon.Select(i => i.GetComponent<LanguageNum>().Num));
        Assert.Equal("CN", Saved("Language"));
        Assert.Equal("CN", LanguageControl.instance.NowLanguage);
    }
}
