/*
 * Turns a height grid captured from the real world into a playable map. Generation is refused
 * until a plane is selected and RealityMapper has finished producing its grid, which sets the size
 * and heights, and RandomizeTerrain leaves it unchanged. After the base post-generation step it
 * resets gadgets, sets the sea enemy waypoints and raises mapGeneratedEvent.
 */
using UnityEngine.Events;
using UnityEngine;

public class MapGeneratorAR : MapGenerator
{
    public static event UnityAction mapGeneratedEvent;

    protected override int _currentMapIndex => HometownManager.unlockedMapCount;

    protected override bool CheckCanGenerate()
    {
        if (ARKitManager.selectedPlane == null)
        {
            Debug.Log("GeneratorAR:GenerateCoroutine - No plane selected, can't generate terrian.");
            return false;
        }
        if (RealityMapper.terrain == null || RealityMapper.isMapping)
        {
            Debug.Log("GeneratorAR:GenerateCoroutine - Terrain is not completely generated. Can't turn into map.");
            return false;
        }
        return true;
    }

    protected override void SetupSize()
    {
        _width = RealityMapper.terrain.GetLength(0);
        _length = RealityMapper.terrain.GetLength(1);
    }

    protected override void SetupTerrain()
    {
        _terrain = RealityMapper.terrain;
        // Half of each grid dimension, e.g. a 10 × 8 grid gives (5, 0, 4); it is used to centre
        // grid positions on the origin.
        _terrainOffset = new Vector3(_terrain.GetLength(0) / 2f, 0, _terrain.GetLength(1) / 2f);
    }

    protected override void SetupWaterLayer()
    {
        SeaEnemySpawner.SetPosition(0, -1.2f, 0);
    }

    protected override void RandomizeTerrain()
    {

    }

    protected override void PostGenerate()
    {
        base.PostGenerate();
        GadgetManager.ResetGadgets();
        SeaEnemySpawner.SetWaypoints();
        if (mapGeneratedEvent != null)
        {
            mapGeneratedEvent();
        }
    }
}
