/*
 * Wraps a JavaScript action dictionary (/S set to /JavaScript, script body in the /JS stream)
 * together with a string key that serves as the block's name inside a names array. Script text is
 * turned into bytes and stored in the /JS stream. Once the body passes a size threshold, it goes
 * through Filter.Allocate and is tagged FlateDecode. Reading goes back through the stream's
 * DecodedStream. The internal constructor does not keep the dictionary it is given: it copies only
 * that dictionary's /JS entry into the fresh one built by the parameterless constructor.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen
{
    /// <summary>
    /// Represents a Document-level JavaScript.
    /// </summary>
    public class PdfJavaScriptBlock
    {
        #region Members

        /// <summary>
        /// Built by the parameterless constructor that every other constructor chains to, so it
        /// always starts with /S and a /JS stream.
        /// </summary>
        PdfCosDictionary m_CosJavaScriptDictionary;
        /// <summary>
        /// The key object is shared, not copied: the collection assigns the one from the parsed
        /// names array, and Name edits its Value in place.
        /// </summary>
        PdfCosString m_CosKey;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJavaScriptBlock"/> class.
        /// </summary>
        public PdfJavaScriptBlock()
        {
            // An empty stream, so SourceCode can be read on a new block before any script is set.
            PdfCosStream stream = new PdfCosStream();

            m_CosJavaScriptDictionary = new PdfCosDictionaryContainer();

            m_CosJavaScriptDictionary[PdfNames.S] = PdfNames.JavaScript;
            m_CosJavaScriptDictionary[PdfNames.JS] = stream;

            m_CosKey = new PdfCosString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJavaScriptBlock"/> class.
        /// </summary>
        /// <param name="javaScript">The JavaScript text.</param>
        public PdfJavaScriptBlock(string javaScript)
            : this()
        {
            this.SourceCode = javaScript;
        }

        /// <summary>
        /// Reads /JS from the given dictionary: a missing entry becomes an empty stream, a string
        /// is moved into a stream, and anything else is placed as-is.
        /// </summary>
        internal PdfJavaScriptBlock(PdfCosDictionary cosJavaScriptDictionary)
            : this()
        {
            PdfCosObject obj = cosJavaScriptDictionary[PdfNames.JS];

            if (obj == null)
            {
                obj = new PdfCosStream();
                m_CosJavaScriptDictionary[PdfNames.JS] = obj;
            }
            else if (obj is PdfCosString)
            {
                // A string body is re-stored as a stream so that SourceCode's get and set, which
                // both cast /JS to a stream, work the same for either form.
                string javaScript = (obj as PdfCosString).Value;
                obj = new PdfCosStream();
                m_CosJavaScriptDictionary[PdfNames.JS] = obj;
                this.SourceCode = javaScript;
            }
            else
            {
                // Reusing the existing object keeps its encoded bytes and /Filter, which
                // SourceCode later reads through DecodedStream.
                m_CosJavaScriptDictionary[PdfNames.JS] = obj;
            }
        }

        #endregion Constructors

        #region Properties

        internal PdfCosDictionary CosJavaScriptDictionary
        {
            get { return m_CosJavaScriptDictionary; }
        }

        internal PdfCosString CosKeyString
        {
            get { return m_CosKey; }
            set { m_CosKey = value; }
        }

        /// <summary>
        /// Gets or sets the name of the JavaScript block,
        /// </summary>
        public string Name
        {
            get 
            {
                return m_CosKey.Value; 
            }
            set 
            {
                // An empty name is rejected as well as null, so a block never gets a blank name
                // through this setter.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }

                m_CosKey.Value = value; 
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript source code.
        /// </summary>
        public string SourceCode
        {
            get
            {
                // DecodedStream is used so that a filtered body, including one compressed by the
                // setter below, comes back in decoded form.
                PdfBlockStream pdfStream = (m_CosJavaScriptDictionary[PdfNames.JS] as PdfCosStream).DecodedStream as PdfBlockStream;

                byte[] data = pdfStream.ToArray();

                return Uwp.WindowTree.CloseConnection(data, 0, data.Length);
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Script", "script cannot be null.");
                }

                // Null is rejected just above, but an empty string passes and yields a zero-length
                // body.
                byte[] data = Uwp.StreamTree.CloneProcess.UncheckAssembly(value);

                PdfBlockStream blockStream = new PdfBlockStream();

                blockStream.Write(data, 0, data.Length);
                data = null;

                PdfCosStream pdfStream = m_CosJavaScriptDictionary[PdfNames.JS] as PdfCosStream;

                // Bodies longer than 32 bytes are compressed; shorter ones are compressed only when
                // the stream already has a /Filter entry, which is then replaced by FlateDecode.
                if (blockStream.Length > 32 || pdfStream[PdfNames.Filter] != null)
                {
                    // Example: a 40-byte script is compressed; a 10-byte script in a fresh stream
                    // is stored raw with no /Filter; a 10-byte script written after a compressed
                    // one is compressed again, because the old /Filter is still set.
                    blockStream = Filter.Allocate(blockStream);
                    pdfStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }

                // The same stream object stays in the dictionary; only its content is swapped, so
                // the /Filter set above stays with it.
                pdfStream.InternalStream = blockStream;
            }
        }

        #endregion Properties
    }
}
