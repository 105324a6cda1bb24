/*
 * Holds the redaction settings that a ContentStreamRedactor reads while parsing one stream. Its
 * three lists are parallel: entry i of RedactionAreas, ContentRedactTypes and
 * IncludePartialCharacters describes one area, and the redactor indexes them together, so callers
 * must fill all three to the same length.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.NetCore
{
    internal class RedactionParserContext : TextExtractionContext
    {
        private List<PdfStandardRectangle> redactionAreas;

        private List<PdfContentRedactType> redactTypes;

        private List<bool> partialMatchFlags;

        internal RedactionParserContext(PdfCosDictionary resources)
            : base(resources)
        {
            redactionAreas = new List<PdfStandardRectangle>();
            // Each context starts with its own empty encoding collection.
            Encodings = new PdfEncodingCollection();
            redactTypes = new List<PdfContentRedactType>();
            partialMatchFlags = new List<bool>();
        }

        internal List<PdfStandardRectangle> RedactionAreas
        {
            get
            {
                return redactionAreas;
            }
        }

        internal List<PdfContentRedactType> ContentRedactTypes
        {
            get
            {
                return redactTypes;
            }
        }

        internal List<bool> IncludePartialCharacters
        {
            get
            {
                return partialMatchFlags;
            }
        }
    }
}
