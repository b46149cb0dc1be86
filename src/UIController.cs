/*
 * Slides the title and game panels in and out, and recolours registered UI elements from the
 * current colour theme. Awake centres the title panels and sets the game panels aside. MoveUI runs
 * as a coroutine: it blocks touches, activates the target UI and eases the panels into place over
 * several frames. It then hides the source UI and unblocks touches. SetTheme applies
 * PC.colorThemes[PC.colorThemeIndex] to every element in its lists; TitleController adds logo
 * letters to color1_obj and MoveUI removes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SVGImporter;

public class UIController : MonoBehaviour
{
    public ProjectController PC;

    [SerializeField] public Camera mainCamera;

    // UI
    public GameObject Title_Down;
    public GameObject Title_Up;
    public GameObject Game_Down;
    public GameObject Game_Up;

    public GameObject noTouchPanel_Title;
    public GameObject noTouchPanel_Game;

    /// <summary>
    /// color1 and color2 take the theme colour with its alpha; the dark and light lists take only
    /// its RGB and keep each element's own alpha.
    /// </summary>
    public List<SVGImage> color1 = new List<SVGImage>();
    public List<SVGImage> color1_dark = new List<SVGImage>();
    public List<SVGImage> color2 = new List<SVGImage>();
    public List<SVGImage> color2_light = new List<SVGImage>();
    public List<SVGRenderer> color1_obj = new List<SVGRenderer>();
    public List<SVGRenderer> color2_obj = new List<SVGRenderer>();
    public List<Text> color1_text = new List<Text>();
    public List<Text> color2_text = new List<Text>();

    void Awake ()
    {
        // 遷移中にスクリーンがタッチできないように
        noTouchPanel_Title.SetActive (false);
        noTouchPanel_Game.SetActive (false);

        // 最初の位置にセット
        if (Title_Down != null) {
            Title_Down.GetComponent<RectTransform> ().localPosition = new Vector2 (0, 0);
        }
        if (Title_Up != null) {
            Title_Up.GetComponent<RectTransform> ().localPosition = new Vector2 (0, 0);
        }
        if (Game_Down != null) {
            // Both game panels start half the screen height up, while MoveUI later parks hidden
            // panels a third of the screen height away, the lower one down and the upper one up.
            Game_Down.GetComponent<RectTransform> ().localPosition = new Vector2 (0, Screen.height / 2f);
        }
        if (Game_Up != null) {
            Game_Up.GetComponent<RectTransform> ().localPosition = new Vector2 (0, Screen.height / 2f);
        }
    }

    public void SetTheme()
    {
        Color color1_dark = PC.colorThemes[PC.colorThemeIndex].color1_dark;
        // new Color(r, g, b) sets alpha to 1; each loop below overwrites that alpha with the
        // element's own, so an image at alpha 0.7 keeps 0.7 while taking the theme's RGB.
        Color color1_dark_ = new Color(color1_dark.r, color1_dark.g, color1_dark.b);
        Color color2_light = PC.colorThemes[PC.colorThemeIndex].color2_light;
        Color color2_light_ = new Color(color2_light.r, color2_light.g ,color2_light.b);

        foreach(SVGImage image in color1) {
            image.color = PC.colorThemes[PC.colorThemeIndex].color1;
        }
        foreach(SVGImage image in this.color1_dark) {
            color1_dark_.a = image.color.a;
            image.color = color1_dark_;
        }
        foreach(SVGImage image in color2) {
            image.color = PC.colorThemes[PC.colorThemeIndex].color2;
        }
        foreach(SVGImage image in this.color2_light) {
            color2_light_.a = image.color.a;
            image.color = color2_light_;
        }
        foreach(SVGRenderer renderer in color1_obj) {
            renderer.color = PC.colorThemes[PC.colorThemeIndex].color1;
        }
        foreach(SVGRenderer renderer in color2_obj) {
            renderer.color = PC.colorThemes[PC.colorThemeIndex].color2;
        }
        foreach(Text text in color1_text) {
            text.color = PC.colorThemes[PC.colorThemeIndex].color1;
        }
        foreach(Text text in color2_text) {
            text.color = PC.colorThemes[PC.colorThemeIndex].color2;
        }
        // The camera background follows the theme as well, so non-UI areas match.
        mainCamera.backgroundColor = PC.colorThemes[PC.colorThemeIndex].background;
    }

    // ゲーム中か否かでUIを切り替える
    // Title: 画面下に消える // Game: 画面上に消える
    public IEnumerator MoveUI(string mode)
    {
        // 遷移中表示
        noTouchPanel_Title.SetActive (true);
        // Both no-touch panels go up for the whole slide, so taps cannot start another transition
        // midway.
        noTouchPanel_Game.SetActive (true);
        // 遷移先のUIを表示
        if (mode == "Title") {
            // The target UI is switched on before sliding, so it is visible while moving in; each
            // Title transition spawns a fresh logo.
            PC.titleUI.SetActive (true);
            PC.titleLogo.SetActive (true);
            PC.TC.GenerateTitleLogo ();
        } else if (mode == "Game") {
            PC.gameUI.SetActive (true);
            if (PC.TC.titleLogo_obj != null) {
                // The dropped logo's letters leave color1_obj, since Drop destroys them.
                foreach (GameObject letter in PC.TC.titleLogo_obj.GetComponent<TitleAnimationController> ().letters) {
                    color1_obj.Remove (letter.GetComponent<SVGRenderer> ());
                }
                StartCoroutine (PC.TC.titleLogo_obj.GetComponent<TitleAnimationController> ().Drop ());
            }
        }
        // For a screen height of 1920, dis is 640 and moveDis closes 20% of the remaining gap per
        // frame (0, 128, 230.4, ...); the gap reaches 1 or less after 29 frames.
        float dis = Screen.height / 3f;
        float moveDis = 0;
        // With a mode other than "Title" or "Game", nothing moves, but the loop still runs its
        // frames before the panels are released.
        while (Mathf.Abs (dis - moveDis) > 1) {
            if (mode == "Title") {
                if (Title_Down != null) {
                    // Incoming panels travel from ±dis to 0 while outgoing ones travel from 0 to
                    // ±moveDis, the lower panel downward and the upper one upward.
                    Title_Down.GetComponent<RectTransform> ().localPosition = new Vector2 (0, -dis + moveDis);
                }
                if (Title_Up != null) {
                    Title_Up.GetComponent<RectTransform> ().localPosition = new Vector2 (0, dis - moveDis);
                }
                if (Game_Down != null) {
                    Game_Down.GetComponent<RectTransform>().localPosition = new Vector2 (0, -moveDis);
                }
                if (Game_Up != null) {
                    Game_Up.GetComponent<RectTransform>().localPosition = new Vector2 (0, moveDis);
                }
            } else if (mode == "Game") {
                // In Game mode the title panels slide out and the game panels slide in.
                if (Title_Down != null) {
                    Title_Down.GetComponent<RectTransform> ().localPosition = new Vector2 (0, -moveDis);
                }
                if (Title_Up != null) {
                    Title_Up.GetComponent<RectTransform> ().localPosition = new Vector2 (0, moveDis);
                }
                if (Game_Down != null) {
                    Game_Down.GetComponent<RectTransform>().localPosition = new Vector2 (0, -dis + moveDis);
                }
                if (Game_Up != null) {
                    Game_Up.GetComponent<RectTransform>().localPosition = new Vector2 (0, dis - moveDis);
                }
            }
            moveDis = Mathf.Lerp (moveDis, dis, 0.2f);
            yield return null;
        }
        // The loop stops up to one unit short, so final positions are snapped exactly.
        moveDis = dis;
        if (mode == "Title") {
                if (Title_Down != null) {
                    Title_Down.GetComponent<RectTransform> ().localPosition = new Vector2 (0, 0);
                }
                if (Title_Up != null) {
                    Title_Up.GetComponent<RectTransform> ().localPosition = new Vector2 (0, 0);
                }
                if (Game_Down != null) {
                    Game_Down.GetComponent<RectTransform>().localPosition = new Vector2 (0, -moveDis);
                }
                if (Game_Up != null) {
                    Game_Up.GetComponent<RectTransform>().localPosition = new Vector2 (0, moveDis);
                }
        } else if (mode == "Game") {
                if (Title_Down != null) {
                    Title_Down.GetComponent<RectTransform> ().localPosition = new Vector2 (0, -moveDis);
                }
                if (Title_Up != null) {
                    Title_Up.GetComponent<RectTransform> ().localPosition = new Vector2 (0, moveDis);
                }
                if (Game_Down != null) {
                    Game_Down.GetComponent<RectTransform>().localPosition = new Vector2 (0, 0);
                }
                if (Game_Up != null) {
                    Game_Up.GetComponent<RectTransform>().localPosition = new Vector2 (0, 0);
                }
        }

        // 遷移元のUIを非表示
        if (mode == "Title") {
            // The source UI is hidden only after the slide, so it stays visible while leaving.
            PC.gameUI.SetActive (false);
        } else if (mode == "Game") {
            PC.titleUI.SetActive (false);
            PC.titleLogo.SetActive (false);
        }
        // Touch returns only once every panel is at its resting place.
        noTouchPanel_Title.SetActive (false);
        noTouchPanel_Game.SetActive (false);
	}
}
