/*
 * The trigger does nothing here; candies apply the jump push themselves.
 */
using UnityEngine;

public class JumpChip : MonoBehaviour
{
    
    void OnTriggerEnter2D(Collider2D other)
    {
    }

}
