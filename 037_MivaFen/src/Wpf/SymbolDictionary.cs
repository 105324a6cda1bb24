/*
 * Holds font-related data for one resource dictionary: caches of font nodes and font metrics keyed
 * by font dictionary, an encoding collection and a text extraction context.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;

using MivaFen.Core.Cos;

using MivaFen.Graphics;

using MivaFen.Content;





namespace MivaFen.Wpf

{
    internal class SymbolDictionary

    {

        private PdfCosDictionary resources;
        private Dictionary<PdfCosDictionary, TreeNodeFactory> fontNodes;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        private PdfEncodingCollection encodings;
        private PdfTextExtractionContext extractionContext;



        /// <summary>
        /// Encodings start null until set through InsertToolbox; the two caches start empty.
        /// </summary>
        internal SymbolDictionary(PdfCosDictionary resources)
        {
            this.resources = resources;
            this.fontNodes = new Dictionary<PdfCosDictionary, TreeNodeFactory>();
            this.fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();


            this.extractionContext = new PdfTextExtractionContext();
        }



        internal PdfCosDictionary UnregisterMethod
        {
            get { return this.resources; }
            set { this.resources = value; }
        }

        internal Dictionary<PdfCosDictionary, TreeNodeFactory> JoinToolbar
        {
            get { return this.fontNodes; }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> UnregisterTemplate
        {
            get { return this.fontMetrics; }
        }

        internal PdfEncodingCollection InsertToolbox
        {
            get { return this.encodings; }
            set { this.encodings = value; }
        }

        internal PdfTextExtractionContext GenerateBuilder
        {
            get { return this.extractionContext; }
            set { this.extractionContext = value; }
        }

        /// <summary>
        /// Empties both caches and drops the resource dictionary so the object can take new
        /// resources; the encodings and the extraction context are kept.
        /// </summary>
        internal void ToggleAssistant()
        {
            this.fontNodes.Clear();
            this.fontMetrics.Clear();
            this.resources = null;
        }


    }

}
