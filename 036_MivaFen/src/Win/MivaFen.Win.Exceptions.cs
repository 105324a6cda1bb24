/*
 * Defines an exception type with a parameterless constructor and a message constructor.
 */
using System;
using MivaFen;
namespace MivaFen.Win
{
    internal sealed class PartitionLoader : Exception
    {
        internal PartitionLoader()
        {
        }

        internal PartitionLoader( string message )
            : base( message )
        {
        }
    }
}
