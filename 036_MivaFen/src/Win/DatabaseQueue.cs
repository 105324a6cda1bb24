/*
 * Wraps a PDF action dictionary of the rendition kind. It keeps a ToolbarEventArgs for the R entry
 * in step with the dictionary and provides setters for the annotation and operation entries.
 */
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class DatabaseQueue : PdfAction
    {
        protected ToolbarEventArgs messageMap;

        /// <summary>
        /// Builds a fresh dictionary. The base constructor runs first and finds no R entry, so
        /// every value is set by this body.
        /// </summary>
        internal DatabaseQueue()
            : this(new PdfCosDictionaryContainer())
        {
            CosAction[PdfNames.Type] = PdfNames.Action;
            CosAction[PdfNames.S] = PdfNames.Rendition;
            // Assigned through the property so that the new R dictionary is also written into
            // CosAction.
            ReplaceEmulator = new ToolbarEventArgs();
            PublishDatabase = 0;
            CosAction[PdfNames.Next] = null;
        }

        internal DatabaseQueue(PdfCosDictionary dictionary)
            : base(PdfActionType.Rendition, dictionary)
        {
            PdfCosDictionaryContainer renditionDictionary = dictionary[PdfNames.R] as PdfCosDictionaryContainer;

            if (renditionDictionary != null)
            {
                messageMap = new ToolbarEventArgs(renditionDictionary);
            }
        }

        /// <summary>
        /// The setter keeps the field and the R entry together: a value writes its SortTeltanex
        /// dictionary, and null writes null.
        /// </summary>
        internal ToolbarEventArgs ReplaceEmulator
        {
            get { return messageMap; }
            set
            {
                messageMap = value;

                if (messageMap != null)
                {
                    CosAction[PdfNames.R] = messageMap.SortTeltanex;
                }
                else
                {
                    CosAction[PdfNames.R] = null;
                }
            }
        }

        internal PdfScreenAnnotation ReplaceMenuItem
        {
            set { CosAction[PdfNames.AN] = value.DeployVector; }
        }

        /// <summary>
        /// The getter reads a key from ProcessAttribute.JoinLine with a default of 0, while the
        /// setter writes PdfNames.OP as a double.
        /// </summary>
        internal int PublishDatabase
        {
            get { return CosAction.ConnectFile(ProcessAttribute.JoinLine(77307), 0); }
            set { CosAction[PdfNames.OP] = new PdfCosNumber((double)value); }
        }
    }
}
