/*
 * Stage select screen showing 16 stages per page on a fixed 4x4 set of icons. Each page change
 * renumbers the icons, hides those past PC.stageNum, shows the lock image beyond
 * PC.unlockedStageNum and replays a grow animation. StartGame opens only unlocked stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class StageSelectController : MonoBehaviour
{
    public ProjectController PC;

    public GameObject[] stageIconList_ = new GameObject[16];
    public GameObject[,] stageIconList = new GameObject[4, 4];
    int page;

    public GameObject stageIcon, stageIconsFolder;
    public SVGAsset stageIcon_normal, stageIcon_locked;
    public Text pageLabel;


    void Awake()
    {
        
    }

    void Start()
    {
        if (PC.playingStagesNum == 0)
            PC.UnlockStages();

        page = 1;
        Init();
        PC.UIC.SetTheme();
        pageLabel.text = page + string.Empty;
    }

    void Init()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // The flat inspector list is mapped row-major, so icon 5 becomes [1, 1].
                stageIconList[i, j] = stageIconList_[i * 4 + j];
                stageIconList[i, j].GetComponent<StageIconInfo>().stageSelectController = this;
            }
        }

        setStageIcon();
    }

    public void movePage(int dir)
    {
        // Page count is stageNum / 16 rounded up, so 40 stages allow pages 1 to 3.
        if (0 < page + dir && page + dir <= (int)Mathf.Ceil((float)PC.stageNum / 16))
        {
            page += dir;
            setStageIcon();
            pageLabel.text = page + string.Empty;
        }
    }

    void setStageIcon()
    {
        // First stage number on the page: page 2 starts at 17.
        int index = 16 * (page - 1) + 1;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                GameObject obj = stageIconList[i, j];
                obj.GetComponent<StageIconInfo>().index = index;

                // Slots past the last stage are hidden but still use up a number.
                if (index > PC.stageNum)
                {
                    obj.SetActive(false);
                    index++;
                    continue;
                }
                else
                {
                    obj.SetActive(true);
                }

                GameObject number = obj.GetComponent<StageIconInfo>().number;

                if (PC.unlockedStageNum < index)
                {
                    obj.GetComponent<StageIconInfo>().number.SetActive(false);
                    obj.GetComponent<StageIconInfo>().image.SetActive(true);
                    number.SetActive(false);
                }
                else
                {
                    obj.GetComponent<StageIconInfo>().number.SetActive(true);
                    obj.GetComponent<StageIconInfo>().image.SetActive(false);
                    number.SetActive(true);
                    number.GetComponent<Text>().text = index + string.Empty;
                }

                Color c = obj.GetComponent<SVGImage>().color;

                // Icons whose stageInfo entry is true draw at 0.7 alpha.
                c.a = PC.stageInfo[index - 1] ? 0.7f : 1f;

                obj.GetComponent<SVGImage>().color = c;

                index++;
            }
        }

        StartCoroutine(IconAnimation());
    }
    

    public void StartGame(int index)
    {
        // index is zero-based, so stage index + 1 must be within unlockedStageNum.
        if (index + 1 <= PC.unlockedStageNum)
            PC.ToGame(index);
    }

    public void ToTitle()
    {
        PC.ToTitle();
    }

    IEnumerator IconAnimation()
    {
        float size = 0.5f;

        // Each frame closes a third of the gap to full size: 0.5, 0.67, 0.78, 0.85, 0.90, 0.93.
        // Then 0.956 rounds to 1.0, which ends the loop, and the scale snaps to 1.
        while (Mathf.Round(size * 10) / 10 < 1)
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    stageIconList[i, j].GetComponent<RectTransform>().localScale = Vector2.one * size;

            size += (1 - size) / 3;
            yield return null;
        }

        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                stageIconList[i, j].GetComponent<RectTransform>().localScale = Vector2.one;
    }
}
