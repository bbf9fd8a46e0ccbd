using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's gadgets: the rows of the gadget table whose unlockMapCount the home campaign has
/// reached. They add energy and starting coins, and the prefab named as the row is placed on each
/// new map.
/// </summary>
public class GadgetManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _gadgetPrefabs = new GameObject[0];

    private static GadgetManager _instance;

    void Awake()
    {
        _instance = this;
    }

    private static List<GadgetData> GetActiveGadgets()
    {
        return DatabaseManager.GetDatas<GadgetData>().FindAll(data => data.unlockMapCount <= HometownManager.unlockedMapCount);
    }

    public static int GetBuffEnergy()
    {
        int energy = 0;
        foreach (GadgetData data in GetActiveGadgets()) energy += data.energy;
        return energy;
    }

    public static int GetBuffStartingCoin()
    {
        int coin = 0;
        foreach (GadgetData data in GetActiveGadgets()) coin += data.startingCoin;
        return coin;
    }

    /// <summary>
    /// Hides the gadgets of the previous map and places the active ones on the current map.
    /// </summary>
    public static void ResetGadgets()
    {
        GadgetGenerator.DespawnAllGadgets();
        if (_instance == null || !House.instanceExists) return;

        foreach (GadgetData data in GetActiveGadgets())
        {
            GameObject prefab = System.Array.Find(_instance._gadgetPrefabs, go => go.name == data.name);
            if (prefab != null)
            {
                GadgetGenerator.SpawnGadget(prefab.transform, House.position);
            }
        }
    }
}
