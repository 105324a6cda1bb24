/*
 * Extends SelectionEventArgs, built on the given dictionary, with four lists and a flag. Each list
 * is created empty in the constructor and exposed by reference, so callers fill them directly, and
 * nothing here keeps their lengths in step.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.Win
{
    internal class SelectionScope : SelectionEventArgs
    {
        #region Fields

        private List<PdfStandardRectangle> _to;
        private List<PdfContentRedactType> _action;
        private List<PdfColor> _view;
        private List<bool> _isKnownKnown;
        /// <summary>
        /// Plain flag with no effect inside this class; it starts false and is changed only by
        /// callers.
        /// </summary>
        private bool _selectionModeInitialized;

        #endregion
        #region Constructors

        internal SelectionScope(PdfCosDictionary document)
            : base(document)
        {
            _to = new List<PdfStandardRectangle>();
            // Sets Encodings to an empty PdfEncodingCollection alongside the empty lists.
            this.Encodings = new PdfEncodingCollection();
            _action = new List<PdfContentRedactType>();
            _isKnownKnown = new List<bool>();
            _view = new List<PdfColor>();
        }

        #endregion

        #region Properties (protected internal)

        /// <summary>
        /// Returns the live list, not a copy, so additions made by one caller are seen by every
        /// other holder.
        /// </summary>
        internal List<PdfStandardRectangle> To
        {
            get { return _to; }
        }

        internal List<PdfContentRedactType> Action
        {
            get { return _action; }
        }

        internal List<PdfColor> View
        {
            get { return _view; }
        }

        internal List<bool> IsKnownKnown
        {
            get { return _isKnownKnown; }
        }

        internal bool SelectionModeInitialized
        {
            get { return _selectionModeInitialized; }
            set { _selectionModeInitialized = value; }
        }

        #endregion
    }
}
