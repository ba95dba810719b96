using UnityEngine;

/// <summary>
/// Plain data holder for one tracked finger's touch state: its index, positions, deltas, tap count,
/// phase, gesture and picked object.
/// </summary>
public class Finger
{
    public int fingerIndex;

    public int touchCount;

    public Vector2 startPosition;

    public Vector2 complexStartPosition;

    public Vector2 position;

    public Vector2 deltaPosition;

    public Vector2 oldPosition;

    public int tapCount;

    public float deltaTime;

    public TouchPhase phase;

    public EasyTouch.GestureType gesture;

    public GameObject pickedObject;
}
