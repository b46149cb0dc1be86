/*
 * Click handler that passes this icon's one-based stage number to StartGame as zero-based.
 */
using UnityEngine;

public class StageIconInfo : MonoBehaviour
{
    public StageSelectController stageSelectController;
    public GameObject number, image;
    public int index;

    public void OnClick()
    {
        Debug.Log(index);
        stageSelectController.StartGame(index - 1);
    }
}
