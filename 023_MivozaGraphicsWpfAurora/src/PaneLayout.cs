/*
 * Holds four doubles in a packed sequential struct and packs them into one 32-bit value, with the
 * first in the high byte and the fourth in the low byte. ServerFactory passes the struct itself to
 * native code, while MenuToken passes the packed value.
 */
using System;
using System.Runtime.InteropServices;
namespace Mivoza.Graphics.Wpf.Aurora
{
    class PathList
    {
        /// <summary>
        /// Pack=1 with sequential layout fixes the field order and removes padding, because the
        /// struct is marshalled as-is to native code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack=1)]
        internal struct PaneLayout
        {
            internal Double cancelList;
            internal Double wrapperID;
            internal Double addressList;
            internal Double activeLog;
        }
        internal PathList.PaneLayout cancelList;
        internal PathList(Double first,Double second,Double third,Double fourth)
        {
            this.cancelList=new PaneLayout();
            this.cancelList.cancelList=first;
            this.cancelList.wrapperID=second;
            this.cancelList.addressList=third;
            this.cancelList.activeLog=fourth;
        }
        internal UInt32 ResolveFile()
        {
            // Each component is scaled by 255 and rounded half up, so 0.5 gives 128 and 1.0 gives
            // 255. No clamping is applied, so values are expected to lie in the range 0 to 1.
            return ((UInt32)(cancelList.cancelList*255+0.5)<<24)
                +((UInt32)(cancelList.wrapperID*255+0.5)<<16)
                +((UInt32)(cancelList.addressList*255+0.5)<<8)
                +(UInt32)(cancelList.activeLog*255+0.5);
        }
    }
}
