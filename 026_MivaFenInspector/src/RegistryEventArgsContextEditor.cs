/*
 * Forwards reads, writes, seeks and length queries to the stream supplied at construction; the
 * object argument that each overridden method takes is not used.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class RegistryEventArgsContextEditor : BitmapLoaderContextEditor
    {
        private Stream lineAvailable;

        public RegistryEventArgsContextEditor(Stream lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        public override int NavigateXmlFile(object lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            // Returns the count Stream.Read reports, which can be smaller than lastPropStore and
            // is zero at end of stream.
            return this.lineAvailable.Read(managerInitialized, activeMessage, lastPropStore);
        }

        public override void SaveLine(object lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            this.lineAvailable.Write(managerInitialized, activeMessage, lastPropStore);
        }

        public override long RebuildAddin(object lineAvailable, long managerInitialized, SeekOrigin activeMessage)
        {
            // When the offset equals one value from PaneManagerContextEditor.SaveLine, another
            // such value is returned and the stream is not moved.
            if (managerInitialized == PaneManagerContextEditor.SaveLine(2967564))
                return PaneManagerContextEditor.SaveLine(2967568);

            return this.lineAvailable.Seek(managerInitialized, activeMessage);
        }

        public override void ReplaceComponent(object lineAvailable)
        {
        }

        public override long AttachDrive(object lineAvailable)
        {
            return this.lineAvailable.Length;
        }
    }
}
