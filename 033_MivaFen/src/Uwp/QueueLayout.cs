/*
 * Configures a SelectionEventArgs subclass that registers ordered tag stages, screens numeric
 * inputs before passing them to DirectoryType, and stamps NetworkType items with two bytes.
 * DisposeToolbar walks childFont in array order into captionPosition.CleanStub and opens stages
 * with AddTeltanex, while PublishDatabase adds a single tag. FindNetwork, called from SavePane,
 * stores the DisconnectFunction byte that FormatFile and its wrappers test, and the ChangeContext
 * byte that AssemblyLoader sorts on.
 */
namespace MivaFen.Uwp
{
    using System.Collections.Generic;

    internal class QueueLayout : SelectionEventArgs
    {
        /// <summary>
        /// Only versionInstance and currentVersion are set false; the other seven flags are set
        /// true. nextTimer and syncObject take their values from constants in PageEditor and
        /// NodeSettings.
        /// </summary>
        internal QueueLayout()
        {
            this.filterCache = true;
            this.uriList = true;
            this.activeQuery = true;
            this.currentOutput = true;
            this.versionInstance = false;
            this.lastHandler = true;
            this.urlID = true;
            this.currentVersion = false;
            this.windowPosition = true;
            this.nextTimer = PageEditor.wrapperCache;
            this.syncObject = NodeSettings.captionPosition;
        }

        /// <summary>
        /// Builds the feature order. Stage breaks come from AddTeltanex; tags come from childFont in
        /// array order.
        /// </summary>
        internal override void DisposeToolbar(DialogLoader captionPosition)
        {
            // The first stage opens with a DeploymentLoader and holds two tags, each added with
            // the ViewCollection.urlID flag and a value of 1.
            captionPosition.CleanStub.AddTeltanex(new DeploymentLoader());
            captionPosition.CleanStub.InsertDialog(WindowSettings.ListAspect(108U, 111U, 99U, 108U), ViewCollection.urlID, 1U);
            captionPosition.CleanStub.InsertDialog(WindowSettings.ListAspect(99U, 99U, 109U, 112U), ViewCollection.urlID, 1U);
            // featureIndex is shared by both loops. The first loop covers entries 0 to 10, and the
            // second resumes at 11 and runs to the end of childFont, which is entries 11 to 16
            // with the current 17 entries.
            int featureIndex = 0;
            captionPosition.CleanStub.AddTeltanex(new DialogStack());
            // The fixed bound of 11 requires childFont to hold at least 11 entries; with fewer,
            // the indexing throws IndexOutOfRangeException.
            while (featureIndex < 11)
            {
                captionPosition.CleanStub.ShowDeployment(QueueLayout.childFont[featureIndex].BuildStub, QueueLayout.childFont[featureIndex].CleanActivator, 1U);
                // Calling AddTeltanex with null after each tag gives each of the first 11 tags its
                // own stage break.
                captionPosition.CleanStub.AddTeltanex(null);
                featureIndex++;
            }

            // One stage opened by a ProcessQueue holds all remaining entries, with no breaks
            // between them.
            captionPosition.CleanStub.AddTeltanex(new ProcessQueue());
            while (featureIndex < QueueLayout.childFont.Length)
            {
                captionPosition.CleanStub.ShowDeployment(QueueLayout.childFont[featureIndex].BuildStub, QueueLayout.childFont[featureIndex].CleanActivator, 1U);
                featureIndex++;
            }
        }

        internal override void PublishDatabase(DialogLoader captionPosition)
        {
            // SelectCommand adds a single tag, and a stage break carrying a new
            // SelectionEventArgs.Drive follows it.
            captionPosition.CleanStub.SelectCommand(WindowSettings.ListAspect(108U, 105U, 103U, 97U));
            captionPosition.CleanStub.AddTeltanex(new SelectionEventArgs.Drive());
        }

        internal override object CheckNode(LineSite captionPosition)
        {
            // Each call wraps the given LineSite in a new PartitionTable; nothing is cached.
            return new PartitionTable(captionPosition);
        }

        internal override void RebuildSelection(LineSite captionPosition, ConfigCollection syncObject, MivaFen.Graphics.Fonts.Otf.OtfFont nextTimer)
        {
            // The discard evaluates the FreeProcess getter and drops its value before
            // ExtractNetwork runs.
            _ = captionPosition.FreeProcess;

            this.ExtractNetwork(captionPosition, syncObject, nextTimer);
        }

        internal override bool BuildSelection(LineToken captionPosition, int syncObject, out int nextTimer, out int wrapperCache)
        {
            // Both outputs start at 0, so a refused value returns false with zeros.
            wrapperCache = (nextTimer = 0);
            // These four values are refused here. For example, 2524 returns false without reaching
            // DirectoryType.SelectCommand, and every other value is decided there.
            if (syncObject is 2353 or 2524 or 2525 or 2964)
            {
                return false;
            }

            return DirectoryType.SelectCommand(captionPosition, syncObject, out nextTimer, out wrapperCache);
        }

        internal override bool DisableWindow(LineToken captionPosition, int syncObject, int nextTimer, out int wrapperCache)
        {
            wrapperCache = 0;

            // This check runs first. When LoadCommand accepts the value that ProcessXmlFile maps
            // from syncObject, the method returns false with wrapperCache 0, even for the special
            // pair below.
            if (AddinDictionary.LoadCommand(DirectoryType.ProcessXmlFile(syncObject)))
            {
                return false;
            }

            // Only syncObject 2479 with nextTimer 2492 is answered here, giving 2527 and true.
            // Every other pair goes to DirectoryType.AddTeltanex.
            if ((syncObject == 2479 && nextTimer == 2492L))
            {
                wrapperCache = 2527;
                return true;
            }

            return DirectoryType.AddTeltanex(captionPosition, syncObject, nextTimer, out wrapperCache);
        }

        internal override void SavePane(LineSite captionPosition, ConfigCollection syncObject, MivaFen.Graphics.Fonts.Otf.OtfFont nextTimer)
        {
            // FindNetwork runs on the first DisconnectAspect entries of SelectVector, so that
            // count must not exceed the array length. A count of 0 changes nothing.
            int count = syncObject.DisconnectAspect;
            NetworkType[] selectVector = syncObject.SelectVector;
            int i;
            for (i = 0; i < count; i++)
            {
                this.FindNetwork(selectVector[i]);
            }
        }

        private void FindNetwork(NetworkType captionPosition)
        {
            // The low byte goes to DisconnectFunction and the next byte to ChangeContext; bits
            // above 15 are dropped. Example: 0x0305 gives DisconnectFunction 5 and ChangeContext
            // 3.
            int value = ViewType.UpdateDeployment(captionPosition.ShowDeployment);
            captionPosition.DisconnectFunction = (byte)(value & 255);
            captionPosition.ChangeContext = (byte)(value >> 8);
        }

        internal static bool FormatFile(NetworkType captionPosition, int syncObject)
        {
            // When RegisterTemplate returns true, the answer is false whatever the mask. Otherwise
            // DisconnectFunction is mapped through EditorHelper.ChangeConfig and ANDed with
            // syncObject. Example: a mapped value of 6 with mask 4 gives true, and with mask 8
            // gives false.
            bool registered = captionPosition.RegisterTemplate();
            bool result;
            if (registered)
            {
                result = false;
            }
            else
            {
                bool flag = (EditorHelper.ChangeConfig(captionPosition.DisconnectFunction) & syncObject) != 0;
                result = flag;
            }

            return result;
        }

        internal static bool TestQueue(NetworkType captionPosition)
        {
            // TestQueue, BuildAspect and OpenMenu differ only in the mask they pass to FormatFile.
            // Here the mask joins ListAspect(6) and ListAspect(5).
            int syncObject = EditorHelper.ListAspect(6) | EditorHelper.ListAspect(5);
            return QueueLayout.FormatFile(captionPosition, syncObject);
        }

        internal static bool BuildAspect(NetworkType captionPosition)
        {
            // Seven ListAspect values are ORed together, so a bit shared with any one of them
            // returns true.
            int syncObject = EditorHelper.ListAspect(1) | EditorHelper.ListAspect(18) | EditorHelper.ListAspect(15) | EditorHelper.ListAspect(16) | EditorHelper.ListAspect(2) | EditorHelper.ListAspect(10) | EditorHelper.ListAspect(11);
            return QueueLayout.FormatFile(captionPosition, syncObject);
        }

        internal static bool OpenMenu(NetworkType captionPosition)
        {
            // A single ListAspect value forms the mask.
            int syncObject = EditorHelper.ListAspect(4);
            return QueueLayout.FormatFile(captionPosition, syncObject);
        }

        /// <summary>
        /// Index constants run from 0 through 17. urlHeader and timerPosition both equal 11.
        /// </summary>
        internal const int lastWrapper = 0;

        internal const int sessionInstance = 1;

        internal const int lastUrl = 2;

        internal const int nextUri = 3;

        internal const int cancelInitialized = 4;

        internal const int previousNames = 5;

        internal const int generatorList = 6;

        internal const int uriDisposed = 7;

        internal const int previousMessage = 8;

        internal const int outputEnabled = 9;

        internal const int firstQuery = 10;

        internal const int urlHeader = 11;

        internal const int timerPosition = 11;

        internal const int generatorCount = 12;

        internal const int handlerCount = 13;

        internal const int childLock = 14;

        internal const int lineAvailable = 15;

        internal const int rootId = 16;

        internal const int previousOptions = 17;

        /// <summary>
        /// Each of the 17 entries pairs a four-value tag from WindowSettings.ListAspect with a
        /// ViewCollection flag mask. DisposeToolbar reads them in array order, so moving an entry
        /// across index 11 shifts it between the per-tag stages and the shared final stage.
        /// </summary>
        internal static XmlFileStack[] childFont = new XmlFileStack[]
        {
            new XmlFileStack(WindowSettings.ListAspect(110U, 117U, 107U, 116U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(97U, 107U, 104U, 110U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(114U, 112U, 104U, 102U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(114U, 107U, 114U, 102U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(112U, 114U, 101U, 102U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(98U, 108U, 119U, 102U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(97U, 98U, 118U, 102U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(104U, 97U, 108U, 102U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(112U, 115U, 116U, 102U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(118U, 97U, 116U, 117U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(99U, 106U, 99U, 116U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(105U, 110U, 105U, 116U), ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(112U, 114U, 101U, 115U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(97U, 98U, 118U, 115U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(98U, 108U, 119U, 115U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(112U, 115U, 116U, 115U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID),
            new XmlFileStack(WindowSettings.ListAspect(104U, 97U, 108U, 110U), ViewCollection.syncObject | ViewCollection.wrapperCache | ViewCollection.filterCache | ViewCollection.urlID)
        };

        /// <summary>
        /// Orders NetworkType items by ChangeContext in ascending order. Equal values compare as 0,
        /// so their relative order is left to whatever sort uses this comparer.
        /// </summary>
        internal class AssemblyLoader : IComparer<NetworkType>
        {
            public AssemblyLoader()
            {
            }

            public int Compare(NetworkType x, NetworkType y)
            {
                int num = x.ChangeContext;
                int other = y.ChangeContext;
                int result;
                if (num > other)
                {
                    result = 1;
                }
                else
                {
                    result = num < other ? -1 : 0;
                }

                return result;
            }
        }
    }
}
