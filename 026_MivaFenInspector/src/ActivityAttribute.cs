/*
 * Keyed entry collection that is given a number and written once per writer pass. The writer's
 * ToggleResource value identifies the pass, and three fields remember it for separate steps:
 * handler for numbering (CheckDisk, HideTreeNode, DeployRegistry), lockAvailable for writing
 * (DisablePane, CleanPage, ExitReference), and userDataID for the SaveActivator and JoinRegistry
 * visit mark. Numbering has to run before writing, because ExitReference keys both the recorded
 * output position and the header on objectNumber. FormStack overrides ExitReference with its own
 * layout, and QueueOptions writes these objects as references by ListReference instead of inline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public class ActivityAttribute : QueueType, DriveSettings
    {
        /// <summary>
        /// Number assigned in the current pass; ListReference and JoinFile read it.
        /// </summary>
        private long objectNumber;
        private long storedValue;
        /// <summary>
        /// Number the object starts with; each constructor sets it from its own constant, and
        /// CheckDisk reuses it on a writer that is not renumbering.
        /// </summary>
        private long originalNumber;
        private long generation;
        /// <summary>
        /// Last pass seen by SaveActivator.
        /// </summary>
        protected int userDataID;
        /// <summary>
        /// Pass in which objectNumber was last assigned.
        /// </summary>
        protected int handler;
        /// <summary>
        /// Pass in which ExitReference last wrote this object.
        /// </summary>
        protected int lockAvailable;

        public ActivityAttribute()
        {
            this.originalNumber = PaneScopeAspectDesigner.HideSolution(2627056);
            log = FileScope.ShowPartition;
        }

        internal ActivityAttribute(Dictionary<ImageList, WindowLoader> entries)
            : base(entries)
        {
            this.originalNumber = PaneScopeAspectDesigner.HideSolution(2627064);
            log = FileScope.ShowPartition;
        }

        internal ActivityAttribute(params WindowLoader[] entries)
            : base(entries)
        {
            this.originalNumber = PaneScopeAspectDesigner.HideSolution(2627072);
            log = FileScope.ShowPartition;
        }

        /// <summary>
        /// Assigns every key of source into this object through the indexer, without calling
        /// OpenDeployment as FormStack's copy does, and sets ShowBookmark so DisablePane writes the
        /// copy even on a renumbering writer whose number matches the original.
        /// </summary>
        public ActivityAttribute(QueueType source)
        {
            this.originalNumber = PaneScopeAspectDesigner.HideSolution(2627080);
            log = FileScope.ShowPartition;
            String[] keys = source.SelectProcess;
            foreach (String key in keys)
            {
                this[key] = source[key];
            }

            ShowBookmark = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long JoinFile
        {
            get 
            { 
                return this.objectNumber; 
            }
            set
            {
            }
        }

        /// <summary>
        /// Number used when other objects point at this one, as QueueOptions and FormStack do when
        /// they write a reference.
        /// </summary>
        internal long ListReference
        {
            get 
            { 
                return this.objectNumber; 
            }
            set 
            {
                this.objectNumber = value; 
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long InsertActivator
        {
            get 
            { 
                return this.storedValue; 
            } 

            internal set 
            { 
                this.storedValue = value; 
            }
        }

        public long QuoteLine
        {
            get 
            { 
                return this.originalNumber; 
            } 

            set 
            { 
                this.originalNumber = value; 
            }
        }

        public long FormatMenu
        {
            get 
            { 
                return this.generation; 
            } 

            internal set 
            { 
                this.generation = value; 
            }
        }

        /// <summary>
        /// Empties the entries.
        /// </summary>
        internal override void CopyAddin()
        {
            FindEmulator.Clear();
        }

        /// <summary>
        /// Assigns a number at most once per pass: a renumbering writer always takes the next
        /// number, otherwise the original number is kept unless it holds the special value. The
        /// counter advances by 4 for each number taken.
        /// </summary>
        internal virtual long CheckDisk(TextFileProvider writer, long nextNumber)
        {
            // Example: on a renumbering writer with nextNumber 10, objectNumber becomes 10 and 14
            // is returned; a second call in the same pass with 14 returns 14 and leaves
            // objectNumber at 10.
            if (writer.ToggleResource != this.handler)
            {
                this.handler = writer.ToggleResource;
                if (writer.UncheckEmulator)
                {
                    this.objectNumber = nextNumber;
                    nextNumber += 4;
                }
                else
                {
                    // Only the special value forces a fresh number here; any other original number
                    // is kept and the counter is returned unchanged.
                    if (this.originalNumber == PaneScopeAspectDesigner.HideSolution(2627012))
                    {
                        this.objectNumber = nextNumber;
                        nextNumber += 4;
                    }
                    else
                    {
                        this.objectNumber = this.originalNumber;
                    }
                }
            }

            return nextNumber;
        }

        /// <summary>
        /// Marks the object as visited in the writer's pass and tells whether it was already
        /// marked: the first call in a pass returns false, later ones true. writer must be a
        /// TextFileProvider.
        /// </summary>
        public bool SaveActivator(object writer)
        {
            TextFileProvider provider = writer as TextFileProvider;
            bool unchanged = this.userDataID == provider.ToggleResource;
            this.userDataID = provider.ToggleResource;
            return unchanged;
        }

        /// <summary>
        /// Reads the mark left by SaveActivator without changing it.
        /// </summary>
        internal bool JoinRegistry(int pass)
        {
            return this.userDataID == pass;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long HideTreeNode(object writer, long nextNumber)
        {
            return this.CheckDisk(writer as TextFileProvider, nextNumber);
        }

        /// <summary>
        /// Unlike CheckDisk, assigns a number without checking the pass or originalNumber:
        /// nextNumber 20 sets objectNumber to 20 and returns 24, even on a repeat call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long DeployRegistry(object writer, long nextNumber)
        {
            this.handler = (writer as TextFileProvider).ToggleResource;
            this.objectNumber = nextNumber;
            return nextNumber += 4;
        }

        internal override void DisablePane(TextFileProvider writer, long number)
        {
            // Writes only when the object has not been written in this pass and at least one
            // holds: it is flagged through ShowBookmark, the writer is not renumbering, or the
            // current number differs from the original. On a renumbering writer, an unflagged
            // object that kept its original number is skipped.
            if ((this.ShowBookmark || !writer.UncheckEmulator || this.QuoteLine != this.ListReference) && writer.ToggleResource != this.lockAvailable)
            {
                this.ExitReference(writer, number);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CleanPage(object writer, long number)
        {
            this.DisablePane(writer as TextFileProvider, number);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ExitReference(object writer, long number)
        {
            TextFileProvider provider = writer as TextFileProvider;
            // Set before anything is written, so a nested DisablePane call on this object during
            // the same pass writes nothing.
            this.lockAvailable = provider.ToggleResource;
            // Records the output position under objectNumber before the header bytes go out.
            provider.FormatPackage[this.objectNumber] = provider.ReplaceConnection.Position;
            CommandSettings.OrderPackage(provider.ReplaceConnection, new long[] { this.objectNumber });
            provider.ReplaceConnection.Write(WindowLoader.colorSet, 0, WindowLoader.queryMap);
            // Entries are written by the base with the object's own number, between the two fixed
            // byte blocks.
            base.DisablePane(provider, this.objectNumber);
            provider.ReplaceConnection.Write(WindowLoader.lastTimer, 0, WindowLoader.versionToken);
        }

        /// <summary>
        /// Only another ActivityAttribute can compare equal; the entry comparison is then left to
        /// the base.
        /// </summary>
        protected internal override bool DisposeDirectory(WindowLoader other)
        {
            ActivityAttribute reference = other as ActivityAttribute;
            if (reference == null)
            {
                return false;
            }

            return base.DisposeDirectory(other);
        }
    }
}
