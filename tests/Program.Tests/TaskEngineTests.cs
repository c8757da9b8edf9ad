/*
 * Tests TaskDispatcher with no task processors: one run that goes straight from Run to Done, and
 * one save and restore of its counters and state through XML. Each dispatcher is built with a null
 * argument, and Init is called on it before any other call.
 */
using System;
using Engine.MultiThreading;
using Engine.MultiThreading.Common;
using Xunit;

namespace Program.Tests
{
    public class TaskEngineTests
    {
        internal static TaskDispatcher NewDispatcher()
        {
            var dispatcher = new TaskDispatcher(null);
            dispatcher.Init();
            return dispatcher;
        }

        [Fact]
        public void DispatcherWithoutProcessorsRunsToTheEnd()
        {
            var dispatcher = NewDispatcher();
            string stateAtStart = null;
            bool finished = false, aborted = false;
            dispatcher.OnBeforeStart += (s, e) => stateAtStart = dispatcher.GenericState;
            dispatcher.OnAfterFinish += (s, e) => finished = true;
            dispatcher.OnAfterAbort += (s, e) => aborted = true;

            dispatcher.Start();

            // Waits up to ten seconds for the execute loop to end, and only then reads the flags
            // the event handlers set.
            Assert.True(dispatcher.ExecuteLoopFinished.WaitOne(10000));
            Assert.Equal(TaskShared.GenericState.Run, stateAtStart);
            Assert.True(finished);
            Assert.Equal(TaskShared.GenericState.Done, dispatcher.GenericState);
            // A finished dispatcher is no longer running: Stop aborts nothing.
            dispatcher.Stop();
            Assert.False(aborted);
            Assert.Equal(TaskShared.GenericState.Done, dispatcher.GenericState);
            dispatcher.Close();
        }

        [Fact]
        public void DispatcherStateRoundTripsThroughXml()
        {
            var dispatcher = NewDispatcher();
            // Both calls return the count after the change: 0 becomes 1 (current), then 2, and the
            // decrement goes back to 1. The total keeps every increment, so the restored
            // dispatcher reports 2.
            int current = dispatcher.IncCurrentTasksCount();
            dispatcher.IncCurrentTasksCount();
            Assert.Equal(current, dispatcher.DecCurrentTasksCount());
            dispatcher.Pause();

            var restored = NewDispatcher();
            restored.SetXml(dispatcher.GetXml());

            Assert.Equal(2, restored.TotalTasksCount);
            Assert.Equal(TaskShared.GenericState.Pause, restored.GenericState);
            dispatcher.DecCurrentTasksCount();
        }
    }
}
