/*
 * Wraps a PDF rendition action: S is Rendition, R holds the rendition, AN the screen annotation
 * and OP the operation. Setters write straight into the action dictionary, and m_deleteProcess
 * mirrors R.
 */
#region using

using System;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

#endregion

namespace MivaFen.Xamarin.Mac
{
    internal class ProcessEventArgs : PdfAction
    {
        /// <summary>
        /// After the chained constructor runs, this fills Type, S, a new rendition, OP 0 and an
        /// explicit null Next.
        /// </summary>
        internal ProcessEventArgs()
            : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;

            DeleteProcess = new OutlineService();
            QuoteBookmark = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal ProcessEventArgs(PdfCosDictionary firstGenerator)
            : base(PdfActionType.Rendition, firstGenerator)
        {
            var container = firstGenerator[PdfNames.R] as PdfCosDictionaryContainer;
            // Only a PdfCosDictionaryContainer under R gets wrapped; otherwise m_deleteProcess
            // stays null.
            if (container != null)
            {
                m_deleteProcess = new OutlineService(container);
            }
        }

        protected OutlineService m_deleteProcess;

        internal OutlineService DeleteProcess
        {
            get { return m_deleteProcess; }
            set
            {
                m_deleteProcess = value;
                // Assigning null writes null to R, keeping the entry in step with the field.
                if (m_deleteProcess != null)
                {
                    CosAction[PdfNames.R] = m_deleteProcess.OpenDrive;
                }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        internal PdfScreenAnnotation ToggleNode
        {
            // value is dereferenced, so it must be non-null.
            set { CosAction[PdfNames.AN] = value.CloneResource; }
        }

        internal int QuoteBookmark
        {
            get
            {
                return CosAction.ListEmulator(BookmarkSet.RegisterOutline(74168), 0);
            }
            set
            {
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }
    }
}
