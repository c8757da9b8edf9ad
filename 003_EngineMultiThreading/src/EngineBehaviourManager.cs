namespace Engine.MultiThreading
{
	/// <summary>
	/// Names the functionality the engine currently runs; new tasks are stamped with it.
	/// </summary>
	public static class EngineBehaviourManager
	{
		public static string CurrentInternalFunctionality;
	}
}
