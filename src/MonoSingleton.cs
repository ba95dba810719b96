using UnityEngine;


public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected MonoSingleton() { }

    private static T m_Instance;

    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Search for existing instance.
                m_Instance = FindObjectOfType(typeof(T)) as T;

                // Create new instance if one doesn't already exist.
                if (m_Instance == null)
                {
                    // Need to create a new GameObject to attach the singleton to.
                    var singletonObject = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T));
                    m_Instance = singletonObject.GetComponent<T>();
                    m_Instance.Init();
                }
            }

            return m_Instance;
        }
    }


    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
        }
    }

    public virtual void Init() { }

    private void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
