/*
 * Holds redaction data for a layout built from a COS dictionary: lists of rectangles, redact
 * types, colors and flags. All four start empty and are handed out by reference, so callers fill
 * them directly.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.FileStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Navigation;
using MivaFen.Redaction;

namespace MivaFen.Win
{
    class DialogSet : NetworkLayout
    {
        private List<PdfStandardRectangle> nodeDisposed;
        private List<PdfContentRedactType> rootVariable;
        private List<PdfColor> lockEnabled;
        private List<bool> nextLog;

        internal DialogSet(PdfCosDictionary nodeDisposed)
            : base(nodeDisposed)
        {
            // The parameter shares the field's name, so this. is needed to assign the new list
            // rather than the dictionary.
            this.nodeDisposed = new List<PdfStandardRectangle>();
            // DetachCondition is not declared in this class; it is set to a new empty encoding
            // collection.
            DetachCondition = new PdfEncodingCollection();
            rootVariable = new List<PdfContentRedactType>();
            nextLog = new List<bool>();
            lockEnabled = new List<PdfColor>();
        }

        internal List<PdfStandardRectangle> ReplaceStub { get { return nodeDisposed; } }

        internal List<PdfContentRedactType> NavigateToolbox { get { return rootVariable; } }

        internal List<PdfColor> CheckContext { get { return lockEnabled; } }

        internal List<bool> RemoveComponent { get { return nextLog; } }
    }
}
