/*
 * Models a PDF rendition action on top of a COS dictionary. The parameterless constructor first
 * runs the dictionary constructor on an empty container, then fills in the Type, S, R, OP and Next
 * entries. The dictionary constructor only reads: it wraps an existing R sub-dictionary when
 * present. The property setters write straight into CosAction, so the wrapped object and the
 * dictionary stay in step only through those setters.
 */
namespace MivaFen.Xamarin.Mac
{
    using MivaFen.Core.Cos;

    internal class SolutionList : MivaFen.Actions.PdfAction
    {
        /// <summary>
        /// By the time this body runs, the chained constructor has already found no R entry in the
        /// new container. The UncheckPartition and ConnectRegistry assignments below therefore go
        /// through the setters, which write the R and OP entries.
        /// </summary>
        internal SolutionList()
            : this(new PdfCosDictionaryContainer())
        {
            this.CosAction[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Action;
            this.CosAction[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.Rendition;
            this.UncheckPartition = new MethodOptions();
            this.ConnectRegistry = 0;
            this.CosAction[MivaFen.Core.PdfNames.Next] = null;
        }

        internal SolutionList(PdfCosDictionary fontHeader)
            : base(MivaFen.Actions.PdfActionType.Rendition, fontHeader)
        {
            // The "as" cast yields null when R is absent or is not a dictionary container;
            // dataList then stays null.
            MivaFen.Core.Cos.PdfCosDictionaryContainer renditionDictionary = fontHeader[MivaFen.Core.PdfNames.R] as MivaFen.Core.Cos.PdfCosDictionaryContainer;

            if (renditionDictionary != null)
            {
                this.dataList = new MethodOptions(renditionDictionary);
            }
        }

        /// <summary>
        /// Backing field for UncheckPartition; writing it directly bypasses the update of the R
        /// entry.
        /// </summary>
        protected MethodOptions dataList;

        internal MethodOptions UncheckPartition
        {
            get
            {
                return this.dataList;
            }
            // Setting null removes the rendition link by storing null under R; otherwise R
            // receives the object's SplitAddin value.
            set
            {
                this.dataList = value;

                if (this.dataList != null)
                {
                    CosAction[MivaFen.Core.PdfNames.R] = this.dataList.SplitAddin;
                }
                else
                {
                    CosAction[MivaFen.Core.PdfNames.R] = null;
                }
            }
        }

        internal MivaFen.Annotations.PdfScreenAnnotation UnregisterView
        {
            // Write-only; the value must not be null, because its UpdateMenu value is read to fill
            // the AN entry.
            set
            {
                this.CosAction[MivaFen.Core.PdfNames.AN] = value.UpdateMenu;
            }
        }

        /// <summary>
        /// The getter reads through ExitView with a key from PaneInfo.ReplaceView, while the setter
        /// writes the OP entry as a PdfCosNumber.
        /// </summary>
        internal int ConnectRegistry
        {
            get
            {
                return this.CosAction.ExitView(PaneInfo.ReplaceView(74168), 0);
            }
            set
            {
                CosAction[MivaFen.Core.PdfNames.OP] = new MivaFen.Core.Cos.PdfCosNumber(value);
            }
        }
    }
}
