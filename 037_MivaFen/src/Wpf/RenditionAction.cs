/*
 * Wraps a COS action dictionary as a rendition action, keeping the rendition field and the
 * dictionary's R entry in step through the Rendition setter. The parameterless constructor builds
 * a fresh dictionary and fills it with Type, S, R and OP.
 */
using System;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class RenditionAction : PdfAction
    {
        protected ConfigSet rendition;


        internal RenditionAction()
            : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;
            // Assigning through the property rather than the field also writes the new ConfigSet's
            // GenerateIcon into R.
            Rendition = new ConfigSet();
            Operation = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal RenditionAction(PdfCosDictionary actionDictionary)
            : base(PdfActionType.Rendition, actionDictionary)
        {
            // A missing R entry, or one that is not a container, leaves rendition null, so
            // Rendition returns null for such loaded actions.
            var cosRenditionObject = actionDictionary[PdfNames.R] as PdfCosDictionaryContainer;

            if (cosRenditionObject != null)
            {
                rendition = new ConfigSet(cosRenditionObject);
            }
        }

        internal ConfigSet Rendition
        {
            get { return rendition; }
            set
            {
                rendition = value;

                if (rendition != null)
                {
                    CosAction[PdfNames.R] = rendition.GenerateIcon;
                }
                else
                {
                    CosAction[PdfNames.R] = null;

                }
            }
        }

        internal PdfScreenAnnotation ScreenAnnotation
        {
            set
            {
                CosAction[PdfNames.AN] = value.SearchConnection;
            }
        }

        internal int Operation
        {
            get
            {
                // An absent OP entry reads as 0, the same value the parameterless constructor
                // writes.
                return CosAction.GetKeyValueAsInt(PdfNames.OP, 0);
            }
            set
            {
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
