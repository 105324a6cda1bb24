/*
 * Writes a dictionary whose Contents and ByteRange entries start as placeholders, and exposes the
 * stream offsets where those values land. An instance built from a signature is written by
 * WriteNoCheck. It reserves Contents space from the signature's size, writes every entry and
 * records positions that the three long properties return. An instance built from a dictionary
 * copies the existing entries and rewraps the Contents bytes. The offsets stay zero until
 * WriteNoCheck has run.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Wpf
{
    internal class ComponentType : PdfCosDictionaryContainer
    {
        private PdfBaseDigitalSignature signature;
        /// <summary>
        /// These are stream offsets set during WriteNoCheck: before and after the Contents value,
        /// and before the ByteRange value.
        /// </summary>
        private long contentsStart;
        private long contentsEnd;
        private long byteRangeStart;
        internal ComponentType(PdfBaseDigitalSignature signature)
        {
            this.signature = signature;
        }
        /// <summary>
        /// Copies each entry through ToggleDrive. If Contents is a PdfCosString, it is replaced by
        /// its bytes passed through CommandSet.CleanServer and wrapped in a ReferenceSite; a
        /// Contents of any other type stays as copied.
        /// </summary>
        internal ComponentType(PdfCosDictionary dictionary)
        {
            foreach (string key in dictionary.Keys)
            {
                this[key] = dictionary[key].ToggleDrive();
            }
            {
                PdfCosString contents = dictionary[PdfNames.Contents] as PdfCosString;
                if (contents != null)
                {
                    string hex = CommandSet.CleanServer(contents.BinaryValue);
                    this[PdfNames.Contents] = new ReferenceSite(hex);
                }
            }
        }
        internal long ViewServer
        {
            get
            {
                return contentsStart;
            }
            set
            {
                contentsStart = value;
            }
        }
        internal long ShowLine
        {
            get
            {
                return contentsEnd;
            }
            set
            {
                contentsEnd = value;
            }
        }
        internal long JoinWindow
        {
            get
            {
                return byteRangeStart;
            }
            set
            {
                byteRangeStart = value;
            }
        }
        /// <summary>
        /// Delegates to WriteNoCheck, so this write path also records the offsets.
        /// </summary>
        internal override void RebuildIcon(StreamSite context, long objectNumber)
        {
            WriteNoCheck(context, objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            int signatureSize = signature.OrderTeltanex();
            StreamSite context = saveContextObj as StreamSite;
            // The array is zero-filled and sized from the signature, so the placeholder reserves
            // room for as many bytes as the signature reports; a size of 0 gives an empty array.
            string placeholder = CommandSet.CleanServer(new byte[signatureSize]);
            this[PdfNames.Contents] = new ReferenceSite(placeholder);
            this[PdfNames.ByteRange] = new ReferenceSite(NetworkLayout.SelectPage(102965));
            // Records where this object starts in the output, keyed by its ConnectImage, before
            // anything is written for it.
            context.UncheckBookmark[ConnectImage] = context.SplitAspect.Position;
            SymbolOptions.OrderTeltanex(context.SplitAspect, new long[]
            {
                ConnectImage
            });
            SymbolOptions.SelectPage(context.SplitAspect, NetworkLayout.SelectPage(571602));
            SymbolOptions.SelectPage(context.SplitAspect, NetworkLayout.SelectPage(31183));
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in ConnectProject)
            {
                // An entry that holds a dictionary container is written as a reference to the
                // container's ConnectImage instead of inline.
                PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;
                if (container != null)
                {
                    SymbolOptions.SelectPage(context.SplitAspect, entry.Key.Value + NetworkLayout.SelectPage(17866));
                    SymbolOptions.OrderTeltanex(context.SplitAspect, new long[]
                    {
                        container.ConnectImage
                    });
                    SymbolOptions.SelectPage(context.SplitAspect, NetworkLayout.SelectPage(571615));
                }
                else
                {
                    SymbolOptions.SelectPage(context.SplitAspect, entry.Key.Value + NetworkLayout.SelectPage(17866));
                    if (entry.Key.Equals(PdfNames.ByteRange))
                    {
                        // The key is already written when these positions are taken, so the
                        // ByteRange offset and the Contents start point at the values themselves.
                        // Contents end is read after RebuildIcon, so the span covers exactly the
                        // written value.
                        byteRangeStart = context.SplitAspect.Position;
                    }
                    if (entry.Key.Equals(PdfNames.Contents))
                    {
                        contentsStart = context.SplitAspect.Position;
                    }
                    entry.Value.RebuildIcon(context, objectNumber);
                    if (entry.Key.Equals(PdfNames.Contents))
                    {
                        contentsEnd = context.SplitAspect.Position;
                    }
                }
            }
            SymbolOptions.SelectPage(context.SplitAspect, NetworkLayout.SelectPage(571409));
            SymbolOptions.SelectPage(context.SplitAspect, NetworkLayout.SelectPage(571624));
        }
    }
}
