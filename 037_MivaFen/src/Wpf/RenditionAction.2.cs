/*
 * Wraps a PDF rendition action dictionary. It can build a new one with Type Action, subtype
 * Rendition, a fresh rendition context and operation zero, or it can read an existing one and pick
 * up its R entry. Setting Rendition, ScreenAnnotation or Operation writes straight into the
 * underlying dictionary, so the wrapper and the dictionary change together.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;

namespace MivaFen.Wpf
{
    internal class RenditionAction : MivaFen.Actions.PdfAction
    {
        protected ActionContext rendition;

        /// <summary>
        /// Chains to the dictionary constructor with an empty container, then fills in the entries
        /// a new rendition action needs.
        /// </summary>
        internal RenditionAction()
            : this(new PdfCosDictionaryContainer())
        {
            CosAction[MivaFen.Core.PdfNames.Type] = PdfNames.Action;
            CosAction[MivaFen.Core.PdfNames.S] = PdfNames.Rendition;
            // Goes through the property, not the field, so the new context's dictionary is also
            // stored under R.
            Rendition = new ActionContext();
            Operation = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal RenditionAction(PdfCosDictionary actionDictionary)
            : base(MivaFen.Actions.PdfActionType.Rendition, actionDictionary)
        {
            var renditionDictionary = actionDictionary[PdfNames.R] as PdfCosDictionaryContainer;

            // If R is missing or is not a dictionary container, rendition stays null.
            if (renditionDictionary != null)
            {
                this.rendition = new ActionContext(renditionDictionary);
            }
        }

        internal ActionContext Rendition
        {
            get
            {
                return this.rendition;
            }
            set
            {
                this.rendition = value;

                if (this.rendition != null)
                {
                    this.CosAction[MivaFen.Core.PdfNames.R] = this.rendition.HideAddin;
                }
                else
                {
                    this.CosAction[MivaFen.Core.PdfNames.R] = null;
                }
            }
        }
        internal PdfScreenAnnotation ScreenAnnotation
        {
            set
            {
                // Stores the annotation's CloneComponent under AN, so a null value throws before
                // anything is written.
                this.CosAction[PdfNames.AN] = value.CloneComponent;
            }
        }

        internal int Operation
        {
            get
            {
                return this.CosAction.SortRegistry(DirectoryStream.DisconnectOutline(76790), 0);
            }
            set
            {
                this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
