/*
 * Keeps this object tilted 90 degrees on X while copying the target's yaw every frame.
 */
using UnityEngine;

public class TitleBotShadow : MonoBehaviour
{

    public Transform target;

    void Update()
    {
        this.transform.eulerAngles = new Vector3(90f, target.eulerAngles.y, 0);
    }

}
