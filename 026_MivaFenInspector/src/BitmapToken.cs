/*
 * Exposes an OptionsContext value stored in the inherited ViewOptions under the rootFont key. The
 * getter resolves the value by walking nextOptions links between QueueType entries. The setter
 * writes only this object's own entry and then calls DisableProject.
 */
using System;

namespace MivaFen.Inspector
{
    public class BitmapToken : QueueDesigner
    {
        public BitmapToken()
            : base() { }

        internal BitmapToken(QueueType firstContainer, Boolean activeAddress)
            : base(firstContainer, activeAddress) { }

        /// <summary>
        /// Returns DeleteResource only when it is a DirectoryDictionary; any other type, or null,
        /// gives null through the as cast.
        /// </summary>
        internal DirectoryDictionary FreeEditor
        {
            get { return DeleteResource as DirectoryDictionary; }
        }

        public OptionsContext ChangeAssembly
        {
            get
            {
                // The walk starts from this object's own rootFont entry, read by DeleteXmlFile
                // with a fallback argument, and from the QueueType stored under nextOptions.
                QueueType activePair = this.ViewOptions[SolutionEventArgs.nextOptions] as QueueType;
                Int32 retrievedField = this.ViewOptions.DeleteXmlFile(SolutionEventArgs.rootFont, PaneScopeAspectDesigner.HideSolution(1640055));

                while ((retrievedField != PaneScopeAspectDesigner.HideSolution(1640067)
                        ? PaneScopeAspectDesigner.HideSolution(1640071)
                        : (activePair != null ? 1 : 0)) != 0)
                {
                    retrievedField = activePair.DeleteXmlFile(SolutionEventArgs.rootFont, PaneScopeAspectDesigner.HideSolution(1640059));

                    // The walk moves one nextOptions link further only when the self-reference
                    // test matches the compared value; otherwise it stops with the last value
                    // read.
                    if ((Object.ReferenceEquals(activePair, activePair[SolutionEventArgs.nextOptions]) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1640063))
                    {
                        activePair = activePair[SolutionEventArgs.nextOptions] as QueueType;
                        continue;
                    }

                    break;
                }

                // One resulting integer is remapped to another before the cast to the enum.
                if (retrievedField == PaneScopeAspectDesigner.HideSolution(1640075))
                {
                    retrievedField = PaneScopeAspectDesigner.HideSolution(1640079);
                }

                return (OptionsContext)retrievedField;
            }
            set
            {
                // Writes only when comparing the new value with the current, chain-resolved value
                // gives the expected result. The enum is stored as a Double inside a
                // ConnectionLayout.
                if ((value == ChangeAssembly ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1640083))
                {
                    this.ViewOptions[SolutionEventArgs.rootFont] = new ConnectionLayout((Double)(Int32)value);
                    DisableProject(PaneScopeAspectDesigner.HideSolution(1640087) != 0);
                }
            }
        }
    }
}
