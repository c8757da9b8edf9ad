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
			throw new NotImplementedException();
		}

		public override void Save()
		{
			throw new NotImplementedException();
		}

		internal override void Load()
		{
			throw new NotImplementedException();
		}

		protected override void Load(string state)
		{
			throw new NotImplementedException();
		}
	}
}
