/*
 * Wraps a PDF action dictionary of subtype Rendition and keeps a PathToken, built from the
 * dictionary's R entry, in step with that entry. One constructor reads an existing dictionary. The
 * parameterless one builds a new container, passes it through that constructor, then writes Type,
 * S, R, OP and Next. The property setters write straight into the action dictionary, so what they
 * store is what the dictionary holds.
 */
using System;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class StreamToken : PdfAction
    {
        /// <summary>
        /// Cached wrapper of the R entry; it is null when R held no PdfCosDictionaryContainer or
        /// SearchDeployment was set to null.
        /// </summary>
        protected PathToken childManager;

        /// <summary>
        /// Chains to the dictionary constructor first, so its R lookup runs before any of the keys
        /// below are written and childManager is only set by the SearchDeployment assignment.
        /// </summary>
        internal StreamToken() : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;

            // Goes through the setter, so the new PathToken is stored both in childManager and as
            // the R entry.
            SearchDeployment = new PathToken();
            DisconnectPartition = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal StreamToken(PdfCosDictionary previousFilter)
            : base(PdfActionType.Rendition, previousFilter)
        {
            // 'as' yields null when the R value isn't a PdfCosDictionaryContainer, which leaves
            // childManager null.
            var values = previousFilter[PdfNames.R] as PdfCosDictionaryContainer;

            if (values != null)
            {
                childManager = new PathToken(values);
            }
        }

        internal PathToken SearchDeployment
        {
            get
            {
                return childManager;
            }

            set
            {
                // The field is assigned before the dictionary is written, so both hold the same
                // PathToken, or both are cleared to null.
                childManager = value;

                if (childManager != null)
                {
                    CosAction[PdfNames.R] = childManager.IncreaseTreeNode;
                }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        internal PdfScreenAnnotation ClonePackage
        {
            set
            {
                CosAction[PdfNames.AN] = value.ShowLine;
            }
        }

        internal int DisconnectPartition
        {
            get
            {
                return CosAction.ExtractControl(MemoryContext.AttachToolbar(74168), 0);
            }
            set
            {
                // Wraps the value in a PdfCosNumber under OP; the parameterless constructor stores
                // 0 here.
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
