/*
 * Each candy adds itself to the controller's firstCandies tally and reacts to triggers. A switch
 * of its own type hides that type's doors while the candy overlaps it, and a jump pad pushes the
 * candy along the pad's rotated up direction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CandyController : MonoBehaviour
{
    public GameController GC;
    public bool drop;
    public int type;
    private Rigidbody2D rb2d;
    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }
    void Start()
    {
        // Only typed candies outside the Title scene are counted.
        if (type != 0)
        {
            if (SceneManager.GetActiveScene().name != "Title")
            {
                GC.firstCandies++;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "SwitchCol")
        {
            Debug.Log(other.gameObject.GetComponent<SwitchChip>().type + " " + type);
            if (other.gameObject.GetComponent<SwitchChip>().type != type) return;
            Debug.Log(889464);
            // type indexes the five door lists, so it must be 0–4; doorsActive stops the doors
            // being hidden twice.
            if (GC.doors[type].Count == 0) return;
            Debug.Log("2章");
            if (!GC.doorsActive[type]) return;
            Debug.Log(364364);
            foreach(GameObject door in GC.doors[type])
            {
                door.SetActive(false);
            }
            GC.doorsActive[type] = false;
        }
        else if (other.gameObject.tag == "Jump")
        {
            Vector2 pow = new Vector2(0, 500);
            // A pad turned 90° makes the (0, 500) push into (-500, 0).
            pow = other.transform.rotation * pow;
            rb2d.AddForce(pow);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag != "SwitchCol") return;
        if (other.gameObject.GetComponent<SwitchChip>().type != type) return;
        if (GC.doors[type].Count == 0) return;
        // Leaving the switch restores the doors only if they were hidden.
        if (GC.doorsActive[type]) return;
        foreach(GameObject door in GC.doors[type])
        {
            door.SetActive(true);
        }
        GC.doorsActive[type] = true;
    }
}
