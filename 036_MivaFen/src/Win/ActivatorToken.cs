/*
 * Holds seven mutable fields with no methods; code in the same assembly reads and writes them
 * directly.
 */
using System.Runtime.CompilerServices;
using System.CodeDom;
namespace MivaFen.Win
{
  internal class ActivatorToken
  {
    internal uint lastFont;
    internal int lastPath;
    internal int wrapperCount;
    internal uint propStoreHeader;
    internal int handlerHandle;
    /// <summary>
    /// Starts as null, and nothing here sets its length.
    /// </summary>
    internal byte[] wrapperMap;
    internal int rootUrl;
  }
}
