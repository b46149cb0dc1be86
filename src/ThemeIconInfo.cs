/*
 * Theme shop button: type 0 sends themeIndex to SetCandyTheme and any other type sends it to
 * SetTheme; shadow covers unowned themes.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class ThemeIconInfo : MonoBehaviour
{
    public SVGImage shadow, back, can, btn, btn_1;
    public int themeIndex, type;
    public Text price;
    public ThemeSelectController TC;

    public void SetTheme()
    {
        if (type == 0)
            TC.SetCandyTheme(themeIndex);
        else
            TC.SetTheme(themeIndex);
    }
}
