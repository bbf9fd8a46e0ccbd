/// <summary>
/// Interface for handling appliction focus and pause events.
/// </summary>
public interface INotifyStartStop
{
	/// <summary>
	/// Occurs when application functionality need to be stopped.
	/// </summary>
	void Stop();

	/// <summary>
	/// Occurs when application functionality can be started/continued.
	/// </summary>
	void Start();
}
