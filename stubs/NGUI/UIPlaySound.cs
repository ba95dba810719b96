// Stand-in for NGUI's UIPlaySound: it keeps its clip; nothing is heard.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;

    public void Play()
    {
    }
}
