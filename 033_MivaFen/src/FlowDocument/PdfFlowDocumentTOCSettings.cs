/*
 * Bundles the options for a document outline and a contents page. The constructor turns outline
 * generation on and contents-page generation off, and sets both heading-level limits to 0.
 * Contents entries get Helvetica 10 in black, no indent, the null character as filler, 3 spacing
 * after and 0 before. Only the heading indent is validated; every other setter stores what it is
 * given.
 */
using MivaFen;
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	// PdfFlowDocumentTOCSettings
	//
	public class PdfFlowDocumentTOCSettings
	{
		public PdfFlowDocumentTOCSettings()
		{
			m_GenerateDocumentOutline = true;
			m_MaxHeadingLevelForDocumentOutline = 0;
			m_GenerateContentsPage = false;
			m_MaxHeadingLevelForContentsPage = 0;
			// Each settings object builds its own font and brush here rather than sharing one
			// instance.
			m_ContentsTextFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			m_ContentsTextColor = new PdfBrush(PdfRgbColor.Black);
			m_ContentsHeadingIndent = 0;
			m_ContentsEntryFiller = '\0';
			m_ContentsEntrySpacingAfter = 3;
			m_ContentsEntrySpacingBefore = 0;
		}

		public bool GenerateDocumentOutline
		{
			get
			{
				return m_GenerateDocumentOutline;
			}
			set
			{
				m_GenerateDocumentOutline = value;
			}
		}

		/// <summary>
		/// Unsigned, so a negative level cannot be stored; no upper bound is checked.
		/// </summary>
		public uint MaxHeadingLevelForDocumentOutline
		{
			get
			{
				return m_MaxHeadingLevelForDocumentOutline;
			}
			set
			{
				m_MaxHeadingLevelForDocumentOutline = value;
			}
		}

		public bool GenerateContentsPage
		{
			get
			{
				return m_GenerateContentsPage;
			}
			set
			{
				m_GenerateContentsPage = value;
			}
		}

		/// <summary>
		/// Same unsigned range as the outline limit, and also unchecked above.
		/// </summary>
		public uint MaxHeadingLevelForContentsPage
		{
			get
			{
				return m_MaxHeadingLevelForContentsPage;
			}
			set
			{
				m_MaxHeadingLevelForContentsPage = value;
			}
		}

		/// <summary>
		/// Not set in the constructor, so it starts at 0.
		/// </summary>
		public int ContentsPagePosition
		{
			get
			{
				return m_ContentsPagePosition;
			}
			set
			{
				m_ContentsPagePosition = value;
			}
		}

		/// <summary>
		/// Starts as null; the setter replaces the whole dictionary, which maps pages to strings,
		/// rather than merging entries.
		/// </summary>
		public Dictionary<PdfPage, string> ContentsPageNumbers
		{
			get
			{
				return this.m_ContentsPageNumbers;
			}
			set
			{
				m_ContentsPageNumbers = value;
			}
		}

		public PdfFont ContentsTextFont
		{
			get
			{
				return m_ContentsTextFont;
			}
			set
			{
				m_ContentsTextFont = value;
			}
		}
		public PdfBrush ContentsTextColor
		{
			get
			{
				return m_ContentsTextColor;
			}
			set
			{
				m_ContentsTextColor = value;
			}
		}

		/// <summary>
		/// Negative values throw ArgumentOutOfRangeException; zero and positive values are stored.
		/// </summary>
		public double ContentsHeadingIndent
		{
			get
			{
				return m_ContentsHeadingIndent;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("HeadingIndent");
				m_ContentsHeadingIndent = value;
			}
		}

		/// <summary>
		/// One character per setting; the default is the null character.
		/// </summary>
		public char ContentsEntryFiller
		{
			get
			{
				return this.m_ContentsEntryFiller;
			}
			set
			{
				m_ContentsEntryFiller = value;
			}
		}
		public double ContentsEntrySpacingBefore
		{
			get
			{
				return m_ContentsEntrySpacingBefore;
			}
			set
			{
				m_ContentsEntrySpacingBefore = value;
			}
		}
		public double ContentsEntrySpacingAfter
		{
			get
			{
				return m_ContentsEntrySpacingAfter;
			}
			set
			{
				m_ContentsEntrySpacingAfter = value;
			}
		}
		/// <summary>
		/// Starts as null, as does the parent structure element below.
		/// </summary>
		public PdfFlowContent ContentsTitle
		{
			get
			{
				return m_ContentsTitle;
			}
			set
			{
				m_ContentsTitle = value;
			}
		}
		public PdfStructureElement ParentStructureElementForTableOfContents
		{
			get
			{
				return m_ParentStructureElementForTableOfContents;
			}
			set
			{
				m_ParentStructureElementForTableOfContents = value;
			}
		}

		private bool m_GenerateDocumentOutline;
		private uint m_MaxHeadingLevelForDocumentOutline;
		private bool m_GenerateContentsPage;
		private uint m_MaxHeadingLevelForContentsPage;
		private int m_ContentsPagePosition;
		private Dictionary<PdfPage, string> m_ContentsPageNumbers;
		private PdfFont m_ContentsTextFont;
		private PdfBrush m_ContentsTextColor;
		private double m_ContentsHeadingIndent;
		private char m_ContentsEntryFiller;
		private double m_ContentsEntrySpacingBefore;
		private double m_ContentsEntrySpacingAfter;
		private PdfFlowContent m_ContentsTitle;
		private PdfStructureElement m_ParentStructureElementForTableOfContents;
	}
}
