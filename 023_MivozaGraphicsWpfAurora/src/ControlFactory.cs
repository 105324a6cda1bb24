namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using MivaFen.Graphics;
    
    /// <summary>
    /// Holds the version strings in three-part and four-part form.
    /// </summary>
    internal class ControlFactory
    {
        private const String shortVersion = "14.0.1";
        internal const String nextNode = "14.0.1.0";
        internal const String currentData = "14.0.1";
    }
}
