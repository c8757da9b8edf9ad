/*
 * A TaskProcessor's state entity that keeps no state: create, save and both loads each append only
 * a timestamped start line and a done line to Results.States.
 */
using System;
using Engine.MultiThreading.Abstract;

namespace Engine.MultiThreading
{
	public class ProcessorStateEntity : StateEntityTemplate<TaskProcessor>
	{
		public ProcessorStateEntity(TaskProcessor taskProcessor) : base(taskProcessor)
		{
		}

		internal override void CreateNewState()
		{
			// The list is the same static one the dispatcher entity writes to, so lines from both
			// appear in call order.
			Results.States.Add($"{DateTime.Now}: {"Creating a new processor State..."}");
			Results.States.Add($"{DateTime.Now}: {"State created!"}");
		}

		public override void Save()
		{
			Results.States.Add($"{DateTime.Now}: {"Saving processor State..."}");
			Results.States.Add($"{DateTime.Now}: {"Saving complete!"}");
		}

		internal override void Load()
		{
			Results.States.Add($"{DateTime.Now}: {"Loading processor State..."}");
			Results.States.Add($"{DateTime.Now}: {"Loaded."}");
		}

		protected override void Load(string state)
		{
			Results.States.Add($"{DateTime.Now}: {"Loading processor State..."}");
			Results.States.Add($"{DateTime.Now}: {"Loaded."}");
		}
	}
}
