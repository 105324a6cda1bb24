/*
 * Wraps a PDF rendition action dictionary and keeps its R and OP entries in step with the
 * properties that set them. One constructor builds a fresh dictionary with default entries. The
 * other wraps an existing dictionary and picks up its R container if present.
 */
using System;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents an action that launches a rendition.
    /// </summary>
    class DomainOptions : MivaFen.Actions.PdfAction
    {
        #region Constructors

        /// <summary> Initializes and returns a new instance of the <see cref="DomainOptions"/> class.</summary>
        /// <remarks>This constructor creates a new dictionary with all required fields and sets them
        /// to valid default values.</remarks>
        internal DomainOptions()
            : this(new MivaFen.Core.Cos.PdfCosDictionaryContainer())
        {
            CosAction[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Action;
            CosAction[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.Rendition;
            // The chained constructor found no R entry in the new container, so dataInitialized is
            // null until this assignment, which also writes R.
            FormatBookmark = new DiskInvoker();
            DeployAction = 0;
            CosAction[MivaFen.Core.PdfNames.Next] = null;
        }

        internal DomainOptions(MivaFen.Core.Cos.PdfCosDictionary actionDictionary)
            : base(MivaFen.Actions.PdfActionType.Rendition, actionDictionary)
        {
            MivaFen.Core.Cos.PdfCosDictionaryContainer renditionContainer = actionDictionary[MivaFen.Core.PdfNames.R] as
                                                                                MivaFen.Core.Cos.
                                                                                    PdfCosDictionaryContainer;
            // If R is missing or is not a dictionary container, dataInitialized stays null and
            // FormatBookmark returns null.
            if (renditionContainer != null)
            {
                dataInitialized = new DiskInvoker(renditionContainer);
            }
        }

        #endregion

        #region Fields and properties

        protected DiskInvoker dataInitialized;

        internal DiskInvoker FormatBookmark
        {
            get { return dataInitialized; }
            // Setting the property keeps R matching the field: a rendition writes its
            // SplitDockingPane, and null writes null under R.
            set
            {
                dataInitialized = value;
                if (dataInitialized != null)
                {
                    CosAction[MivaFen.Core.PdfNames.R] = dataInitialized.SplitDockingPane;
                }
                else
                {
                    CosAction[MivaFen.Core.PdfNames.R] = null;
                }
            }
        }

        internal MivaFen.Annotations.PdfScreenAnnotation SaveNode
        {
            // Write-only; a null annotation throws NullReferenceException when PublishDevice is
            // read.
            set { CosAction[MivaFen.Core.PdfNames.AN] = value.PublishDevice; }
        }

        internal int DeployAction
        {
            // The setter stores the number under OP, while the getter reads through CloneMemory
            // with a key from PluginQueue and 0 passed alongside it.
            get { return CosAction.CloneMemory(PluginQueue.DeployAspect(77307), 0); }
            set { CosAction[MivaFen.Core.PdfNames.OP] = new MivaFen.Core.Cos.PdfCosNumber(value); }
        }

        #endregion
    }
}
