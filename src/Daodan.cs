/*
 * Flies a missile straight along the world z axis at a speed derived from the current bike. It
 * plays a launch sound only when sound is on, and destroys itself four seconds after Start.
 */
using UnityEngine;

public class Daodan : MonoBehaviour
{
    private const float lifeTime = 4f;
    public AudioClip missileLaunch;
    public GameObject explosion;

    private float creationTime;
    private AudioSource audioSource;
    private bool daodanAlive = true;

    private float Speed = 45;

    void Start()
    {
        // MaxSpeed is divided by 3.6 to convert km/h to m/s, then scaled: a top speed of 180 gives
        // 50 × 2.5 = 125.
        Speed = (GameConfig.Motos[GameConfig.Motos.CurrentIndex].MaxSpeed / 3.6f) * Config.missileSpeedRatio;
        daodanAlive = true;
        creationTime = Time.time;

        if (Config.isPlaySound)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.audio.clip = missileLaunch;
            audioSource.Play();
        }
    }

    void Update()
    {
        if (daodanAlive)
        {
            if (Time.time > creationTime + lifeTime)
            {
                daodanAlive = false;
                Destroy(gameObject);
            }
            else
            {
                transform.rigidbody.velocity = new Vector3(0, 0, Speed);
            }
        }
    }
}
