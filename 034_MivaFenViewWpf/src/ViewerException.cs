/*
 * Defines an internal viewer exception with no members of its own; each constructor passes its
 * arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace MivaFen.View.Wpf
{
  internal class ViewerException : Exception
  {
    internal ViewerException() { }
    internal ViewerException( string message ) : base( message ) { }
    internal ViewerException( string message, Exception innerException ) : base( message, innerException ) { }
    /// <summary>
    /// Rebuilds the exception from serialized data.
    /// </summary>
    protected ViewerException( SerializationInfo info, StreamingContext context ) : base( info, context ) { }
  }
}
