/*
 * Exposes a flag word and a few entries of the dictionary held in DetachControl as typed
 * properties. One integer flag word packs several settings. PublishServer uses bit 1, inverted.
 * FindBuilder uses bits 2, 4 and 8, with at most one of them set. The remaining booleans use bits
 * 16 through 2048. Every flag setter reads the current word, changes only its own bits and writes
 * the whole word back as a ConnectionLayout, so the other settings survive. A string list is
 * cached in managerInstance, and only the internal constructor loads it from a stored array.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class Aspect : OutlineOptions
    {
        /// <summary>
        /// Cached strings. The AllocatePane getter hands out this list object itself, so changes a
        /// caller makes to it land in the cache, not in the stored array.
        /// </summary>
        protected List<string> managerInstance;

        /// <summary>
        /// The default constructor stores the type marker and starts with an empty list. It then
        /// writes the flag word twice, through PublishServer and then FindBuilder. With no word
        /// stored yet, DeleteXmlFile falls back to 0: PublishServer = true keeps bit 1 clear, and
        /// FindBuilder = activeAddress clears bits 2, 4 and 8, so a new instance stores a word of
        /// 0.
        /// </summary>
        public Aspect() : base(XmlFileQueue.DeveloperCommand)
        {
            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageToken;

            managerInstance = new List<string>();

            PublishServer = true;

            FindBuilder = ToolbarScope.activeAddress;
        }

        /// <summary>
        /// Rebuilds an instance from an existing dictionary. CloneMethod is asked for an array with
        /// a null fallback; when no array is found, the list stays empty.
        /// </summary>
        internal Aspect(QueueType firstContainer, Dictionary<QueueType, OutlineOptions> activeAddress) : base(XmlFileQueue.NumParam, firstContainer, activeAddress)
        {
            managerInstance = new List<string>();

            QueueOptions binaryData = firstContainer.CloneMethod(ImageOptionsAspectDesigner.BuildDomain(500719), null);

            if (binaryData != null)
            {
                // AttachAspect bounds the loop over array elements. Only ControlConverter elements
                // contribute their string. For example, three elements whose middle one is not a
                // ControlConverter yield a list of two strings.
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

        /// <summary>
        /// A string held either in a nested dictionary under uri or directly in this object's
        /// dictionary. An empty string comes back when neither has a value.
        /// </summary>
        public string InsertProject
        {
            get
            {
                string localPage = "";

                // When the entry under uri is not a QueueType, the getter falls back to reading
                // the outer dictionary itself.
                QueueType localAttribute = this.DetachControl[SolutionEventArgs.uri] as QueueType;

                if (localAttribute != null)
                {
                    localPage = localAttribute.PrintResource(ImageOptionsAspectDesigner.BuildDomain(2003), "");
                }
                else
                {
                    localPage = this.DetachControl.PrintResource(ImageOptionsAspectDesigner.BuildDomain(2003), "");
                }

                return localPage;
            }
            set
            {
                // The setter always writes into the nested dictionary. It creates that dictionary
                // on the first assignment, so later reads take the nested branch of the getter.
                QueueType localAttribute = this.DetachControl[SolutionEventArgs.uri] as QueueType;

                if (localAttribute == null)
                {
                    // A newly created nested dictionary gets the generatorEnabled marker under
                    // optionsLength before it is attached under uri.
                    localAttribute = new QueueType();

                    localAttribute[SolutionEventArgs.optionsLength] = SolutionEventArgs.generatorEnabled;

                    this.DetachControl[SolutionEventArgs.uri] = localAttribute;
                }

                localAttribute[SolutionEventArgs.uri] = new ControlConverter(value);
            }
        }

        /// <summary>
        /// Decodes one of four ToolbarScope values from bits 2, 4 and 8 of the flag word; with none
        /// of them set, the result is activeAddress.
        /// </summary>
        public ToolbarScope FindBuilder
        {
            get
            {
                ToolbarScope localToken = ToolbarScope.activeAddress;

                // A missing flag word reads as 0, which decodes to activeAddress.
                int localAddress = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                // Bits are tested in the order 2, 4, 8, so a word with more than one set resolves
                // to the first match. For example, 6 (bits 2 and 4) gives firstContainer.
                if ((localAddress & 2) == 2)
                {
                    localToken = ToolbarScope.firstContainer;
                }
                else if ((localAddress & 4) == 4)
                {
                    localToken = ToolbarScope.userDataDisposed;
                }
                else if ((localAddress & 8) == 8)
                {
                    localToken = ToolbarScope.currentNode;
                }
                else
                {
                    localToken = ToolbarScope.activeAddress;
                }

                return localToken;
            }
            set
            {
                int localAddress = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                // Each case sets at most one of bits 2, 4 and 8 and clears the other two, so a
                // word written here decodes back to the value assigned. Bit 1 and bits 16 and up
                // pass through unchanged.
                switch (value)
                {
                    case ToolbarScope.activeAddress:

                        localAddress = localAddress & ~2;

                        localAddress = localAddress & ~4;

                        localAddress = localAddress & ~8;

                        break;

                    case ToolbarScope.firstContainer:

                        localAddress = localAddress | 2;

                        localAddress = localAddress & ~4;

                        localAddress = localAddress & ~8;

                        break;

                    case ToolbarScope.currentNode:

                        localAddress = localAddress & ~2;

                        localAddress = localAddress & ~4;

                        localAddress = localAddress | 8;

                        break;

                    case ToolbarScope.userDataDisposed:

                        localAddress = localAddress & ~2;

                        localAddress = localAddress | 4;

                        localAddress = localAddress & ~8;

                        break;

                    // Any other value leaves the three bits as they were, and the unchanged word
                    // is still written back.
                    default:

                        break;
                }

                // The word is stored as a ConnectionLayout under syncObjectDisposed.
                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localAddress);
            }
        }

        public List<string> AllocatePane
        {
            get { return managerInstance; }
            set
            {
                // Null removes the stored array entry. The cached list is left as it is.
                if (value == null)
                {
                    this.DetachControl[SolutionEventArgs.firstReason] = null;
                }
                else
                {
                    QueueOptions resourceStructs = this.DetachControl[SolutionEventArgs.firstReason] as QueueOptions;

                    if (resourceStructs != null)
                    {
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
        /// Inverted flag: the result is true while bit 1 is clear, so a missing word (0) reads as
        /// true.
        /// </summary>
        public bool PublishServer
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return ((localConstraint & 1) == 0);
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    // True clears bit 1 and false sets it. For example, assigning false to a word
                    // of 16 stores 17.
                    localConstraint = localConstraint & ~1;
                }
                else
                {
                    localConstraint = localConstraint | 1;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 16 of the flag word, with true meaning set. The setter ORs or masks only this bit,
        /// so a word of 2 becomes 18 on true and goes back to 2 on false.
        /// </summary>
        public bool GenerateResource
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 16) == 16;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 16;
                }
                else
                {
                    localConstraint = localConstraint & ~16;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 32 of the flag word, read and written in the same way as GenerateResource.
        /// </summary>
        public bool SearchAction
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 32) == 32;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 32;
                }
                else
                {
                    localConstraint = localConstraint & ~32;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 64 of the flag word.
        /// </summary>
        public bool QuoteView
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 64) == 64;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 64;
                }
                else
                {
                    localConstraint = localConstraint & ~64;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 128 of the flag word.
        /// </summary>
        public bool DisposeActivator
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 128) == 128;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 128;
                }
                else
                {
                    localConstraint = localConstraint & ~128;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 256 of the flag word.
        /// </summary>
        public bool SortDisk
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 256) == 256;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 256;
                }
                else
                {
                    localConstraint = localConstraint & ~256;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 512 of the flag word.
        /// </summary>
        public bool NavigateIcon
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 512) == 512;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 512;
                }
                else
                {
                    localConstraint = localConstraint & ~512;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }

        /// <summary>
        /// Bit 1024 of the flag word.
        /// </summary>
        public bool CheckTeltanex
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 1024) == 1024;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 1024;
                }
                else
                {
                    localConstraint = localConstraint & ~1024;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }
        /// <summary>
        /// Bit 2048, the highest bit this class touches. Setting every boolean here to true and
        /// FindBuilder to currentNode, with PublishServer true, gives 8 + 16 + … + 2048 = 4088.
        /// </summary>
        public bool EditStub
        {
            get
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                return (localConstraint & 2048) == 2048;
            }
            set
            {
                int localConstraint = this.DetachControl.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(500841), 0);

                if (value == true)
                {
                    localConstraint = localConstraint | 2048;
                }
                else
                {
                    localConstraint = localConstraint & ~2048;
                }

                this.DetachControl[SolutionEventArgs.syncObjectDisposed] = new ConnectionLayout(localConstraint);
            }
        }
    }
}
