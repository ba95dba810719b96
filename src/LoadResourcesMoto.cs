/*
 * Keeps one lazily built set of motorcycle objects, loaded from resources and parented under the
 * object this component sits on. GetAllMoto and GetMoto build the set on first use, then activate
 * all of the objects or just one. DestoryMotos destroys them and clears the array, so the next
 * request builds the set again. Start must run before the first build, because the build parents
 * each object under motoList.
 */
using UnityEngine;

public class LoadResourcesMoto : MonoBehaviour
{
    public static GameObject currMoto;
    private static GameObject[] motoArray = null;
    public static GameObject motoList;

    public static void DestoryMotos()
    {
        for (int i = 0; i < motoArray.Length; i++)
        {
            Object.Destroy(motoArray[i]);
            motoArray[i] = null;

        }
        motoArray = null;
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
    public static GameObject GetMoto(int index)
    {
        if (motoArray == null)
        {
            Instantiate();
        }
        motoArray[index].SetActive(true);
        return motoArray[index];
    }
    private static void Instantiate()
    {
        motoArray = new GameObject[GameConfig.Motos.Count];
        for (int i = 0; i < motoArray.Length; i++)
        {
            // Resource names are numbered from 1 with two digits, so index 0 loads moto01 and
            // index 9 loads moto10; the count comes from GameConfig.Motos.
            Object obj = Resources.Load("Moto_V2/" + string.Format("moto{0:00}", i + 1));
            motoArray[i] = Object.Instantiate(obj) as GameObject;
            motoArray[i].transform.FindChild("guang").gameObject.SetActive(false);
            motoArray[i].transform.FindChild("shadow").gameObject.SetActive(true);
            motoArray[i].transform.parent = motoList.transform;
            motoArray[i].SetActive(false);
        }
    }
    /// <summary>
    ///设置摩托可见
    /// </summary>
    public static void SetShow(bool show)
    {
        for (int i = 0; i < motoArray.Length; i++)
        {
            if (motoArray[i].activeSelf != show)
            {
                motoArray[i].SetActive(show);
            }
        }
    }
    void Start()
    {
        motoList = gameObject;
    }
}
