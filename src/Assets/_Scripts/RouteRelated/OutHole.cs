/*
 * Switches the camera to status 2 when the motor enters, the counterpart to IntoHole's status 1.
 */
using UnityEngine;

public class OutHole : MonoBehaviour
{


    void Update()
    {
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.GetComponent<Collider>().tag == GameObjectTagName.MotorAI.ToString())
        {
            ComponentFactory.Get<CameraControl>().SetCameraStatus(2);
        }  
    }
}
