/*
 * Holds three unsigned 16-bit values given at construction, each exposed through a read-write
 * property over one backing field, with no checks or conversion.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PageConverter
    {
        private ushort queryPosition;
        private ushort lastFont;
        private ushort activeSyncObject;

        /// <summary>
        /// Any value from 0 to 65535 is stored as given.
        /// </summary>
        internal PageConverter(ushort queryPosition, ushort lastFont, ushort activeSyncObject)
        {
            this.queryPosition = queryPosition;
            this.lastFont = lastFont;
            this.activeSyncObject = activeSyncObject;
        }

        /// <summary>
        /// Names differ from fields: this maps to queryPosition, PrintSolution to lastFont,
        /// SearchNetwork to activeSyncObject.
        /// </summary>
        internal ushort UncheckEmulator
        {
            get { return this.queryPosition; }

            set { this.queryPosition = value; }
        }

        internal ushort PrintSolution
        {
            get { return this.lastFont; }

            set { this.lastFont = value; }
        }

        internal ushort SearchNetwork
        {
            get { return this.activeSyncObject; }

            set { this.activeSyncObject = value; }
        }
    }
}
