namespace Engine.MultiThreading.Abstract
{
	internal abstract class EngineMultiThreadingPort
	{
		/// <summary>
		/// Static fields are shared by every derived port type, not kept per instance.
		/// </summary>
		protected static int sessionId;
		protected static object taskDispatcher;
	}
}
