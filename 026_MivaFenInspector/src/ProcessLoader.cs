/*
 * Wraps a dictionary that holds a list of strings and one flag. The internal constructor loads the
 * list from an array found through CloneMethod. The AllocatePane setter replaces the cached list
 * and rewrites the stored array from it.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class ProcessLoader : OutlineOptions
    {
        /// <summary>
        /// Cached strings. The getter hands out this object itself, so edits a caller makes to it
        /// do not reach the stored array until the list is assigned again.
        /// </summary>
        protected List<string> managerInstance;

        public ProcessLoader() : base(XmlFileQueue.WebXml)
        {
            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.firstKeywords;

            managerInstance = new List<string>();
        }

        internal ProcessLoader(QueueType firstContainer, Dictionary<QueueType, OutlineOptions> activeAddress) : base(XmlFileQueue.SchemaConstraint, firstContainer, activeAddress)
        {
            managerInstance = new List<string>();

            // A null fallback is passed, so a missing array leaves the list empty. Elements that
            // are not ControlConverter are skipped in the loop.
            QueueOptions binaryData = firstContainer.CloneMethod(ImageOptionsAspectDesigner.BuildDomain(500719), null);

            if (binaryData != null)
            {
                for (int i = 0; i < binaryData.AttachAspect; i = i + 1)
                {
                    ControlConverter type = binaryData.FindQueue(i) as ControlConverter;

                    if (type != null)
                    {
                        managerInstance.Add(type.DisconnectToolbar);
                    }
                }
            }
        }

        public List<string> AllocatePane
        {
            get { return managerInstance; }
            set
            {
                if (value == null)
                {
                    // Null removes the stored array and keeps the previous cached list.
                    this.DetachControl[SolutionEventArgs.firstReason] = null;
                }
                else
                {
                    // The cached list takes the assigned value and the array is rebuilt from it; with
                    // no existing array nothing is written.
                    managerInstance = value;

                    QueueOptions resourceStructs = this.DetachControl[SolutionEventArgs.firstReason] as QueueOptions;

                    if (resourceStructs != null)
                    {
                        // The array is reset with DeployPartition, then refilled with one
                        // ControlConverter per string, in list order.
                        resourceStructs.DeployPartition();

                        for (int i = 0; i < managerInstance.Count; i = i + 1)
                        {
                            ControlConverter type = new ControlConverter(managerInstance[i]);

                            resourceStructs.DisposeOutline(type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inverted flag: the result is true while bit 1 of the stored word is clear, and a missing
        /// word reads as 0, which gives true.
        /// </summary>
        public bool SortActivator
        {
            get
            {
                int localConstraint = DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return ((localConstraint & 1) == 0);
            }
            set
            {
                int localConstraint = value ? 0 : 1;

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }
    }
}
