/*
 * Flips the saved realTurnMode flag between 0 and 1; ProjectController reads it in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
    public void SetTurnMode()
    {
        PlayerPrefs.SetInt("realTurnMode", PlayerPrefs.GetInt("realTurnMode", 0) == 1 ? 0 : 1);
        PlayerPrefs.Save();
    }
}
