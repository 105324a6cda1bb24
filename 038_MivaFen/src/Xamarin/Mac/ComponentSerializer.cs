/*
 * Base type that exposes a protected StubDesigner field read-only through OrderMenuItem and
 * declares three virtual checks, each throwing NotSupportedException unless a derived class
 * overrides it.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace MivaFen.Xamarin.Mac
{
    internal class ComponentSerializer
    {
        /// <summary>
        /// Nothing in this class assigns it, so it stays null unless a derived class sets it.
        /// </summary>
        protected StubDesigner parentFilter;

        public ComponentSerializer()
        {
        }
        internal StubDesigner OrderMenuItem
        {
            get { return this.parentFilter; }
        }
        internal virtual bool CheckNode(AssemblySettings activeOptions)
        {
            throw new NotSupportedException();
        }
        internal virtual bool UpdateSelection(SelectionEditor activeOptions)
        {
            throw new NotSupportedException();
        }
        internal virtual bool IncreaseDevice(int activeOptions)
        {
            throw new NotSupportedException();
        }
    }
}
