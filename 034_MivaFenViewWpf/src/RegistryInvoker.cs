/*
 * Reads a comment block by taking the data returned by AddinService.SearchEditor and decoding it
 * as ASCII text; instances are made only through ToggleToolbar, which creates an empty object and
 * fills it.
 */
using System.IO;
using System.Text;
using System.Windows;

namespace MivaFen.View.Wpf
{
    class RegistryInvoker : ConnectionSet
    {
        /// <summary>
        /// Comment block token.
        /// </summary>
        internal const int logPosition = 254;

        private string text;

        private RegistryInvoker()
        {
        }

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

        internal override ActivityHelper DetachOutline
        {
            get
            {
                return ActivityHelper.pathHeader;
            }
        }

        internal static RegistryInvoker ToggleToolbar(Stream stream)
        {
            RegistryInvoker result = new RegistryInvoker();

            result.Read(stream);

            return result;
        }

        private void Read(Stream stream)
        {
            byte[] data = AddinService.SearchEditor(stream, false);

            // When SearchEditor returns null, Text stays null rather than becoming an empty
            // string.
            if (data != null)
            {
                // ASCII decoding turns any byte above 127 into a question mark.
                this.Text = Encoding.ASCII.GetString(data);
            }
        }
    }
}
