/*
 * When the motor enters this trigger in distance mode and no crash has happened, the object's
 * renderer is shown four seconds later.
 */
using UnityEngine;

public class CompletedTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider col)
    {
        if (GameConfig.Modes.CurrentType == ModeType.Distance
            && col.gameObject.tag == GameObjectTagName.MotorAI.ToString()
            && !Config.isCrash)
        {
            Invoke("CompletedShow", 4f);
        }
    }

    private void CompletedShow()
    {
        transform.renderer.enabled = true;
    }

 
}
