using System;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.Abstract
{
	/// <summary>
	/// Receives a dispatcher's start, finish and abort events and its status snapshots.
	/// </summary>
	public interface IDispatcherStatusReceiver
	{
		void OnBeforeStart(object sender, EventArgs e);

		void OnAfterFinish(object sender, EventArgs e);

		void OnAfterAbort(object sender, EventArgs e);

		void OnGetStatusInfo(DispatcherStatusInfo statusInfo);
	}
}
