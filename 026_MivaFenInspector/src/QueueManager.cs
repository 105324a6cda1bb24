/*
 * Stores one item's data in a chain of objects: a QueueQueue holding an ActivitySettings, which
 * holds a TextFileSite with a byte payload, text and two timestamps. Getters return null or
 * DateTime.MinValue when a link in that chain is absent. Setters create any missing link before
 * writing. The BuilderResolver identifier is what ProcessType mirrors and searches, and EditConfig
 * keeps its text equal to the name. Writing the payload updates both timestamps, while writing the
 * text or DisposeMethod updates only the one exposed as EditSymbol.
 */
using System;
using System.Resources;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using Microsoft.Win32;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

namespace MivaFen.Inspector
{
    public class QueueManager
    {
        /// <summary>
        /// Root of the data chain. Its SaveLine indexer is also where the PackageToken store is
        /// recorded.
        /// </summary>
        private QueueQueue lineAvailable;

        /// <summary>
        /// Identifier object whose AddMethod text ProcessType uses to locate and sort items.
        /// </summary>
        private BuilderResolver managerInitialized;

        private PackageToken activeMessage;

        private OutlineEditor lastPropStore;

        public QueueManager()
        {
            // Builds the full chain up front, so the timestamp setters below find every link
            // already present.
            TextFileSite file = new TextFileSite();
            ActivitySettings data = new ActivitySettings();
            data.RebuildAddin = file;
            lineAvailable = new QueueQueue();
            lineAvailable.AttachDrive = data;
            managerInitialized = new BuilderResolver();

            System.DateTime now = System.DateTime.Now;
            ExitAssistant = now;
            EditSymbol = now;
        }

        internal QueueManager(AddinHelper lineAvailable)
        {
            managerInitialized = new BuilderResolver();
            // Wraps the given store, and then picks up a PackageToken when an AddinHelper sits
            // under handlerCache.
            this.lineAvailable = new QueueQueue(lineAvailable);

            AddinHelper configurationHelper = lineAvailable[SelectionLoader.handlerCache] as AddinHelper;

            if (configurationHelper != null)
            {
                activeMessage = new PackageToken(configurationHelper);
            }

            // Loading also stamps both timestamps with the current time, creating the file link if
            // the loaded chain lacks it.
            System.DateTime now = System.DateTime.Now;
            ExitAssistant = now;
            EditSymbol = now;
        }

        internal QueueManager(byte[] lineAvailable)
            : this()
        {
            // The default constructor has already built the chain, so this assignment only
            // replaces the payload and refreshes both timestamps.
            ToggleDatabase = lineAvailable;
        }

        internal QueueQueue ReplaceComponent
        {
            get
            {
                return lineAvailable;
            }

            set
            {
                lineAvailable = value;
            }
        }

        internal BuilderResolver AttachDrive
        {
            get
            {
                return managerInitialized;
            }

            set
            {
                managerInitialized = value;
            }
        }

        public byte[] ToggleDatabase
        {
            get
            {
                byte[] s = null;
                // Uses the TextFileSite null check when both outer links exist. Otherwise it falls
                // back to a SaveLine constant, and a false result returns null.
                bool hasFile = (lineAvailable != null && lineAvailable.AttachDrive != null) ? lineAvailable.AttachDrive.RebuildAddin != null : PaneManagerContextEditor.SaveLine(1073811) != 0;

                if (hasFile)
                {
                    s = lineAvailable.AttachDrive.RebuildAddin.SaveLine;
                }

                return s;
            }

            set
            {
                if (value == null)
                {
                    // A null payload is rejected before any missing link is created, so a failed
                    // call leaves the chain unchanged.
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(1674));
                }

                if (lineAvailable == null)
                {
                    lineAvailable = new QueueQueue();
                }

                if (lineAvailable.AttachDrive == null)
                {
                    lineAvailable.AttachDrive = new ActivitySettings();
                }

                if (lineAvailable.AttachDrive.RebuildAddin == null)
                {
                    lineAvailable.AttachDrive.RebuildAddin = new TextFileSite();
                }

                // New content stamps both the ExitAssistant and EditSymbol times with the current
                // moment.
                lineAvailable.AttachDrive.RebuildAddin.SaveLine = value;
                lineAvailable.AttachDrive.RebuildAddin.ReplaceComponent = DateTime.Now;
                lineAvailable.AttachDrive.RebuildAddin.AttachDrive = DateTime.Now;
            }
        }

        public string EditConfig
        {
            get
            {
                return lineAvailable.RebuildAddin;
            }

            set
            {
                // Writes only when the name changes. It updates the QueueQueue name and the
                // identifier together, so lookups through ProcessType's string indexer follow a
                // rename.
                if (value != EditConfig)
                {
                    lineAvailable.RebuildAddin = value;
                    managerInitialized.AddMethod = value;
                }
            }
        }

        public string RemoveProcess
        {
            get
            {
                string s = null;
                bool hasFile = (lineAvailable != null && lineAvailable.AttachDrive != null) ? lineAvailable.AttachDrive.RebuildAddin != null : PaneManagerContextEditor.SaveLine(1073815) != 0;

                if (hasFile)
                {
                    s = lineAvailable.AttachDrive.RebuildAddin.RebuildAddin;
                }

                return s;
            }

            set
            {
                if (lineAvailable == null)
                {
                    lineAvailable = new QueueQueue();
                }

                if (lineAvailable.AttachDrive == null)
                {
                    lineAvailable.AttachDrive = new ActivitySettings();
                }

                if (lineAvailable.AttachDrive.RebuildAddin == null)
                {
                    lineAvailable.AttachDrive.RebuildAddin = new TextFileSite();
                }

                // Text changes refresh only the EditSymbol time. ExitAssistant still reflects the
                // last payload write or an explicit set.
                lineAvailable.AttachDrive.RebuildAddin.RebuildAddin = value;
                lineAvailable.AttachDrive.RebuildAddin.AttachDrive = DateTime.Now;
            }
        }

        public string DisposeMethod
        {
            get
            {
                return lineAvailable.ReplaceComponent;
            }

            set
            {
                // Changing this value also moves EditSymbol to the current time.
                lineAvailable.ReplaceComponent = value;
                EditSymbol = System.DateTime.Now;
            }
        }

        public System.DateTime ExitAssistant
        {
            get
            {
                System.DateTime retTime = System.DateTime.MinValue;
                bool hasFile = (lineAvailable != null && lineAvailable.AttachDrive != null) ? lineAvailable.AttachDrive.RebuildAddin != null : PaneManagerContextEditor.SaveLine(1073819) != 0;

                if (hasFile)
                {
                    // Reads the same TextFileSite time that the ToggleDatabase setter stamps.
                    retTime = lineAvailable.AttachDrive.RebuildAddin.ReplaceComponent;
                }

                return retTime;
            }

            set
            {
                if (lineAvailable == null)
                {
                    lineAvailable = new QueueQueue();
                }

                if (lineAvailable.AttachDrive == null)
                {
                    lineAvailable.AttachDrive = new ActivitySettings();
                }

                if (lineAvailable.AttachDrive.RebuildAddin == null)
                {
                    lineAvailable.AttachDrive.RebuildAddin = new TextFileSite();
                }

                lineAvailable.AttachDrive.RebuildAddin.ReplaceComponent = value;
            }
        }

        public System.DateTime EditSymbol
        {
            get
            {
                System.DateTime retTime = System.DateTime.MinValue;
                bool hasFile = (lineAvailable != null && lineAvailable.AttachDrive != null) ? lineAvailable.AttachDrive.RebuildAddin != null : PaneManagerContextEditor.SaveLine(1073823) != 0;

                if (hasFile)
                {
                    retTime = lineAvailable.AttachDrive.RebuildAddin.AttachDrive;
                }

                return retTime;
            }

            set
            {
                if (lineAvailable == null)
                {
                    lineAvailable = new QueueQueue();
                }

                if (lineAvailable.AttachDrive == null)
                {
                    lineAvailable.AttachDrive = new ActivitySettings();
                }

                if (lineAvailable.AttachDrive.RebuildAddin == null)
                {
                    lineAvailable.AttachDrive.RebuildAddin = new TextFileSite();
                }

                lineAvailable.AttachDrive.RebuildAddin.AttachDrive = value;
            }
        }

        public PackageToken AttachNetwork
        {
            get
            {
                return activeMessage;
            }

            set
            {
                // Same guarded update as the other wrapper properties. The PackageToken's store is
                // written under handlerCache in the QueueQueue's store, the key the internal
                // constructor reads.
                if ((((object)(activeMessage) == (object)(value)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073827))
                {
                    activeMessage = value;

                    if (activeMessage != null)
                    {
                        lineAvailable.SaveLine[SelectionLoader.handlerCache] = activeMessage.NavigateXmlFile;
                    }
                    else
                    {
                        lineAvailable.SaveLine[SelectionLoader.handlerCache] = null;
                    }
                }
            }
        }

        public OutlineEditor ReduceDialog
        {
            get
            {
                return lastPropStore;
            }

            set
            {
                // Kept only in this object and never written into the store.
                lastPropStore = value;
            }
        }
    }
}
