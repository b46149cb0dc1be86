/*
 * Holds one grid cell's type, chip index and angle, plus its scene object. Editor cells forward
 * clicks with their i, j coordinates only while the mouse button is held.
 */
using UnityEngine;

[System.Serializable]
public struct StageChip{
    public int type;
    public int chipIndex;
    public int ang;
    public GameObject obj;
}

public class StageChipInfo : MonoBehaviour
{
    #region controller
    public StageEditorController stageEditorController;
    #endregion
    public int i;
    public int j;

    public void ChangeStageData()
    {
        if (Input.GetMouseButton(0))
        {
            stageEditorController.ChangeStageData(i, j);
        }
    }
}


public class StageChipBtnInfo : MonoBehaviour
{
    public int type;
    public int index;
}
