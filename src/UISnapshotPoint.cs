/*
 * Stores camera projection settings as inspector fields; its Start and Update are empty.
 */
using UnityEngine;

public class UISnapshotPoint : MonoBehaviour
{
    public bool isOrthographic;
    public float nearClip;
    public float farClip;
    public int fieldOfView;
    public float orthoSize;

    void Start()
    {

    }

    void Update()
    {

    }
}
