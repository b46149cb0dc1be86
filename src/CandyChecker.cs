/*
 * Counts each candy that enters the checker's trigger once, using its drop flag. A type 0 candy
 * ends the game, and reaching firstCandies drops clears it.
 */
using UnityEngine;

public class CandyChecker : MonoBehaviour
{
    public GameController GC;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.gameObject.CompareTag("Candy")) return;
        CandyController candy = other.GetComponent<CandyController>();
        if (candy.drop) return;
        candy.drop = true;
        if (candy.type == 0)
        {
            GC.GameOver();
            return;
        }
        GC.droppedCandies++;
        if (GC.droppedCandies == GC.firstCandies)
        {
            GC.GameClear();
        }
    }
}
