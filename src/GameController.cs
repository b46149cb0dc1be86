/*
 * Runs one stage of the candy game: it loads the stage's saved grid and star times, has the stage
 * generator build it, turns the can each physics step from taps or tilt, and times the run. On
 * clear it awards stars and score and unlocks stages. ProjectController picks the mode and stage
 * and calls InitGame then StartGame, and pausing halts both turning and timing. The door lists and
 * their shown state are shared with candies that press switches.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SocialConnector;

/// <summary>
/// Serialized stage file: the three 100-long arrays hold the 10×10 grid row by row, with cell (i,
/// j) at i*10+j, and time holds three star thresholds in seconds, loosest first.
/// </summary>
[System.Serializable]
public class StageDataToSave
{
    public int[] type;
    public int[] chipIndex;
    public int[] ang;
    public int[] time;
    public int hash;
    public StageDataToSave()
    {
        type = new int[100];
        chipIndex = new int[100];
        ang = new int[100];
        time = new int[3];
        time[0] = 30;
        time[1] = 20;
        time[2] = 10;
    }
}

public class GameController : MonoBehaviour
{
    public ProjectController PC;
    public StageGenerator stageGenerator;
    public StageChip[,] stageData;
    public GameObject stageHolder;
    public GameObject candyPrefab;
    public GameObject can;
    public GameObject floor;
    public GameObject candyChecker;
    public GameObject tapChecker;
    public GameObject gameOverUI;
    public GameObject gameClearUI;
    public GameObject playingUI;
    public GameObject pauseUI;
    public GameObject howtoUI;
    public GameObject[] stars = new GameObject[3];
    public Text timeLabel_Playing;
    public Text[] secLabels = new Text[6];
    public Text timeLabel;
    public Text scoreLabel;
    /// <summary>
    /// One door list per switch type 0–4, created in Awake; doorsActive[type] is true while that
    /// type's doors are shown.
    /// </summary>
    public List<List<GameObject>> doors = new List<List<GameObject>>();
    public bool[] doorsActive = new bool[5];
    public int stageIndex;
    public int droppedCandies;
    public int firstCandies;
    public int maxSpeed;
    public bool playing;
    public bool tapping;
    public bool stageMoving;
    private float time;
    private float turnSpeed = 0;
    private bool pause = false;
    private int[] starTimes = new int[3];
    public StageDataToSave rawStageData;

    void Awake()
    {
        rawStageData = new StageDataToSave();
        turnSpeed = 0;
        droppedCandies = 0;
        stageData = new StageChip[10, 10];
        stageIndex = PC.stageIndex;
        for (int i = 0; i < 5; i++)
        {
            doors.Add(new List<GameObject>());
            doorsActive[i] = true;
        }
        Init();
    }
    void Start()
    {
        InitGame(PC.firstStage);
    }
    void FixedUpdate()
    {
        if (!pause)
        {
            Turn();
            if (playing)
            {
                CountTime();
            }
        }
    }

    /// <summary>
    /// Resets to a non-playing state with the floor at y = -7, candy checking off and taps ignored.
    /// </summary>
    void Init()
    {
        Time.timeScale = 1;
        playing = false;
        time = 0;
        pause = false;
        stageMoving = false;
        floor.transform.position = new Vector2(0, -7);
        SetActiveCandyCheckerCollider(false);
        tapChecker.SetActive(false);
    }
    public void InitGame(int index)
    {
        // Title mode lifts the stage one unit; an unknown mode is logged and treated as Game.
        switch(PC.mode)
        {
            case "Title":
                stageHolder.transform.position = new Vector2(0, 1);
                break;
            case "Game":
                stageHolder.transform.position = Vector2.zero;
                break;
            default:
                Debug.Log("Error!");
                stageHolder.transform.position = Vector2.zero;
                break;
        }
        can.transform.rotation = Quaternion.identity;
        stageHolder.transform.localScale = Vector2.one * 0.8f;
        turnSpeed = 0;
        droppedCandies = 0;
        firstCandies = 0;
        rawStageData = SaveJson.Load(rawStageData, "StageData_" + index);

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                stageData[i, j].type = rawStageData.type[i * 10 + j];
                stageData[i, j].chipIndex = rawStageData.chipIndex[i * 10 + j];
                stageData[i, j].ang = rawStageData.ang[i * 10 + j];
            }
        }
        starTimes = rawStageData.time;
        for (int i = 0; i < 6; i++)
        {
            // Six labels show the three thresholds twice, so labels 0–2 and 3–5 both read 30, 20,
            // 10 for the defaults.
            secLabels[i].text = string.Empty + (starTimes[i % 3]);
            Debug.Log(starTimes[i % 3]);
        }

        stageGenerator.GenerateStage();
        gameClearUI.SetActive(false);
        gameOverUI.SetActive(false);
        playingUI.SetActive(true);
        pauseUI.SetActive(false);
    }
    /// <summary>
    /// Grows the stage from its 0.8 preview scale to full size, enables candy checking and tap
    /// input, and restarts the timer from zero.
    /// </summary>
    public void StartGame()
    {
        Time.timeScale = 1;
        time = 0;
        SetActiveCandyCheckerCollider(true);
        stageHolder.transform.localScale = Vector2.one;
        tapChecker.SetActive(true);
        pause = false;
        playing = true;
    }
    public void QuitGame()
    {
        SetActiveCandyCheckerCollider(false);
        tapChecker.SetActive(false);
        pause = true;
    }
    public void Turn()
    {
        if (PC.realTurnMode)
        {
            Debug.Log(Input.acceleration.z);
            // Tilt sets the angle directly: an acceleration.z of 0.25 gives 90°.
            can.transform.rotation = Quaternion.Euler(0, 0, 360 * Input.acceleration.z);
        }
        else
        {
            // A press on the right half adds −0.02 per step and the left half +0.02. Speed grows
            // only below maxSpeed; at or above it the else branch decays it, so a held press
            // hovers near the cap.
            if (Input.GetMouseButton(0) && tapping && Mathf.Abs(turnSpeed) < maxSpeed)
            {
                if (Input.mousePosition.x - Screen.width / 2 > 0)
                {
                    turnSpeed -= 0.02f;
                }
                else
                {
                    turnSpeed += 0.02f;
                }
            }
            else
            {
                // Without a press the spin fades 2% per step, e.g. 1.0, then 0.98, then 0.96.
                turnSpeed /= 1.02f;
            }
            can.transform.Rotate(0, 0, turnSpeed);
        }
    }
    public void CountTime()
    {
        time += Time.deltaTime;
        int min = (int)(time / 60);
        int sec = (int)(Mathf.Floor(time % 60));
        // Shows m:ss after a minute and two-digit seconds before it, e.g. 65.3 s gives "1:05" and
        // 9 s gives "09".
        timeLabel_Playing.text = (min == 0 ? string.Empty : min + ":") + (sec < 10 ? "0" : string.Empty) + sec;
    }

    public void SetTapState(bool b)
    {
        tapping = b;
    }

    public void GameOver()
    {
        playingUI.SetActive(false);
        gameOverUI.SetActive(true);
        StartCoroutine(ShowGameOver());
        QuitGame();
    }
    public void GameClear()
    {
        SetActiveCandyCheckerCollider(false);
        foreach (GameObject star in stars)
        {
            star.SetActive(false);
        }
        playingUI.SetActive(false);
        gameClearUI.SetActive(true);
        int starNum = 0;
        // Stars count consecutive thresholds met: 15 s against 30, 20, 10 passes the first two and
        // stops at the third, giving 2.
        for(int i = 0; i < 3; i++)
        {
            if ((int)time <= starTimes[i]) starNum++;
            else
            {
                break;
            }
        }
        starNum = Mathf.Max(starNum, PlayerPrefs.GetInt("StarNum_" + PC.stageIndex, 0));
        int preScore = PC.score;
        
        //クリア初点
        if (PlayerPrefs.GetInt("ClearStage_" + PC.stageIndex, 0) == 0) { 
            PC.score += 100;
            PlayerPrefs.SetInt("ClearStage_" + PC.stageIndex, 1);
        }
        //得点
        PC.score += 50 * (starNum - PlayerPrefs.GetInt("StarNum_" + PC.stageIndex, 0));
        PC.SaveScore();
        StartCoroutine(AddScoreAnimation(preScore, PC.score));
        // The coroutine runs to its first yield at once, so it reads the old StarNum before the
        // SetInt below and can tell old stars from new ones.
        StartCoroutine(GetStarAnimation());
        PlayerPrefs.SetInt("StarNum_" + PC.stageIndex, starNum);

        timeLabel.text = "Time:" + (int)(time * 100) / 100f;

        // Clearing stage index k unlocks at least k + 2 stages, capped at stageNum, and the title
        // then opens on the highest unlocked stage. Clearing index 2 of 10 with 3 unlocked gives 4
        // unlocked and firstStage 3.
        if (PC.stageIndex == PC.stageNum) return;
        PC.unlockedStageNum = Mathf.Max(PC.stageIndex + 2, PC.unlockedStageNum);
        PC.unlockedStageNum = Mathf.Min(PC.unlockedStageNum, PC.stageNum);
        PC.firstStage = PC.unlockedStageNum - 1;
        PlayerPrefs.SetInt("UnlockedStageNum", PC.unlockedStageNum);
    }

    IEnumerator ShowGameOver()
    {
        RectTransform goPos = gameOverUI.GetComponent<RectTransform>();
        // Eases one fifth of the remaining distance per frame, e.g. y goes 500, 400, 320, until it
        // rounds to 0, then snaps exactly.
        while(Mathf.Round(goPos.localPosition.y) != 0)
        {
            goPos.localPosition = new Vector2(0, goPos.localPosition.y + (0 - goPos.localPosition.y) / 5);
            yield return null;
        }
        goPos.localPosition = Vector2.zero;
    }
    public void NextStage()
    {
        if (PC.stageIndex + 1 == PC.stageNum)
        {
            PC.ToTitle();
            return;
        }
        PC.ToGame(PC.stageIndex + 1);

    }
    public void QuitPause()
    {
        pause = false;
        Time.timeScale = 1;
        pauseUI.SetActive(false);
    }
    public void Retry()
    {
        PC.ToGame(PC.stageIndex);
    }
    public void SelectStage()
    {
        PC.ToStageSelect();
    }

    public void Share()
    {
        //テスト用文章
        string text = "Share Test";
        //ツイートメソッドへ渡す
        SocialConnector.SocialConnector.Share(text);
    }

    public void Pause()
    {
        pause = true;
        Time.timeScale = 0;
        pauseUI.SetActive(true);
    }
    
    /// <summary>
    /// Waits frame by frame until the UI controller is set, then builds the stage, resets the
    /// panels and applies the theme.
    /// </summary>
    IEnumerator WaitForUIC()
    {
        while(PC.UIC == null)
        {
            yield return null;
        }
        stageGenerator.GenerateStage();
        gameClearUI.SetActive(false);
        gameOverUI.SetActive(false);
        playingUI.SetActive(true);
        pauseUI.SetActive(false);
        PC.SetTheme();
    }
    IEnumerator AddScoreAnimation(int from, int to)
    {
        // Counts up by a random 7 to 14 per frame, then shows the exact final score.
        for(int i  = from; i <= to; i += Random.Range(7, 15))
        {
            scoreLabel.text = "Score:" + i;
            yield return null;
        }
        scoreLabel.text = "Score:" + to;
    }
    IEnumerator GetStarAnimation()
    {
        List<GameObject> newStars = new List<GameObject>();
        // Stars already stored appear at once; a higher star is animated only if this run's time
        // met its threshold.
        for (int i = 0; i < 3; i++)
        {
            int starNum = PlayerPrefs.GetInt("StarNum_" + PC.stageIndex, 0);
            if (starNum < i + 1)
            {
                if((int)time <= starTimes[i])
                {
                    newStars.Add(stars[i]);
                }
            }
            else
            {
                stars[i].SetActive(true);
            }
        }
        if (newStars.Count == 0) yield break;
        float size = 200;
        Color color = newStars[0].GetComponent<SVGImporter.SVGImage>().color;
        color.a = 0;
        foreach (GameObject star in newStars)
        {
            star.SetActive(true);
        }
        // New stars shrink from 200 toward 126 by 10% of the gap per frame while alpha follows
        // (150 - size) / 50: 0 at size 150 and about 0.46 at 127. Afterwards size and alpha snap
        // to 126 and 1.
        while (size > 127)
        {
            foreach(GameObject star in newStars)
            {
                star.GetComponent<RectTransform>().sizeDelta = Vector2.one * size;
                color.a = (150 - size) / 50;
                star.GetComponent<SVGImporter.SVGImage>().color = color;

            }
            size = Mathf.Lerp(size, 126, 0.1f);
            yield return null;
        }
        color.a = 1;
        foreach (GameObject star in newStars)
        {
            star.GetComponent<RectTransform>().sizeDelta = Vector2.one * 126;
            star.GetComponent<SVGImporter.SVGImage>().color = color;
        }
    }

    /// <summary>
    /// Bias starts at stageIndex + 1. The first pass adds (type + bias)(chipIndex + 3)·bias,
    /// raising bias by 3 per cell and doubling it per row. The second pass adds ang·bias, lowering
    /// it by 3 per cell and halving it per row. The sum is then scaled by the star times, which
    /// need a non-zero middle threshold, cubed and reduced modulo 1,000,000,000.
    /// </summary>
    int GenerateHash()
    {
        int hash = 0;
        
        int bias = stageIndex + 1;
        for(int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                hash += (stageData[i, j].type + bias) * (stageData[i, j].chipIndex + 3) * bias;
                bias += 3;
            }
            bias *= 2;
        }
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                hash += stageData[i, j].ang * bias;
                bias -= 3;
            }
            bias /= 2;
        }
        hash *= (starTimes[0] + starTimes[2]) / starTimes[1];
        long cube = hash * hash * hash;
        cube %= 1000000000;
        int ret = (int)cube;
        ret = Mathf.Abs(ret);
        Debug.Log(ret);
        return ret;
    }

    /// <summary>
    /// Copies the current stage, loads the new one into the original holder 5 units toward dir,
    /// then moves both 0.25 units per frame for 20 frames so the new stage lands in place and the
    /// copy slides out.
    /// </summary>
    public IEnumerator MoveStage(int dir, int index)
    {
        GameObject prevStageHolder = Instantiate(stageHolder, stageHolder.transform.position, Quaternion.identity);
        InitGame(index);
        stageHolder.transform.Translate(dir * 5, 0, 0);
        for(int i = 0; i < 20; i++)
        {
            prevStageHolder.transform.Translate(-dir * 5.0f / 20, 0, 0);
            stageHolder.transform.Translate(-dir * 5.0f / 20, 0, 0);
            yield return null;
        }
        Destroy(prevStageHolder);
        stageMoving = false;
    }

    /// <summary>
    /// moveDis eases toward 2 by 20% of the gap per frame, lowering the floor from -5 toward -7 for
    /// Title or raising it from -7 toward -5 for Game, and ends within 0.1 of 2.
    /// </summary>
    public IEnumerator MoveFloor(string mode)
    {
        float moveDis = 0;
        while(Mathf.Abs(2 - moveDis) > 0.1f)
        {
            if (mode == "Title")
            {
                floor.transform.position = new Vector2(0, -5 - moveDis);
            }
            else if (mode == "Game")
            {
                floor.transform.position = new Vector2(0, -7 + moveDis);
            }
            moveDis = Mathf.Lerp(moveDis, 2, 0.2f);
            yield return null;
        }
        if (mode == "Title")
        {
            floor.transform.position = new Vector2(0, -5 - moveDis);
        }
        else if (mode == "Game")
        {
            floor.transform.position = new Vector2(0, -7 + moveDis);
        }
    }
    /// <summary>
    /// Toggles every 2D collider on the candy checker, which StartGame turns on and Init, QuitGame
    /// and GameClear turn off.
    /// </summary>
    public void SetActiveCandyCheckerCollider(bool b)
    {
        Collider2D[] colliders = candyChecker.GetComponents<Collider2D>();
        foreach(Collider2D col in colliders)
        {
            col.enabled = b;
        }
    }
}
