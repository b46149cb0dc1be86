/*
 * Shows one basket on the title logo, and Drop knocks the logo's letters loose and then destroys
 * the logo. On first launch Start reveals basket 0 and records the launch in PlayerPrefs; on later
 * launches it shows a random basket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleAnimationController : MonoBehaviour
{
    [SerializeField] GameObject[] baskets;
    public GameObject[] letters;

    int basketIndex;

    void Start()
    {
        if (PlayerPrefs.GetInt ("IsFirstLaunch", 0) == 0) {
            basketIndex = 0;
            PlayerPrefs.SetInt ("IsFirstLaunch", 1);
            PlayerPrefs.Save ();
        } else {
            // The int overload excludes the max, so this yields 0 to baskets.Length - 1.
            basketIndex = Random.Range (0, baskets.Length);
        }
        baskets[basketIndex].SetActive (true);
    }

    public IEnumerator Drop()
    {
        if (this.gameObject == null) {
            yield break;
        }

        // With its collider off, each letter falls freely after an impulse of x in -500..500 and y
        // in 100..500.
        foreach (GameObject letter in letters) {
            letter.GetComponent<Collider2D> ().enabled = false;
            letter.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (-500f, 500f), Random.Range (100f, 500f)));
        }
        yield return new WaitForSeconds (5);
        Destroy (this.gameObject);
    }
}
