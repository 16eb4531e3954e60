/*
 * When the motor enters, passes this trigger's index to RoadHandler.RoadRenderHandler, which moves
 * a road segment ahead.
 */
using UnityEngine;

public class MoveRoad : MonoBehaviour {

    public int index;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.GetComponent<Collider>().tag == GameObjectTagName.MotorAI.ToString())
        {
            ComponentFactory.Get<RoadHandler>().RoadRenderHandler(index);
        }
    }

}
