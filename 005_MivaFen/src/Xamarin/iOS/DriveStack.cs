/*
 * Named 16-bit kind numbers 1 to 8; BitmapLoader's switch uses the same values 1 to 7 as literals.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class DriveStack
  {
    internal const UInt16 Single = 1;
    internal const UInt16 Multiple = 2;
    internal const UInt16 Alternate = 3;
    internal const UInt16 Ligature = 4;
    internal const UInt16 Context = 5;
    internal const UInt16 ChainingContext = 6;
    internal const UInt16 ExtensionSubstitution = 7;
    internal const UInt16 ReverseChainingContextSingle = 8;
  }
}
