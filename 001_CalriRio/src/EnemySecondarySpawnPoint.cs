/*
 * Shows and places a second enemy portal. SetPosition moves the single instance and activates its
 * portal object. The portal is deactivated when block generation starts or the map generator
 * controller is hidden. While no instance exists, the static members do nothing and position reads
 * as the world origin.
 */
using UnityEngine;
using CalriRio;



public class EnemySecondarySpawnPoint : Singleton<EnemySecondarySpawnPoint>
{
    public static Vector3 position
    {
        get { return s_InstanceExists ? s_Instance._myTF.position : Vector3.zero; }
    }

    [SerializeField]
    private GameObject _portalGO;

    private Transform _myTF;


    private void OnEnable()
    {
        _myTF = transform;
        RealityMapper.blockGenerationStartedEvent += Hide;
        MapGeneratorController.toggledEvent += OnGeneratorControllerToggled;
    }

    private void OnDisable()
    {
        RealityMapper.blockGenerationStartedEvent -= Hide;
        MapGeneratorController.toggledEvent -= OnGeneratorControllerToggled;
    }

    public static void ToggleInstance(bool show)
    {
        if (s_InstanceExists)
        {
            s_Instance.Toggle(show);
        }
    }

    public static void SetPosition(Vector3 pos)
    {
        if (s_InstanceExists)
        {
            s_Instance._myTF.position = pos;
            // Toggle with no argument shows the portal, so moving it also reveals it.
            s_Instance.Toggle();
        }
    }

    protected void OnGeneratorControllerToggled(bool isShown)
    {
        if (!isShown)
        {
            Toggle(false);
        }
    }

    protected void Hide()
    {
        Toggle(false);
    }

    protected void Toggle(bool show = true)
    {
        _portalGO.SetActive(show);
    }
}
