/// <summary>
/// What a call to TutorialManager.CallMethod does to the running tutorial step.
/// </summary>
public class TutorialCall
{
	public enum Method
	{
		Complete,
		Abort
	}
}
