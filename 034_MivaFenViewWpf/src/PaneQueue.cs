/*
 * Reads one frame from a stream in a fixed order: a descriptor, an optional local color table
 * whose presence and size come from that descriptor, and the image data. It keeps a read-only
 * snapshot of the extensions passed in. Instances come only from CheckFile.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.View.Wpf
{
    internal class PaneQueue
      : PluginQueue
    {
        internal new const int wrapperMap = 44;

        private ContextFactory descriptor;
        private ServerType[] localColorTable;
        private IList<EmulatorType> extensions;
        private FormHelper imageData;

        private PaneQueue()
        {
        }

        public ContextFactory Descriptor
        {
            get { return descriptor; }
            private set { descriptor = value; }
        }

        public ServerType[] LocalColorTable
        {
            get { return localColorTable; }
            private set { localColorTable = value; }
        }

        public IList<EmulatorType> Extensions
        {
            get { return extensions; }
            private set { extensions = value; }
        }

        public FormHelper ImageData
        {
            get { return imageData; }
            private set { imageData = value; }
        }

        internal override ConditionType AttachNode
        {
            get { return ConditionType.nextLog; }
        }

        internal static PaneQueue CheckFile(Stream stream, IEnumerable<EmulatorType> controlExtensions, bool metadataOnly)
        {
            PaneQueue frame = new PaneQueue();
            frame.Read(stream, controlExtensions, metadataOnly);
            return frame;
        }

        private void Read(Stream stream, IEnumerable<EmulatorType> controlExtensions, bool metadataOnly)
        {
            Descriptor = ContextFactory.LoadEditor(stream);
            if (Descriptor.HasLocalColorTable)
            {
                // The table is read only when the descriptor says one is present, keeping the
                // stream position in step. Otherwise LocalColorTable stays null.
                LocalColorTable = ToolboxDictionary.ReplacePartition(stream, Descriptor.LocalColorTableSize);
            }
            // metadataOnly is passed through to the image-data reader.
            ImageData = FormHelper.EnableControl(stream, metadataOnly);
            // ToList copies the extensions now, and AsReadOnly stops changes through the property.
            // A null argument makes ToList throw.
            Extensions = controlExtensions.ToList().AsReadOnly();
        }
    }
}
