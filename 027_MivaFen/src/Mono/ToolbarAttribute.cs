/*
 * Wraps a PDF rendition action stored in a COS dictionary and keeps the uriMap field in step with
 * the dictionary's R entry. The parameterless constructor builds a new dictionary and writes
 * default entries; the other wraps an existing dictionary and rebuilds uriMap from its R entry
 * when that entry is a dictionary container.
 */
using System;
using MivaFen.Core;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class ToolbarAttribute : PdfAction
    {
        protected BitmapHelper uriMap;
        /// <summary>
        /// Chains to the dictionary constructor first, so base setup finishes before the Type, S,
        /// R, OP and Next entries are written.
        /// </summary>
        internal ToolbarAttribute() : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;

            // initialize to empty value.
            UpdateTreeNode = new BitmapHelper();
            // Goes through the setter, so the dictionary gets OP as the number 0.
            ListOutline = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal ToolbarAttribute(PdfCosDictionary activeUserData):base(PdfActionType.Rendition, activeUserData)
        {
            // An R entry of any other type, or none at all, leaves uriMap null.
            PdfCosDictionaryContainer generatorHandle = activeUserData[PdfNames.R] as PdfCosDictionaryContainer;
            if (generatorHandle != null)
            {
                uriMap = new BitmapHelper(generatorHandle);
            }
        }

        internal BitmapHelper UpdateTreeNode
        {
            get
            {
                return uriMap;
            }

            set
            {
                uriMap = value;

                // A null value removes the R entry's content, so the field and the dictionary
                // agree after each set.
                if (uriMap != null)
                {
                    CosAction[PdfNames.R] = uriMap.ClearPlugin;
                }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        /// <summary>
        /// Write-only; a null annotation throws when PublishGroup is read.
        /// </summary>
        internal PdfScreenAnnotation LoadPath { set => CosAction[PdfNames.AN] = value.PublishGroup; }

        internal int ListOutline
        {
            get
            {
                // Reads via FreeDisk with a key built by EditComponent and 0 as the second
                // argument, rather than the OP indexer that the setter writes.
                return CosAction.FreeDisk(EmulatorEventArgs.EditComponent(73667), 0);
            }

            set
            {
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }

    }
}
