using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Constants.
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// The neg RGB lim.
        /// </summary>
        internal const Int32 NegRgbLim = -(1 << 20);

        /// <summary>
        /// The RGB lim.
        /// </summary>
        internal const Int32 RgbLim = (1 << 20);

        /// <summary>
        /// The epsilon.
        /// </summary>
        internal const Double Epsilon = 2.220446049250313e-16;

        /// <summary>
        /// The s q r t_2.
        /// </summary>
        internal const Double SQRT_2 = 1.4142135623730950488;

        /// <summary>
        /// The advance forward.
        /// </summary>
        internal const Int32 AdvanceForward = 32;

        /// <summary>
        /// The pi.
        /// </summary>
        internal const Single PI = 3.14159265f;

        /// <summary>
        /// The max dash.
        /// </summary>
        internal const Int32 MaxDash = 17;

        /// <summary>
        /// The subdivide.
        /// </summary>
        internal const Int32 Subdivide = 15;

        /// <summary>
        /// The supported chars.
        /// </summary>
        internal const Int32 SupportedChars = 1 << 8;

        /// <summary>
        /// The background width.
        /// </summary>
        internal const Int32 BackgroundWidth = 1 << 3;

        /// <summary>
        /// The T x t_ BLANK.
        /// </summary>
        internal const Int32 Attr_Blank = 1 << 8;

        /// <summary>
        /// The T x t_ U n d e r l i n e.
        /// </summary>
        internal const Int32 Attr_Underline = 0xff;

        /// <summary>
        /// The attribute shift.
        /// </summary>
        internal const Int32 Attr_Shift = 12;

        /// <summary>
        /// The T x t_ STRIKETHROUGH.
        /// </summary>
        internal const Int32 Attr_Strikethrough = 1 << 12;

        /// <summary>
        /// The T x t_ S e l f.
        /// </summary>
        internal const Int32 Attr_Self = 0xfff;

        /// <summary>
        /// Initializes a new instance of the <see cref="Constants"/> class.
        /// </summary>
        public Constants()
        {
        }
    }
}
