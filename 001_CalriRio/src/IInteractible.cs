/// <summary>
/// A tappable map object that is not a land block.
/// </summary>
public interface IInteractible
{
	void Interact();
}
