/*
 * Writes a PDF dictionary that carries a digital signature, leaving room in the output for the
 * signature bytes and remembering where that room lies. The first constructor binds the signature
 * object, and the second rebuilds an instance from a parsed dictionary. WriteNoCheck, called
 * directly or through ListControl, sets Contents to a placeholder sized by the signature and
 * ByteRange to a fixed value. It then registers this object's offset and writes each entry. While
 * the entries are written it records three stream offsets, which the long properties expose once
 * writing is done.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represent a pdf dictionary container.
    /// </summary>
    internal class ConnectionLayout : PdfCosDictionaryContainer
    {
        /// <summary>
        /// Supplies the Contents length in WriteNoCheck. Only the first constructor sets it, so
        /// WriteNoCheck needs an instance built that way.
        /// </summary>
        private PdfBaseDigitalSignature pathToken;
        /// <summary>
        /// Stream offset where the Contents value begins; exposed as NavigateDockingPane.
        /// </summary>
        private long userDataDisposed;
        /// <summary>
        /// Stream offset just past the Contents value; exposed as SortQueue.
        /// </summary>
        private long parentFont;
        /// <summary>
        /// Stream offset where the ByteRange value begins; exposed as UncheckOptions.
        /// </summary>
        private long lockLength;

        /// <summary>
        /// Create a new instance of the ConnectionLayout.
        /// </summary>
        /// <param name="versionCache">Digital signature.</param>
        internal ConnectionLayout(PdfBaseDigitalSignature versionCache) : base()
        {
            pathToken = versionCache;
        }

        internal ConnectionLayout(PdfCosDictionary versionCache)
            : base()
        {
            String[] a = versionCache.Keys;

            foreach (String b in a)
            {
                // Each value passes through ToggleAddin before it is stored under the same key.
                this[b] = versionCache[b].ToggleAddin();
            }

            // A string Contents replaces the entry copied above with an ActivatorSettings built
            // from its raw bytes. A Contents of any other type keeps the copied value.
            PdfCosString c = versionCache[PdfNames.Contents] as PdfCosString;

            if (c != null)
            {
                String d = ActivityInvoker.ChangePage(c.BinaryValue);
                this[PdfNames.Contents] = new ActivatorSettings(d);
            }
        }

        internal long NavigateDockingPane
        {
            get { return userDataDisposed; }
            set { userDataDisposed = value; }
        }

        internal long SortQueue
        {
            get { return parentFont; }
            set { parentFont = value; }
        }

        internal long UncheckOptions
        {
            get { return lockLength; }
            set { lockLength = value; }
        }

        internal override void ListControl(ToolbarCollection versionCache, long currentHandler)
        {
            WriteNoCheck(versionCache, currentHandler);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            int a = pathToken.ReduceOutline();

            ToolbarCollection b = saveContextObj as ToolbarCollection;

            // The placeholder is converted from a zero-filled array whose length is the number the
            // signature reports.
            string c = ActivityInvoker.ChangePage(new Byte[a]);

            this[PdfNames.Contents] = new ActivatorSettings(c);
            this[PdfNames.ByteRange] = new ActivatorSettings(TextFileStack.ShowDomain(140980));

            // Registers the offset where this object starts, keyed by its own number, before any
            // of its bytes are written.
            b.FindDisk[ReplaceAddin] = b.PrintImage.Position;

            ProjectDesigner.ReduceOutline(b.PrintImage, ReplaceAddin);
            ProjectDesigner.ShowDomain(b.PrintImage, TextFileStack.ShowDomain(622212));
            ProjectDesigner.ShowDomain(b.PrintImage, TextFileStack.ShowDomain(81146));


            foreach (var a1 in FindOptions)
            {
                // A nested container is not written inline: only its ReplaceAddin number is
                // written, between two fixed strings.
                PdfCosDictionaryContainer a2 = a1.Value as PdfCosDictionaryContainer;

                if (a2 != null)
                {
                    ProjectDesigner.ShowDomain(b.PrintImage, a1.Key.Value + TextFileStack.ShowDomain(18305));
                    ProjectDesigner.ReduceOutline(b.PrintImage, a2.ReplaceAddin);
                    ProjectDesigner.ShowDomain(b.PrintImage, TextFileStack.ShowDomain(622225));
                }
                else
                {
                    ProjectDesigner.ShowDomain(b.PrintImage, a1.Key.Value + TextFileStack.ShowDomain(18305));

                    if (a1.Key.Equals(PdfNames.ByteRange))
                    {
                        // Start offsets are taken before the value is written, and the Contents
                        // end is taken after it. For example, a Contents value that starts at 1000
                        // and takes 8194 bytes gives NavigateDockingPane 1000 and SortQueue 9194.
                        lockLength = b.PrintImage.Position;
                    }

                    if (a1.Key.Equals(PdfNames.Contents))
                    {
                        userDataDisposed = b.PrintImage.Position;
                    }

                    a1.Value.ListControl(b, objectNumber);

                    if (a1.Key.Equals(PdfNames.Contents))
                    {
                        parentFont = b.PrintImage.Position;
                    }
                }
            }

            ProjectDesigner.ShowDomain(b.PrintImage, TextFileStack.ShowDomain(622019));
            ProjectDesigner.ShowDomain(b.PrintImage, TextFileStack.ShowDomain(622234));
        }
    }
}
