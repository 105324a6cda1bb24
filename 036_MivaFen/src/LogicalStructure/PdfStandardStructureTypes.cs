namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Predefined Structure Types
	/// </summary>
    public class PdfStandardStructureTypes
	{
        #region Document Level

        /// <summary>
        /// Document level structure type.
        /// The entire document.
        /// Patterns: at the top level of automatically generated structure.
        /// </summary>
        public const string Document = "Document";

        /// <summary>
        /// Document level structure type.
        /// Collected DOM subtrees.
        /// Patterns: at the top level of automatically generated structure.
        /// </summary>
        public const string DocumentFragment = "DocumentFragment";

        /// <summary>
        /// Document level structure type.
        /// A large-scale division of a document.
        /// Patterns: at the top level of automatically generated structure, or under "Document".
        /// </summary>
        public const string Part = "Part";

        /// <summary>
        /// Document level structure type.
        /// An article in the traditional sense
        /// Patterns: at the top level of automatically generated structure, or under "Document", or under "Part".
        /// </summary>
        public const string Article = "Art";

        /// <summary>
        /// Document level structure type.
        /// A section of a document.  A subdivision of a "Part" or "Art"    
        /// Patterns: under "Document", "Part" or "Art".
        /// </summary>
        public const string Section = "Sect";

        /// <summary>
        /// Document level structure type.
        /// An extended quotation
        /// Patterns: under a Standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string BlockQuote = "BlockQuote";

        /// <summary>
        /// Document level structure type.
        /// A quotation (embedded in a line of text)
        /// Patterns: under a Standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Quote = "Quote";

        /// <summary>
        /// Document level structure type.
        /// A list of items for a table of contents
        /// Patterns: under a Standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// Children: zero or more "TOCI" and/or "TOC" elements.
        /// </summary>
        public const string TableOfContents = "TOC";

        /// <summary>
        /// Document level structure type.
        /// An entry in TOC, consisting of title and page number
        /// Patterns: under a properly Tagged TOC element.
        /// </summary>
        public const string TableOfContentsItem = "TOCI";

        /// <summary>
        /// Document level structure type.
        /// A citation to content elsewhere in the document
        /// Patterns: under a Standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// Children: one or more "Link" or "NonStruct" elements.
        /// </summary>
        public const string Reference = "Reference";

        /// <summary>
        /// Document level structure type.
        /// An index, a sequence of entries.  
        /// Patterns: under a Standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Index = "Index";

        /// <summary>
        /// Document level structure type.
        /// Stands for 'NonStructural'.  
        /// Pattern: anywhere
        /// </summary>
        public const string NonStructuralElement = "NonStruct";

        /// <summary>
        /// Document level structure type.
        /// A generic block-level element or container.
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Div = "Div";

        /// <summary>
        /// Document level structure type.
        /// A container for content that is peripheral to the main content.
        /// </summary>
        public const string Aside = "Aside";

        #endregion

        #region Grouping Elements - block-level structure elements

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A paragraph.  
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Paragraph = "P";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading, first level of hierarchy. 
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Heading1 = "H1";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading, next level of hierarchy below H1.  
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Heading2 = "H2";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading, next level of hierarchy below H2.  
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Heading3 = "H3";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading, next level of hierarchy below H3. 
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Heading4 = "H4";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading, next level of hierarchy below H4.
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Heading5 = "H5";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading, next level of hierarchy below H5.
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Heading6 = "H6";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A heading in a sequence that includes multiple headings at the same hierarchy level.
        /// </summary>
        public const string Heading = "H";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// Title of a serial publication or book.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A footnote or rear note that occurs within text.
        /// </summary>
        public const string FENote = "FENote";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A sub-division of a block-level element, such as a single line.
        /// </summary>
        public const string Subdivision = "Sub";

        /// <summary>
        /// Grouping element for block-level structure elements structure type.
        /// A label for an item in a list.
        /// </summary>
        public const string Label = "Lbl";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// Emphasized content.
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, Sect, or Aside.
        /// </summary>
        public const string Emphasis = "Em";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// Content that has been specially marked to attract a user's attention.  For example, key words in a document abstract.
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.
        /// </summary>
        public const string Strong = "Strong";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A generic grouping element
        /// </summary>
        public const string Span = "Span";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// End notes
        /// Patterns: Sect, Div
        /// </summary>
        public const string Note = "Note";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A computer code excerpt, or an example of other text that a computer user would be required to type in.
        /// </summary>
        public const string Code = "Code";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// An association between a content item structure element and a link annotation or link action.
        /// </summary>
        public const string Link = "Link";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// Additional content that is near, but not part of, other content
        /// </summary>
        public const string Annotation = "Annot";

        #endregion

        #region Grouping Elements - inline-level structure elements

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// An interactive form field.
        /// </summary>
        public const string Form = "Form";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A ruby annotation
        /// </summary>
        public const string Ruby = "Ruby";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A ruby base text 
        /// Patterns: under a "Ruby"
        /// </summary>
        public const string RubyBaseText = "RB";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A ruby annotation text
        /// Patterns: under a "Ruby"
        /// </summary>
        public const string RubyAnnotationText = "RT";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A punctuation ("," or "." in Chinese)
        /// Patterns: under a "Ruby"
        /// </summary>
        public const string RubyPunctuation = "RP";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A warichu
        /// </summary>
        public const string Warichu = "Warichu";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A warichu text
        /// Pattern: under a "Warichu"
        /// </summary>
        public const string WarichuText = "WT";

        /// <summary>
        /// Grouping element for inline-level structure elements structure type.
        /// A warichu punctuation
        /// Pattern: under a "Warichu"
        /// </summary>
        public const string WarichuPunctuation = "WP";

        #endregion

        #region List Elements - block-level structure elements

        /// <summary>
        /// List elements structure type.
        /// List.  Set of items, most frequently in the form of a bulleted list, a numbered list, a dotted list.  
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.  
        /// Children: one or more "LI" elements.
        /// </summary>
        public const string List = "L";

        /// <summary>
        /// List elements structure type.
        /// List item.  One member of a "L".  
        /// Patterns: under a properly Tagged "L".  
        /// Children: one "Lbl", followed, optionally, by one "LBody".
        /// </summary>
        public const string ListItem = "LI";

        /// <summary>
        /// List elements structure type.
        /// Body content of a specific item within a "L".  
        /// Pattern: under a properly Tagged "LI".
        /// </summary>
        public const string ListItemBody = "LBody";

        #endregion

        #region Table Elements - block-level structure elements

        /// <summary>
        /// Table elements structure type.
        /// A table.  
        /// Patterns: under a standard structure, or under a properly Tagged Note, FENote, or Sect.  
        /// Children: column headers (an optional "THead", zero or more "TBody", and an optional "TFoot"); one or more "TR".
        /// </summary>
        public const string Table = "Table";

        /// <summary>
        /// Table elements structure type.
        /// A row of cells.  
        /// Pattern: directly under a "Table", "THead", "TBody", or "TFoot".  
        /// Children: zero or more "TH" and/or "TD".
        /// </summary>
        public const string TableRow = "TR";

        /// <summary>
        /// Table elements structure type.
        /// A table header cell.  
        /// Pattern: under a "TR".
        /// </summary>
        public const string TableHeaderCell = "TH";

        /// <summary>
        /// Table elements structure type.
        /// A table data cell.  
        /// Pattern: under a "TR".
        /// </summary>
        public const string TableDataCell = "TD";

        /// <summary>
        /// Table elements structure type.
        /// Table header.  
        /// Pattern: under "Table".  
        /// Children: one or more "TR".
        /// </summary>
        public const string TableHeader = "THead";

        /// <summary>
        /// Table elements structure type.
        /// Table body.  
        /// Patterns: under a "Table".  
        /// Children: one or more "TR".
        /// </summary>
        public const string TableBody = "TBody";

        /// <summary>
        /// Table elements structure type.
        /// Table footer.  
        /// Pattern: under a "Table".  
        /// Children: one or more "TR".
        /// </summary>
        public const string TableFooter = "TFoot";

        #endregion

        #region Illustration Elements - block-level or inline-level structure elements

        /// <summary>
        /// Illustration elements structure type.
        /// A brief portion of text that describes a table or a figure.
        /// </summary>
        public const string Caption = "Caption";

        /// <summary>
        /// Illustration elements structure type.
        /// An item that is a graphical illustration with a caption.  
        /// Patterns: under a standard structure, under a "BlockQuote", under "NonStruct", or under a properly Tagged Note, FENote, Sect, or Aside.  
        /// An optional first child element “Caption”; one or more "H", "Figure", "Form", "L", "P", or "Table".
        /// </summary>
        public const string Figure = "Figure";

        /// <summary>
        /// Illustration elements structure type.
        /// A mathematical formula
        /// </summary>
        public const string Formula = "Formula";

        #endregion

        #region Artifact

        /// <summary>
        /// Artifact structure type.
        /// A page decorative artifact.
        /// </summary>
        public const string Artifact = "Artifact";

        #endregion
    }
}
