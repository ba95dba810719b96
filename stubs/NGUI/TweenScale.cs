// Stand-in for NGUI's TweenScale: from, to and value (the object's local scale); it does not
// animate.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    public void ResetToBeginning()
    {
        value = from;
    }
}
