/*
 * Holds four doubles in a packed sequential struct for passing to native code, and can pack them
 * into a single 32-bit integer.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
 internal class ViewType
 {

  /// <summary>
  /// Sequential layout with Pack=1 keeps the four doubles back to back in declared order, 32 bytes
  /// in all.
  /// </summary>
  [StructLayout(LayoutKind.Sequential,Pack=1)]
  internal struct DirectoryStream
  {

   internal double windowInstance;
   internal double caption;
   internal double previousKeywords;
   internal double sessionInstance;

  }

  internal ViewType.DirectoryStream windowInstance;

  internal ViewType(double windowInstance,double caption,double previousKeywords,double sessionInstance)
  {

   this.windowInstance=new ViewType.DirectoryStream();

   this.windowInstance.windowInstance=windowInstance;
   this.windowInstance.caption=caption;
   this.windowInstance.previousKeywords=previousKeywords;
   this.windowInstance.sessionInstance=sessionInstance;

  }

  internal UInt32 EnableEmulator()
  {

   // Each value is scaled by 255 and rounded, then placed with the first value in the high byte:
   // (1.0, 0.5, 0.0, 1.0) gives 255, 128, 0, 255, that is 0xFF8000FF. Only values from 0 to 1 stay
   // within their own byte.
   return (((UInt32)(windowInstance.windowInstance*255.0+0.5))<<24)+
    (((UInt32)(windowInstance.caption*255.0+0.5))<<16)+
    (((UInt32)(windowInstance.previousKeywords*255.0+0.5))<<8)+
    ((UInt32)(windowInstance.sessionInstance*255.0+0.5));

  }
 }
}
