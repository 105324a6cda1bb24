/*
 * An extension block that holds text. Its data is read as one run through
 * TemplateFactory.CloneMenu, never skipped, and decoded as ASCII.
 */
namespace MivaFen.View.Wpf
{
    using System.IO;
    using System.Text;

    internal class NetworkSet : ViewSite
    {
        internal const int Label = 0xFE;

        private string text;

        private NetworkSet()
        {
        }

        /// <summary>
        /// Gets the textual data of the block.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }

            private set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// It reports valuesAvailable, so ConnectionLoader keeps it in its Extensions list instead
        /// of handing it to the next block.
        /// </summary>
        internal override StoreProvider TestPackage
        {
            get
            {
                return StoreProvider.valuesAvailable;
            }
        }

        internal static NetworkSet OpenMenu(Stream stream)
        {
            var extension = new NetworkSet();
            extension.Read(stream);

            return extension;
        }

        private void Read(Stream stream)
        {
            byte[] buffer = TemplateFactory.CloneMenu(stream, false);

            // When CloneMenu returns null, Text stays null rather than becoming an empty string.
            if (buffer != null)
            {
                this.Text = Encoding.ASCII.GetString(buffer);
            }
        }
    }
}
