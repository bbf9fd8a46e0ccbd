using UnityEngine;

/// <summary>
/// Definition of an enumeration, which represents a colour value.
/// </summary>
public enum ColorValues
{
    /// <summary>
    /// Implicit numbers: R=0 to A=3, then Hue=4, Saturation=5, Value=6.
    /// </summary>
    R,
    G,
    B,
    A,
    Hue,
    Saturation,
    Value
}
