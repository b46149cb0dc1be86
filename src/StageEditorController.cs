/*
 * Edits a 10x10 stage where each cell holds a type (0 panel, 1 candy), an image index and a
 * quarter-turn angle. Palette calls set the current selection, ChangeStageData copies it into a
 * cell, and Init rebuilds one UI object per cell from stageData. SaveStageData flattens the grid
 * with the star times and a hash, writes it, reads it back and logs whether every value matched.
 * ReLoadStage loads a stage and then calls Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

/// <summary>
/// Wraps an array so the inspector can hold one button list per chip type, read as
/// stageChipBtns[type].obj[index].
/// </summary>
[System.Serializable]
public class GameObject2
{
    public GameObject[] obj;
}

public class StageEditorController : MonoBehaviour
{
    public GameObject2[] stageChipBtns;
    public List<SVGAsset> panelImages = new List<SVGAsset>(), candyImages = new List<SVGAsset>();
    public GameObject emptyPanel, stageParent;

    public int selectedChipType;
    /// <summary>
    /// Quarter turns per palette entry, indexed [type, chipIndex]; only type 0 entries from index 2
    /// up are ever changed.
    /// </summary>
    public int[,] selectedChipAngles = new int[2, 100];
    public int selectedChipIndex;

    public InputField[] starTimeInput = new InputField[3];
    public InputField stageIndexInput, stageIndexToLoadInput;

    /// <summary>
    /// Indexed [row, column]; Init never clears it, so data loaded by LoadStageData is what Init
    /// draws.
    /// </summary>
    StageChip[,] stageData = new StageChip[10, 10];
    StageDataToSave rawStageData;
    int[] starTimes = new int[3];
    int stageIndex;


    void Start()
    {
        stageIndex = 0;
        starTimes[0] = 30;
        starTimes[1] = 20;
        starTimes[2] = 10;
        Init();
    }

    void Init()
    {
        selectedChipType = 0;
        selectedChipIndex = 1;
        rawStageData = new StageDataToSave();

        foreach (Transform t in stageParent.transform)
            if (t.gameObject.tag != "Grid")
                Destroy(t.gameObject);

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                GameObject obj = Instantiate(emptyPanel);
                obj.transform.parent = stageParent.transform;
                RectTransform rt = obj.GetComponent<RectTransform>();
                // Cells are 50 units, with rows going down and columns going right: [0, 0] sits at
                // (-225, 225) and [9, 9] at (225, -225).
                rt.localPosition = new Vector2(-250 + j * 50 + 25, 200 - i * 50 + 25);

                stageData[i, j].obj = obj;

                // Panels are 50x50 and moved to sibling index 1, candies 70x70 and moved late so
                // they draw over panels; either is turned ang * 90 degrees.
                if (stageData[i, j].type == 0)
                {
                    stageData[i, j].obj.GetComponent<SVGImage>().vectorGraphics = panelImages[stageData[i, j].chipIndex];
                    stageData[i, j].obj.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
                    stageData[i, j].obj.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, stageData[i, j].ang * 90);
                    stageData[i, j].obj.transform.SetSiblingIndex(1);
                }
                else
                {
                    stageData[i, j].obj.GetComponent<SVGImage>().vectorGraphics = candyImages[stageData[i, j].chipIndex];
                    stageData[i, j].obj.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
                    stageData[i, j].obj.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, stageData[i, j].ang * 90);
                    stageData[i, j].obj.transform.SetSiblingIndex(100);
                }

                StageChipInfo stageChipInfo = obj.GetComponent<StageChipInfo>();
                stageChipInfo.i = i;
                stageChipInfo.j = j;
                stageChipInfo.stageEditorController = this;
            }
        }
    }

    public void ChangeStageData(int i, int j)
    {
        stageData[i, j].type = selectedChipType;
        stageData[i, j].chipIndex = selectedChipIndex;
        stageData[i, j].ang = selectedChipAngles[selectedChipType, selectedChipIndex];

        if (selectedChipType == 0)
        {
            stageData[i, j].obj.GetComponent<SVGImage>().vectorGraphics = panelImages[selectedChipIndex];
            stageData[i, j].obj.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            stageData[i, j].obj.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, stageData[i, j].ang * 90);
            stageData[i, j].obj.transform.SetSiblingIndex(1);
        }
        else
        {
            stageData[i, j].obj.GetComponent<SVGImage>().vectorGraphics = candyImages[selectedChipIndex];
            stageData[i, j].obj.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
            stageData[i, j].obj.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, stageData[i, j].ang * 90);
            stageData[i, j].obj.transform.SetSiblingIndex(100);
        }
    }

    public void ChangeStarTime(int i)
    {
        int newTime;
        // Rejects non-numbers and any value that would break strictly falling times: index 0 must
        // stay above index 1, index 1 between its neighbours, and index 2 below index 1. With 30,
        // 20, 10, entering 25 at index 2 fails and the field shows 10 again.
        if (!int.TryParse(starTimeInput[i].text, out newTime) || !(i < 1 || starTimes[i - 1] > newTime) || !(i > 1 || starTimes[i + 1] < newTime))
        {
            starTimeInput[i].text = starTimes[i] + string.Empty;
            return;
        }
        starTimes[i] = newTime;
    }

    public void SelectStageChip(int type)
    {
        selectedChipType = 0;
        selectedChipIndex = type;
    }

    public void selectCandy(int type)
    {
        selectedChipType = 1;
        selectedChipIndex = type;
    }

    public void SetStageIndex()
    {
        stageIndex = int.Parse(stageIndexInput.text);
    }

    public void SetStageChipAngle(int ang)
    {
        // Only panel chips from index 2 up can be rotated; other selections ignore the call.
        if (!(selectedChipType == 0 && selectedChipIndex >= 2))
            return;

        selectedChipAngles[selectedChipType, selectedChipIndex] += ang;
        // Keeps the turn count within one revolution, so 3 + 1 becomes 0. C# remainder keeps the
        // dividend's sign, so a negative step from 0 leaves -1, which is the same orientation as
        // 3.
        selectedChipAngles[selectedChipType, selectedChipIndex] %= 4;

        stageChipBtns[selectedChipType].obj[selectedChipIndex].GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, selectedChipAngles[selectedChipType, selectedChipIndex] * 90);
    }

    public void SaveStageData()
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                // Slots are row-major at i * 10 + j, so cell [2, 5] is slot 25.
                rawStageData.type[i * 10 + j] = stageData[i, j].type;
                rawStageData.chipIndex[i * 10 + j] = stageData[i, j].chipIndex;
                rawStageData.ang[i * 10 + j] = stageData[i, j].ang;
            }
        }

        // Stores the array itself, not a copy.
        rawStageData.time = starTimes;
        rawStageData.hash = GenerateHash();

        SaveJson.Save<StageDataToSave>(rawStageData, "StageData_" + stageIndex);
        // Reading the file back makes the checks below compare against what was actually stored.
        rawStageData = SaveJson.Load<StageDataToSave>(rawStageData, "StageData_" + stageIndex);

        bool isAllMatch = true;
        for (int i = 0; i < 10; i++)
            for (int j = 0; j < 10; j++)
                if (stageData[i, j].type != rawStageData.type[i * 10 + j] || stageData[i, j].chipIndex != rawStageData.chipIndex[i * 10 + j] || stageData[i, j].ang != rawStageData.ang[i * 10 + j])
                    isAllMatch = false;

        for (int i = 0; i < 3; i++)
            if (starTimes[i] != rawStageData.time[i])
                isAllMatch = false;

        if (isAllMatch)
            Debug.Log("Save Successful");
        else
            Debug.Log("Save Failed");
    }

    void LoadStageData(int index)
    {
        rawStageData = SaveJson.Load<StageDataToSave>(rawStageData, "StageData_" + index);

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                stageData[i, j].type = rawStageData.type[i * 10 + j];
                stageData[i, j].chipIndex = rawStageData.chipIndex[i * 10 + j];
                stageData[i, j].ang = rawStageData.ang[i * 10 + j];
            }
        }

        // Shares the loaded array rather than copying it.
        starTimes = rawStageData.time;
    }

    public void ReLoadStage()
    {
        LoadStageData(int.Parse(stageIndexToLoadInput.text));
        Init();
    }

    int GenerateHash()
    {
        int hash = 0, key = stageIndex + 1;

        // First pass: each cell adds (type + key) * (chipIndex + 3) * key, where key starts at
        // stageIndex + 1, rises by 3 per cell and doubles after each row. For stage 0 with empty
        // cells, the first terms are 1 * 3 * 1 = 3 and 4 * 3 * 4 = 48.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                hash += (stageData[i, j].type + key) * (stageData[i, j].chipIndex + 3) * key;
                key += 3;
            }

            key *= 2;
        }

        // Second pass adds angle * key, with key falling by 3 per cell and halved by integer
        // division after each row.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                hash += stageData[i, j].ang * key;
                key -= 3;
            }

            key /= 2;
        }

        // Integer division: the default times 30, 20, 10 give (30 + 10) / 20 = 2.
        hash *= (starTimes[0] + starTimes[2]) / starTimes[1];

        // The sums and the cube can pass int and long range and then wrap in C#'s default
        // unchecked context. The remainder stays strictly between -1e9 and 1e9, so the absolute
        // result is 0 to 999,999,999.
        long cube = (long)hash * hash * hash;
        cube %= (int)1E9;
        int result = (int)cube;
        result = Mathf.Abs(result);

        Debug.Log(result);

        return result;
    }
}
