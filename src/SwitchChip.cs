/*
 * Switch group 0 to 4, assigned by StageGenerator from chipIndex.
 */
using UnityEngine;

public class SwitchChip : MonoBehaviour
{
    public int type;
}
