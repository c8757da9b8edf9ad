namespace Engine.MultiThreading.Abstract
{
	/// <summary>
	/// The context a dispatcher hands to each of its processors.
	/// </summary>
	public interface IProcessorContext
	{
	}
}
