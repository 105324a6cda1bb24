/*
 * Holds only integer constants: 31, which has its five low bits set, then the powers of two from
 * 32 to 256.
 */
using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal class FunctionInfo
    {
        internal const int lineAvailable = 31;

        internal const int managerInitialized = 32;

        internal const int activeMessage = 64;

        internal const int lastPropStore = 128;

        internal const int childVariable = 256;

        /// <summary>
        /// Same value as managerInitialized.
        /// </summary>
        internal const int messageCollection = 32;
    }
}
