/*
 * Spawns pairs of floating-land gadgets under the current world block top, 1.5 below the house
 * height, with one pair per unit of the sea enemy spawner's x scale. Each pair has one piece on
 * the near z edge and one mirrored to the far side, and any exception is only logged.
 */
using System;
using UnityEngine;

public class FloatingLandsLine : FloatingLandsX2
{
    public override void Init()
    {
        try
        {
            var tf = MapGenerator.currentWorldBlockTopTF;
            var localScale = SeaEnemySpawner.s_Instance.transform.localScale;
            var posX = localScale.x % 2 == 0 ? 1 : 1.5f;
            var posZ = localScale.z % 2 == 0 ? 1.5f : 2f;
            var posY = House.yPosition - 1.5f;
            for (var i = 0; i < localScale.x; i++)
            {
                var pieceX = (int)(localScale.x * -0.5f) + i + 1;
                var edgeZ = -(int)(localScale.z / 2f);
                var gadgetPosition = new Vector3(pieceX - posX, posY, edgeZ - posZ);
                GadgetGenerator.SpawnGadget(tf, gadgetPosition);
                // Mirroring uses abs(z + 1), so with scale x = z = 4 the pieces sit at x = -2..1,
                // with z = -3.5 and z = 2.5.
                gadgetPosition.z = Mathf.Abs(gadgetPosition.z + 1f);
                GadgetGenerator.SpawnGadget(tf, gadgetPosition);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarningFormat("FloatingLandsLine:Init - Error={0}", ex);
        }
    }
}
