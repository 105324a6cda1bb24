/*
 * Represents a run of text drawn in a content stream. It wraps the text fragment given at
 * construction and marks itself with the text visual-object type. Rendering mode, spacing,
 * scaling, leading, rise and text matrix are plain stored values that other code in the assembly
 * sets through internal setters, and none of them is derived from another here. Its bounds and its
 * string form both come from the fragment. An internal tag and property dictionary can be attached
 * for use by code in the same assembly.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the text visual object.
    /// </summary>
    public class PdfTextVisualObject : PdfVisualObject
    {
        /// <summary>
        /// Set only by the constructor and never replaced, so bounds and text stay tied to the
        /// fragment passed in.
        /// </summary>
        private PdfTextFragment m_textFragment;
        private PdfTextRenderingMode m_renderingMode;
        private double m_characterSpacing;
        private double m_wordSpacing;
        private double m_horizontalScaling;
        private double m_textLeading;
        private double m_textRise;
        private PdfMatrix m_textMatrix;
        private string m_tag;
        private PdfCosDictionary m_properties;
        internal PdfTextVisualObject(PdfTextFragment fragment, PdfContentStreamContainer owner)
            : base(owner)
        {
            m_textFragment = fragment;
            // The base constructor leaves the inherited type field at its default, so it is
            // assigned here to let callers tell text objects apart through the base Type property.
            type = PdfVisualObjectType.Text;
        }

        /// <summary>
        /// Gets the text fragment.
        /// </summary>
        public PdfTextFragment TextFragment
        {
            get
            {
                return m_textFragment;
            }
        }

        /// <summary>
        /// Gets the rendering mode.
        /// </summary>
        public PdfTextRenderingMode RenderingMode
        {
            get
            {
                return m_renderingMode;
            }
            internal set
            {
                m_renderingMode = value;
            }
        }

        /// <summary>
        /// Gets the character spacing.
        /// </summary>
        public double CharacterSpacing
        {
            get
            {
                return m_characterSpacing;
            }
            internal set
            {
                m_characterSpacing = value;
            }
        }

        /// <summary>
        /// Gets the word spacing.
        /// </summary>
        public double WordSpacing
        {
            get
            {
                return m_wordSpacing;
            }
            internal set
            {
                m_wordSpacing = value;
            }
        }

        /// <summary>
        /// Gets the horizontal scaling.
        /// </summary>
        public double HorizontalScaling
        {
            get
            {
                return m_horizontalScaling;
            }
            internal set
            {
                m_horizontalScaling = value;
            }
        }

        /// <summary>
        /// Gets the text leading.
        /// </summary>
        public double TextLeading
        {
            get
            {
                return m_textLeading;
            }
            internal set
            {
                m_textLeading = value;
            }
        }

        /// <summary>
        /// Gets the text rise.
        /// </summary>
        public double TextRise
        {
            get
            {
                return m_textRise;
            }
            internal set
            {
                m_textRise = value;
            }
        }

        /// <summary>
        /// Gets the text matrix.
        /// </summary>
        public PdfMatrix TextMatrix
        {
            get
            {
                return m_textMatrix;
            }
            internal set
            {
                m_textMatrix = value;
            }
        }

        /// <summary>
        /// Gets the visual bounds.
        /// </summary>
        public override PdfVisualRectangle VisualBounds
        {
            get
            {
                // Bounds come only from the fragment's corner points through the transformation
                // utility, with no pen widening or separate CTM scaling as path bounds apply.
                return PdfTransformationUtils.ExtractRectangle(m_textFragment.FragmentCorners);
            }
        }


        /// <summary>
        /// Holds a tag string set and read by other code in the assembly; this class itself does
        /// not consult it.
        /// </summary>
        internal string Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }
        /// <summary>
        /// A dictionary attached alongside the tag; like the tag, it plays no part in bounds or
        /// text output.
        /// </summary>
        internal PdfCosDictionary Properties
        {
            get
            {
                return m_properties;
            }
            set
            {
                m_properties = value;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A missing fragment yields an empty string rather than null.
            if (m_textFragment == null)
            {
                return "";
            }

            return m_textFragment.ToString();
        }
    }
}
