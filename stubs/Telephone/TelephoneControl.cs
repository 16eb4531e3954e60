// Stand-in for the phone dialler plug-in: logs the number instead of dialling.
using UnityEngine;

public static class TelephoneControl
{
    public static void TelNumber()
    {
        Debug.Log("Telephone: dial " + Config.telNumber1 + "-" + Config.telNumber2);
    }
}
