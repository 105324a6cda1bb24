namespace MivaFen.View.Wpf
{
    internal class PluginProvider : PageCollection
    {
        /// <summary>
        /// Creates new instance of the class.
        /// </summary>
        /// <param name="activeCancel">The check box widget this instance is created for.</param>
        internal PluginProvider(MivaFen.View.Forms.PdfVisualCheckWidget activeCancel, DialogSettings optionsHandle)
            : base(activeCancel, optionsHandle)
        {

        }

        /// <summary>
        /// Check-box widgets report their own kind here; the lock-based interaction rule is
        /// inherited from PageCollection unchanged.
        /// </summary>
        internal override int ToggleConnection
        {
            get
            {
                return 2;
            }
        }
    }
}
