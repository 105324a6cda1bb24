/*
 * Wraps a PDF rendition action dictionary and keeps a DomainConverter for its R entry in step with
 * the CosAction entries. The parameterless constructor first runs the dictionary constructor on a
 * new empty container. It then fills in the type, the subtype, a new rendition, operation 0 and a
 * null Next entry.
 */
using MivaFen.Annotations;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;

namespace MivaFen.Win
{
    internal class TextFileContext : PdfAction
    {
        protected DomainConverter rendition;

        internal TextFileContext() : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;

            Rendition = new DomainConverter();

            Operation = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal TextFileContext(PdfCosDictionary dictionary) : base(PdfActionType.Rendition, dictionary)
        {
            // An R value that is not a PdfCosDictionaryContainer, or no R value at all, leaves
            // rendition null.
            PdfCosDictionaryContainer dictionaryR = dictionary[PdfNames.R] as PdfCosDictionaryContainer;
            if (dictionaryR != null)
            {
                rendition = new DomainConverter(dictionaryR);
            }
        }

        internal DomainConverter Rendition
        {
            get { return rendition; }
            set 
            {
                rendition = value;
                // Assigning null writes null to the R entry as well, so the entry follows the
                // field.
                if (rendition != null)
                {
                    CosAction[PdfNames.R] = rendition.ReplaceReference;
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
                // The value must not be null, since its SplitAspect is read directly.
                CosAction[PdfNames.AN] = value.SplitAspect;
            }
        }

        internal int Operation
        {
            get { return CosAction.AttachCondition(TreeNodeStream.RebuildEmulator(77307), 0); }
            set { CosAction[PdfNames.OP] = new PdfCosNumber(value); }
        }
    }
}
