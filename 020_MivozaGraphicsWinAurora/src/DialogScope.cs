/*
 * Holds three version strings as constants; two are visible within the assembly and one only
 * inside this class.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class DialogScope
    {
        private const String previousMessage = "15.3.3";
        internal const String wrapperInitialized = "15.3.3.0";
        internal const String fontCollection = "15.3.3";
    }
}
