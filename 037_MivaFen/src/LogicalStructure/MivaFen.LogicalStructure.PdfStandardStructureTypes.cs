namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Names for the standard structure types, as used in an element's type. The values are
    /// abbreviated PDF names, which are not always the same as the constant names (Article is
    /// "Art").
    /// </summary>
    public class PdfStandardStructureTypes
    {
        // constructors
        public PdfStandardStructureTypes()
        {
        }

        // The document. This is the root element of any PDF document tag structure.
        public const string Document = "Document";

        // A large-scale division of a document.
        public const string DocumentFragment = "DocumentFragment";

        // A dividing element (e.g. a volume of a multivolume document or a chapter of a
        // long document).
        public const string Part = "Part";

        // An article. An independent piece of text that makes sense on its own.
        public const string Article = "Art";

        // A first-level subdivision within an article, marked by a standard heading level
        // (H1 through H6) or a nonstandard heading level (H).
        public const string Section = "Sect";

        // A quotation that is set off from the main text line.
        public const string BlockQuote = "BlockQuote";

        // An inline quotation.
        public const string Quote = "Quote";

        // A table of contents.
        public const string TableOfContents = "TOC";

        // An item in a table of contents.
        public const string TableOfContentsItem = "TOCI";

        // A cross-reference to related content that may appear elsewhere in the
        // document.
        public const string Reference = "Reference";

        // A list of terms and pointers to where they occur in the main text elements.
        public const string Index = "Index";

        // Marks a nonstructural element in the main body of the document, e.g. a header,
        // footer, or background that is not really a part of the flow of the main text body, but
        // that might occur occasionally within its flow. Note that purely decorative elements
        // should be marked as Artifact, not NonStruct.
        public const string NonStructuralElement = "NonStruct";

        // A generic block-level element or group of elements.
        public const string Div = "Div";

        // Marks content that is associated with, but not part of, the content around it.
        public const string Aside = "Aside";


        // Paragraphs
        // A paragraph.
        public const string Paragraph = "P";

        // Headings
        // A first-level heading.
        public const string Heading1 = "H1";

        // A second-level heading.
        public const string Heading2 = "H2";

        // A third-level heading.
        public const string Heading3 = "H3";

        // A fourth-level heading.
        public const string Heading4 = "H4";

        // A fifth-level heading.
        public const string Heading5 = "H5";

        // A sixth-level heading.
        public const string Heading6 = "H6";
        // A generic heading not included in heading levels 1-6.
        public const string Heading = "H";

        // General Inline
        public const string Title = "Title";

        // A footnote or endnote.
        public const string FENote = "FENote";

        // A division in a structure element.
        public const string Subdivision = "Sub";

        /// <summary>
        /// A label, such as a bullet or number, that precedes a list item.
        /// </summary>
        public const string Label = "Lbl";

        /// <summary>
        /// Emphasised inline text.
        /// </summary>
        public const string Emphasis = "Em";

        /// <summary>
        /// Strongly emphasised inline text.
        /// </summary>
        public const string Strong = "Strong";

        // An inline generalized container.
        public const string Span = "Span";

        // A note (e.g. a footnote or endnote).
        public const string Note = "Note";

        // Computer code.
        public const string Code = "Code";

        // A link anchor.
        public const string Link = "Link";

        /// <summary>
        /// An association between an annotation and the content it applies to.
        /// </summary>
        public const string Annotation = "Annot";

        // A field in a print field annotation, if PrintField attributes are supplied for that
        // annotation.
        public const string Form = "Form";

        // Ruby is a pair of short text strings (an annotation) printed
        // above other text to help explain that text.
        // The Ruby element is a container that encompasses annotated text (the text
        // being described), punctuation, and the annotation text (the text doing the
        // describing).
        public const string Ruby = "Ruby";

        // The Ruby base (annotated) text. It may appear only inside the Ruby structure element.
        public const string RubyBaseText = "RB";

        // Ruby text. It may appear only inside the Ruby element. The text is set in a smaller
        // point size and laid out above the Ruby base text.
        public const string RubyAnnotationText = "RT";

        // Ruby punctuation.
        public const string RubyPunctuation = "RP";

        /// <summary>
        /// A warichu element, a comment or note set in smaller text on two lines within the main
        /// text.
        /// </summary>
        public const string Warichu = "Warichu";

        // Warichu text. It may appear only inside a warichu element.
        // Warichu text is usually smaller than the note text.
        public const string WarichuText = "WT";

        // Warichu punctuation.
        public const string WarichuPunctuation = "WP";

        // Lists
        // List
        public const string List = "L";

        // List item.
        public const string ListItem = "LI";

        // List item body.
        public const string ListItemBody = "LBody";

        // Tables
        // A table.
        public const string Table = "Table";

        // A table row.
        public const string TableRow = "TR";

        // A table header cell.
        public const string TableHeaderCell = "TH";

        // A table data cell.
        public const string TableDataCell = "TD";

        // Groups a tables header row(s) into a row group.
        public const string TableHeader = "THead";

        // Groups a tables body row(s) into a row group.
        public const string TableBody = "TBody";

        // Groups a tables footer row(s) into a row group.
        public const string TableFooter = "TFoot";

        // The text caption for a table structure.
        public const string Caption = "Caption";

        // Figures
        // An image or line art. Contains optional Caption elements and MCIDs.
        public const string Figure = "Figure";

        // A mathematical formula. Contains optional Caption elements and 
        // MCIDs or child elements for the images and MathML text that comprise
        // the formula
        public const string Formula = "Formula";

        // An object in the document not to be treated as part of the logical structure of the content.
        public const string Artifact = "Artifact";
    }
}
