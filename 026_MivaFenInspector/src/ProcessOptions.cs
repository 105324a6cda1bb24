using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ProcessOptions : ConfigFactory
    {
        private bool m_dynamicView;
        private CommandTree m_alterationNotes;
        private bool m_fieldTimer;

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ProcessOptions(CommandTree priorAppearance, bool adaptiveMode)
        {
            m_dynamicView = adaptiveMode;
            m_alterationNotes = priorAppearance;

            // ca starts as the item's own SortDisk and is swapped for the XmlFileSerializer's
            // UpdateIcon only when the condition below holds.
            ImageAttribute ca = priorAppearance.SortDisk;

            if (priorAppearance.SortDisk == null
                ? PaneScopeAspectDesigner.HideSolution(34872) != 0
                : (int)priorAppearance.SortDisk.SortDisk == PaneScopeAspectDesigner.HideSolution(34868))
            {
                ca = (priorAppearance.SortDisk as XmlFileSerializer).UpdateIcon;
            }

            // timer and managerInstance must be set before generatorCache is built, because the
            // LineList constructor reads them.
            timer = priorAppearance.FreeCommand;
            managerInstance = priorAppearance.AllocatePane;
            // With no ca, previousContainer falls back to a fixed table value; adaptive mode may
            // then add an offset to it.
            previousContainer = ca != null ? ca.RemoveEmulator : PaneScopeAspectDesigner.HideSolution(34876);

            if ((adaptiveMode ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(34880))
            {
                previousContainer += PaneScopeAspectDesigner.HideSolution(34884);
            }

            generatorCache = new LineList(PaneScopeAspectDesigner.HideSolution(34888), PaneScopeAspectDesigner.HideSolution(34892), timer, managerInstance);
            m_fieldTimer = priorAppearance.NavigateDevice;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DisposeOutline
        {
            get
            {
                return m_dynamicView;
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CommandTree BatchBuildDeployment
        {
            get
            {
                return m_alterationNotes;
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DeleteProject
        {
            get
            {
                return m_fieldTimer;
            }
        }

        /// <summary>
        /// Writes only the GenerateResource of the held CommandTree; the other options are not
        /// written to the stream.
        /// </summary>
        internal override void QuoteView(Stream gamma)
        {
            m_alterationNotes.GenerateResource.WriteTo(gamma);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ProcessOptions DeployPartition()
        {
            CommandTree settings = new CommandTree(m_alterationNotes);
            return new ProcessOptions(settings, m_dynamicView);
        }
    }
}
