/*
 * Keeps a named script as a COS dictionary whose S entry marks it as JavaScript and whose JS entry
 * holds the source as a stream. Setting SourceCode encodes the text to bytes and stores it under
 * JS, compressed when long. Reading SourceCode takes the decoded bytes back out and turns them
 * into text. The constructor that loads an existing dictionary turns a string-valued JS entry into
 * a stream, so reading code usually finds a stream there.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;
using System;

namespace MivaFen
{
    /// <summary>Represents a named JavaScript block</summary>
    public class PdfJavaScriptBlock
    {
        private PdfCosDictionary cosDictionary;
        private PdfCosString name;

        /// <summary>Creates new instance of PdfJavaScriptBlock</summary>
        public PdfJavaScriptBlock()
        {
            PdfCosStream sourceCode = new PdfCosStream();

            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.S] = PdfNames.JavaScript;
            this.cosDictionary[PdfNames.JS] = sourceCode;
            this.name = new PdfCosString();
        }

        /// <summary>Initializes a new instance of PdfJavaScriptBlock</summary>
        /// <param name="javaScript">JavaScript resource</param>
        public PdfJavaScriptBlock(string javaScript)
            : this()
        {
            this.SourceCode = javaScript;
        }

        /// <summary>Creates new instance of PdfJavaScriptBlock from pre-existing dictionary</summary>
        internal PdfJavaScriptBlock(PdfCosDictionary cosDictionary)
            : this()
        {
            // Only the JS entry of the given dictionary is read; this block's own dictionary comes
            // from this(), so the given dictionary's other entries are not copied over.
            PdfCosObject o = cosDictionary[PdfNames.JS];
            if (o == null)
            {
                o = new PdfCosStream();
                this.cosDictionary[PdfNames.JS] = o;
                return;
            }

            PdfCosString str = o as PdfCosString;
            if (str != null)
            {
                // A string JS entry is replaced by a stream because the SourceCode getter casts
                // the JS entry to a stream; the setter then encodes the text and may compress it.
                o = new PdfCosStream();
                this.cosDictionary[PdfNames.JS] = o;
                this.SourceCode = str.Value;
            }
            else
            {
                // Any other value, such as an existing stream, replaces the empty stream made by
                // this().
                this.cosDictionary[PdfNames.JS] = o;
            }
        }

        /// <summary>Cos dictionary</summary>
        internal PdfCosDictionary CosDictionary
        {
            get { return this.cosDictionary; }
        }

        /// <summary>
        /// The name starts as the empty string set by the parameterless constructor; this setter
        /// swaps in the string object itself, with no checks.
        /// </summary>
        internal PdfCosString CosName
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>Name of the script.</summary>
        public string Name
        {
            get { return this.name.Value; }
            set
            {
                // Empty names are rejected as well as null ones.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(14332));
                }
                this.name.Value = value;
            }
        }

        /// <summary>JavaScript source code</summary>
        public string SourceCode
        {
            get
            {
                // Reading through the decoded stream returns plain bytes whether or not the source
                // was compressed.
                PdfCosStream stream = this.cosDictionary[PdfNames.JS] as PdfCosStream;
                PdfBlockStream block = stream.DecodedStream as PdfBlockStream;
                byte[] data = block.ToArray();
                return ConditionTable.EditAspect(data, 0, data.Length);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(14341), SelectionResolver.NavigateProcess(14354));
                }

                byte[] bytes = ImageInfo.ReduceOutline.ChangeResource(value);

                PdfBlockStream block = new PdfBlockStream();
                block.Write(bytes, 0, bytes.Length);
                bytes = null;

                // compress if more than 32 bytes
                PdfCosStream stream = this.cosDictionary[PdfNames.JS] as PdfCosStream;
                // A 40-byte script is deflated and keeps its stream with a FlateDecode filter; a
                // 20-byte script is stored raw.
                if (block.Length > 32)
                {
                    // From here on, block holds the compressed bytes rather than the raw ones.
                    block = Filter.BatchBuildTreeNode(block);
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    // Raw source goes into a fresh stream that carries no Filter entry.
                    stream = new PdfCosStream();
                    this.cosDictionary[PdfNames.JS] = stream;
                }
                // In both branches, the stream now under JS receives the bytes.
                stream.InternalStream = block;
            }
        }
    }
}
