/*
 * Hides or re-shows the cars tagged car when the motor passes. A hiding door collects them into
 * the shared static array, and a showing door reactivates that same array.
 */
using UnityEngine;

public class GoldDoorCollider : MonoBehaviour
{
    public bool isShowCar;
    public static GameObject[] cars;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.GetComponent<Collider>().tag == GameObjectTagName.MotorAI.ToString())
        {
            if (!isShowCar)
            {
                // The search runs only when hiding, because FindGameObjectsWithTag returns active
                // objects only and would miss cars that are already hidden.
                cars = GameObject.FindGameObjectsWithTag(GameObjectTagName.car.ToString());
            }
            foreach(GameObject carObj in cars)
            {
                carObj.SetActive(isShowCar);
            }
        }
    }
}
