/*
 * Wraps the dictionary reached through BatchBuildQueue and exposes its entries as typed
 * properties, keeping a nested ViewSet chain in nextWindow and a DeviceConverter in reasonToken.
 * The parameterless constructor fills a fresh dictionary and builds every link of the chain. The
 * internal constructor instead rebuilds nextWindow and reasonToken from sub-dictionaries found in
 * an existing AddinHelper. Most properties read and write fields deep in the chain and return a
 * default when nextWindow is null. Setting EnablePage writes the converter's data back into the
 * dictionary and then calls SortRegistry, which rebuilds CleanPackage or the managerHandle entry.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Annotations;

namespace MivaFen.Inspector
{
    public class FileSet : SymbolStack
    {
        /// <summary>
        /// Root of the object chain the properties walk; it stays null when the internal
        /// constructor finds no AddinHelper under namePosition, and then getters return their
        /// defaults and setters do nothing.
        /// </summary>
        private ViewSet nextWindow = null;
        /// <summary>
        /// Backing value of EnablePage; SortRegistry builds a ContextSettings only while it is
        /// non-null.
        /// </summary>
        private DeviceConverter reasonToken = null;

        // initializes new instance
        public FileSet()
        {
            this.reasonToken = null;

            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.colorDisposed;
            this.sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2651819);

            // Every link is created here because the properties below dereference up to five
            // levels deep and null-check only nextWindow itself.
            this.nextWindow = new ViewSet();
            nextWindow.OrderComponent = this;
            nextWindow.SaveAspect = new FormResolver();
            nextWindow.SaveAspect.ReplaceComponent = new EmulatorLoader();
            nextWindow.SaveAspect.ReplaceComponent.AttachDrive = new QueueQueue();
            nextWindow.SaveAspect.ReplaceComponent.AttachDrive.AttachDrive = new ActivitySettings();
            nextWindow.SaveAspect.ReplaceComponent.AttachDrive.AttachDrive.RebuildAddin = new TextFileSite();
            // Publishes the ViewSet's ExitAssistant under namePosition; the internal constructor
            // reads that same key back as an AddinHelper.
            BatchBuildQueue[SelectionLoader.namePosition] = nextWindow.ExitAssistant;
        }

        // initializes new instance with an existing dictionary.
        internal FileSet(AddinHelper lineAvailable)
            : base(lineAvailable, PaneManagerContextEditor.SaveLine(2651823) != 0)
        {
            // The as casts turn a missing or differently typed entry into null instead of an
            // exception, so such a dictionary just leaves nextWindow or reasonToken null.
            AddinHelper avcProp = lineAvailable[SelectionLoader.namePosition] as AddinHelper;

            if (avcProp != null)
            {
                nextWindow = new ViewSet(avcProp);
                nextWindow.OrderComponent = this;
            }

            AddinHelper propertyBag = lineAvailable[SelectionLoader.outputCount] as AddinHelper;

            if (propertyBag != null)
            {
                // The converter is rebuilt from the WindowType under parentKeywords, the same key
                // the EnablePage setter writes.
                WindowType propDef = propertyBag[SelectionLoader.parentKeywords] as WindowType;

                if (propDef != null)
                {
                    reasonToken = new DeviceConverter(propDef);
                }
            }

            // managerHandle comes from the base class, and reasonPosition is reassigned here only
            // when it is non-null.
            if (managerHandle != null)
            {
                reasonPosition = PaneManagerContextEditor.SaveLine(2651827) != 0;
            }
        }

        #region Catalog specific properties

        public string CleanFile
        {
            get
            {
                // Reads through BatchBuildQueue.CleanPackage with a key from NavigateXmlFile and
                // "" as the second argument, while the setter writes under
                // SelectionLoader.previousTimer.
                return BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
            }
            set
            {
                // A non-null string is stored wrapped in a BuilderResolver; null stores null in
                // that entry.
                if (value != null)
                {
                    BatchBuildQueue[SelectionLoader.previousTimer] = new BuilderResolver(value);
                }
                else
                {
                    BatchBuildQueue[SelectionLoader.previousTimer] = null;
                }
            }
        }

        #endregion

        #region Information dictionary properties

        public byte[] QuoteToolbar
        {
            get
            {
                // Null is returned when nextWindow is null.
                byte[] retval = null;

                if (nextWindow != null)
                {
                    retval = nextWindow.SaveAspect.ReplaceComponent.AttachDrive.AttachDrive.RebuildAddin.SaveLine;
                }

                return retval;
            }
            set
            {
                // Null is rejected even when nextWindow is null and the value would be discarded
                // anyway.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(664990), IconConverterContextEditor.NavigateXmlFile(665015));
                }

                if (nextWindow != null)
                {
                    nextWindow.SaveAspect.ReplaceComponent.AttachDrive.AttachDrive.RebuildAddin.SaveLine = value;
                }
            }
        }

        public string ClearEmulator
        {
            get
            {
                // Unlike LoadMenuItem, this getter falls back to "" rather than null.
                string retVal = "";

                if (nextWindow != null)
                {
                    retVal = nextWindow.SaveAspect.ReplaceComponent.AttachDrive.RebuildAddin;
                }

                return retVal;
            }
            set
            {
                // Both null and "" are rejected with ArgumentNullException.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(665072), IconConverterContextEditor.NavigateXmlFile(665091));
                }

                if (nextWindow != null)
                {
                    // Only the file name part is kept: for @"C:\data\report.pdf" Path.GetFileName
                    // gives "report.pdf", which is then written to three fields of the chain so
                    // they hold the same value.
                    string val = Path.GetFileName(value);

                    nextWindow.SaveAspect.ReplaceComponent.AttachDrive.RebuildAddin = val;
                    nextWindow.SaveAspect.RebuildAddin = val;
                    nextWindow.SaveAspect.ReplaceComponent.RebuildAddin = val;
                }
            }
        }

        public string LoadMenuItem
        {
            get
            {
                string retVal = null;

                if (nextWindow != null)
                {
                    retVal = nextWindow.SaveAspect.ReplaceComponent.AttachDrive.AttachDrive.RebuildAddin.RebuildAddin;
                }

                return retVal;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(665160), IconConverterContextEditor.NavigateXmlFile(665177));
                }

                if (nextWindow != null)
                {
                    // Two fields are written, but the getter reads only the deeper one, so the two
                    // stay in step only while values arrive through this setter.
                    nextWindow.SaveAspect.ReplaceComponent.ReplaceComponent = value;
                    nextWindow.SaveAspect.ReplaceComponent.AttachDrive.AttachDrive.RebuildAddin.RebuildAddin = value;
                }
            }
        }

        public DeviceConverter EnablePage
        {
            get
            {
                return reasonToken;
            }
            set
            {
                // The equality result, 1 or 0, is compared with a looked-up number, and the body
                // runs only when the two agree.
                if (((reasonToken == value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2651759))
                {
                    reasonToken = value;

                    if (reasonToken != null)
                    {
                        // The sub-dictionary under outputCount is created on demand, and the
                        // converter's ClearResource is stored under parentKeywords, where the
                        // internal constructor looks for it.
                        AddinHelper propertyBag = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;

                        if (propertyBag == null)
                        {
                            propertyBag = new AddinHelper();
                            BatchBuildQueue[SelectionLoader.outputCount] = propertyBag;
                        }

                        propertyBag[SelectionLoader.parentKeywords] = reasonToken.ClearResource;
                    }
                    else
                    {
                        AddinHelper propertyBag = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;

                        if (propertyBag != null)
                        {
                            // Only the parentKeywords entry is cleared; the whole sub-dictionary
                            // is removed when its PublishBookmark equals the looked-up value.
                            propertyBag[SelectionLoader.parentKeywords] = null;
                            if (propertyBag.PublishBookmark == PaneManagerContextEditor.SaveLine(2651763))
                            {
                                BatchBuildQueue[SelectionLoader.outputCount] = null;
                            }
                        }
                    }

                    // After either branch reasonPosition is reset and SortRegistry runs, so the
                    // derived state follows the new converter.
                    this.reasonPosition = PaneManagerContextEditor.SaveLine(2651767) != 0;
                    SortRegistry(PaneManagerContextEditor.SaveLine(2651771) != 0);
                }
            }
        }

        public bool HidePlugin
        {
            get
            {
                // The default comes from a looked-up number and applies only while nextWindow is
                // null.
                bool retVal = PaneManagerContextEditor.SaveLine(2651775) != 0;

                if (nextWindow != null)
                {
                    retVal = nextWindow.SaveAspect.AttachDrive;
                }

                return retVal;
            }
            set
            {
                if (nextWindow != null)
                {
                    nextWindow.SaveAspect.AttachDrive = value;
                }
            }
        }

        public double CheckMemory
        {
            get
            {
                // Default used while nextWindow is null.
                double retVal = PaneManagerContextEditor.AttachDrive(2651779);

                if (nextWindow != null)
                {
                    retVal = nextWindow.SaveAspect.ToggleDatabase;
                }

                return retVal;
            }
            set
            {
                if (nextWindow != null)
                {
                    nextWindow.SaveAspect.ToggleDatabase = value;
                }
            }
        }

        #endregion
        #region Internal

        /// <summary>
        /// When reasonPosition is set and reasonToken exists, x and y are taken from
        /// UnregisterTreeNode, else from SearchControl, else from looked-up defaults. A
        /// ContextSettings built from them receives the converter through
        /// FindPartition.FormatTeltanex, and the result is stored in CleanPackage. When
        /// reasonPosition is set but reasonToken is null, CleanPackage is cleared. When
        /// reasonPosition is unset, the SelectTreeNode result goes into managerHandle under
        /// cancelEnabled.
        /// </summary>
        internal override void SortRegistry(bool lineAvailable)
        {
            if (this.reasonPosition)
            {
                if (reasonToken != null)
                {
                    double x = PaneManagerContextEditor.AttachDrive(2651787);
                    double y = PaneManagerContextEditor.AttachDrive(2651795);

                    // UnregisterTreeNode takes precedence when both sources are set.
                    if (UnregisterTreeNode != null)
                    {
                        x = UnregisterTreeNode.RemoveProcess;
                        y = UnregisterTreeNode.DisposeMethod;
                    }
                    else if (SearchControl != null)
                    {
                        x = SearchControl.ToggleDatabase;
                        y = SearchControl.EditConfig;
                    }

                    ContextSettings z = new ContextSettings(x, y);

                    z.FindPartition.FormatTeltanex(reasonToken, PaneManagerContextEditor.AttachDrive(2651803), PaneManagerContextEditor.AttachDrive(2651811), z.QuoteComponent, z.ChangeDomain);

                    CleanPackage = z;
                }
                else
                {
                    CleanPackage = null;
                }
            }
            else
            {
                SolutionList PageClipboard = SelectTreeNode();
                managerHandle.ClearResource[SelectionLoader.cancelEnabled] = PageClipboard;
            }
        }

        #endregion
    }
}
