using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The first method takes a Stream. The interface says nothing about who disposes it or where
    /// its position should be.
    /// </summary>
    internal interface ProjectOptionsContextEditor
    {
        void ResolveImage(int lineAvailable, Stream managerInitialized);

        ContextTreeContextEditor SelectIcon();

        PartitionStackContextEditor SaveDevice();
    }
}
