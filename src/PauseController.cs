/*
 * Pulses three circles in turn: each scales between 1 and 1.5 on the positive half of a sine and
 * lags the previous one by 60°. The angle steps 3° per frame, so one cycle takes 120 frames.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    private float angle;
    private float[] circlesFirstPos = new float[3];
    const float pi = 3.1416f;
    public GameObject[] circles = new GameObject[3];

    void Awake()
    {
        for(int i = 0; i < 3; i++)
        {
            circlesFirstPos[i] = circles[i].GetComponent<RectTransform>().localPosition.y;
        }
        angle = 0;
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < 3; i++)
        {
            circles[i].GetComponent<RectTransform>().localScale = Vector2.one * (1 + Mathf.Max(0, Mathf.Sin((angle - i * 60) / 180 * pi)) / 2);
        }
        angle = (angle + 3) % 360;
    }
}
