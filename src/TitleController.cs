/*
 * Runs the title screen: paging through unlocked stages, handing play and theme selection on, and
 * spawning the logo. Start shares the inspector-set colour themes with PC and opens on
 * PC.firstStage. Each page move runs PC.GC.MoveStage as a coroutine, and PC.GC's stageMoving flag
 * makes MovePage refuse moves that would overlap. GenerateTitleLogo clones the logo template and
 * registers its letters with UIController for recolouring.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SVGImporter;

public class TitleController : MonoBehaviour
{
    public ProjectController PC;
    public ThemeSelectController themeSelectController;

    [SerializeField] public GameObject caution;
    public GameObject titleLogo;
    public GameObject titleLogo_obj;
    public List<candyThemeUnit> candyThemes = new List<candyThemeUnit>();
    public List<colorThemeUnit> colorThemes = new List<colorThemeUnit>();
    public SVGImage rightArrow;
    public SVGImage leftArrow;
    public Text scoreLabel;
    public Text pageLabel;
    public int pageIndex;

    void Awake()
    {
        Init();
    }

    void Start()
    {
        PC.colorThemes = colorThemes;
        pageIndex = PC.firstStage;
        // Labels are one-based, so pageIndex 0 shows "Stage 1".
        pageLabel.text = "Stage " + (pageIndex + 1);
        GenerateTitleLogo();
    }

    void Init()
    {
    }

    public void ToGame()
    {
        PC.ToGame(pageIndex);
    }

    public void ToStageSelect()
    {
        PC.ToStageSelect();
    }

    public void ToSelectTheme()
    {
        scoreLabel.text = "Score:" + PC.score;
        themeSelectController.Init();
    }

    public void OpenDevWebsite()
    {
        Application.OpenURL("https://twitter.com/Melvoria");
    }

    public void WatchVideo()
    {
    }

    public void MovePage(int dir)
    {
        if(PC.GC.stageMoving) {
            return;
        }

        // The target index must lie in 0..unlockedStageNum - 1; with 3 unlocked and pageIndex 2,
        // dir +1 gives 3, which is not below 3, so nothing happens.
        if(pageIndex + dir < 0 || PC.unlockedStageNum <= pageIndex + dir) {
            return;
        }
        // The flag is raised before the coroutine starts, so taps stay ignored until something
        // clears it.
        PC.GC.stageMoving = true;

        pageIndex += dir;
        pageLabel.text = "Stage " + (pageIndex + 1);
        StartCoroutine(PC.GC.MoveStage(dir, pageIndex));

        SetArrowColor();
    }

    public void GenerateTitleLogo()
    {
        // The local shadows the template field; the clone is activated in case the template is
        // inactive.
        GameObject titleLogo = Object.Instantiate(this.titleLogo, Vector2.zero, Quaternion.identity);
        titleLogo.SetActive(true);
        titleLogo_obj = titleLogo;

        // 色付け
        foreach(GameObject letter in titleLogo.GetComponent<TitleAnimationController>().letters) {
            // Letters join color1_obj so SetTheme recolours the logo; every new logo adds its
            // letters again, and they leave it when the logo drops.
            PC.UIC.color1_obj.Add(letter.GetComponent<SVGRenderer>());
        }
    }

    public void SetArrowColor()
    {
        Color LColor = leftArrow.color;
        Color RColor = rightArrow.color;

        // An arrow at either end fades to alpha 0.7; with one unlocked stage, both fade.
        if(pageIndex == 0) {
            LColor.a = 0.7f;
        } else {
            LColor.a = 1f;
        }

        if(pageIndex == PC.unlockedStageNum - 1) {
            RColor.a = 0.7f;
        } else {
            RColor.a = 1f;
        }

        leftArrow.color = LColor;
        rightArrow.color = RColor;
    }
}
