/*
 * Builds or reads a PDF rendition action. The parameterless constructor fills a fresh dictionary
 * with Type, S, R and OP entries, while the dictionary constructor wraps an existing /R entry.
 * Properties keep the field and the dictionary entry in step, so setting ToggleControl also
 * rewrites /R.
 */
using System;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    internal class ContextToken : PdfAction
    {
        protected QueueInvoker childSession;

        internal ContextToken() : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;
            // Setting this through the property, not the field, is what writes the new resource
            // into /R.
            this.ToggleControl = new QueueInvoker();
            this.SelectImage = 0;
            CosAction[PdfNames.Next] = null;
        }
        internal ContextToken(PdfCosDictionary currentCaption) :
            base(PdfActionType.Rendition, currentCaption)
        {
            // If /R is absent or of another type, childSession stays null and ToggleControl
            // returns null.
            PdfCosDictionaryContainer cosDictionaryContainer = currentCaption[PdfNames.R] as PdfCosDictionaryContainer;
            if (cosDictionaryContainer != null)
            {
                this.childSession = new QueueInvoker(cosDictionaryContainer);
            }
        }
        internal QueueInvoker ToggleControl
        {
            get
            {
                return childSession;
            }
            set
            {
                this.childSession = value;

                if (this.childSession != null)
                {
                    this.CosAction[PdfNames.R] = this.childSession.ViewResource;
                }
                else
                {
                    this.CosAction[PdfNames.R] = null;
                }
            }
        }
        internal MivaFen.Annotations.PdfScreenAnnotation PrintProject
        {
            set
            {
                this.CosAction[PdfNames.AN] = value.AttachIcon;
            }
        }
        internal int SelectImage
        {
            get
            {
                // Passes 0 as the fallback for a missing /OP entry.
                return this.CosAction.ResolveEditor("/OP", 0);
            }
            set
            {
                this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
