/*
 * Records a timestamped trace of state operations for a wrapped Task: each create, save and load
 * method appends DateTime.Now-prefixed messages to Results.States in a fixed order and does no
 * other work. Failures inside the try blocks are rethrown as a new Exception that keeps the
 * original as its inner exception, and the save and load methods log the message first.
 */
using System;
using System.Threading.Tasks;
using Engine.MultiThreading.Abstract;

namespace Engine.MultiThreading
{
	public class TaskStateEntity : StateEntityTemplate<Task>
	{
		/// <summary>
		/// The task is handed straight to StateEntityTemplate, and this class declares no fields of
		/// its own.
		/// </summary>
		public TaskStateEntity(Task task) : base(task)
		{
		}

		internal override void CreateNewState()
		{
			try
			{
				Results.States.Add($"{DateTime.Now}: {"Creating a new State..."}");
				Results.States.Add($"{DateTime.Now}: {"State created!"}");
			}
			catch (Exception ex)
			{
				// Rethrowing here skips the "Done!" entry below, so a trace without it marks a
				// failed creation.
				throw new Exception(ex.Message, ex);
			}
			Results.States.Add($"{DateTime.Now}: {"Done!"}");
		}
		internal void CreateNewState(string tag)
		{
			try
			{
				Results.States.Add($"{DateTime.Now}: {"Creating a new State..."}");
				Results.States.Add($"{DateTime.Now}: {"State created!"}");
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message, ex);
			}
			// This overload ends its trace with a pointer message instead of "Done!".
			Results.States.Add($"{DateTime.Now}: {"State pointer is available."}");
		}

		public override void Save()
		{
			try
			{
				Results.States.Add($"{DateTime.Now}: {"Saving State..."}");
				Results.States.Add($"{DateTime.Now}: {"Saving complete!"}");
			}
			catch (Exception ex)
			{
				// The error message goes into the same trace before the exception propagates, so
				// the log shows where saving stopped.
				Results.States.Add($"{DateTime.Now}: {ex.Message.ToString()}");
				throw new Exception(ex.Message, ex);
			}
		}
		public bool Save(string tag)
		{
			try
			{
				Results.States.Add($"{DateTime.Now}: {"Saving State..."}");
				Results.States.Add($"{DateTime.Now}: {"Saving complete!"}");
				// Any failure throws instead, so callers never receive false.
				return true;
			}
			catch (Exception ex)
			{
				Results.States.Add($"{DateTime.Now}: {ex.Message.ToString()}");
				throw new Exception(ex.Message, ex);
			}
		}
		internal override void Load()
		{
			try
			{
				Results.States.Add($"{DateTime.Now}: {"Loading State..."}");
				Results.States.Add($"{DateTime.Now}: {"Loaded."}");
				Results.States.Add($"{DateTime.Now}: {"Done!"}");
			}
			catch (Exception ex)
			{
				Results.States.Add($"{DateTime.Now}: {ex.Message.ToString()}");
				throw new Exception(ex.Message, ex);
			}
		}

		/// <summary>
		/// Writes the same three entries as the parameterless Load.
		/// </summary>
		protected override void Load(string state)
		{
			try
			{
				Results.States.Add($"{DateTime.Now}: {"Loading State..."}");
				Results.States.Add($"{DateTime.Now}: {"Loaded."}");
				Results.States.Add($"{DateTime.Now}: {"Done!"}");
			}
			catch (Exception ex)
			{
				Results.States.Add($"{DateTime.Now}: {ex.Message.ToString()}");
				throw new Exception(ex.Message, ex);
			}
		}
	}
}
