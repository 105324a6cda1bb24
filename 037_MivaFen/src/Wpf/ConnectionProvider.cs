/*
 * A PDF stream object whose data comes from a wrapped Stream through the syncObjectList callback.
 * The constructor puts an indirect Length entry holding an empty number into the dictionary.
 * ExitDevice writes the object at most once per save context, tracked by saveContextID.
 * WriteNoCheck records the object's start offset, writes fixed byte sequences around the
 * dictionary and the data, and then stores the data size in Length. RebuildForm decides whether
 * the source stream is disposed afterwards.
 */
using System.IO;
using System.Globalization;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    class ConnectionProvider : PdfCosStream
    {
        protected Stream rootGenerator;
        private bool nodeInstance;
        
        internal DiskLoader syncObjectList;

        internal ConnectionProvider(Stream generator, bool currentManager)
        {
            this.rootGenerator = generator;
            this.nodeInstance = currentManager;
            // Length is an indirect reference, so its number can be filled in by WriteNoCheck once
            // the data size is known.
            Package lengthReference = new Package(new PdfCosNumber());
            this[PdfNames.Length] = lengthReference;
        }

        internal bool RebuildForm
        {
            get { return nodeInstance; }
            set { nodeInstance = value; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, ReferenceConverter.ShowStub(609686), CheckMenu, SequenceNumber, base.ToString());
        }

        internal override void ExitDevice(ActivatorAttribute generator, long currentManager)
        {
            // Nothing is written when BuildDialog is false and the context's ResolveProject is
            // set.
            if (!BuildDialog && generator.ResolveProject)
            {
                return;
            }
            // After a write, saveContextID equals the context's SearchGroup, so a second call in
            // the same save does nothing.
            if (generator.SearchGroup != saveContextID)
            {
                WriteNoCheck(generator, currentManager);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            ActivatorAttribute context = saveContextObj as ActivatorAttribute;
            saveContextID = context.SearchGroup;
            // Records the output position where this object starts, keyed by CheckMenu, before any
            // of it is written.
            context.ShowIcon[CheckMenu] = context.HideCommand.Position;
            NodeService.SortImage(context.HideCommand, new long[] { CheckMenu });
            context.HideCommand.Write(valuesDisposed, 0, nameInstance);
            ExtractView(context, CheckMenu);
            context.HideCommand.Write(managerHeader, 0, previousReason);
            // Length counts only the bytes the callback writes: positions 1000 and 1250 give 250,
            // and with no callback it is 0.
            long dataStart = context.HideCommand.Position;
            if (syncObjectList != null)
            {
                syncObjectList(rootGenerator, context, CheckMenu);
            }
            long dataEnd = context.HideCommand.Position;
            context.HideCommand.Write(urlPosition, 0, variableHandle);
            context.HideCommand.Write(valuesID, 0, queryLength);
            ((this[PdfNames.Length] as Package).FreeToolbox as PdfCosNumber).Value = dataEnd - dataStart;
            // The source stream is disposed only when the constructor flag or RebuildForm asks for
            // it.
            if (nodeInstance)
            {
                rootGenerator.Dispose();
            }
        }
    }
}
