/*
 * Spins its object continuously at 25 degrees per second about the axis named in roateCoordinate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropsControl : MonoBehaviour
{
    private static Dictionary<string, int> starScoreDiction;

    public string roateCoordinate = "Y";        // Define the direction of rotation

    void Start()
    {

    }

    void Update()
    {
        // Any value other than X, Y or Z leaves the object still; scaling by deltaTime keeps the
        // speed independent of frame rate.
        switch (roateCoordinate)
        {
            case "Y":
                transform.Rotate(new Vector3(0, 25 * Time.deltaTime, 0));
                break;
            case "X":
                transform.Rotate(new Vector3(25 * Time.deltaTime, 0, 0));
                break;
            case "Z":
                transform.Rotate(new Vector3(0, 0, 25 * Time.deltaTime));
                break;
        }
    }
}
