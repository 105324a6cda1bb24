/*
 * Describes one node holding a link to another NodeStack, two EmulatorAttribute slots, three
 * integers, two ProcessScope values and a DriveStream array. Only the constructor derives any
 * values, from a node count and an EmulatorStack. Everything else is plain get/set access, so
 * callers link nodes by setting UpdateOptions and attach an array through OrderForm afterwards.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class NodeStack
    {
        private NodeStack autoUpdater;

        private EmulatorAttribute mediaFileCount;
        private EmulatorAttribute countBoldNodes;

        private int selectDrive;
        private int containerSet;
        private int syncObjectSet;

        private ProcessScope explicitFolder;
        private ProcessScope valuesEnabled;
        private DriveStream[] cancelEvent;

        /// <summary>
        /// Both EmulatorAttribute slots get the same new instance, so until one is reassigned, a
        /// change made through DisableDrive is also seen through DisconnectPartition. UpdateGroup
        /// copies the int managerSerializer.NavigateForm once here and does not follow later
        /// changes. CloseMenuItem stays 0, and OrderForm and UpdateOptions start null.
        /// </summary>
        internal NodeStack(int nodeCount, EmulatorStack managerSerializer)
        {
            var lineNodes = new EmulatorAttribute();
            lineNodes.ResolveServer = managerSerializer;

            containerSet = nodeCount;
            syncObjectSet = managerSerializer.NavigateForm;
            mediaFileCount = lineNodes;
            countBoldNodes = lineNodes;
            explicitFolder = ProcessScope.nextData;
            valuesEnabled = ProcessScope.nextData;
            cancelEvent = null;
            autoUpdater = null;
        }

        internal NodeStack UpdateOptions
        {
            get { return autoUpdater; }
            set { autoUpdater = value; }
        }

        internal EmulatorAttribute DisableDrive
        {
            get { return mediaFileCount; }
            set { mediaFileCount = value; }
        }

        internal EmulatorAttribute DisconnectPartition
        {
            get { return countBoldNodes; }
            set { countBoldNodes = value; }
        }

        internal int CloseMenuItem
        {
            get { return selectDrive; }
            set { selectDrive = value; }
        }

        internal int BuildFile
        {
            get { return containerSet; }
            set { containerSet = value; }
        }

        internal int UpdateGroup
        {
            get { return syncObjectSet; }
            set { syncObjectSet = value; }
        }

        internal ProcessScope ExitGroup
        {
            get { return explicitFolder; }
            set { explicitFolder = value; }
        }

        internal ProcessScope PrintControl
        {
            get { return valuesEnabled; }
            set { valuesEnabled = value; }
        }

        internal DriveStream[] OrderForm
        {
            get { return cancelEvent; }
            set { cancelEvent = value; }
        }
    }
}
