/*
 * Holds string constants whose values equal their names, matching the standard structure types of
 * tagged PDF, so callers can compare or write structure tags without repeating literals.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class DomainStack
    {
        /// <summary>
        /// Document-level and grouping types, from whole documents and sections to tables of
        /// contents, indexes and generic containers.
        /// </summary>
        public const string Document = "Document";
        public const string DocumentFragment = "DocumentFragment";
        public const string Part = "Part";
        public const string Art = "Art";
        public const string Sect = "Sect";
        public const string BlockQuote = "BlockQuote";
        public const string Quote = "Quote";
        public const string TOC = "TOC";
        public const string TOCI = "TOCI";
        public const string Reference = "Reference";
        public const string Index = "Index";
        public const string NonStruct = "NonStruct";
        public const string Div = "Div";
        public const string Aside = "Aside";
        /// <summary>
        /// Paragraph and heading types, where H1 to H6 carry a level and H does not.
        /// </summary>
        public const string P = "P";
        public const string H1 = "H1";
        public const string H2 = "H2";
        public const string H3 = "H3";
        public const string H4 = "H4";
        public const string H5 = "H5";
        public const string H6 = "H6";
        public const string H = "H";
        public const string Title = "Title";
        public const string FENote = "FENote";
        public const string Sub = "Sub";
        public const string Lbl = "Lbl";
        /// <summary>
        /// Inline types for emphasis, spans, notes, code, links, annotations and form fields.
        /// </summary>
        public const string Em = "Em";
        public const string Strong = "Strong";
        public const string Span = "Span";
        public const string Note = "Note";
        public const string Code = "Code";
        public const string Link = "Link";
        public const string Annot = "Annot";
        public const string Form = "Form";
        /// <summary>
        /// Ruby and Warichu annotations with their parts.
        /// </summary>
        public const string Ruby = "Ruby";
        public const string RB = "RB";
        public const string RT = "RT";
        public const string RP = "RP";
        public const string Warichu = "Warichu";
        public const string WT = "WT";
        public const string WP = "WP";
        /// <summary>
        /// List types: L is the list, LI an item and LBody the item's content.
        /// </summary>
        public const string L = "L";
        public const string LI = "LI";
        public const string LBody = "LBody";
        /// <summary>
        /// Table types with rows, header and data cells, and row groups.
        /// </summary>
        public const string Table = "Table";
        public const string TR = "TR";
        public const string TH = "TH";
        public const string TD = "TD";
        public const string THead = "THead";
        public const string TBody = "TBody";
        public const string TFoot = "TFoot";
        public const string Caption = "Caption";
        /// <summary>
        /// Illustration types, plus Artifact for content that is not part of the logical structure.
        /// </summary>
        public const string Figure = "Figure";
        public const string Formula = "Formula";
        public const string Artifact = "Artifact";
    }
}
