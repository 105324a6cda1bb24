/*
 * Event data carrying a ToolbarManager and an integer, both set at construction and exposed
 * read-only through DetachControl and FormatPackage.
 */
using System;


namespace MivaFen.Inspector
{
    public class EmulatorSettings : System.EventArgs
    {
        private ToolbarManager addressSet;
        private int queryHeader;

        /// <summary>
        /// Internal, so only code in this assembly can create this event data.
        /// </summary>
        internal EmulatorSettings(ToolbarManager firstContainer, int activeAddress)
        {
            addressSet = firstContainer;
            queryHeader = activeAddress;
        }

        public ToolbarManager DetachControl
        {
            get
            {
                return this.addressSet;
            }
        }

        public int FormatPackage
        {
            get
            {
                return this.queryHeader;
            }
        }
    }
}
