/*
 * Extends the base graphics state with data used only for rendering: stroke and fill patterns, a
 * soft mask, a knockout flag, an integer render intent, a reference context, a glyph display list,
 * a current path and two matrices. Reset runs the base reset first, then creates both matrices
 * anew and sets the flag to false and the intent to 0. UpdateFromGraphicsState runs the base copy
 * first and then takes the source's values; the copy constructor depends on it. Stroke and fill
 * each hold either a color array or a pattern, and setting one clears the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Mac;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Rendering
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfRenderingGraphicsState : PdfGraphicsState
    {
        private string _testAssistant;

        private GraphicPattern _strokeColorPattern;

        private GraphicPattern _fillColorPattern;

        private GraphicSoftMask _softMask;

        private Boolean _knockOut;

        private Int32 _renderIntentInternal;

        private ReferenceContext _referenceContext;

        private List<GlyphDisplayContext> _tagDisplayProc;

        /// <summary>
        /// Neither Reset nor UpdateFromGraphicsState touches this path, so it keeps whatever was
        /// last assigned through DisconnectSymbol.
        /// </summary>
        private ExtensibleGraphicPath _currentGraphicPath;

        private PdfMatrix _currentTransform;

        /// <summary>
        /// Reset recreates this matrix, but UpdateFromGraphicsState does not copy it, so a copied
        /// state keeps the matrix it already had.
        /// </summary>
        private PdfMatrix _globalTransform;

        internal PdfRenderingGraphicsState()
        {
            Reset();
        }

        /// <summary>
        /// The base constructor calls the overridden Reset, so _currentTransform already exists
        /// when UpdateFromGraphicsState calls UpdateFrom on it.
        /// </summary>
        internal PdfRenderingGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            UpdateFromGraphicsState(graphicsState);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Reset()
        {
            base.Reset();

            _currentTransform = new PdfMatrix();
            _globalTransform = new PdfMatrix();
            _knockOut = false;
            _renderIntentInternal = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateFromGraphicsState(PdfGraphicsState source)
        {
            base.UpdateFromGraphicsState(source);

            // The cast result is used without a null check, so source must be a
            // PdfRenderingGraphicsState or a type derived from it.
            PdfRenderingGraphicsState ggs = source as PdfRenderingGraphicsState;
            // Patterns and the reference context are assigned by reference, so both states then
            // point at the same objects.
            _strokeColorPattern = ggs._strokeColorPattern;
            _fillColorPattern = ggs._fillColorPattern;
            _referenceContext = ggs._referenceContext;

            // A non-null source list is copied into a new list, so adding to or removing from
            // either state's list leaves the other unchanged. When the source list is null, this
            // state's list is left as it was and is not cleared.
            if (ggs._tagDisplayProc != null)
            {
                _tagDisplayProc = new List<GlyphDisplayContext>();
                _tagDisplayProc.AddRange(ggs._tagDisplayProc);
            }

            // The source's matrix field is not assigned here; UpdateFrom is called on this state's
            // own matrix instead.
            _currentTransform.UpdateFrom(ggs._currentTransform);

            _knockOut = ggs._knockOut;
            // The soft mask is shared by reference like the patterns; _globalTransform,
            // _currentGraphicPath and _testAssistant are not copied at all.
            _softMask = ggs._softMask;
            _renderIntentInternal = ggs._renderIntentInternal;
        }

        internal String TestAssistant
        {
            get
            {
                return _testAssistant;
            }

            set
            {
                _testAssistant = value;
            }
        }

        /// <summary>
        /// Gets or sets stroke color for stroking operations.
        /// </summary>
        public override Double[] StrokeColor
        {
            get
            {
                return base.StrokeColor;
            }

            set
            {
                base.StrokeColor = value;
                // Assigning a color array drops any stroke pattern, so StrokePattern then reads
                // null.
                _strokeColorPattern = null;
            }
        }

        /// <summary>
        /// Gets or sets fill color for stroking operations.
        /// </summary>
        public override Double[] FillColor
        {
            get
            {
                return base.FillColor;
            }

            set
            {
                base.FillColor = value;
                // Same rule for fill: assigning a color array drops the fill pattern.
                _fillColorPattern = null;
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPattern StrokePattern
        {
            get
            {
                return _strokeColorPattern;
            }

			set
			{
				// The base color is set to null before the pattern is stored, so StrokeColor reads
				// null while a pattern is active. Assigning null here clears both the color and
				// the pattern.
				base.StrokeColor = null;
				_strokeColorPattern = value;
			}
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicPattern FillPattern
        {
            get
            {
                return _fillColorPattern;
            }

			set
			{
				// Mirrors StrokePattern for fill, so FillColor reads null afterwards.
				base.FillColor = null;
				_fillColorPattern = value;
			}
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        internal GraphicSoftMask ResolveControl
        {
            get
            {
                return _softMask;
            }

            set
            {
                _softMask = value;
            }
        }

        internal Boolean FormatConfig
        {
            get
            {
                return _knockOut;
            }

            set
            {
                _knockOut = value;
            }
        }

        internal Int32 LoadToolbox
        {
            get
            {
                return _renderIntentInternal;
            }

            set
            {
                _renderIntentInternal = value;
            }
        }

        internal ReferenceContext ShowAspect
        {
            get
            {
                return _referenceContext;
            }

            set
            {
                _referenceContext = value;
            }
        }

        internal List<GlyphDisplayContext> Allocate
        {
            get
            {
                return _tagDisplayProc;
            }

            set
            {
                _tagDisplayProc = value;
            }
        }

		internal ExtensibleGraphicPath DisconnectSymbol
        {
            get
            {
                return _currentGraphicPath;
            }

            set
            {
                _currentGraphicPath = value;
            }
        }

        internal PdfMatrix AttachTreeNode
        {
            get
            {
                return _currentTransform;
            }

            set
            {
                _currentTransform = value;
            }
        }

		internal PdfMatrix DeployActivity
        {
            get
            {
                return _globalTransform;
            }

            set
            {
                _globalTransform = value;
            }
        }
    }
}
