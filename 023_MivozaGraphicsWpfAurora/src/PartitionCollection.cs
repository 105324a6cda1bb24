/*
 * Holds only assembly version string constants and has no behaviour.
 */
using SeldaZo;
using System;
using System.Runtime.CompilerServices;
namespace Mivoza.Graphics.Wpf.Aurora
{
    class PartitionCollection
    {
        private const String productVersion="14.0.0";
        internal const String wrapperID="14.0.0.0";
        internal const String addressList="14.0.0";
    }
}
