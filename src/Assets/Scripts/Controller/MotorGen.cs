/*
 * Spawns the player's moto. It picks the prefab for the current moto index, destroys any earlier
 * instance, adds and resets a fresh MotorAI, disables PropsControl and raises the shadow slightly.
 * The save-me path does the same and then moves the moto to the accident point.
 */
using System;
using UnityEngine;


public class MotorGen : MonoBehaviour
{

    MotorAI motorAI;
    /// <summary>
    /// Static, so Clear finds the moto even when called through another MotorGen instance.
    /// </summary>
    private static GameObject motoObj;
    private static int selectMoto;

    void Awake()
    {
        ComponentFactory.Register(this);
    }

    public void GenerateMoto()
    {
        InitMoto();
    }

    /// <summary>
    /// save me时候复活
    /// </summary>
    public void GenerateMotorBySaveMe()
    {
        InitMoto();
        motorAI.ResetBySaveMe(selectMoto);
    }

    public void Clear()
    {
        if (motoObj != null)
        {
            GameObject.Destroy(motoObj);
            motoObj = null;
        }
    }

	void InitMoto()
	{
		string moto = string.Empty;
		string motoName = string.Empty;
		selectMoto = GameConfig.Motos.CurrentIndex;

		// Index 0 maps to the enum name Moto1 and the path Moto_V2/moto01.
		moto = @"Moto" + (GameConfig.Motos.CurrentIndex + 1);
		motoName = @"Moto_V2/" + string.Format("moto{0:00}", GameConfig.Motos.CurrentIndex+1);
		OrignalObjectName tname = (OrignalObjectName)Enum.Parse(typeof(OrignalObjectName), moto);

		Clear();
		GameObject obj = Resource.GetGameObject(motoName, tname);
		motoObj = Instantiate(obj) as GameObject;

		motoObj.GetComponent<PropsControl>().enabled = false;
		motorAI = motoObj.AddComponent<MotorAI>();
		motorAI.Reset(selectMoto);
		GameObject shadow = motoObj.transform.FindChild("shadow").gameObject;
		shadow.SetActive(true);
		shadow.transform.position += new Vector3(0f, 0.1f, 0f);
    }
}
