/*
 * Holds nine 16-bit constants with the values 1 to 9, the same values as the category cases that
 * AssemblyCollection and BitmapDesigner switch on.
 */
using System;

namespace MivaFen.Mono
{
  internal class DialogSet
  {
    #region Constants

    internal const UInt16 syncObjectHandle = 1;
    internal const UInt16 firstNode = 2;
    internal const UInt16 nodeInstance = 3;
    internal const UInt16 handlerID = 4;
    internal const UInt16 nodeID = 5;
    internal const UInt16 lastCaption = 6;
    internal const UInt16 optionsLength = 7;
    internal const UInt16 outputList = 8;
    internal const UInt16 nodePosition = 9;

    #endregion
  }
}
