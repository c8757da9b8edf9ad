using System.Collections.Generic;

namespace Engine.MultiThreading
{
	/// <summary>
	/// The steps that the state entities write while they create, save and load states.
	/// </summary>
	public static class Results
	{
		public static List<string> States = new List<string>();
	}
}
