/*
 * Keeps one lazily built set of motorbike objects for the whole game in static fields. The first
 * GetMoto or GetAllMoto call loads one prefab per entry in GameConfig.Motos, enables its shadow
 * child, parents it under the object this component sits on and hides it, so Start must have
 * stored that object in motoList before then. SetShow toggles the set, and DestoryMotos destroys
 * it so the next Get call rebuilds it.
 */
using UnityEngine;

public class LoadResourcesMoto : MonoBehaviour
{
    public static GameObject currMoto;//当前Moto
    static GameObject[] motoArray;

    public static GameObject motoList = null;

    void Start()
    {
        motoList = gameObject;
    }

    static void Instantiate()
    {
        motoArray = new GameObject[GameConfig.Motos.Count];
        for (int i = 0; i < motoArray.Length; i++)
        {
            // Index i maps to a two-digit name, so i = 0 loads Moto_V2/moto01.
            Object pref = Resources.Load("Moto_V2/" + string.Format("moto{0:00}", i + 1));
            motoArray[i] = Instantiate(pref) as GameObject;
            motoArray[i].transform.FindChild("shadow").gameObject.SetActive(true);
            motoArray[i].transform.parent = motoList.transform;
            motoArray[i].SetActive(false);
        }
    }

    public static void DestoryMotos()
    {
        for (int i = 0; motoArray != null && i < motoArray.Length; i++)
        {
            Destroy(motoArray[i]);
            motoArray[i] = null;
        }
        motoArray = null;
    }

    public static void SetShow(bool flag)
    {
        for (int i = 0; motoArray != null && i < motoArray.Length; i++)
        {
            if (motoArray[i].activeSelf != flag)
            {
                motoArray[i].SetActive(flag);
            }
        }
    }

    public static GameObject GetMoto(int index)
    {
        if (motoArray == null)
        {
            Instantiate();
        }
        // Only the requested entry is activated; the others keep whatever state they had.
        motoArray[index].SetActive(true);
        return motoArray[index];
    }

    public static GameObject[] GetAllMoto()
    {
        if (motoArray == null)
        {
            Instantiate();
        }
        SetShow(true);
        return motoArray;
    }
}
