/*
 * Represents a heading in flow content, with a level from 1 to 8, an optional number prefix built
 * from per-level counters, and references to a page and to another heading. The internal
 * constructor builds a copy from another heading's BuildMethod and fields. UncheckPane places the
 * heading in the structure tree as an H element and nests its paragraphs or their blocks beneath
 * it.
 */
using System;

using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    public class PdfFlowHeadingContent : PdfFlowTextContent
    {
        private int m_level;

        private bool m_autoNumber;

        /// <summary>
        /// Counters read by JoinForm, one per level starting at index 0; the array starts empty.
        /// </summary>
        private int[] m_cloneView;

        private string m_loadGroup;

        private PdfFlowHeadingContent m_shortName;

        private PdfPage m_showProcess;

        public PdfFlowHeadingContent(PdfFormattedContent content)
            : base(content)
        {
            m_level = 1;
            m_autoNumber = false;
            m_cloneView = new int[0];
        }

        /// <summary>
        /// The CloneView array is shared with the source rather than copied, so changes to its
        /// elements show in both headings; Level is copied without passing through its range check.
        /// </summary>
        internal PdfFlowHeadingContent(PdfFlowHeadingContent clone)
            : base(new PdfFormattedContent(clone.BuildMethod))
        {
            m_level = clone.m_level;
            m_autoNumber = clone.m_autoNumber;
            m_cloneView = clone.m_cloneView;
            DestinationName = clone.DestinationName;
            m_loadGroup = clone.m_loadGroup;
            m_shortName = clone.m_shortName;
            m_showProcess = clone.m_showProcess;
        }

        public int Level
        {
            get { return m_level; }
            set
            {
                // Levels outside 1 to 8 throw ArgumentOutOfRangeException; for example, 0 or 9 is
                // rejected and the old level stays.
                if (value < 1 || value > 8)
                {
                    throw new ArgumentOutOfRangeException();
                }
                m_level = value;
            }
        }

        public bool AutoNumber
        {
            get { return m_autoNumber; }
            set { m_autoNumber = value; }
        }

        internal int[] CloneView
        {
            get { return m_cloneView; }
            set { m_cloneView = value; }
        }

        internal string JoinForm
        {
            get
            {
                string value = "";

                if (m_autoNumber == true)
                {
                    // Needs CloneView to hold at least Level entries. Example: Level 2 with
                    // CloneView {3, 1, 4} gives "3.1."; with AutoNumber false the result is empty.
                    for (int i = 0; i < m_level; i++)
                    {
                        value += m_cloneView[i] + ".";
                    }
                }

                return value;
            }
        }

        internal string LoadGroup
        {
            get { return m_loadGroup; }
            set { m_loadGroup = value; }
        }

        internal PdfFlowHeadingContent QuoteSymbol
        {
            get { return m_shortName; }
            set { m_shortName = value; }
        }

        internal PdfPage ShowProcess
        {
            get { return m_showProcess; }
            set { m_showProcess = value; }
        }

        internal override void UncheckPane(PdfStructureElement parent)
        {
            // Created once and then reused, so a Level change after the first call does not rename
            // an existing element; level 3 yields "H3".
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement("H" + m_level.ToString());
            }

            parent.AppendChild(structureElement);

            for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
            {
                // A paragraph without its own element is flattened: each block is attached
                // directly under the heading, with a Link element if it has an Action and a Span
                // otherwise, while blocks that already have an element keep it.
                if (formattedContent.Paragraphs[i].StructureElement == null)
                {
                    PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[i].Blocks;
                    for (int j = 0; j < blocks.Count; j++)
                    {
                        if (blocks[j].StructureElement == null)
                        {
                            if (blocks[j].Action == null)
                            {
                                blocks[j].StructureElement = new PdfStructureElement(PdfStructureType.Span);
                            }
                            else
                            {
                                blocks[j].StructureElement = new PdfStructureElement(PdfStructureType.Link);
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
