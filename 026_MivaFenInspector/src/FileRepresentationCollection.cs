/*
 * Parses table records from a stream, each reader starting at the current Position and filling a
 * new model object. A record holds counts followed by arrays of offsets, and offsets are relative
 * to the record's start. Readers therefore save Position first and later seek to start plus offset
 * to parse each child. Each read passes a flag by ref, usually the model's uriToken, which
 * ViewCollection's helpers may update. Readers given a length also set BatchBuild from whether
 * that length runs past the stream's end. DeploymentCollection reads a fixed header whose last
 * field is present only for kinds with a particular bit set.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class PageInvoker : ViewCollection
    {
        /// <summary>
        /// Number of child records; it also sizes nextLock and childCategory.
        /// </summary>
        private ushort queryID;
        /// <summary>
        /// Offsets of each child, relative to the position where QuotePackage began reading.
        /// </summary>
        private ushort[] nextLock;
        /// <summary>
        /// Parsed children, one per offset; entries stay null when QuotePackage is given neither
        /// parsing context.
        /// </summary>
        private DeploymentCollection[] childCategory;

        internal PageInvoker()
        {
        }

        internal ushort SelectTemplate
        {
            get
            {
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }

        internal ushort[] AllocateVector
        {
            get
            {
                return nextLock;
            }
            set
            {
                nextLock = value;
            }
        }

        internal DeploymentCollection[] InsertCondition
        {
            get
            {
                return childCategory;
            }
            set
            {
                childCategory = value;
            }
        }

        internal static PageInvoker QuotePackage(System.IO.Stream lineAvailable, int managerInitialized, ProjectDesigner activeMessage, DockingPaneInfo lastPropStore)
        {
            // Saved before any read, because every child offset is measured from here.
            long activeLine = lineAvailable.Position;

            PageInvoker newLog = new PageInvoker();
            if (managerInitialized > PaneManagerContextEditor.SaveLine(1631299))
            {
                // When the length exceeds a looked-up threshold, BatchBuild compares a
                // past-the-end test with a looked-up value; for example, a start of 100 and length
                // 50 on a 120-byte stream makes the left side 1.
                newLog.BatchBuild = (activeLine + managerInitialized > lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1631303);
            }

            newLog.queryID = ViewCollection.UpdateAddin(lineAvailable, ref newLog.uriToken);

            // Sized by the count just read, so ReplaceVector fills exactly that many offsets.
            newLog.nextLock = new ushort[newLog.queryID];
            ViewCollection.ReplaceVector(lineAvailable, newLog.nextLock, ref newLog.uriToken);

            newLog.childCategory = new DeploymentCollection[newLog.queryID];

            // activeMessage takes precedence; lastPropStore is used only when activeMessage is
            // null, and with both null no child is parsed.
            if (activeMessage != null)
            {
                for (int workEngine = PaneManagerContextEditor.SaveLine(1631307); workEngine < newLog.queryID; workEngine += PaneManagerContextEditor.SaveLine(1631319))
                {
                    // A record starting at position 200 with offset 24 puts this child's seek
                    // target at 224; the stream is left wherever the last child parse ends.
                    lineAvailable.Seek(activeLine + newLog.nextLock[workEngine], (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1631311));
                    newLog.childCategory[workEngine] = SymbolScope.QuotePackage(lineAvailable, PaneManagerContextEditor.SaveLine(1631315), activeMessage);
                }
            }
            else if (lastPropStore != null)
            {
                for (int statementEnvironment = PaneManagerContextEditor.SaveLine(1631323); statementEnvironment < newLog.queryID; statementEnvironment += PaneManagerContextEditor.SaveLine(1631335))
                {
                    lineAvailable.Seek(activeLine + newLog.nextLock[statementEnvironment], (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1631327));
                    newLog.childCategory[statementEnvironment] = DiskLayout.QuotePackage(lineAvailable, PaneManagerContextEditor.SaveLine(1631331), lastPropStore);
                }
            }

            return newLog;
        }
    }

    internal class ServerEventArgs : ViewCollection
    {
        private int firstGenerator;

        public ServerEventArgs()
        {
        }

        internal int HideAssistant
        {
            get
            {
                return firstGenerator;
            }
            set
            {
                firstGenerator = value;
            }
        }

        internal virtual int NavigateGroup(int lineAvailable)
        {
            // The base answer ignores the argument and returns a looked-up constant.
            return PaneManagerContextEditor.SaveLine(1631339);
        }

        internal virtual ushort[] RebuildTreeNode(params ushort[] lineAvailable)
        {
            // The base returns null for any input.
            return null;
        }

        /// <summary>
        /// Whether the subtable covers the glyph; every subtable kind overrides it.
        /// </summary>
        internal virtual bool ReplaceStream(int lineAvailable)
        {
            throw new System.NotSupportedException();
        }
    }

    internal class DeploymentCollection : ViewCollection
    {
        /// <summary>
        /// Header fields, filled by DeployStub in stream order: lastManager, timerCollection,
        /// previousVersion, then previousVersion ushorts into messageInstance, then
        /// wrapperAvailable only for kinds that pass the flag test.
        /// </summary>
        protected ushort lastManager;
        protected WindowManager timerCollection;
        protected ushort previousVersion;
        protected ushort[] messageInstance;
        protected ushort wrapperAvailable;

        internal DeploymentCollection()
        {
        }

        internal ushort ExtractResource
        {
            get
            {
                return lastManager;
            }
            set
            {
                lastManager = value;
            }
        }

        internal WindowManager OpenPath
        {
            get
            {
                return timerCollection;
            }
            set
            {
                timerCollection = value;
            }
        }

        internal ushort CloneCommand
        {
            get
            {
                return previousVersion;
            }
            set
            {
                previousVersion = value;
            }
        }

        internal ushort[] ProcessDrive
        {
            get
            {
                return messageInstance;
            }
            set
            {
                messageInstance = value;
            }
        }

        internal ushort EditEmulator
        {
            get
            {
                return wrapperAvailable;
            }
            set
            {
                wrapperAvailable = value;
            }
        }

        internal int NavigateSelection()
        {
            // Starts from the kind value; when the same flag test used in DeployStub passes,
            // wrapperAvailable is shifted left by a looked-up amount and OR'd in.
            int activePlayer = (int)timerCollection;
            if (((int)timerCollection & PaneManagerContextEditor.SaveLine(1631343)) == PaneManagerContextEditor.SaveLine(1631347))
            {
                activePlayer = wrapperAvailable << PaneManagerContextEditor.SaveLine(1631351) | activePlayer;
            }

            return activePlayer;
        }

        /// <summary>
        /// Whether the lookup is of the kind that is applied in reverse; each lookup kind overrides
        /// it, as it does ReplaceStream (whether a subtable covers the glyph).
        /// </summary>
        internal virtual bool RebuildToolbox()
        {
            throw new System.NotSupportedException();
        }

        internal virtual bool ReplaceStream(int lineAvailable)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Fills an instance the caller created, reading sequentially from the current position
        /// with no seeking, so the stream ends just past the header.
        /// </summary>
        internal static void DeployStub(DeploymentCollection lineAvailable, System.IO.Stream managerInitialized)
        {
            lineAvailable.lastManager = ViewCollection.UpdateAddin(managerInitialized, ref lineAvailable.uriToken);
            // The kind is read as a ushort and cast to WindowManager with no range check.
            lineAvailable.timerCollection = (WindowManager)ViewCollection.UpdateAddin(managerInitialized, ref lineAvailable.uriToken);
            lineAvailable.previousVersion = ViewCollection.UpdateAddin(managerInitialized, ref lineAvailable.uriToken);

            lineAvailable.messageInstance = new ushort[lineAvailable.previousVersion];
            ViewCollection.ReplaceVector(managerInitialized, lineAvailable.messageInstance, ref lineAvailable.uriToken);

            // Must stay in step with the test in NavigateSelection: this field is read only for
            // these kinds, and reading it for others would consume the start of the next data.
            if (((int)lineAvailable.OpenPath & PaneManagerContextEditor.SaveLine(1631355)) == PaneManagerContextEditor.SaveLine(1631359))
            {
                lineAvailable.wrapperAvailable = ViewCollection.UpdateAddin(managerInitialized, ref lineAvailable.uriToken);
            }
        }
    }

    internal class ToolbarStack : ViewCollection
    {
        private PathAttribute[] currentValues;

        internal ToolbarStack()
        {
        }

        internal PathAttribute[] SaveMenuItem
        {
            get
            {
                return currentValues;
            }
            set
            {
                currentValues = value;
            }
        }

        internal static ToolbarStack QuotePackage(System.IO.Stream lineAvailable)
        {
            long activeLine = lineAvailable.Position;
            ToolbarStack workEngine = null;
            // A throwaway flag for the first read, because no instance exists yet whose uriToken
            // could receive it.
            bool online = PaneManagerContextEditor.SaveLine(1631363) != 0;
            ushort statementEnvironment = ViewCollection.UpdateAddin(lineAvailable, ref online);
            // Only a header value equal to a looked-up constant yields a table; any other value
            // returns null with that ushort already consumed.
            if (statementEnvironment == PaneManagerContextEditor.SaveLine(1631367))
            {
                workEngine = new ToolbarStack();
                ushort processingAdapter = ViewCollection.UpdateAddin(lineAvailable, ref workEngine.uriToken);
                // Offsets here are uint values read by CleanAssembly, unlike the ushort offsets of
                // the other readers.
                uint[] dataProcessingInstruction = new uint[processingAdapter];
                ViewCollection.CleanAssembly(lineAvailable, dataProcessingInstruction, ref workEngine.uriToken);
                workEngine.currentValues = new PathAttribute[processingAdapter];
                for (int resultParser = PaneManagerContextEditor.SaveLine(1631371); resultParser < processingAdapter; resultParser += PaneManagerContextEditor.SaveLine(1631379))
                {
                    // Each entry is parsed at start plus its offset; the loop does not restore
                    // Position afterwards.
                    lineAvailable.Seek(activeLine + dataProcessingInstruction[resultParser], (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1631375));
                    workEngine.currentValues[resultParser] = PathAttribute.QuotePackage(lineAvailable);
                }
            }

            return workEngine;
        }
    }

    internal class Node : ViewCollection
    {
        private ActivatorInfo[] activeQuery;

        internal Node()
        {
        }

        internal ActivatorInfo[] OrderClient
        {
            get
            {
                return activeQuery;
            }
            set
            {
                activeQuery = value;
            }
        }

        internal static Node QuotePackage(System.IO.Stream lineAvailable, int managerInitialized, AssemblyService activeMessage)
        {
            long messageSplit = lineAvailable.Position;

            Node database = new Node();
            if (managerInitialized > PaneManagerContextEditor.SaveLine(1631383))
            {
                database.BatchBuild = (messageSplit + managerInitialized > lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1631387);
            }

            // The whole entry list, a tag and an offset interleaved per entry, is read in one pass
            // before any seeking, because seeking to a child would lose the place in the list.
            int sqlElement = ViewCollection.UpdateAddin(lineAvailable, ref database.uriToken);
            int[] reusableCommand = new int[sqlElement];
            int[] workEngine = new int[sqlElement];
            for (int resultParser = PaneManagerContextEditor.SaveLine(1631391); resultParser < sqlElement; resultParser += PaneManagerContextEditor.SaveLine(1631395))
            {
                reusableCommand[resultParser] = (int)ViewCollection.ReplaceTreeNode(lineAvailable, ref database.uriToken);
                workEngine[resultParser] = ViewCollection.UpdateAddin(lineAvailable, ref database.uriToken);
            }

            database.activeQuery = new ActivatorInfo[sqlElement];
            for (int dateTimeFormatInfo = PaneManagerContextEditor.SaveLine(1631399); dateTimeFormatInfo < sqlElement; dateTimeFormatInfo += PaneManagerContextEditor.SaveLine(1631411))
            {
                lineAvailable.Seek(messageSplit + workEngine[dateTimeFormatInfo], (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1631403));
                database.activeQuery[dateTimeFormatInfo] = new ActivatorInfo();
                // The stored tag is cast to TeltanexSite unchecked.
                database.activeQuery[dateTimeFormatInfo].BuildBuilder = (TeltanexSite)reusableCommand[dateTimeFormatInfo];
                // Each condition record is parsed with a looked-up length rather than one passed
                // in by the caller.
                database.activeQuery[dateTimeFormatInfo].AttachActivity = ConditionEditor.QuotePackage(lineAvailable, PaneManagerContextEditor.SaveLine(1631407));
            }

            return database;
        }
    }

    internal class ActivatorInfo : ViewCollection
    {
        private TeltanexSite currentWindow;
        private ConditionEditor syncObjectCollection;

        internal ActivatorInfo()
        {
        }

        internal TeltanexSite BuildBuilder
        {
            get
            {
                return currentWindow;
            }
            set
            {
                currentWindow = value;
            }
        }

        internal ConditionEditor AttachActivity
        {
            get
            {
                return syncObjectCollection;
            }
            set
            {
                syncObjectCollection = value;
            }
        }

        public override string ToString()
        {
            // Shows only the tag; the condition record is left out.
            return currentWindow.ToString();
        }
    }

    internal class ConditionEditor : ViewCollection
    {
        private ushort messageInitialized;
        private ushort pathID;
        private ushort[] previousWindow;

        internal ConditionEditor()
        {
        }

        internal ushort SearchStore
        {
            get
            {
                return messageInitialized;
            }
            set
            {
                messageInitialized = value;
            }
        }

        internal ushort AttachRegistry
        {
            get
            {
                return pathID;
            }
            set
            {
                pathID = value;
            }
        }

        internal ushort[] UncheckAddin
        {
            get
            {
                return previousWindow;
            }
            set
            {
                previousWindow = value;
            }
        }

        internal static ConditionEditor QuotePackage(System.IO.Stream lineAvailable, int managerInitialized)
        {
            // Start position, used only for the past-the-end check below.
            long messageSplit = lineAvailable.Position;

            ConditionEditor database = new ConditionEditor();
            if (managerInitialized > PaneManagerContextEditor.SaveLine(1631415))
            {
                database.BatchBuild = (messageSplit + managerInitialized > lineAvailable.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1631419);
            }

            database.messageInitialized = ViewCollection.UpdateAddin(lineAvailable, ref database.uriToken);
            // The second value is the element count of the array that follows; the first is stored
            // as read.
            database.pathID = ViewCollection.UpdateAddin(lineAvailable, ref database.uriToken);

            database.previousWindow = new ushort[database.pathID];
            ViewCollection.ReplaceVector(lineAvailable, database.previousWindow, ref database.uriToken);

            return database;
        }
    }
}
