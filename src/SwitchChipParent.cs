/*
 * col holds the SwitchChip; obj's renderer is registered in color1_obj.
 */
using UnityEngine;

public class SwitchChipParent : MonoBehaviour
{
    public GameObject col, obj;
}
