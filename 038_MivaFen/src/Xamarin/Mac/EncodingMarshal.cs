/*
 * DeploymentToken turns a byte array into a list of glyphs. A decoder reads a code and its byte
 * count, then maps the code to a single character. One shared instance is made lazily through
 * ReduceWindow. ContextInvoker writes a wrapped System.IO.Stream as a stream object in a fixed
 * order: it records the start offset, writes the header, lets the sessionAvailable callback write
 * the body, writes the trailer, and sets the Length entry from the body's size.
 */
using MivaFen.Core.Cos;
using MivaFen.Content;
using System.Collections.Generic;
namespace MivaFen.Xamarin.Mac
{
    internal class DeploymentToken : CommandQueue
    {
        #region Private Members
        /// <summary>
        /// Built once in the constructor and used for both reading codes and mapping them to
        /// characters.
        /// </summary>
        private SelectionOptions childMessage;
        private static DeploymentToken versionDisposed;
        #endregion

        #region Constructors and Destructor

        internal DeploymentToken()
        {
            childMessage = SelectionOptions.DisposeClient(IconSerializer.ListControl(617781));
        }
        #endregion

        #region Internal Properties
        internal static DeploymentToken ReduceWindow
        {
            get
            {
                // The instance is created on the first read and returned on every later read.
                if (versionDisposed == null) { versionDisposed = new DeploymentToken(); }
                return versionDisposed;
            }
        }
        #endregion

        #region Internal Methods
        internal override List<PdfTextGlyph> ResolveImage(byte[] nodePosition)
        {
            List<PdfTextGlyph> a = new List<PdfTextGlyph>();

            PdfTextGlyph b;

            // Byte offset into the input; an empty array skips the loop and yields an empty list.
            int c = 0;

            while (c < nodePosition.Length)
            {

                int d, e;

                // e receives how many bytes this code used. For example, 4 bytes at 2 bytes per
                // code give two glyphs.
                d = childMessage.ResolveImage(nodePosition, c, out e);

                int f = childMessage.UpdateCommand(d);

                b = new PdfTextGlyph();

                b.DisconnectForm = d;

                // A mapping result of -1 keeps the glyph with its code but with empty text.
                b.Text = f != -1 ? ((char)f).ToString() : "";

                a.Add(b);

                c += e;
            }

            return a;
        }
        #endregion
    }

    internal class ContextInvoker : PdfCosStream
    {
        #region Protected Members
        protected System.IO.Stream handlerDisposed;
        #endregion

        #region Private Members
        /// <summary>
        /// When true, WriteNoCheck disposes the wrapped stream after writing it.
        /// </summary>
        private bool timerCache;
        internal EmulatorType sessionAvailable;
        #endregion

        #region Constructors and Destructor
        internal ContextInvoker(System.IO.Stream nodePosition, bool childLog)
        {
            handlerDisposed = nodePosition;
            timerCache = childLog;

            // Length starts as an empty number because the body size is known only after
            // WriteNoCheck has run.
            PdfCosNumber a = new PdfCosNumber();
            OutlineStream lengthStream = new OutlineStream(a);
            this[Core.PdfNames.Length] = lengthStream;
        }
        #endregion

        #region Internal Properties
        internal bool TestView
        {
            get
            {
                return timerCache;
            }
            set
            {
                timerCache = value;
            }
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[Stream Id = {0}, Position = {1} ObjectType = {2}", GenerateToolbar, SequenceNumber, base.ToString());
        }

        internal override void PrintDockingPane(VectorOptions nodePosition, long childLog)
        {
            // Writing is skipped when CloneNode is false and the context sets RegisterToolbar.
            if (!CloneNode && nodePosition.RegisterToolbar)
            {
                return;
            }

            // Stops a second write of this object within the same context.
            if (nodePosition.OpenVector == saveContextID) { return; }

            WriteNoCheck(nodePosition, childLog);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            VectorOptions a = saveContextObj as VectorOptions;

            // Records the context so the guard in PrintDockingPane can see that the object is
            // already written.
            saveContextID = a.OpenVector;
            // Maps this object's id to its start offset in the output.
            a.DisableMethod[GenerateToolbar] = a.AllocateToolbox.Position;

            OutlineTree.UpdateDomain(a.AllocateToolbox, new long[] { GenerateToolbar });

            a.AllocateToolbox.Write(syncObjectInstance, 0, cancelID);

            BatchBuildAssistant(a, GenerateToolbar);

            a.AllocateToolbox.Write(captionDisposed, 0, parentOptions);

            // b and c bracket the callback's output, so Length is c - b. For example, positions
            // 1000 and 1250 give 250.
            long b = a.AllocateToolbox.Position;


            // With no callback, nothing is written between b and c, so Length becomes 0.
            if (sessionAvailable != null)
            {
                sessionAvailable(handlerDisposed, a, GenerateToolbar);
            }

            long c = a.AllocateToolbox.Position;

            a.AllocateToolbox.Write(nextUri, 0, nextContainer);

            a.AllocateToolbox.Write(parentWrapper, 0, userDataMap);

            ((this[Core.PdfNames.Length] as OutlineStream).DeleteConfig as PdfCosNumber).Value = c - b;

            if (timerCache)
            {
                handlerDisposed.Dispose();
            }
        }
        #endregion
    }

    internal enum ResourceSettings
    {
        nodePosition = 9,
        childLog = 12,
        childMessage = 4096,
        versionDisposed = 256,
        urlCount = 257,
        currentSyncObject = 258,
        handlerDisposed = 4097,
    }
}
