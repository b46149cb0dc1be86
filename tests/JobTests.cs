/*
 * Exercises the game end to end by feeding the host text commands and checking what it prints,
 * what it saves in PlayerPrefs and what it writes to the stage and save files. The constructor
 * resets the shared static engine state and gives each test its own copy of the Resources data, so
 * a test may edit stage files or prefs freely. Do captures one run of commands as text; Labels,
 * Angle and regular expressions then read state back from the last label line or a show dump.
 * Timing checks rest on the stub's fixed 0.02 s of game time per frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

// The engine stand-in is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job driven through the host program's scenes, as the player or the stage's author does it.
// Stage 1 holds candies of type 1, 1, 2; stage 2 of type 3, 3, 1 with a switch and doors of type 1;
// stage 3 of type 4, 4, 3, 0 with a jump pad.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a new temporary folder, and
    /// edits to stage data or bought themes there do not reach other tests.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Clears the static state one test could leave for the next (prefs, mouse flags, tilt) before
    /// pointing the data path at the fresh copy and calling Scenes.Register.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Input.held = Input.down = false;
        Input.acceleration = Vector3.zero;
        // File.Copy does not create folders, so the Resources folder has to exist before the copy
        // loop.
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources")))
            File.Copy(file, Path.Combine(data, "Resources", Path.GetFileName(file)));
        // The stub's Resources.Load reads below dataPath, so the game reads and writes these
        // copies, not the build's own files.
        Application.dataPath = data;
        Scenes.Register();
    }

    // Runs the host's commands; returns what it printed and logged.
    static string Do(params string[] commands)
    {
        // Both console streams go to one writer, so printed lines and Debug.Log lines (which the
        // stub sends to stderr) come back interleaved in command order. The finally restores the
        // real streams even when a command throws; the exception then skips the remaining commands
        // and reaches the test.
        TextWriter stdout = Console.Out, stderr = Console.Error;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try { foreach (string command in commands) Host.Run(command); }
        finally { Console.SetOut(stdout); Console.SetError(stderr); }
        return output.ToString();
    }

    /// <summary>
    /// Takes the last line starting with "labels:", so when several commands each print labels,
    /// only the state after the final one is checked; Last throws if the output has no such line.
    /// </summary>
    static string Labels(string output) => output.Split('\n').Last(line => line.StartsWith("labels:"));

    static float Angle(string show, string name)
    {
        Match m = Regex.Match(show, "\n *" + name + @" @\S+ angle (-?[\d.]+)");
        return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
    }

    /// <summary>
    /// E.g. "StageData_1" gives &lt;data&gt;/Resources/StageData_1.json, the path Resources.Load
    /// reads for that name.
    /// </summary>
    string DataFile(string name) => Path.Combine(data, "Resources", name + ".json");

    // The renderers that a colour theme recolours are all still there.
    static bool RecolouredAllLive() => Engine.objects.Select(go => go.GetComponent<UIController>()).First(c => c != null).color1_obj.All(r => r != null);

    /// <summary>
    /// Three CandyChecker entries numbered 1 to 3, one for each of stage 1's three candies; the
    /// clear tests append them after starting play.
    /// </summary>
    static readonly string[] DropAll = { "enter 1 CandyChecker", "enter 2 CandyChecker", "enter 3 CandyChecker" };
    /// <summary>
    /// Joins command arrays in order; Then(Then(start, DropAll), "frames 60", "show") gives the
    /// three start commands, the three drops, then the two extras.
    /// </summary>
    static string[] Then(string[] first, params string[] more) => first.Concat(more).ToArray();

    /// <summary>
    /// Only UnlockedStageNum is set, so the title's page, the switch tint and the camera background
    /// come from the copied stage data and the default theme.
    /// </summary>
    [Fact]
    public void Start_OpensTheTitleOnTheFirstUnlockedStageWithItsTheme()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", 2);
        string output = Do("load Main", "show");
        Assert.Contains("labels: PageLabel: Stage 2", output);
        Assert.Contains("TitleLogo(Clone)", output);
        Assert.Contains("switch_1 #F27299FF", output);
        Assert.Contains("Main Camera @0,0 background #FFEDF2FF", output);
    }

    [Fact]
    public void Title_PagesThroughTheUnlockedStagesOnly()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", 2);
        Do("load Main");
        Assert.Contains("Stage 2", Labels(Do("press Right")));
        Assert.Contains("Stage 1", Labels(Do("press Left")));
        Assert.Contains("Stage 1", Labels(Do("press Right")));
        string show = Do("frames 20", "press Left", "show");
        Assert.Contains("Stage 1", Labels(show));
        // On stage 1 the Left arrow's colour carries a lower alpha than the Right arrow's, marking
        // the end of the unlocked range.
        Assert.Contains("Left @-350,500 left #F27299B2", show);
        Assert.Contains("Right @350,500 right #F27299FF", show);
        // Stage 1 has no switch, so paging back also rebuilds the stage shown on the title.
        Assert.DoesNotContain("switch_1", show);
    }

    [Fact]
    public void Play_ShowsTheHowtoOnTheFirstPlaySlidesDropsTheLogoAndCountsTime()
    {
        string show = Do("load Main", "press Play", "frames 40", "show");
        Assert.Contains("Howto", show);
        Assert.DoesNotContain("TitleUI", show);
        Assert.Contains("Floor @0,-5.", show);
        Assert.Contains("Game_Down @0,0", show);
        Assert.Matches("Letter1 @\\S+ letter_1 \\S+ velocity", show);
        // 100 frames at 0.02 s each are 2 s of game time, so the seconds read 02 after the howto
        // closes.
        Assert.Contains("Timer: 02", Labels(Do("press CloseHowto", "frames 100")));
        Assert.DoesNotContain("TitleLogo", Do("frames 120", "show"));
        Assert.True(RecolouredAllLive());
        // A retry brings no howto; it only comes with the first play.
        Assert.DoesNotContain("Howto", Do("press Pause", "press Retry", "frames 40", "show"));
    }

    [Fact]
    public void Turn_HoldingAHalfOfTheTapAreaTurnsTheCanAndLettingGoSlowsIt()
    {
        Do("load Main", "press Play", "frames 40");
        Assert.True(Angle(Do("hold 800 800", "frames 30", "show"), "Can") < 0);
        float a0 = Angle(Do("release", "show"), "Can"), a1 = Angle(Do("frames 10", "show"), "Can"), a2 = Angle(Do("frames 10", "show"), "Can");
        // After release the change over each further 10 frames shrinks, which is the slowing the
        // test checks.
        Assert.True(Math.Abs(a2 - a1) < Math.Abs(a1 - a0));
        Assert.True(Angle(Do("hold 100 800", "frames 100", "show"), "Can") > a2);
    }

    [Fact]
    public void Candies_OnASwitchOfTheirTypeHideThatTypesDoorsUntilTheyLeave()
    {
        // Stage 2 with a second switch and door, of type 3.
        StageDataToSave stage = JsonMapper.ToObject<StageDataToSave>(File.ReadAllText(DataFile("StageData_1")));
        // The edited file is written before load Main; the stub's Resources.Load reads files
        // afresh, so the game sees the change with no cache in between.
        stage.chipIndex[22] = 11;
        stage.chipIndex[96] = 12;
        File.WriteAllText(DataFile("StageData_1"), JsonMapper.ToJson(stage));
        PlayerPrefs.SetInt("UnlockedStageNum", 2);
        Do("load Main", "press Play", "frames 40");
        Assert.True(RecolouredAllLive());
        Assert.Contains("door_1", Do("enter 1 SwitchCol 2", "show"));
        string show = Do("enter 1 SwitchCol", "enter 3 SwitchCol 2", "show");
        Assert.DoesNotContain("door_3", show);
        Assert.DoesNotContain("door_1", show);
        // Each door hidden by a switch entry must come back once the matching exit is sent, so
        // both door types return here.
        show = Do("exit 1 SwitchCol", "exit 3 SwitchCol 2", "show");
        Assert.Contains("door_3", show);
        Assert.Contains("door_1", show);
    }

    [Fact]
    public void Candies_ArePushedByJumpPadsAndRemovedByTheDestroyer()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", 3);
        Do("load Main", "press Play", "frames 40");
        // The velocity 0,10 is read right after the jump pad entry; the destroyer entry then
        // leaves 3 of stage 3's 4 candies.
        Assert.Contains("candy_fruit_3 #FFFFFFFF velocity 0,10", Do("enter 3 Jump", "show"));
        Assert.Equal(3, Regex.Matches(Do("enter 1 CandyDestroyer", "show"), "#Candy @").Count);
    }

    [Fact]
    public void Clear_ShowsTimeStarsAndScoreAndUnlocksTheNextStage()
    {
        // Time:0.8 matches the 40 frames played before the drops (40 × 0.02 s); the 60 frames
        // after the clear do not change the time shown.
        string output = Do(Then(Then(new[] { "load Main", "press Play", "frames 40" }, DropAll), "frames 60", "show"));
        Assert.Contains("ClearTime: Time:0.8", Labels(output));
        Assert.Contains("ClearScore: Score:250", Labels(output));
        Assert.Matches("Star3 @\\S+ star #FFFFFFFF", output);
        // Prefs keys count stages from 0: clearing stage 1 writes StarNum_0 and raises
        // UnlockedStageNum to 2.
        Assert.Equal(250, PlayerPrefs.GetInt("Score", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedStageNum", 0));
        Assert.Equal(3, PlayerPrefs.GetInt("StarNum_0", 0));
    }

    [Fact]
    public void Clear_ACandyTouchingTheCheckerTwiceCountsOnce()
    {
        // Entries 1, 1 and 2 count as two candies, so the clear panel stays hidden until entry 3
        // completes the set.
        Assert.DoesNotContain("ClearPanel", Do("load Main", "press Play", "frames 40", "enter 1 CandyChecker", "enter 1 CandyChecker", "enter 2 CandyChecker", "show"));
        Assert.Contains("ClearPanel", Do("enter 3 CandyChecker", "show"));
    }

    [Fact]
    public void Clear_WithFewerStarsThanBeforeGivesNoStarScore()
    {
        // With stage 0 already cleared at three stars, a clear after 1250 frames (25 s of game
        // time) earns no star score.
        PlayerPrefs.SetInt("ClearStage_0", 1);
        PlayerPrefs.SetInt("StarNum_0", 3);
        Do(Then(new[] { "load Main", "press Play", "frames 1250" }, DropAll));
        // Reading Score with default -1 checks that the key is written, as 0, and not left unset.
        Assert.Equal(0, PlayerPrefs.GetInt("Score", -1));
        Assert.Equal(3, PlayerPrefs.GetInt("StarNum_0", 0));
    }

    [Fact]
    public void Lose_ACandyOfType0DroppingSlidesInTheGameOverPanel()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", 3);
        // On stage 3 entry 4 stands for the fourth candy, of type 0; 40 frames later the game over
        // panel has slid to 0,0.
        string output = Do("load Main", "press Play", "frames 40", "enter 4 CandyChecker", "frames 40", "show");
        Assert.Contains("GameOverPanel @0,0", output);
        Assert.DoesNotContain("Playing", output);
    }

    [Fact]
    public void Pause_StopsTheTimerAndPulsesTheCirclesUntilResumed()
    {
        Do("load Main", "press Play", "frames 120");
        Assert.Matches("Circle1 @\\S+ scale 1\\.[1-9]", Do("press Pause", "frames 20", "show"));
        // 120 frames before the pause are 2.4 s; 100 paused frames leave it at 02, and 100 frames
        // after resume add 2 s, giving 4.4 s, shown as 04.
        Assert.Contains("Timer: 02", Labels(Do("frames 100")));
        Assert.Contains("Timer: 04", Labels(Do("press Resume", "frames 100")));
    }

    [Fact]
    public void AfterAClear_NextRetryTitleAndStageSelectLeadOn()
    {
        // Next after clearing stage 1 opens stage 2's game, whose StarTime1 label reads 40; Retry
        // then starts the timer again from 00.
        Assert.Contains("StarTime1: 40", Labels(Do(Then(Then(new[] { "load Main", "press Play", "frames 40" }, DropAll), "press Next", "frames 40"))));
        Assert.Contains("Timer: 00 | StarTime1: 40", Labels(Do("frames 60", "press Pause", "press Retry", "frames 40")));
        // ToTitle lands on stage 2, unlocked by the clear, and StageSelect opens on page 1.
        Assert.Contains("PageLabel: Stage 2", Labels(Do("press Pause", "press ToTitle", "frames 40")));
        Assert.Contains("PageNumber: 1", Labels(Do("press StageSelect")));
    }

    [Fact]
    public void Next_AfterTheLastStageGoesBackToTheTitle()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", 3);
        // Stage 3 is the last stage file, so Next after its clear has no stage to open and returns
        // to the title, still on stage 3.
        Assert.Contains("PageLabel: Stage 3", Labels(Do(Then(Then(new[] { "load Main", "press Play", "frames 40" }, DropAll), "press Next", "frames 40"))));
    }

    [Fact]
    public void StageSelect_PagesSixteenIconsLocksAndStartsStages()
    {
        // Copying stage 0 to files 3 to 17 makes 18 stages: 16 icons on page 1 and 18 − 16 = 2 on
        // page 2.
        for (int n = 3; n < 18; n++)
            File.Copy(DataFile("StageData_0"), DataFile("StageData_" + n));
        string page = Do("load StageSelect", "show");
        Assert.Equal(16, Regex.Matches(page, "StageIcon @").Count);
        Assert.Equal(11, Regex.Matches(page, "Lock @").Count);
        // There is no page 3, so the second NextPage press keeps page 2.
        page = Do("press NextPage", "press NextPage", "show");
        Assert.Contains("PageNumber: 2", Labels(page));
        Assert.Equal(2, Regex.Matches(page, "StageIcon @").Count);
        // Icon 6 is locked, so pressing it starts no game and no Timer label is printed; icon 2 is
        // unlocked and starts its stage.
        Assert.DoesNotContain("Timer", Do("press PrevPage", "press StageIcon 6"));
        Assert.Contains("StarTime1: 40", Labels(Do("press StageIcon 2")));
        Assert.DoesNotContain("StageIcon", Do("load StageSelect", "press Back", "show"));
    }

    [Fact]
    public void StageSelect_UnlocksNoStagePastTheLast()
    {
        // With three stage files, three Right presses from the title stop on Stage 3.
        Assert.Contains("PageLabel: Stage 3", Labels(Do("load StageSelect", "press Back", "frames 40", "press Right", "frames 20", "press Right", "frames 20", "press Right", "frames 20")));
    }

    [Fact]
    public void Shop_SellsASwipedToThemeOnceAndAppliesItAtOnce()
    {
        PlayerPrefs.SetInt("Score", 350);
        Assert.Contains("ShopScore: Score:350", Do("load Main", "press Shop"));
        // A leftward swipe at y 400 moves the colour list before theme 2 is pressed; 350 − 150
        // means theme 2 cost 200.
        string output = Do("press ColorTheme 2", "hold 450 400", "move 200 400", "release", "frames 10", "press ColorTheme 2", "show");
        Assert.Contains("ShopScore: Score:150", Labels(output));
        Assert.Contains("Main Camera @0,0 background #E5FFF2FF", output);
        // The same swipe at y 1200 reaches candy theme 2, which costs the remaining 150 and turns
        // candies to candy_jelly_1.
        output = Do("hold 450 1200", "move 200 1200", "release", "frames 10", "press CandyTheme 2", "show");
        Assert.Contains("ShopScore: Score:0", Labels(output));
        Assert.Matches("#Candy @\\S+ scale 0.95 candy_jelly_1", output);
        Assert.Equal("[true,true]", File.ReadAllText(DataFile("BoughtColorTheme")).Trim('\uFEFF'));
        // Swiping back, choosing theme 1, then theme 2 again charges nothing, as it is already
        // bought; the prefs store zero-based indices, so 1 is the second theme.
        output = Do("hold 200 400", "move 450 400", "release", "frames 10", "press ColorTheme 1", "hold 450 400", "move 200 400", "release", "frames 10", "press ColorTheme 2");
        Assert.Contains("ShopScore: Score:0", Labels(output));
        Assert.Equal(1, PlayerPrefs.GetInt("Theme", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("CandyTheme", 0));
        // Reopening the shop shows the colour list back at 0,-300.
        Assert.Contains("ColorThemes @0,-300", Do("press CloseShop", "press Shop", "show"));
    }

    [Fact]
    public void Shop_RefusesAThemeTheScoreCannotPayFor()
    {
        // 100 is below the 200 that theme 2 costs, so the score, background and bought file all
        // stay as they were.
        PlayerPrefs.SetInt("Score", 100);
        string output = Do("load Main", "press Shop", "hold 450 400", "move 200 400", "release", "frames 10", "press ColorTheme 2", "show");
        Assert.Contains("ShopScore: Score:100", Labels(output));
        Assert.Contains("Main Camera @0,0 background #FFEDF2FF", output);
        Assert.Equal("[true,false]", File.ReadAllText(DataFile("BoughtColorTheme")).Trim());
    }

    [Fact]
    public void Share_HandsTheTextToTheShareSheet()
    {
        // Share is pressed after clearing stage 1; the expected text begins with "share".
        Assert.Contains("share Share Test", Do(Then(new[] { "load Main", "press Play", "frames 40" }, Then(DropAll, "press Share"))));
    }

    [Fact]
    public void Dev_OpensTheAuthorsPage()
    {
        // The stub's Application.OpenURL prints "open" and the address, which is what this
        // matches.
        Assert.Contains("open https://", Do("load Main", "press Dev"));
    }

    [Fact]
    public void Setting_TurnModeSwitchesTiltSteeringForTheGame()
    {
        // The same steps run twice with opposite results, so each TurnMode press flips the mode: a
        // tilt of 0.1 gives about 36 degrees with tilt steering and about 0 without.
        Assert.Equal(36, Angle(Do("load Setting", "press TurnMode", "load Main", "tilt 0.1", "show"), "Can"), 1);
        Assert.Equal(0, Angle(Do("load Setting", "press TurnMode", "load Main", "tilt 0.1", "show"), "Can"), 1);
    }

    [Fact]
    public void Editor_PaintsRotatesSavesAndLoadsAStage()
    {
        // Chip2 rotated once is painted at cell 0 0, candy 3 at cell 1 1; the three typed times
        // and the stage number go into the save.
        string output = Do("load StageEditor", "press Chip2", "press Rotate", "paint 0 0", "press Candy3", "paint 1 1",
            "type Time2 35", "type Time3 5", "type StageNum 5", "press Save", "show");
        Assert.Contains("Save Successful", output);
        Assert.Contains("Chip2 @-275,-300 angle 90 slope", output);
        // Time2 typed as 35 is shown and saved as 20, while Time3 keeps 5 and the first time stays
        // 30.
        Assert.Contains("Time2 @0,-500 [20]", output);
        Assert.Contains("\"time\":[30,20,5]", File.ReadAllText(DataFile("StageData_5")));
        output = Do("load StageEditor", "type LoadNum 5", "press Load", "show");
        // Cell 1 1 loads 50 units right and 50 down from cell 0 0, at -175,175 against -225,225.
        Assert.Contains("Cell(Clone) @-225,225 angle 90 slope", output);
        Assert.Contains("Cell(Clone) @-175,175 candy_fruit_3", output);
    }

    [Fact]
    public void TitleScene_BuildsASampleOfTheFirstUnlockedStageThatSways()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", 2);
        string output = Do("load Title", "frames 10", "show");
        // The title builds stage 2 as its sample, and its dump names switch_1 twice.
        Assert.Equal(2, Regex.Matches(output, "switch_1").Count);
        float angle = Angle(output, "SampleCan");
        Assert.NotEqual(0, angle);
        // The angle differs after another 10 frames, so the sample keeps swaying.
        Assert.NotEqual(angle, Angle(Do("frames 10", "show"), "SampleCan"));
    }

    [Fact]
    public void AnimationActions_InvokeEveryEntryOfThatNameOnly()
    {
        List<string> heard = new List<string>();
        // A local function captures heard, so each listener records its own text when invoked.
        AnimationAction Entry(string name, string said)
        {
            AnimationAction action = new AnimationAction { name = name };
            action.actionEvent.AddListener(() => heard.Add(said));
            return action;
        }
        AnimationActions actions = new GameObject("Animated").AddComponent<AnimationActions>();
        actions.events = new[] { Entry("jump", "jump 1"), Entry("land", "land"), Entry("jump", "jump 2") };
        actions.InvokeAnimationAction("jump");
        // Entries of the same name run in array order, giving "jump 1" before "jump 2", and the
        // land entry is skipped.
        Assert.Equal(new[] { "jump 1", "jump 2" }, heard);
    }

    [Fact]
    public void BindPose_SkinsAQuadToTwoBonesWithAPingPongClip()
    {
        Do("load BindPose");
        GameObject go = Engine.objects.First(o => o.name == "BindPose");
        SkinnedMeshRenderer skin = go.GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(new[] { "Lower", "Upper" }, skin.bones.Select(b => b.gameObject.name));
        for (int i = 0; i < 2; i++)
        {
            Assert.Same(go.transform, skin.bones[i].parent);
            // The bind pose times the bone's local-to-world matrix is the identity; with the
            // stub's order this product applies the bone matrix first, so each bind pose undoes
            // its bone's rest transform.
            Assert.True((skin.sharedMesh.bindposes[i] * skin.bones[i].localToWorldMatrix).m.IsIdentity);
        }
        // In System.Numerics' row-vector layout M42 is the y translation, so the Upper bind pose
        // moves by -5 in y.
        Assert.Equal(-5, skin.sharedMesh.bindposes[1].m.M42);
        // The first two vertices follow Lower and the last two Upper.
        Assert.Equal(new[] { 0, 0, 1, 1 }, skin.sharedMesh.boneWeights.Select(w => w.boneIndex0));
        Animation animation = go.GetComponent<Animation>();
        Assert.True(animation.isPlaying && animation.clip.legacy);
        Assert.Equal(WrapMode.PingPong, animation.clip.wrapMode);
        Assert.Equal("Lower", animation.clip.curves[0].path);
    }

    [Fact]
    public void PlayerPrefsUtility_SavesAndLoadsArraysListsAnd2DArrays()
    {
        int[] ints = new int[3];
        float[] floats = new float[2];
        string[] strings = new string[2];
        List<int> intList = new List<int> { 9 };
        List<float> floatList = new List<float>();
        List<string> stringList = new List<string>();
        int[,] grid = new int[2, 3];
        // Each load fills the array or list passed in, which must already be sized to match the
        // saved length.
        PlayerPrefsUtility.SaveArrayInt(new[] { 1, 2, 3 }, "ints");
        PlayerPrefsUtility.SaveArrayFloat(new[] { 0.5f, 1.5f }, "floats");
        PlayerPrefsUtility.SaveArrayString(new[] { "a", "b" }, "strings");
        PlayerPrefsUtility.SaveListInt(new List<int> { 4, 5 }, "intList");
        PlayerPrefsUtility.SaveListFloat(new List<float> { 2.5f }, "floatList");
        PlayerPrefsUtility.SaveListString(new List<string> { "c" }, "stringList");
        PlayerPrefsUtility.SaveArray2Int(new[,] { { 1, 2, 3 }, { 4, 5, 6 } }, "grid");
        PlayerPrefsUtility.LoadsArrayInt(ints, "ints");
        PlayerPrefsUtility.LoadsArrayFloat(floats, "floats");
        PlayerPrefsUtility.LoadsArrayString(strings, "strings");
        PlayerPrefsUtility.LoadsListInt(intList, "intList");
        PlayerPrefsUtility.LoadsListFloat(floatList, "floatList");
        PlayerPrefsUtility.LoadsListString(stringList, "stringList");
        PlayerPrefsUtility.LoadsArray2Int(grid, "grid");
        Assert.Equal(new[] { 1, 2, 3 }, ints);
        Assert.Equal(new[] { 0.5f, 1.5f }, floats);
        Assert.Equal(new[] { "a", "b" }, strings);
        // intList started as { 9 } and ends as 4, 5, so a list load replaces the contents rather
        // than appending.
        Assert.Equal(new[] { 4, 5 }, intList);
        Assert.Equal(new[] { 2.5f }, floatList);
        Assert.Equal(new[] { "c" }, stringList);
        Assert.Equal(new[,] { { 1, 2, 3 }, { 4, 5, 6 } }, grid);
    }
}
