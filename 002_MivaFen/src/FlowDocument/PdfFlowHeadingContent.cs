/*
 * Represents a heading in a flow document: a text block with a level from 1 to 8, optional
 * automatic numbering, and contents-page data such as its listed text, the heading it came from
 * and its target page. HeadingNumberString turns the numbers array into a dotted prefix, and
 * BuildStructureElement tags the heading as an H-level element.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	public class PdfFlowHeadingContent : PdfFlowTextContent
	{
		private int m_level;
		private bool m_autoNumber;

		private int[] m_headingNumbers;

		private string headingNumberString;
		private PdfFlowHeadingContent parentHeading;
		private PdfPage pdfPage;

		public PdfFlowHeadingContent(PdfFormattedContent content)
			: base(content)
		{
			m_level = 1;
			m_autoNumber = false;
			m_headingNumbers = new int[0];
		}

		internal PdfFlowHeadingContent(PdfFlowHeadingContent source)
      : base(new PdfFormattedContent(source.FormattedContent))
		{
			m_level = source.m_level;
			m_autoNumber = source.m_autoNumber;
			// Arrays are reference types, so both headings share one array and later writes to its
			// elements show in both.
			m_headingNumbers = source.m_headingNumbers;
			DestinationName = source.DestinationName;

			headingNumberString = source.headingNumberString;
			parentHeading = source.parentHeading;
			pdfPage = source.pdfPage;
		}

		public int Level
		{
			get
			{
				return m_level;
			}
			set
			{
				// Values outside 1 to 8 throw, which keeps the tag built in BuildStructureElement
				// between H1 and H8.
				if (value < 1 || value > 8)
				{
					throw new ArgumentOutOfRangeException("Level");
				}

				m_level = value;
			}
		}

		public bool AutoNumber
		{
			get
			{
				return m_autoNumber;
			}
			set
			{
				m_autoNumber = value;
			}
		}

		internal int[] HeadingNumbers
		{
			get
			{
				return m_headingNumbers;
			}
			set
			{
				m_headingNumbers = value;
			}
		}

		internal string HeadingNumberString
		{
			get
			{
				// This local hides the field of the same name, so the getter never reads
				// TableOfContentsText. With AutoNumber on, the first Level entries are joined with
				// dots: level 2 and numbers {3, 1} give "3.1.". The array needs at least Level
				// entries or indexing throws, and the empty array from the public constructor has
				// none.
				string headingNumberString = "";

				if (m_autoNumber)
				{
					for (int i = 0; i < m_level; i++)
					{
						headingNumberString += m_headingNumbers[i] + ".";
					}
				}

				return headingNumberString;
			}
		}

		internal string TableOfContentsText
		{
			get
			{
				return headingNumberString;
			}
			set
			{
				headingNumberString = value;
			}
		}

		internal PdfFlowHeadingContent SourceHeadingContent
		{
			get
			{
				return parentHeading;
			}
			set
			{
				parentHeading = value;
			}
		}

		internal PdfPage TargetPage
		{
			get
			{
				return pdfPage;
			}
			set
			{
				pdfPage = value;
			}
		}

		internal override void BuildStructureElement(PdfStructureElement parentElement)
		{
			if (structureElement == null)
			{
				structureElement = new PdfStructureElement("H" + m_level);
			}

			parentElement.AppendChild(structureElement);

			// A paragraph without its own element is flattened: each of its blocks goes straight
			// under the heading, and gets a Span, or a Link when it has an Action, if it has no
			// element yet. A paragraph that has an element is attached whole.
			for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
			{
				if (formattedContent.Paragraphs[i].StructureElement == null)
				{
					PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[i].Blocks;
					for (int j = 0; j < blocks.Count; j++)
					{
						if (blocks[j].StructureElement == null)
						{
							if (blocks[j].Action == null)
							{
								blocks[j].StructureElement = new PdfStructureElement("Span");
							}
							else
							{
								blocks[j].StructureElement = new PdfStructureElement("Link");
							}
						}

						structureElement.AppendChild(blocks[j].StructureElement);
					}
				}
				else
				{
					structureElement.AppendChild(formattedContent.Paragraphs[i].StructureElement);
				}
			}
		}
	}
}
