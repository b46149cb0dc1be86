/*
 * Holds game-wide state loaded from PlayerPrefs (score, unlocked stages, themes, turn mode) and
 * switches between the title and game views within one scene, while stage select and settings load
 * their own scenes. The mode string it sets is read by GameController.InitGame to place the stage.
 * Each view switch starts floor and UI transition coroutines on the game and UI controllers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public struct colorThemeUnit
{
    public Color color1;
    public Color color1_dark;
    public Color color2;
    public Color color2_light;
    public Color background;
    /// <summary>
    /// Arguments come in the order c1, c2, c1d, c2l, bg, which differs from the field order.
    /// </summary>
    public colorThemeUnit(Color c1, Color c2, Color c1d, Color c2l, Color bg)
    {
        color1 = c1;
        color1_dark = c1d;
        color2 = c2;
        color2_light = c2l;
        background = bg;
    }
}

[System.Serializable]
public struct candyThemeUnit
{
    public SVGImporter.SVGAsset[] candies;
}

[System.Serializable]
public class candyData
{
}

public class ProjectController : MonoBehaviour
{
    #region Controllers
    public UIController UIC;
    public GameController GC;
    public TitleController TC;
    #endregion

    #region UIs
    public GameObject titleUI;
    public GameObject stageSelectUI;
    public GameObject gameUI;
    public GameObject titleLogo;
    public GameObject howto;
    #endregion

    public bool[] stageInfo;
    public int stageNum;
    public int unlockedStageNum;
    public int score;
    public int playingStagesNum;
    public int firstStage;
    public int playTimes;
    public int[,] stageData_Can;
    public bool generated;
    public List<colorThemeUnit> colorThemes = new List<colorThemeUnit>();
    public List<candyData> stageData_Candy = new List<candyData>();
    public bool realTurnMode;

    public string mode;
    public int stageIndex;
    public int candyThemeIndex;
    public int colorThemeIndex;


    void Awake()
    {

        Init();
    }
    void OnActiveSceneChanged(Scene prevScene, Scene nextScene)
    {

    }

    public void ToGame(int index)
    {
        // The how-to panel opens only on the very first game start, recorded by the IsFirstPlay
        // flag.
        if (PlayerPrefs.GetInt("IsFirstPlay", 0) == 0)
        {
            howto.SetActive(true);
            PlayerPrefs.SetInt("IsFirstPlay", 1);
            PlayerPrefs.Save();
        }
        // mode must be set before InitGame, which positions the stage by it.
        mode = "Game";
        stageIndex = index;
        StartCoroutine(GC.MoveFloor("Game"));
        StartCoroutine(UIC.MoveUI("Game"));
        GC.InitGame(index);
        GC.StartGame();
    }
    public void ToStageSelect()
    {
        SceneManager.LoadScene("StageSelect");
    }
    public void ToSetting()
    {
        SceneManager.LoadScene("Setting");
    }
    public void ToTitle()
    {
        mode = "Title";
        StartCoroutine(GC.MoveFloor("Title"));
        StartCoroutine(UIC.MoveUI("Title"));
        // The title page opens on firstStage and shows it 1-based, e.g. index 3 reads "Stage 4".
        TC.pageIndex = firstStage;
        TC.pageLabel.text = "Stage " + (firstStage + 1);
        TC.SetArrowColor();
        // QuitGame stops input before InitGame reloads that stage as a title preview.
        GC.QuitGame();
        GC.InitGame(firstStage);
    }

    public void Init()
    {
        Application.targetFrameRate = 60;
        candyThemeIndex = PlayerPrefs.GetInt("CandyTheme", 0);
        colorThemeIndex = PlayerPrefs.GetInt("Theme", 0);
        realTurnMode = PlayerPrefs.GetInt("realTurnMode", 0) == 1;
        score = PlayerPrefs.GetInt("Score", 0);
        unlockedStageNum = PlayerPrefs.GetInt("UnlockedStageNum", 1);
        // firstStage is the 0-based index of the highest unlocked stage; with no save one stage is
        // unlocked, so it is 0.
        firstStage = unlockedStageNum - 1;
        stageInfo = new bool[stageNum];
        mode = "Title";
    }
    public void UnlockStages()
    {
        // Adds four stages, capped at stageNum, e.g. 8 of 10 becomes 10.
        unlockedStageNum = Mathf.Min(unlockedStageNum + 4, stageNum);
        playingStagesNum = 4;
    }
    public void SaveScore()
    {
        PlayerPrefs.SetInt("Score", score);
    }
    public void SaveStageInfo()
    {
        PlayerPrefs.SetInt("UnlockedStageNum", unlockedStageNum);
        PlayerPrefs.Save();
    }
    public void SetTheme()
    {
        UIC.SetTheme();
        TC.SetArrowColor();
    }
    /// <summary>
    /// Runs at load; on Windows and macOS players the window is set to 900×1600, windowed, at 60
    /// Hz.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void OnRuntimeMethodLoad()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
                Screen.SetResolution(900, 1600, false, 60);
                break;
        }
    }
}
