/*
 * Switches the camera to status 1 when the motor enters this trigger, unless needSetCameraStatus
 * has been cleared.
 */
using UnityEngine;

public class IntoHole : MonoBehaviour
{

    public int index;
    public bool needSetCameraStatus = true;
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.GetComponent<Collider>().tag == GameObjectTagName.MotorAI.ToString())
        {
            if (needSetCameraStatus)
            {
                ComponentFactory.Get<CameraControl>().SetCameraStatus(1);
            }
        }  
    }
}
