/*
 * A border marker that, on Start, writes its own position into one of CameraBuild's pan bounds,
 * chosen by myDir, and then deactivates itself.
 */
using UnityEngine;

public class CamBorderBeh : MonoBehaviour
{
    public string myDir;
    CameraBuild cb;
    void Start()
    {
        cb = CameraBuild.cb;
        SetBoundaries();
    }

    public void SetBoundaries()
    {
        // Only "left", "right", "up" and "down" set a bound; any other value sets none, though the
        // marker still deactivates.
        switch (myDir)
        {
            case "left":
                cb.minX = transform.position.x;
                break;
            case "right":
                cb.maxX = transform.position.x;
                break;
            case "up":
                cb.maxY = transform.position.y;
                break;
            case "down":
                cb.minY = transform.position.y;
                break;
        }

        gameObject.SetActive(false);
    }
}
