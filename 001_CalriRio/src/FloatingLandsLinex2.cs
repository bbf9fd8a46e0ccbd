/*
 * Spawns scale.z + 1 pairs of floating-land gadgets along the x edges of the sea enemy spawner's
 * area, 1.5 below the house height. Each pair has one piece at the negative x edge and one
 * mirrored to the positive side, and any exception is only logged.
 */
using System;
using UnityEngine;

public class FloatingLandsLinex2 : FloatingLandsX2
{
    public override void Init()
    {
        try
        {
            var tf = MapGenerator.currentWorldBlockTopTF;
            var localScale = SeaEnemySpawner.s_Instance.transform.localScale;
            var posX = localScale.x % 2 == 0 ? 1 : 0.5f;
            var posZ = localScale.z % 2 == 0 ? 2.5f : 3f;
            var posY = House.yPosition - 1.5f;
            for (var i = 0; i < localScale.z + 1; i++)
            {
                var pieceZ = Mathf.CeilToInt(localScale.z * -0.5f) + i + 2;
                var edgeX = -Mathf.CeilToInt(localScale.x / 2);
                var gadgetPosition = new Vector3(edgeX - posX, posY, pieceZ - posZ);
                GadgetGenerator.SpawnGadget(tf, gadgetPosition);
                // With scale x = z = 4, pieceZ runs 0..4 so z = -2.5..1.5, and x is -3 on one side
                // and abs(-3 + 1) = 2 on the other.
                gadgetPosition.x = Mathf.Abs(gadgetPosition.x + 1f);
                GadgetGenerator.SpawnGadget(tf, gadgetPosition);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarningFormat("FloatingLandsLinex2:Init - Error={0}", ex);
        }
    }
}
