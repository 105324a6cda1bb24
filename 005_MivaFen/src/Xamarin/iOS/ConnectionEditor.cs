/*
 * Wraps a PDF rendition action and keeps a typed SolutionDictionary in step with the R entry of
 * the underlying COS dictionary. The parameterless constructor first chains to the dictionary
 * constructor with a new empty container. It then marks the dictionary as a Rendition action,
 * assigns a fresh rendition, and sets the OP code to 0. The dictionary constructor only wraps an R
 * entry that is already present.
 */
namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Actions;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class ConnectionEditor : PdfAction
    {
        internal ConnectionEditor()
            : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;
            this.OpenContext = new SolutionDictionary();
            this.ShowActivity = 0;
            CosAction[PdfNames.Next] = null;
        }

        /// <summary>
        /// The base constructor runs first, so CosAction is ready before the R entry is read.
        /// </summary>
        internal ConnectionEditor(PdfCosDictionary activeValues)
            : base(PdfActionType.Rendition, activeValues)
        {
            // The as-cast gives null when R is absent or is not a container, and the field then
            // stays null.
            PdfCosDictionaryContainer renditionDictionary = activeValues[PdfNames.R] as PdfCosDictionaryContainer;

            if (renditionDictionary != null)
            {
                this.valuesLength = new SolutionDictionary(renditionDictionary);
            }
        }

        internal SolutionDictionary OpenContext
        {
            get
            {
                return valuesLength;
            }

            // The field and the R entry are always written together, and a null value also sets R
            // to null.
            set
            {
                valuesLength = value;

                if (valuesLength != null)
                {
                    CosAction[PdfNames.R] = valuesLength.CheckVector;
                }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        internal PdfScreenAnnotation RemoveDirectory
        {
            // This property is write-only, and a null annotation throws when FreeToolbox is read.
            set
            {
                CosAction[PdfNames.AN] = value.FreeToolbox;
            }
        }

        internal int ShowActivity
        {
            get
            {
                // The getter looks up its key through SolutionQueue.TestLine, while the setter
                // writes PdfNames.OP directly.
                return this.CosAction.OpenActivity(SolutionQueue.TestLine(0x121B8), 0);
            }

            set
            {
                CosAction[PdfNames.OP] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Subclasses share this field, but assigning it directly bypasses the OpenContext setter
        /// and leaves R unchanged.
        /// </summary>
        protected SolutionDictionary valuesLength;
    }
}
