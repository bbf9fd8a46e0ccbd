/*
 * Places the main enemy portal. Each starting-path event moves the instance to the given point and
 * shows the portal. The portal is hidden when block generation starts or the generator controller
 * is hidden. After an AR map is generated, SetRotation matches the portal's orientation to the
 * block beneath it.
 */
using UnityEngine;
using CalriRio;
using System.Collections;



public class EnemySpawnPoint : Singleton<EnemySpawnPoint>
{
	public static Vector3 position
    {
        get { return s_InstanceExists ? s_Instance._myTF.position : Vector3.zero; }
    }

    [SerializeField]
    private GameObject _portalGO;

    private Transform _myTF;
    private Transform _myParent;

    
    private void OnEnable()
    {
        _myTF = transform;
        MapGenerator.startingPathGeneratedEvent += SetPortalPosition;
		StaticMap.newStartingPathGeneratedEvent += SetPortalPosition;
        RealityMapper.blockGenerationStartedEvent += Hide;
        MapGeneratorController.toggledEvent += OnGeneratorControllerToggled;
        MapGeneratorAR.mapGeneratedEvent += SetRotation;//把AR生成的结果设置角度
        // Captured on every enable so that Reparent can return the portal to this parent after
        // SetRotation borrows a block as parent.
        _myParent = _myTF.parent;
    }

    private void OnDisable()
    {
        MapGenerator.startingPathGeneratedEvent -= SetPortalPosition;
		StaticMap.newStartingPathGeneratedEvent -= SetPortalPosition;
        RealityMapper.blockGenerationStartedEvent -= Hide;
        MapGeneratorController.toggledEvent -= OnGeneratorControllerToggled;
        MapGeneratorAR.mapGeneratedEvent -= SetRotation;
    }

    public static void ToggleInstance(bool show)
    {
        if(s_InstanceExists)
        {
            s_Instance.Toggle(show);
        }
    }

    private void SetPortalPosition(Vector3 pos)
    {
        _myTF.position = pos;
        Toggle();
    }

    private void SetRotation()
    {
        // The ray starts half a unit below the portal and reaches one unit further, so only a
        // block directly underneath within that span is hit.
        Ray ray = new Ray(_myTF.position - Vector3.up * 0.5f, Vector3.down);
        RaycastHit rayHit;
         
        if(Physics.Raycast(ray, out rayHit, 1))
        {
            Transform astCubeTF = rayHit.transform;
			// Assigning parent keeps the world pose. Resetting local scale here, and local
			// rotation below, in the hit block's frame and then reparenting leaves the portal with
			// that block's world rotation and scale. With no hit, the reset is relative to the
			// current parent.
			this._myTF.parent = astCubeTF;
			this._myTF.localScale = Vector3.one;
        }
        
		_myTF.localRotation = Quaternion.identity;
		Reparent();
    }

    private IEnumerator SetRotationCoroutine()
    {
        yield return null;

        Ray ray = new Ray(_myTF.position - Vector3.up * 0.54f, Vector3.down);
        RaycastHit rayHit;
         
        if(Physics.Raycast(ray, out rayHit, 1))
        {
            Transform astCubeTF = rayHit.transform;
            if(_myTF.parent == astCubeTF)
            {
    		    yield break;
            }
    		if(astCubeTF.parent != null)
            {
    			_myTF.parent = astCubeTF.parent;
    		}
            else
            {
    			_myTF.parent = astCubeTF;
    		}
        }

        _myTF.localRotation = Quaternion.identity;
    }

    protected void OnGeneratorControllerToggled(bool isShown)
    {
        if( !isShown)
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

    private void Reparent()
    {
        _myTF.parent = _myParent;
    }
}
