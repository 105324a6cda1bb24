namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Defines a standard structure types.
    /// </summary>
    public class PdfStandardStructureTypes
    {
        #region Grouping elements

        /// <summary>
        /// Represents the document structure element type.
        /// </summary>
        public const string Document = "Document";

        /// <summary>
        /// Represents the document fragment structure element type.
        /// </summary>
        public const string DocumentFragment = "DocumentFragment";

        /// <summary>
        /// Represents the part structure element type.
        /// </summary>
        public const string Part = "Part";

        /// <summary>
        /// Represents the article structure element type.
        /// </summary>
        public const string Article = "Art";

        /// <summary>
        /// Represents the section structure element type.
        /// </summary>
        public const string Section = "Sect";

        /// <summary>
        /// Represents the block quotation structure element type.
        /// </summary>
        public const string BlockQuote = "BlockQuote";

        /// <summary>
        /// Represents the quotation structure element type.
        /// </summary>
        public const string Quote = "Quote";

        /// <summary>
        /// Represents the table of contents structure element type.
        /// </summary>
        public const string TableOfContents = "TOC";

        /// <summary>
        /// Represents the table of contents item structure element type.
        /// </summary>
        public const string TableOfContentsItem = "TOCI";

        /// <summary>
        /// Represents the reference element type.
        /// </summary>
        public const string Reference = "Reference";

        /// <summary>
        /// Represents the index element type.
        /// </summary>
        public const string Index = "Index";

        /// <summary>
        /// Represents the block-level non-structural element type.
        /// </summary>
        public const string NonStructuralElement = "NonStruct";

        /// <summary>
        /// Represents the division structure element type.
        /// </summary>
        public const string Div = "Div";

        /// <summary>
        /// Represents the aside structure element type.
        /// </summary>
        public const string Aside = "Aside";

        #endregion

        #region Block-level structure elements

        /// <summary>
        /// Represents the paragraph structure element type.
        /// </summary>
        public const string Paragraph = "P";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading1 = "H1";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading2 = "H2";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading3 = "H3";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading4 = "H4";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading5 = "H5";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading6 = "H6";

        /// <summary>
        /// Represents the heading structure element type.
        /// </summary>
        public const string Heading = "H";

        /// <summary>
        /// Represents the title structure element type.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Represents the footnote or endnote structure element type.
        /// </summary>
        public const string FENote = "FENote";

        /// <summary>
        /// Represents the subdivision structure element type.
        /// </summary>
        public const string Subdivision = "Sub";

        /// <summary>
        /// Represents the label structure element type.
        /// </summary>
        public const string Label = "Lbl";

        #endregion

        #region Inline-level structure elements

        /// <summary>
        /// Represents the emphasis structure element type.
        /// </summary>
        public const string Emphasis = "Em";

        /// <summary>
        /// Represents the strong emphasis structure element type.
        /// </summary>
        public const string Strong = "Strong";

        /// <summary>
        /// Represents the span structure element type.
        /// </summary>
        public const string Span = "Span";

        /// <summary>
        /// Represents the note structure element type.
        /// </summary>
        public const string Note = "Note";

        /// <summary>
        /// Represents the block of computer code structure element type.
        /// </summary>
        public const string Code = "Code";

        /// <summary>
        /// Represents the link structure element type.
        /// </summary>
        public const string Link = "Link";

        /// <summary>
        /// Represents the structure element containing any text, PDF objects, or graphics that denote content belonging to an annotation other than a link.
        /// </summary>
        public const string Annotation = "Annot";

        /// <summary>
        /// Represents the structure element in a document portion being interpreted as a form.
        /// </summary>
        public const string Form = "Form";

        #endregion

        #region Ruby and warichu elements

        /// <summary>
        /// Represents the ruby structure element type.
        /// </summary>
        public const string Ruby = "Ruby";

        /// <summary>
        /// Represents the ruby base text structure element type.
        /// </summary>
        public const string RubyBaseText = "RB";

        /// <summary>
        /// Represents the ruby annotation text structure element type.
        /// </summary>
        public const string RubyAnnotationText = "RT";

        /// <summary>
        /// Represents the ruby punctuation structure element type.
        /// </summary>
        public const string RubyPunctuation = "RP";

        /// <summary>
        /// Represents the warichu structure element type.
        /// </summary>
        public const string Warichu = "Warichu";

        /// <summary>
        /// Represents the warichu text structure element type.
        /// </summary>
        public const string WarichuText = "WT";

        /// <summary>
        /// Represents the warichu punctuation structure element type.
        /// </summary>
        public const string WarichuPunctuation = "WP";

        #endregion

        #region List elements

        /// <summary>
        /// Represents the list structure element type.
        /// </summary>
        public const string List = "L";

        /// <summary>
        /// Represents the list item structure element type.
        /// </summary>
        public const string ListItem = "LI";

        /// <summary>
        /// Represents the list item body structure element type.
        /// </summary>
        public const string ListItemBody = "LBody";

        #endregion

        #region Table elements

        /// <summary>
        /// Represents the table structure element type.
        /// </summary>
        public const string Table = "Table";

        /// <summary>
        /// Represents the table row structure element type.
        /// </summary>
        public const string TableRow = "TR";

        /// <summary>
        /// Represents the table heading cell structure element type.
        /// </summary>
        public const string TableHeaderCell = "TH";

        /// <summary>
        /// Represents the table data cell structure element type.
        /// </summary>
        public const string TableDataCell = "TD";

        /// <summary>
        /// Represents the table heading row group structure element type.
        /// </summary>
        public const string TableHeader = "THead";

        /// <summary>
        /// Represents the table body row group structure element type.
        /// </summary>
        public const string TableBody = "TBody";

        /// <summary>
        /// Represents the table footer row group structure element type.
        /// </summary>
        public const string TableFooter = "TFoot";

        /// <summary>
        /// Represents the caption structure element type.
        /// </summary>
        public const string Caption = "Caption";

        #endregion

        #region Illustration elements

        /// <summary>
        /// Represents the figure structure element type.
        /// </summary>
        public const string Figure = "Figure";

        /// <summary>
        /// Represents the mathematical formula structure element type.
        /// </summary>
        public const string Formula = "Formula";

        #endregion

        #region Artifact

        /// <summary>
        /// Represents the artifact structure element type.
        /// </summary>
        public const string Artifact = "Artifact";

        #endregion
    }
}
