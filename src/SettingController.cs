using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
    public void SetTurnMode()
    {
    }
}
