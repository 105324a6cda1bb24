/*
 * Models a shading operator that holds a shading resource name and, when built through the
 * internal constructor, the COS dictionary container behind it. The Shading property turns that
 * container into a PdfShading on first read and keeps it. DisableConfig passes the name to
 * NodeEditor.NavigateProcess, writes a space and then defers to the base class.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF sh operator.
    /// </summary>
    public class PdfSetShadingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Set only by the internal constructor; when it is null, the Shading property yields null.
        /// </summary>
        private PdfCosDictionaryContainer _cosShadingDictionaryContainer;
        private PdfCosName _shadingID;
        private PdfShading _shading;

        /// <summary>
        ///     Initalizes new instance of the PdfSetShadingOperator class.
        /// </summary>
        public PdfSetShadingOperator()
            : base(PdfContentStreamOperatorType.SetShading)
        {
        }

        /// <summary>
        ///     Initalizes new instance of the PdfSetShadingOperator class.
        /// </summary>
        /// <param name="shadingID">Shading resource ID.</param>
        public PdfSetShadingOperator(PdfCosName shadingID)
            : this(shadingID, null)
        {
        }

        /// <summary>
        /// Assigns the name straight to the field and skips the null check in ShadingID, so a null
        /// name can reach DisableConfig.
        /// </summary>
        internal PdfSetShadingOperator(PdfCosName shadingID, PdfCosDictionaryContainer shadingDictionary)
            : base(PdfContentStreamOperatorType.SetShading)
        {
            _shadingID = shadingID;
            _cosShadingDictionaryContainer = shadingDictionary;
        }

        /// <summary>
        ///     Gets or sets shading ID.
        /// </summary>
        public PdfCosName ShadingID
        {
            get { return _shadingID; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _shadingID = value;
            }
        }

        /// <summary>
        ///     Gets shading dictionary.
        /// </summary>
        public PdfShading Shading
        {
            get
            {
                // Built once and then reused; with no container, the getter returns null on every
                // read.
                if (_shading == null)
                {
                    if (_cosShadingDictionaryContainer != null)
                    {
                        _shading = PdfShading.SplitBookmark(_cosShadingDictionaryContainer);
                    }
                }

                return _shading;
            }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // With no name, nothing reaches the stream, not even the base class output.
            if (_shadingID != null)
            {
                NodeEditor.NavigateProcess(pdf, _shadingID.Value);
                // The space keeps the name apart from whatever the base class writes next.
                pdf.WriteByte((byte)' ');
                base.DisableConfig(pdf);
            }
        }
    }
}
