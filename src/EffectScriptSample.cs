/// <summary>
/// Derives from NcEffectBehaviour and declares only empty Unity lifecycle methods, so it adds no
/// behaviour.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{
    private void Awake()
    {
    }

    private void FixedUpdate()
    {
    }

    public void LateUpdate()
    {
    }

    private void OnDrawGizmos()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
