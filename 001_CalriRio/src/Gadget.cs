using UnityEngine;

/// <summary>
/// Base gadget: set up each time it is shown. By default it stands at the house.
/// </summary>
public class Gadget : MonoBehaviour, IGadgets
{
    public virtual void Init()
    {
        if (!House.instanceExists) return;
        transform.position = House.position;
    }

    protected virtual void OnEnable()
    {
        Init();
    }
}
