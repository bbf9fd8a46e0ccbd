using UnityEngine;

/// <summary>
/// Floating lands beside the map, 1.5 below the house: by default one top block off each x side of
/// the sea at the house's z. The line variants lay whole rows.
/// </summary>
public class FloatingLandsX2 : Gadget
{
    public override void Init()
    {
        if (!SeaEnemySpawner.s_InstanceExists || !House.instanceExists) return;
        float offsetX = SeaEnemySpawner.s_Instance.transform.localScale.x / 2f + 1f;
        Vector3 gadgetPosition = new Vector3(-offsetX, House.yPosition - 1.5f, House.position.z);
        GadgetGenerator.SpawnGadget(MapGenerator.currentWorldBlockTopTF, gadgetPosition);
        gadgetPosition.x = offsetX;
        GadgetGenerator.SpawnGadget(MapGenerator.currentWorldBlockTopTF, gadgetPosition);
    }
}
