/*
 * A TaskDispatcher's state entity that keeps no state: each of its four operations (create, save
 * and both loads) only appends a timestamped start line and a done line to the static
 * Results.States list.
 */
using System;
using Engine.MultiThreading.Abstract;

namespace Engine.MultiThreading
{
	internal class DispatcherStateEntity : StateEntityTemplate<TaskDispatcher>
	{
		public DispatcherStateEntity(TaskDispatcher taskDispatcher) : base(taskDispatcher)
		{
		}

		internal override void CreateNewState()
		{
			// DateTime.Now gives local time in the current culture's format, so these lines differ
			// between machines.
			Results.States.Add($"{DateTime.Now}: {"Creating a new dispatcher State..."}");
			Results.States.Add($"{DateTime.Now}: {"State created!"}");
		}

		public override void Save()
		{
			Results.States.Add($"{DateTime.Now}: {"Saving dispatcher State..."}");
			Results.States.Add($"{DateTime.Now}: {"Saving complete!"}");
		}

		internal override void Load()
		{
			Results.States.Add($"{DateTime.Now}: {"Loading dispatcher State..."}");
			Results.States.Add($"{DateTime.Now}: {"Loaded."}");
		}

		protected override void Load(string state)
		{
			Results.States.Add($"{DateTime.Now}: {"Loading dispatcher State..."}");
			Results.States.Add($"{DateTime.Now}: {"Loaded."}");
		}
	}
}
