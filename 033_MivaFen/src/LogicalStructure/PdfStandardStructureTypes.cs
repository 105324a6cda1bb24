/*
 * Lists standard structure type names as string constants, so callers can avoid typing them by
 * hand. The values are bare names without a leading slash. The PdfStructureElement Type setter
 * trims its input and adds the slash, so new
 * PdfStructureElement(PdfStandardStructureTypes.Paragraph) stores S as "/P". Several C# names are
 * longer than the PDF names they hold, such as Article for "Art", Section for "Sect" and Label for
 * "Lbl".
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStandardStructureTypes
    {
        public const string Document = "Document";

        public const string DocumentFragment = "DocumentFragment";

        public const string Part = "Part";

        /// <summary>
        /// The stored value is the short form "Art", not the property name.
        /// </summary>
        public const string Article = "Art";

        public const string Section = "Sect";

        public const string BlockQuote = "BlockQuote";

        public const string Quote = "Quote";

        public const string TableOfContents = "TOC";

        public const string TableOfContentsItem = "TOCI";

        public const string Reference = "Reference";

        public const string Index = "Index";

        public const string NonStructuralElement = "NonStruct";

        public const string Div = "Div";

        public const string Aside = "Aside";

        public const string Paragraph = "P";

        public const string Heading1 = "H1";

        public const string Heading2 = "H2";

        public const string Heading3 = "H3";

        public const string Heading4 = "H4";

        public const string Heading5 = "H5";

        public const string Heading6 = "H6";

        /// <summary>
        /// "H" is the generic heading, kept apart from the numbered H1 to H6 levels above.
        /// </summary>
        public const string Heading = "H";

        public const string Title = "Title";

        public const string FENote = "FENote";

        public const string Subdivision = "Sub";

        public const string Label = "Lbl";

        public const string Emphasis = "Em";

        public const string Strong = "Strong";

        public const string Span = "Span";

        public const string Note = "Note";

        public const string Code = "Code";

        public const string Link = "Link";

        public const string Annotation = "Annot";

        public const string Form = "Form";

        /// <summary>
        /// Ruby and Warichu are grouping types. The RB/RT/RP and WT/WP constants that follow are
        /// the parts nested inside them.
        /// </summary>
        public const string Ruby = "Ruby";

        public const string RubyBaseText = "RB";

        public const string RubyAnnotationText = "RT";

        public const string RubyPunctuation = "RP";

        public const string Warichu = "Warichu";

        public const string WarichuText = "WT";

        public const string WarichuPunctuation = "WP";

        /// <summary>
        /// "L", "LI" and "LBody" together describe a list, its items and each item's body.
        /// </summary>
        public const string List = "L";

        public const string ListItem = "LI";

        public const string ListItemBody = "LBody";

        /// <summary>
        /// The table types that follow run from the table itself down through rows, header and data
        /// cells, and the head/body/foot row groups.
        /// </summary>
        public const string Table = "Table";

        public const string TableRow = "TR";

        public const string TableHeaderCell = "TH";

        public const string TableDataCell = "TD";

        public const string TableHeader = "THead";

        public const string TableBody = "TBody";

        public const string TableFooter = "TFoot";

        public const string Caption = "Caption";

        public const string Figure = "Figure";

        public const string Formula = "Formula";

        /// <summary>
        /// "Artifact" sits with the structure types here, though it is not one of the element kinds
        /// above it.
        /// </summary>
        public const string Artifact = "Artifact";
    }
}
