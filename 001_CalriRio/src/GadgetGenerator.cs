using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns gadget pieces from the lots pool and keeps them, so a gadget reset can hide them all.
/// </summary>
public static class GadgetGenerator
{
    private static List<Transform> _spawnedGadgets = new List<Transform>();

    /// <summary>
    /// Returns null for a null prefab.
    /// </summary>
    public static Transform SpawnGadget(Transform prefab, Vector3 position)
    {
        if (prefab == null) return null;
        Transform gadgetTF = ObjectsGenerator.SpawnLots(prefab, position);
        _spawnedGadgets.Add(gadgetTF);
        return gadgetTF;
    }

    public static void DespawnAllGadgets()
    {
        foreach (Transform gadgetTF in _spawnedGadgets)
        {
            if (gadgetTF != null) gadgetTF.gameObject.SetActive(false);
        }
        _spawnedGadgets.Clear();
    }
}
