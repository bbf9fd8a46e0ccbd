/// <summary>
/// Declares one parameterless callback, Deserialized, that returns nothing.
/// </summary>
public interface IDeserialized
{
	void Deserialized();
}
