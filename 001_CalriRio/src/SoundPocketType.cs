/// <summary>
/// Two pocket kinds, Additive and Subtractive, implicitly valued zero and one.
/// </summary>
public enum SoundPocketType
{
    Additive,
    Subtractive
}
