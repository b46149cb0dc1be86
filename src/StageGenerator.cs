/*
 * Turns a 10x10 stage grid into scene objects, using saved data for PC.firstStage when isSample is
 * set and GC.stageData otherwise. GenerateStage first destroys the previous stage, taking its
 * renderers out of PC.UIC.color1_obj, then spawns panel chips under can and candies under
 * candyHolder. Doors go into GC.doors, switches get their group number, and tinted renderers join
 * color1_obj before PC.SetTheme runs. ChangeCandyTheme reskins the candies kept in
 * generatedCandyList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;

public class StageGenerator : MonoBehaviour
{
    public ProjectController PC;
    public GameController GC;

    public List<GameObject> stageChips = new List<GameObject>();
    public List<SVGAsset> stageChipImage = new List<SVGAsset>();
    public List<candyThemeUnit> candyImage = new List<candyThemeUnit>();
    public GameObject can, candyHolder, defaultStageChip, stageChip_Jump, defaultCandy;

    StageChip[,] stageData;
    public List<GameObject> generatedCandyList = new List<GameObject>();
    public bool isSample;


    void Start()
    {
        // Only the sample stage builds itself on start.
        if (isSample)
            GenerateStage();
    }

    public void GenerateStage()
    {
        DestroyAllChildren();
        InitStage();
    }

    void DestroyAllChildren()
    {
        foreach (Transform t in can.transform)
        {
            // CandyChecker children stay; every other chip leaves color1_obj before being
            // destroyed, and a switch also removes the inner renderer it registered.
            if (t.gameObject.tag != "CandyChecker")
            {
                PC.UIC.color1_obj.Remove(t.GetComponent<SVGRenderer>());
                if (t.GetComponent<SwitchChipParent>() != null)
                    PC.UIC.color1_obj.Remove(t.GetComponent<SwitchChipParent>().obj.GetComponent<SVGRenderer>());
                Destroy(t.gameObject);
            }
        }

        foreach (Transform t in candyHolder.transform)
        {
            Destroy(t.gameObject);
        }
    }

    void InitStage()
    {
        GC.doors.Clear();
        // Five fresh door groups, one per door index 6 to 14, each flagged true in doorsActive.
        for (int i = 0; i < 5; i++)
        {
            GC.doors.Add(new List<GameObject>());
            GC.doorsActive[i] = true;
        }

        generatedCandyList.Clear();

        if (isSample)
        {
            stageData = new StageChip[10, 10];
            StageDataToSave stageDataToSave = new StageDataToSave();
            stageDataToSave = SaveJson.Load<StageDataToSave>(stageDataToSave, "StageData_" + PC.firstStage);

            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    stageData[i, j].type = stageDataToSave.type[i * 10 + j];
                    stageData[i, j].chipIndex = stageDataToSave.chipIndex[i * 10 + j];
                    stageData[i, j].ang = stageDataToSave.ang[i * 10 + j];
                }
            }
        }
        else
        {
            stageData = GC.stageData;
        }

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (stageData[i, j].type == 0)
                {
                    // chipIndex 0 is an empty panel and spawns nothing.
                    if (stageData[i, j].chipIndex != 0)
                    {
                        GameObject obj = Instantiate(stageChips[stageData[i, j].chipIndex], Vector2.zero, Quaternion.identity);
                        obj.transform.parent = can.transform;
                        // Cells are 0.9 units: [0, 0] sits at (-4.05, 4.05), which is the editor
                        // layout at 0.018 scale.
                        obj.transform.localPosition = new Vector2(-4.5f + j * 0.9f + 0.45f, 3.6f - i * 0.9f + 0.45f);
                        obj.transform.localRotation = Quaternion.Euler(0, 0, stageData[i, j].ang * 90);
                        obj.transform.localScale = Vector2.one * 2;

                        if (obj.GetComponent<SVGCollider2D>() != null)
                            obj.GetComponent<SVGCollider2D>().quality = 0.9f;

                        int index = stageData[i, j].chipIndex;

                        // Even indices 6 to 14 are doors in group index / 2 - 3 (6 gives 0, 14
                        // gives 4). Odd indices 5 to 13 are switches in group (index + 1) / 2 - 3,
                        // so switch 5 pairs with door 6. Doors skip color1_obj, switches register
                        // their inner obj, and the last branch takes every other index.
                        if (index % 2 == 0 && index >= 6 && index <= 14)
                        {
                            GC.doors[index / 2 - 3].Add(obj);
                        }
                        else if (index % 2 == 1 && index >= 5 && index <= 13)
                        {
                            PC.UIC.color1_obj.Add(obj.GetComponent<SwitchChipParent>().obj.GetComponent<SVGRenderer>()); 
                            obj.GetComponent<SwitchChipParent>().col.GetComponent<SwitchChip>().type = (index + 1) / 2 - 3;
                        }
                        else if (index % 2 != 0 || index < 6 || index > 14)
                        {
                            PC.UIC.color1_obj.Add(obj.GetComponent<SVGRenderer>());
                        }
                    }
                }
                else if (stageData[i, j].type == 1)
                {
                    GameObject candy = Instantiate(defaultCandy, Vector2.zero, Quaternion.identity);
                    candy.transform.parent = candyHolder.transform;
                    candy.transform.localPosition = new Vector2(-4.5f + j * 0.9f + 0.45f, 3.6f - i * 0.9f + 0.45f);
                    candy.transform.localScale = Vector2.one * 0.95f;

                    // The sample stage leaves GC unset on candies.
                    if (!isSample)
                        candy.GetComponent<CandyController>().GC = GC;

                    candy.GetComponent<CandyController>().type = stageData[i, j].chipIndex;
                    // chipIndex is both the candy type and its image within the current candy
                    // theme.
                    candy.GetComponent<SVGRenderer>().vectorGraphics = candyImage[PC.candyThemeIndex].candies[stageData[i, j].chipIndex];

                    // Candy types 2 and 3 get the circle collider; all others get the box
                    // collider.
                    if (stageData[i, j].chipIndex == 2 || stageData[i, j].chipIndex == 3)
                        candy.GetComponent<CircleCollider2D>().enabled = true;
                    else
                        candy.GetComponent<BoxCollider2D>().enabled = true;

                    generatedCandyList.Add(candy);
                }
            }
        }

        PC.SetTheme();
    }

    public void ChangeCandyTheme()
    {
        // Uses each candy's stored type with the current PC.candyThemeIndex; the list holds only
        // the latest generated stage.
        foreach (GameObject candy in generatedCandyList)
            candy.GetComponent<SVGRenderer>().vectorGraphics = candyImage[PC.candyThemeIndex].candies[candy.GetComponent<CandyController>().type];        
    }
}
