/*
 * Collects the options for the document outline and the generated contents page. The constructor
 * turns the outline on and the contents page off, and sets both heading-level limits to 0.
 * Contents text starts with a Helvetica standard font of size 10, a black brush, zero indent and a
 * '\0' filler. The page-number map, contents title and parent structure element start null. Only
 * the heading indent is checked; every other setter stores its value as given.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	public class PdfFlowDocumentTOCSettings
	{
		private bool generateDocumentOutline;
		private uint maxHeadingLevelForDocumentOutline;
		private bool generateContentsPage;
		private uint maxHeadingLevelForContentsPage;
		private int contentsPagePosition;
		/// <summary>
		/// Null until a caller assigns a map; the getter hands back that same dictionary instance,
		/// so edits through it change these settings.
		/// </summary>
		private Dictionary<PdfPage, string> contentsPageNumbers;
		private PdfFont contentsTextFont;
		private PdfBrush contentsTextColor;
		private double contentsHeadingIndent;
		private char contentsEntryFiller;
		private PdfFlowContent contentsTitle;

		private PdfStructureElement parentStructureElement;

		public PdfFlowDocumentTOCSettings()
		{
			generateDocumentOutline = true;
			maxHeadingLevelForDocumentOutline = 0;
			generateContentsPage = false;
			maxHeadingLevelForContentsPage = 0;
			contentsPageNumbers = null;

			contentsTextFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			contentsTextColor = new PdfBrush(PdfRgbColor.Black);
			contentsHeadingIndent = 0;
			contentsEntryFiller = '\0';

		}

		public bool GenerateDocumentOutline
		{
			get
			{
				return generateDocumentOutline;
			}
			set
			{
				generateDocumentOutline = value;
			}
		}

		public uint MaxHeadingLevelForDocumentOutline
		{
			get
			{
				return maxHeadingLevelForDocumentOutline;
			}
			set
			{
				maxHeadingLevelForDocumentOutline = value;
			}
		}

		public bool GenerateContentsPage
		{
			get
			{
				return generateContentsPage;
			}
			set
			{
				generateContentsPage = value;
			}
		}

		public uint MaxHeadingLevelForContentsPage
		{
			get
			{
				return maxHeadingLevelForContentsPage;
			}
			set
			{
				maxHeadingLevelForContentsPage = value;
			}
		}

		public int ContentsPagePosition
		{
			get
			{
				return contentsPagePosition;
			}
			set
			{
				contentsPagePosition = value;
			}
		}

		public Dictionary<PdfPage, string> ContentsPageNumbers
		{
			get
			{
				return contentsPageNumbers;
			}
			set
			{
				contentsPageNumbers = value;
			}
		}

		public PdfFont ContentsTextFont
		{
			get
			{
				return contentsTextFont;
			}
			set
			{
				contentsTextFont = value;
			}
		}

		public PdfBrush ContentsTextColor
		{
			get
			{
				return contentsTextColor;
			}
			set
			{
				contentsTextColor = value;
			}
		}

		public double ContentsHeadingIndent
		{
			get
			{
				return contentsHeadingIndent;
			}
			set
			{
				// A negative indent throws ArgumentOutOfRangeException; zero, the default, is
				// accepted.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("HeadingIndent");
				}

				contentsHeadingIndent = value;
			}
		}

		public char ContentsEntryFiller
		{
			get
			{
				return contentsEntryFiller;
			}
			set
			{
				contentsEntryFiller = value;
			}
		}

		public PdfFlowContent ContentsTitle
		{
			get
			{
				return contentsTitle;
			}
			set
			{
				contentsTitle = value;
			}
		}

		public PdfStructureElement ParentStructureElementForTableOfContents
		{
			get
			{
				return parentStructureElement;
			}
			set
			{
				parentStructureElement = value;
			}
		}
	}
}
