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
