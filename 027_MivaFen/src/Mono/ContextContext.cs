/*
 * Parses a table header of five 16-bit values, three of which are byte offsets from the table's
 * start, and follows each offset to parse one WindowFactory, one TeltanexStack and one Editor. The
 * features object given to RegisterStore is handed on only to the TeltanexStack parser. The Editor
 * parser receives the ContextContext being built. The stream ends up wherever the Editor parse
 * stopped, not just after the header.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class ContextContext : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort treePath;
        private ushort pathHint;
        private ushort windowAvailable;
        private ushort captionCount;
        private ushort timerPosition;
        private WindowFactory handlerInstance;
        private TeltanexStack syncObjectInitialized;
        private Editor firstLock;

        internal ContextContext() {
            tag = 1196643650;
        }

        internal ushort DeployDisk {
            get {return treePath;}
            set {treePath = value;}
        }

        internal ushort OrderContext {
            get {return pathHint;}
            set {pathHint = value;}
        }

        internal ushort FindMethod {
            get {return windowAvailable;}
            set {windowAvailable = value;}
        }

        internal ushort BatchBuildImage {
            get {return captionCount;}
            set {captionCount = value;}
        }

        internal ushort RemoveProcess {
            get {return timerPosition;}
            set {timerPosition = value;}
        }

        internal WindowFactory IncreaseWindow {
            get {return handlerInstance;}
            set {handlerInstance = value;}
        }

        internal TeltanexStack InsertAssembly {
            get {return syncObjectInitialized;}
            set {syncObjectInitialized = value;}
        }

        internal Editor EnableTemplate {
            get {return firstLock;}
            set {firstLock = value;}
        }

        internal static ContextContext RegisterStore (Stream addressCache, uint assetCounter, MivaFen.Graphics.PdfTrueTypeFontFeatures actionMessage) {
            // Start of the table. Every offset read below is added to it.
            long pos = addressCache.Position;

            ContextContext itemTempl = new ContextContext();

            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.treePath = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.pathHint = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.windowAvailable = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.captionCount = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.timerPosition = ExtractProcess(addressCache, ref itemTempl.isValid);

            // Example: a table starting at 1000 with windowAvailable 24 is read from 1024. The
            // three seeks are absolute, so their order only decides where the stream is left at
            // the end.
            long pos2 = addressCache.Seek(pos + itemTempl.windowAvailable, SeekOrigin.Begin);

            itemTempl.handlerInstance = WindowFactory.RegisterStore(addressCache, 0);

            long pos3 = addressCache.Seek(pos + itemTempl.captionCount, SeekOrigin.Begin);

            itemTempl.syncObjectInitialized = TeltanexStack.RegisterStore(addressCache, 0, actionMessage);

            long pos5 = addressCache.Seek(pos + itemTempl.timerPosition, SeekOrigin.Begin);

            // All five header fields are already set at this point, so the Editor parser sees a
            // filled-in header through itemTempl.
            itemTempl.firstLock = Editor.RegisterStore(addressCache, 0, null, itemTempl);

            return itemTempl;
        }
    }
}
