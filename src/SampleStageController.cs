/*
 * Rocks this object up to ±20° on a sine, advancing 0.02 rad per frame, about 314 frames per
 * cycle.
 */
using UnityEngine;

public class SampleStageController : MonoBehaviour
{
    private float angle;
    void Start()
    {
        angle = 0;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Euler(0, 0, 20 * Mathf.Sin(angle));
        angle += 0.02f;
        angle %= 2 * Mathf.PI;
    }
}
