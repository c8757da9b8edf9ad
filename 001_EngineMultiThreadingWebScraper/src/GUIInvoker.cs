using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Common.ControlExtensions;
using Engine.MultiThreading.Common.DelegateExtensions;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Static helper, so GUIManagedThreadId is one value shared by the whole process.
    /// </summary>
    public static class GUIInvoker
    {
       
        /// <summary>
        /// Any caller can set this id. It is 0 until something assigns it, and later assignments
        /// overwrite it.
        /// </summary>
        public static int GUIManagedThreadId { get; set; }

        /// <summary>
        /// Invokes the specified synchronize invoke object.
        /// </summary>
        /// <param name="synchronizeInvokeObject">The synchronize invoke object.</param>
        /// <param name="method">The method.</param>
        /// <param name="args">The args.</param>
        public static void Invoke(ISynchronizeInvoke synchronizeInvokeObject, Delegate method, params object[] args)
        {
            // From another thread the call is marshalled to the object's thread and waited for.
            if (synchronizeInvokeObject.InvokeRequired)
            {
                synchronizeInvokeObject.Invoke(method, args);
            }
            else
            {
                method.DynamicInvoke(args);
            }
        }
    }
}
