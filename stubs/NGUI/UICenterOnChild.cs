// Stand-in for NGUI's UICenterOnChild: CenterOn remembers the centred child; nothing moves.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target.gameObject;
    }
}
