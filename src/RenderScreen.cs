/*
 * Toggles DeadEffect through the ShowDeadEffect event, whose options[0] must be a bool. The
 * handler stays registered from Awake to OnDestroy, so it still works after Start disables this
 * component.
 */
using UnityEngine;

public class RenderScreen : MonoBehaviour
{

	public DeadEffect _deadEffect;

    private bool _showDeadEffect;

    void Awake()
    {
        _showDeadEffect = false;
        EventDispatcher.RegEvent("ShowDeadEffect", ShowDeadEffect);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent("ShowDeadEffect", ShowDeadEffect);
    }

    private object[] ShowDeadEffect(bool needCallBack, object[] options)
    {
        _showDeadEffect = (bool)options[0];
        _deadEffect.enabled = _showDeadEffect;
        return null;
    }

    void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
    }
}
