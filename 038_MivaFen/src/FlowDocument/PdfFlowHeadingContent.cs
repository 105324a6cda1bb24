/*
 * Holds heading text with a level from 1 to 8, optional automatic numbering and references to a
 * parent heading and a page, and tags itself as an Hn structure element. Internal properties hold
 * the numbering counters, parent destination name, parent heading and page. Number turns the
 * counters into a dotted prefix, the copy constructor carries these fields over, and
 * SetStructureElement builds the heading's tag tree from its paragraphs and blocks.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;

using System;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents heading content that will included in the table of contents page along with page number.
    /// </summary>
    public class PdfFlowHeadingContent : PdfFlowTextContent
    {
        /// <summary>
        /// Heading depth, kept between 1 and 8 by Level; it also names the structure tag, so level
        /// 3 becomes H3.
        /// </summary>
        private int m_level = 1;
        private bool m_autoNumber = false;
        /// <summary>
        /// Per-level counters read by Number. It starts empty, so once AutoNumber is true it must
        /// hold at least Level entries or indexing fails.
        /// </summary>
        private int[] m_numList = new int[0];
        private string m_parentDestinationName;
        private PdfFlowHeadingContent m_parent;
        private PdfPage m_pageNumber;

        /// <summary>
        /// Initializes a new instance of the PdfFlowHeadingContent class with spectied PdfFormattedContent.
        /// </summary>
        /// <param name="content">PdfFormattedContent object that specifies content format and text</param>
        public PdfFlowHeadingContent(PdfFormattedContent content) : base(content)
        {
        }

        /// <summary>
        /// Builds new formatted content from the source's TextFormat, then copies the heading
        /// fields; m_numList is assigned by reference, so both headings share one array.
        /// </summary>
        internal PdfFlowHeadingContent(PdfFlowHeadingContent content) : base(new PdfFormattedContent(content.TextFormat))
        {
            m_level = content.m_level;
            m_autoNumber = content.m_autoNumber;
            m_numList = content.m_numList;
            DestinationName = content.DestinationName;
            m_parentDestinationName = content.m_parentDestinationName;
            m_parent = content.m_parent;
            m_pageNumber = content.m_pageNumber;
        }

        /// <summary>
        /// Gets or sets heading level.
        /// </summary>
        public int Level
        {
            get { return m_level; }
            set
            {
                // Values outside 1 to 8 throw before the field changes, so m_level always stays
                // within that range.
                if (value < 1 || value > 8)
                {
                    throw new ArgumentOutOfRangeException("Level value must be inside of [0,8] interval.");
                }
                m_level = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to automatically generate numbering of the heading.
        /// </summary>
        public bool AutoNumber
        {
            get { return m_autoNumber; }
            set { m_autoNumber = value; }
        }

        internal int[] NumberList
        {
            get { return m_numList; }
            set { m_numList = value; }
        }

        internal string Number
        {
            get
            {
                string number = "";

                // With AutoNumber off the result is empty. Otherwise the first Level counters are
                // each followed by a dot: level 2 with counters {3, 1, ...} gives "3.1.".
                if (m_autoNumber)
                {
                    for (int i = 0; i < m_level; i++)
                    {
                        number += m_numList[i].ToString() + ".";
                    }
                }

                return number;
            }
        }

        internal string ParentDestinationName
        {
            get { return m_parentDestinationName; }
            set { m_parentDestinationName = value; }
        }

        internal PdfFlowHeadingContent ParentContent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        internal PdfPage PageNumber
        {
            get { return m_pageNumber; }
            set { m_pageNumber = value; }
        }

        internal override void SetStructureElement(PdfStructureElement parentStructureElement)
        {
            // The element is created once and then reused, so changing Level after the first call
            // does not rename the tag.
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement("H" + m_level.ToString());
            }

            parentStructureElement.AppendChild(structureElement);
            for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
            {
                // A paragraph that has its own structure element is attached whole; otherwise its
                // blocks are attached one by one directly under the heading element.
                if (formattedContent.Paragraphs[i].StructureElement == null)
                {
                    PdfFormattedBlockCollection paragraphs = formattedContent.Paragraphs[i].Blocks;
                    for (int j = 0; j < paragraphs.Count; j++)
                    {
                        if (paragraphs[j].StructureElement == null)
                        {
                            // An untagged block gets a Link element when it carries an action and
                            // a Span element otherwise; blocks that are already tagged keep their
                            // element.
                            if (paragraphs[j].Action == null)
                            {
                                paragraphs[j].StructureElement = new PdfStructureElement(PdfStructureElementType.Span);
                            }
                            else
                            {
                                paragraphs[j].StructureElement = new PdfStructureElement(PdfStructureElementType.Link);
                            }
                        }
                        structureElement.AppendChild(paragraphs[j].StructureElement);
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
