/*
 * Holds six internal integer constants, one positive, one zero and four negative, in a class with
 * no other state or behavior.
 */
namespace MivaFen.Mono
{
    using System;

    class MenuDesigner
    {
        internal const Int32 WinAnsiEncoding = 1;
        internal const Int32 GradientType2 = 0;
        internal const Int32 DeviceCmykImage10 = -1;
        internal const Int32 NamedParameter = -2;
        internal const Int32 ErrorSelectSource = -3;
        internal const Int32 BalanceGroup = -4;

        public MenuDesigner()
        {
        }
    }
}
