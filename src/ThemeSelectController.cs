/*
 * Theme shop with two swipeable rows of buttons, candy themes on top and color themes below. Init
 * loads the owned flags, rebuilds both rows at 350-unit spacing and resets both selections to the
 * first theme. A mouse press starts a Scroll coroutine unless one is running; it drags the row
 * under the press, snaps it by one button and updates selectedCandyTheme or selectedColorTheme. A
 * button press buys and applies its theme only if it is the selected one. It deducts PC.score when
 * the theme is not yet owned, saves ownership with SaveJson and saves the choice with PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class ThemeSelectController : MonoBehaviour
{
    public ProjectController PC;
    public StageGenerator SG;
    public List<candyThemeUnit> candyThemes = new List<candyThemeUnit>();
    public List<colorThemeUnit> colorThemes = new List<colorThemeUnit>();
    public List<int> candyThemesPrice = new List<int>();
    public List<int> colorThemesPrice = new List<int>();
    /// <summary>
    /// Owned flags, kept parallel to candyThemes and colorThemes.
    /// </summary>
    List<bool> boughtCandyTheme = new List<bool>();
    List<bool> boughtColorTheme = new List<bool>();
    public List<GameObject> generatedCandyThemeBtns = new List<GameObject>();
    public List<GameObject> generatedColorThemeBtns = new List<GameObject>();
    public GameObject CandyBtnPrefab, ThemeBtnPrefab, candyThemeHolder, ColorThemeHolder;

    /// <summary>
    /// Set while a Scroll coroutine runs, so presses during a drag or snap start no second one.
    /// </summary>
    bool moving;
    int selectedCandyTheme, selectedColorTheme;
    public Text scoreLabel;

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !moving)
        {
            moving = true;
            StartCoroutine(Scroll());
        }
    }

    public void Init()
    {
        boughtCandyTheme = SaveJson.Load<List<bool>>(boughtCandyTheme, "BoughtCandyTheme");
        boughtColorTheme = SaveJson.Load<List<bool>>(boughtColorTheme, "BoughtColorTheme");

        // If either saved list does not match its theme count, including when it is empty, both
        // lists are reset with only theme 0 owned.
        if (boughtCandyTheme.Count != candyThemes.Count || boughtColorTheme.Count != colorThemes.Count)
        {
            boughtCandyTheme = new List<bool>(new bool[candyThemes.Count]);
            boughtCandyTheme[0] = true;

            boughtColorTheme = new List<bool>(new bool[colorThemes.Count]);
            boughtColorTheme[0] = true;
        }

        moving = false;
        selectedCandyTheme = 0;
        selectedColorTheme = 0;
        scoreLabel.text = "Score:" + PC.score;
        

        RectTransform rt = candyThemeHolder.GetComponent<RectTransform>();
        // Both rows return to x = 0, which lines up button 0 with the selections reset above.
        rt.localPosition = new Vector2(0, rt.localPosition.y);
        rt = ColorThemeHolder.GetComponent<RectTransform>();
        rt.localPosition = new Vector2(0, rt.localPosition.y);

        foreach (Transform t in candyThemeHolder.transform)
            Destroy(t.gameObject);

        foreach (Transform t in ColorThemeHolder.transform)
            Destroy(t.gameObject);

        generatedCandyThemeBtns.Clear();
        generatedColorThemeBtns.Clear();

        for (int i = 0; i < candyThemes.Count; i++)
        {
            GameObject candy = Instantiate(CandyBtnPrefab, Vector2.zero, Quaternion.identity);
            candy.transform.parent = candyThemeHolder.transform;

            rt = candy.GetComponent<RectTransform>();
            // Button i sits at x = i * 350, so each 350-unit shift of the holder brings the next
            // button to x = 0.
            rt.localPosition = new Vector2(i * 350, -80);
            rt.localScale = Vector2.one;

            // The preview is image 1 of the theme.
            candy.GetComponent<SVGImage>().vectorGraphics = candyThemes[i].candies[1];

            ThemeIconInfo themeIconInfo = candy.GetComponent<ThemeIconInfo>();
            themeIconInfo.themeIndex = i;
            themeIconInfo.type = 0;
            themeIconInfo.TC = this;

            themeIconInfo.price.text = string.Empty + candyThemesPrice[i];

            if (boughtCandyTheme[i])
                themeIconInfo.shadow.gameObject.SetActive(false);

            generatedCandyThemeBtns.Add(candy);
        }

        // The count comes from colorThemes, but the preview colors are read from PC.colorThemes.
        for (int i = 0; i < colorThemes.Count; i++)
        {
            GameObject theme = Instantiate(ThemeBtnPrefab, Vector2.zero, Quaternion.identity);
            theme.transform.parent = ColorThemeHolder.transform;

            rt = theme.GetComponent<RectTransform>();
            rt.localPosition = new Vector2(i * 350, 120);
            rt.localScale = Vector2.one * 0.8f;

            ThemeIconInfo themeIconInfo = theme.GetComponent<ThemeIconInfo>();
            themeIconInfo.themeIndex = i;
            themeIconInfo.type = 1;
            themeIconInfo.TC = this;

            themeIconInfo.back.color = PC.colorThemes[i].background;
            themeIconInfo.can.color = PC.colorThemes[i].color1;
            themeIconInfo.btn.color = PC.colorThemes[i].color1;
            themeIconInfo.btn_1.color = PC.colorThemes[i].color2;

            themeIconInfo.price.text = string.Empty + colorThemesPrice[i];

            if (boughtColorTheme[i])
                themeIconInfo.shadow.gameObject.SetActive(false);

            generatedColorThemeBtns.Add(theme);
        }
    }

    public void SetCandyTheme(int index)
    {
        // An unowned theme the player cannot afford is ignored.
        if (!boughtCandyTheme[index] && PC.score < candyThemesPrice[index])
            return;

        // Only the button at the current scroll position responds, so tapping a neighbour neither
        // buys nor applies it.
        if (selectedCandyTheme != index)
            return;

        // Payment happens only when the theme is unowned: a score of 500 and a price of 300 leave
        // 200, which is saved before the theme is applied.
        if (!boughtCandyTheme[index])
        {
            PC.score -= candyThemesPrice[index];
            PC.SaveScore();
            scoreLabel.text = "Score:" + PC.score;
        }

        PC.candyThemeIndex = index;
        PlayerPrefs.SetInt("CandyTheme", index);
        // Reskins candies already on the stage.
        SG.ChangeCandyTheme();
        PlayerPrefs.Save();


        // Marking and saving happen after payment; for an owned theme this changes nothing.
        boughtCandyTheme[index] = true;
        SaveJson.Save<List<bool>>(boughtCandyTheme, "BoughtCandyTheme");
        generatedCandyThemeBtns[index].GetComponent<ThemeIconInfo>().shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same flow as SetCandyTheme for color themes, ending in PC.SetTheme instead of a candy
    /// reskin.
    /// </summary>
    public void SetTheme(int index)
    {
        if (!boughtColorTheme[index] && PC.score < colorThemesPrice[index])
            return;

        if (selectedColorTheme != index)
            return;

        if (!boughtColorTheme[index])
        {
            PC.score -= colorThemesPrice[index];
            PC.SaveScore();
            scoreLabel.text = "Score:" + PC.score;
        }

        PC.colorThemeIndex = index;
        PlayerPrefs.SetInt("Theme", index);
        PC.SetTheme();
        PlayerPrefs.Save();

        boughtColorTheme[index] = true;
        SaveJson.Save<List<bool>>(boughtColorTheme, "BoughtColorTheme");
        generatedColorThemeBtns[index].GetComponent<ThemeIconInfo>().shadow.gameObject.SetActive(false);
    }

    IEnumerator Scroll()
    {
        // The row is chosen by where the press starts: above half the screen height is the candy
        // row.
        RectTransform rt = (Input.mousePosition.y > Screen.height / 2 ? candyThemeHolder : ColorThemeHolder).GetComponent<RectTransform>();
        bool selectedType = Input.mousePosition.y > Screen.height / 2;
        float firstMousePos = Input.mousePosition.x;
        float firstPanelPos = rt.localPosition.x;

        while (Input.GetMouseButton(0))
        {
            // The row follows the pointer's horizontal movement from the press point while the
            // button is held.
            rt.localPosition = new Vector2(firstPanelPos + Input.mousePosition.x - firstMousePos, rt.localPosition.y);
            yield return null;
        }

        float lastPos = Input.mousePosition.x;
        Vector2 targetPos = rt.localPosition;

        // A drag wider than a tenth of the screen, which is over 108 pixels on a 1080-wide screen,
        // steps one button; anything shorter snaps back.
        if (Mathf.Abs(lastPos - firstMousePos) > Screen.width / 10)
        {
            // Dragging right goes to the previous theme and dragging left to the next; at either
            // end the row returns to its start position.
            if (lastPos - firstMousePos > 0)
            {
                if ((selectedType && selectedCandyTheme == 0) || (!selectedType && selectedColorTheme == 0))
                    targetPos = new Vector2(firstPanelPos, rt.localPosition.y);
                else
                {
                    targetPos = new Vector2(firstPanelPos + 350, rt.localPosition.y);

                    if (selectedType)
                        selectedCandyTheme--;
                    else
                        selectedColorTheme--;
                }
            }
            else
            {
                if ((selectedType && selectedCandyTheme == candyThemes.Count - 1) || (!selectedType && selectedColorTheme == colorThemes.Count - 1))
                    targetPos = new Vector2(firstPanelPos, rt.localPosition.y);
                else
                {
                    targetPos = new Vector2(firstPanelPos - 350, rt.localPosition.y);
                    if (selectedType)
                        selectedCandyTheme++;
                    else
                        selectedColorTheme++;
                }
            }
        }
        else
            targetPos = new Vector2(firstPanelPos, rt.localPosition.y);

        // Eases halfway to the target each frame until within 5% of the screen width, then snaps
        // and clears moving.
        while (Mathf.Abs(rt.localPosition.x - targetPos.x) / Screen.width > 0.05f)
        {
            rt.localPosition = Vector2.Lerp(rt.localPosition, targetPos, 0.5f);
            yield return null;
        }

        rt.localPosition = targetPos;
        moving = false;
    }
}
