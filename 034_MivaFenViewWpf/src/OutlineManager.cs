/*
 * Parses an extension block whose whole payload, read through ToolboxDictionary.CopyFunction, is
 * decoded as ASCII text. Instances are made only through PrintDeployment.
 */
namespace MivaFen.View.Wpf
{
    using System.IO;
    using System.Text;

    internal class OutlineManager : EmulatorType
    {
        internal const int previousName = 254;
        private string text;

        private OutlineManager()
        {
        }

        public string Text
        {
            get
            {
                return text;
            }

            private set
            {
                text = value;
            }
        }

        internal override ConditionType AttachNode
        {
            get
            {
                return ConditionType.versionList;
            }
        }

        internal static OutlineManager PrintDeployment(Stream stream)
        {
            OutlineManager extension = new OutlineManager();
            extension.Read(stream);
            return extension;
        }

        private void Read(Stream stream)
        {
            // Text is left null when the helper returns no data.
            var data = ToolboxDictionary.CopyFunction(stream, false);

            if (data != null)
            {
                // ASCII decoding replaces any byte above 127 with '?'.
                Text = Encoding.ASCII.GetString(data);
            }
        }
    }
}
