/*
 * Parses one extension block from a stream. The static HideDisk factory creates an instance
 * through the private constructor, and Read fills Text by decoding, as ASCII, the bytes that
 * ViewProvider.DeleteMenu returns.
 */
namespace MivaFen.View.Wpf
{
    using System.IO;
    using System.Text;

    internal class ConditionDictionary : MenuQueue
    {
        internal const int ExtensionLabel = 254;

        private string text;

        private ConditionDictionary()
        {
        }

        public string Text
        {
            get { return text; }
            private set { text = value; }
        }

        internal override DialogOptions ReplaceDatabase
        {
            get { return DialogOptions.currentNames; }
        }

        internal static ConditionDictionary HideDisk(Stream stream)
        {
            ConditionDictionary extension = new ConditionDictionary();
            extension.Read(stream);
            return extension;
        }

        private void Read(Stream stream)
        {
            byte[] data = ViewProvider.DeleteMenu(stream, false);

            // When DeleteMenu returns null, Text stays null rather than becoming an empty string.
            // Strict mode is always off for this block.
            if (data != null)
            {
                Text = Encoding.ASCII.GetString(data);
            }
        }
    }
}
