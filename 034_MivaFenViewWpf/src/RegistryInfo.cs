/*
 * Holds the GroupFactory passed in and exposes it read-only through UncheckGroup to subclasses
 * such as DiskQueue.
 */
namespace MivaFen.View.Wpf
{
    internal class RegistryInfo
    {
        protected GroupFactory logPosition;

        public RegistryInfo(GroupFactory group)
        {
            this.logPosition = group;
        }

        internal GroupFactory UncheckGroup
        {
            get { return logPosition; }
        }
    }
}
