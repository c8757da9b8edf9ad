/*
 * Checks that each licence-checked engine type fails on first use when no licence key is present.
 * Constructing the type, calling its static member or registering a processor type must surface as
 * a TypeInitializationException whose inner exception is a LicenseException, and the refused
 * registration must leave the dispatcher with no processors.
 */
using System;
using System.ComponentModel;
using Engine.MultiThreading;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.WebScraper.Override;
using Xunit;

namespace Program.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void CheckedTypesRefuseWithoutKey()
        {
            var dispatcher = TaskEngineTests.NewDispatcher();
            Action[] jobs =
            {
                () => new SafeQueue<int>(),
                () => new BadUrlInfo(),
                () => new Task("task", null),
                () => MTLog.Message("line"),
                () => new TypeCollection(),
                () => dispatcher.AddProcessor("request", typeof(TaskProcessor)),
            };
            foreach (Action job in jobs)
            {
                Assert.IsType<LicenseException>(Assert.Throws<TypeInitializationException>(job).InnerException);
            }
            Assert.Empty(dispatcher.TaskProcessors);
        }
    }
}
