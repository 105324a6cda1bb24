/*
 * Wraps an AddinHelper together with a PathToken and, when an outline can be found, a
 * ConditionDesigner built from the entry the helper holds under SelectionLoader.nodeID. The
 * constructors register the new instance in a dictionary keyed by the helper, then read that
 * entry. A SolutionList entry is used as it is. An AddinHelper entry is first turned into a
 * SolutionList, which is written back in its place. AttachNetwork reads a string from the helper,
 * picks which subclass to construct from it, and hands the shared dictionary to the chosen
 * constructor.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class LineLayout
    {
        protected PathToken lineAvailable;
        private AddinHelper managerInitialized;
        private ConditionDesigner activeMessage;

        /// <summary>
        /// Creates a fresh AddinHelper; the next overload then gives it a new, empty registry
        /// dictionary.
        /// </summary>
        protected LineLayout(PathToken lineAvailable) : this(lineAvailable, 
                                        new AddinHelper())
        {

        }

        /// <summary>
        /// The new dictionary is held by no caller, so an instance built this way is registered
        /// only in a private map.
        /// </summary>
        protected LineLayout(PathToken lineAvailable, AddinHelper managerInitialized) : this(lineAvailable, 
                                                                        managerInitialized,
                                                                        new Dictionary<AddinHelper, LineLayout>())
        {
            
        }

        protected LineLayout(PathToken lineAvailable, AddinHelper managerInitialized, Dictionary<AddinHelper, LineLayout> activeMessage)
        {
            this.lineAvailable = lineAvailable;

            this.managerInitialized = managerInitialized;
            // Registration comes before the outline is built, so the dictionary already holds this
            // instance when it is passed to the ConditionDesigner below. A later instance for the
            // same helper overwrites this entry.
            activeMessage[managerInitialized] = this;

            //Create outline
            SolutionList documentOutline = managerInitialized[SelectionLoader.nodeID] as SolutionList;

            if (documentOutline == null)
            {
                // Reached when the entry is not a SolutionList: it may instead be an AddinHelper
                // from which an outline can be extracted.
                AddinHelper annotTreeModel = managerInitialized[SelectionLoader.nodeID] as AddinHelper;

                if (annotTreeModel != null)
                {
                    // The extracted outline replaces the AddinHelper entry, so a later
                    // construction on the same helper takes the SolutionList path and skips
                    // extraction.
                    documentOutline = new SolutionList();
                    documentOutline.ExtractOutline(annotTreeModel);

                    //make sure only outline is available.
                    managerInitialized[SelectionLoader.nodeID] = documentOutline;
                }                
            }

            // If the entry was null or of any other type, activeMessage stays null and EditSymbol
            // returns null.
            if (documentOutline != null)
            {
                this.activeMessage = new ConditionDesigner(documentOutline, activeMessage);
            }
        }

        public PathToken DisposeMethod
        {
            get
            {
                return lineAvailable;
            }
        }

        public AddinHelper ExitAssistant
        {
            get
            {
                return managerInitialized;
            }
        }

        public ConditionDesigner EditSymbol
        {
            get
            {
                return activeMessage;
            }

            set
            {
                // Keeps the helper's entry in step with the designer: a non-null value stores its
                // NavigateXmlFile under nodeID, and null clears the entry, before the field is
                // updated.
                if (value != null)
                {
                    this.managerInitialized[SelectionLoader.nodeID] = value.NavigateXmlFile;
                }
                else
                {
                    this.managerInitialized[SelectionLoader.nodeID] = null;
                }

                this.activeMessage = value;
            }
        }

        /// <summary>
        /// Attach control to annot manager.
        /// </summary>
        public static LineLayout AttachNetwork(AddinHelper lineAvailable)
        {
            // Supplies a new dictionary, so this call and any instances it creates share only that
            // one map.
            return AttachNetwork(lineAvailable, new Dictionary<AddinHelper, LineLayout>());
        }

        /// <summary>
        /// Attach control to annot manager.
        /// </summary>
        public static LineLayout AttachNetwork(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized)
        {
            LineLayout SheetRow = null;

            // A null helper yields a null result without any lookup.
            if (lineAvailable != null)
            {
                // Reads a string from the helper, defaulting to empty. The branches below compare
                // it with C# string equality, which is ordinal and case-sensitive, and the first
                // match decides the subclass.
                string Xref = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2131), "");

                if (Xref == IconConverterContextEditor.NavigateXmlFile(501419))
                {
                    SheetRow = new OutlineDictionary(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(501443))
                {
                    SheetRow = new ActivityService(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(29755))
                {
                    SheetRow = new TextFileInvoker(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(505095))
                {
                    SheetRow = new AspectTable(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(29840))
                {
                    SheetRow = new ConnectionType(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(504675))
                {
                    SheetRow = new OutlineHelper(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(29796))
                {
                    SheetRow = new OptionsStream(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(501561))
                {
                    SheetRow = new AspectLayout(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(502468))
                {
                    SheetRow = new ClientSerializer(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(498450))
                {
                    SheetRow = new SymbolInfo(lineAvailable, managerInitialized);
                }
                else if (Xref == IconConverterContextEditor.NavigateXmlFile(504300))
                {
                    SheetRow = new QueueToken(lineAvailable, managerInitialized);
                }
                else
                {
                    // When nothing matches, a plain LineLayout is built. The cast throws
                    // InvalidCastException if SaveLine returns a non-null object that is not a
                    // PathToken.
                    SheetRow = new LineLayout((PathToken)PaneManagerContextEditor.SaveLine(2654904), lineAvailable, managerInitialized);
                }
            }

            return SheetRow;
        }
    }

}
