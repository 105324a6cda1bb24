using System;
using System.Collections.Generic;
namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Provides standard logical structure content element types.
	/// </summary>
	public class PdfStandardStructureTypes
	{
		#region Fields

		/// <summary>
		/// Represents the StandardDocument structure type.
		/// </summary>
		public const string Document = "Document";

		/// <summary>
		/// Represents the StandardDocumentFragment structure type.
		/// </summary>
		public const string DocumentFragment = "DocumentFragment";

		/// <summary>
		/// Represents the StandardPart structure type.
		/// </summary>
		public const string Part = "Part";

		/// <summary>
		/// Represents the StandardArticle structure type.
		/// </summary>
		public const string Article = "Art";

		/// <summary>
		/// Represents the StandardSection structure type.
		/// </summary>
		public const string Section = "Sect";

		/// <summary>
		/// Represents the StandardBlockQuote structure type.
		/// </summary>
		public const string BlockQuote = "BlockQuote";

		/// <summary>
		/// Represents the StandardQuote structure type.
		/// </summary>
		public const string Quote = "Quote";

		/// <summary>
		/// Represents the StandardTableOfContents structure type.
		/// </summary>
		public const string TableOfContents = "TOC";

		/// <summary>
		/// Represents the StandardTableOfContentsItem structure type.
		/// </summary>
		public const string TableOfContentsItem = "TOCI";

		/// <summary>
		/// Represents the StandardReference structure type.
		/// </summary>
		public const string Reference = "Reference";

		/// <summary>
		/// Represents the StandardIndex structure type.
		/// </summary>
		public const string Index = "Index";

		/// <summary>
		/// Represents the StandardNonStructuralElement structure type.
		/// </summary>
		public const string NonStructuralElement = "NonStruct";

		/// <summary>
		/// Represents the StandardDivision structure type.
		/// </summary>
		public const string Div = "Div";

		/// <summary>
		/// Represents the StandardAside structure type.
		/// </summary>
		public const string Aside = "Aside";

		/// <summary>
		/// Represents the StandardParagraph structure type.
		/// </summary>
		public const string Paragraph = "P";

		/// <summary>
		/// Represents the StandardHeading1 structure type.
		/// </summary>
		public const string Heading1 = "H1";

		/// <summary>
		/// Represents the StandardHeading2 structure type.
		/// </summary>
		public const string Heading2 = "H2";

		/// <summary>
		/// Represents the StandardHeading3 structure type.
		/// </summary>
		public const string Heading3 = "H3";

		/// <summary>
		/// Represents the StandardHeading4 structure type.
		/// </summary>
		public const string Heading4 = "H4";

		/// <summary>
		/// Represents the StandardHeading5 structure type.
		/// </summary>
		public const string Heading5 = "H5";

		/// <summary>
		/// Represents the StandardHeading6 structure type.
		/// </summary>
		public const string Heading6 = "H6";

		/// <summary>
		/// Represents the StandardHeading structure type.
		/// </summary>
		public const string Heading = "H";

		/// <summary>
		/// Represents the StandardTitle structure type.
		/// </summary>
		public const string Title = "Title";

		/// <summary>
		/// Represents the StandardFENote structure type.
		/// </summary>
		public const string FENote = "FENote";

		/// <summary>
		/// Represents the StandardSubdivision structure type.
		/// </summary>
		public const string Subdivision = "Sub";

		/// <summary>
		/// Represents the StandardLabel structure type.
		/// </summary>
		public const string Label = "Lbl";

		/// <summary>
		/// Represents the StandardEmphasis structure type.
		/// </summary>
		public const string Emphasis = "Em";

		/// <summary>
		/// Represents the StandardStrong structure type.
		/// </summary>
		public const string Strong = "Strong";

		/// <summary>
		/// Represents the StandardSpan structure type.
		/// </summary>
		public const string Span = "Span";

		/// <summary>
		/// Represents the StandardNote structure type.
		/// </summary>
		public const string Note = "Note";

		/// <summary>
		/// Represents the StandardCode structure type.
		/// </summary>
		public const string Code = "Code";

		/// <summary>
		/// Represents the StandardLink structure type.
		/// </summary>
		public const string Link = "Link";

		/// <summary>
		/// Represents the StandardAnnotation structure type.
		/// </summary>
		public const string Annotation = "Annot";

		/// <summary>
		/// Represents the StandardForm structure type.
		/// </summary>
		public const string Form = "Form";

		/// <summary>
		/// Represents the StandardRuby structure type.
		/// </summary>
		public const string Ruby = "Ruby";

		/// <summary>
		/// Represents the StandardRubyBaseText structure type.
		/// </summary>
		public const string RubyBaseText = "RB";

		/// <summary>
		/// Represents the StandardRubyAnnotationText structure type.
		/// </summary>
		public const string RubyAnnotationText = "RT";

		/// <summary>
		/// Represents the StandardRubyPunctuation structure type.
		/// </summary>
		public const string RubyPunctuation = "RP";

		/// <summary>
		/// Represents the StandardWarichu structure type.
		/// </summary>
		public const string Warichu = "Warichu";

		/// <summary>
		/// Represents the StandardWarichuText structure type.
		/// </summary>
		public const string WarichuText = "WT";

		/// <summary>
		/// Represents the StandardWarichuPunctuation structure type.
		/// </summary>
		public const string WarichuPunctuation = "WP";

		/// <summary>
		/// Represents the StandardList structure type.
		/// </summary>
		public const string List = "L";

		/// <summary>
		/// Represents the StandardListItem structure type.
		/// </summary>
		public const string ListItem = "LI";

		/// <summary>
		/// Represents the StandardListItemBody structure type.
		/// </summary>
		public const string ListItemBody = "LBody";

		/// <summary>
		/// Represents the StandardTable structure type.
		/// </summary>
		public const string Table = "Table";

		/// <summary>
		/// Represents the StandardTableRow structure type.
		/// </summary>
		public const string TableRow = "TR";

		/// <summary>
		/// Represents the StandardTableHeaderCell structure type.
		/// </summary>
		public const string TableHeaderCell = "TH";

		/// <summary>
		/// Represents the StandardTableDataCell structure type.
		/// </summary>
		public const string TableDataCell = "TD";

		/// <summary>
		/// Represents the StandardTableHeader structure type.
		/// </summary>
		public const string TableHeader = "THead";

		/// <summary>
		/// Represents the StandardTableBody structure type.
		/// </summary>
		public const string TableBody = "TBody";

		/// <summary>
		/// Represents the StandardTableFooter structure type.
		/// </summary>
		public const string TableFooter = "TFoot";

		/// <summary>
		/// Represents the StandardCaption structure type.
		/// </summary>
		public const string Caption = "Caption";

		/// <summary>
		/// Represents the StandardFigure structure type.
		/// </summary>
		public const string Figure = "Figure";

		/// <summary>
		/// Represents the StandardFormula structure type.
		/// </summary>
		public const string Formula = "Formula";

		/// <summary>
		/// Represents the StandardArtifact structure type.
		/// </summary>
		public const string Artifact = "Artifact";

		#endregion
	}
}
