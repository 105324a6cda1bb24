/*
 * Extends the base graphics state with rendering-only data: stroke and fill patterns, a soft mask,
 * overprint settings, glyph-related objects and two matrices. Reset rebuilds the matrices and
 * overprint values, and UpdateFromGraphicsState copies another rendering state into this one,
 * which is what the copy constructor relies on. Solid colour and pattern are kept mutually
 * exclusive: setting either colour clears the matching pattern, and setting a pattern clears the
 * matching base colour.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Rendering
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfRenderingGraphicsState : PdfGraphicsState
    {
        private String replacePath;

        private GraphicPattern strokePattern;

        private GraphicPattern fillPattern;

        private GraphicSoftMask softMask;

        private bool strokingOverprint;

        private int overprintMode;

        private BookmarkPath glyphCache;

        private List<GlyphDisplayContext> replaceTreeNode;

        private ExtensibleGraphicPath formatForm;

        private PdfMatrix attachTemplate;

        private PdfMatrix deleteBuilder;

        /// <summary>
        /// Reset allocates both matrices here; the copy constructor gets them from the base
        /// constructor, which calls the overridden Reset.
        /// </summary>
        internal PdfRenderingGraphicsState()
        {
            Reset();
        }

        /// <summary>
        /// The base constructor calls the overridden Reset, so attachTemplate already exists when
        /// UpdateFromGraphicsState calls UpdateFrom on it; it also casts the source to this type.
        /// </summary>
        internal PdfRenderingGraphicsState(PdfRenderingGraphicsState state)
        {
            UpdateFromGraphicsState(state);
        }

        #region Methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Reset()
        {
            // The base reset runs first and the fields below are set afterwards. This method does
            // not assign the patterns, soft mask, GlyphCache, ReplaceTreeNode, FormatForm or
            // ReplacePath.
            base.Reset();

            // These are new matrix objects rather than cleared old ones, so any reference handed
            // out earlier through AttachTemplate or DeleteBuilder keeps its old values.
            this.attachTemplate = new PdfMatrix();
            this.deleteBuilder = new PdfMatrix();

            this.strokingOverprint = false;
            this.overprintMode = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateFromGraphicsState(PdfGraphicsState source)
        {
            // The base copy runs first, so the pattern values set below win even if that copy goes
            // through the overridden colour setters that null them.
            base.UpdateFromGraphicsState(source);

            // The source must be a PdfRenderingGraphicsState; for any other type the cast yields
            // null and the next line throws NullReferenceException.
            PdfRenderingGraphicsState renderingGraphicState = source as PdfRenderingGraphicsState;

            // Patterns, glyph cache and soft mask are shared by reference with the source, not
            // copied.
            this.strokePattern = renderingGraphicState.StrokePattern;
            this.fillPattern = renderingGraphicState.FillPattern;
            this.glyphCache = renderingGraphicState.glyphCache;

            // Only a non-null source list is copied, into a fresh list holding the same
            // GlyphDisplayContext references. When the source list is null, this state keeps
            // whatever list it already had.
            if (renderingGraphicState.ReplaceTreeNode != null)
            {
                this.replaceTreeNode = new List<GlyphDisplayContext>();
                this.replaceTreeNode.AddRange(renderingGraphicState.ReplaceTreeNode);
            }
            
            // Copies the matrix values into this state's own matrix, so later changes to either
            // state's AttachTemplate do not reach the other. DeleteBuilder, FormatForm and
            // ReplacePath are not copied.
            this.attachTemplate.UpdateFrom(renderingGraphicState.AttachTemplate);

            this.strokingOverprint = renderingGraphicState.strokingOverprint;
            this.softMask = renderingGraphicState.softMask;
            this.overprintMode = renderingGraphicState.overprintMode;
        }
        #endregion Methods

        #region Properties
        internal String ReplacePath
        {
            get { return this.replacePath; }
            set { this.replacePath = value; }
        }

        public override double[] StrokeColor
        {
            get
            {
                return base.StrokeColor;
            }
            set
            {
                base.StrokeColor = value;
                this.strokePattern = null;
            }
        }

        public override double[] FillColor
        {
            get
            {
                return base.FillColor;
            }
            set
            {
                base.FillColor = value;
                this.fillPattern = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPattern StrokePattern
        {
            get { return this.strokePattern; }
            set 
            {
                // The colour is cleared through base, so the overridden setter is bypassed; the
                // pattern is then stored, leaving a stroke described by the pattern alone.
                base.StrokeColor = null;
                this.strokePattern = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPattern FillPattern
        {
            get { return this.fillPattern; }
            set 
            {
                base.FillColor = null;
                this.fillPattern = value; 
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal GraphicSoftMask SoftMask
        {
            get { return this.softMask; }
            set { this.softMask = value; }
        }

        internal bool StrokingOverprint
        {
            get { return this.strokingOverprint; }
            set { this.strokingOverprint = value; }
        }

        internal int OverprintMode
        {
            get { return this.overprintMode; }
            set { this.overprintMode = value; }
        }

        internal BookmarkPath GlyphCache
        {
            get { return this.glyphCache; }
            set { this.glyphCache = value; }
        }

        internal List<GlyphDisplayContext> ReplaceTreeNode
        {
            get { return this.replaceTreeNode; }
            set { this.replaceTreeNode = value; }
        }

        internal ExtensibleGraphicPath FormatForm
        {
            get { return this.formatForm; }
            set { this.formatForm = value; }
        }

        internal PdfMatrix AttachTemplate
        {
            get { return this.attachTemplate; }
            set { this.attachTemplate = value; }
        }

        internal PdfMatrix DeleteBuilder
        {
            get { return this.deleteBuilder; }
            set { this.deleteBuilder = value; }
        }
        #endregion Properties
    }
}
