/*
 * Enumeration of two queue modes, Flush valued 0 and Add valued 1.
 */
namespace Prime31
{
	public enum TTSQueueMode
	{
		Flush,
		Add
	}
}
