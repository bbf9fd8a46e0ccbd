/*
 * A Gadget subclass that adds no members of its own.
 */
using UnityEngine;

public class MasterCardGadget : Gadget
{   
}
