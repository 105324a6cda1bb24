/*
 * Three internal classes. StubLoader wraps its two constructor arguments in a MenuItemAttribute,
 * and AttachNetwork sends that object a fixed run of CopyLine and JoinEmulator calls; a
 * DirectoryScope value and two static tables, built once, decide which extra calls are added.
 * DeploymentLoader keeps a cursor (messageCollection) over the entries of a LineService and scans
 * forward or backward from it. It classifies each entry as an OptionsCollection value until one
 * ends the scan. A side array and index (activeMessage, lastPropStore) give the value passed to
 * ToolboxList.ReplaceTextFile. FormHelper only exposes two protected values as read-only
 * properties.
 */
namespace MivaFen.Inspector {
    using System;

    #region autoRegisterFormBuilder

    internal class StubLoader {

        /// <summary>
        /// Keeps both arguments, then builds the objects that depend on them. The MenuItemAttribute
        /// is built first because AttachBitmap receives this StubLoader while the constructor is
        /// still running.
        /// </summary>
        internal StubLoader(NetworkDictionary lineAvailable, DatabaseQueue managerInitialized) {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;

            activeMessage = new MenuItemAttribute(lineAvailable, managerInitialized);
            activeManager = PluginManager.AttachBitmap(this);

            // Both sides are cast to uint, so the check is an unsigned greater-than against
            // 0xA4944A.
            childVariable = (uint)activeManager.PublishPane > (uint)0xA4944A;
            messageCollection = activeManager.BatchBuildNetwork;

            lastPropStore = PaneManagerContextEditor.SaveLine(1468722) != 0;
        }

        static StubLoader() {
            // Runs once per type, before first use, so both tables are shared by every StubLoader.
            // The array length and each slot index come from SaveLine. Which slots get filled
            // therefore depends on those values, and any slot not assigned stays null.
            addressAvailable = new XmlFileDesigner[PaneManagerContextEditor.SaveLine(1468726)];
            // Each entry pairs the result of StubLayout.AttachDrive over four SaveLine values with
            // a TeltanexInvoker cast from a fifth SaveLine value. AttachNetwork later reads the
            // pair through the entry's SaveLine and RebuildAddin members.
            addressAvailable[PaneManagerContextEditor.SaveLine(1468730)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468734), (uint)PaneManagerContextEditor.SaveLine(1468738), (uint)PaneManagerContextEditor.SaveLine(1468742), (uint)PaneManagerContextEditor.SaveLine(1468746)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468750));
            addressAvailable[PaneManagerContextEditor.SaveLine(1468754)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468758), (uint)PaneManagerContextEditor.SaveLine(1468762), (uint)PaneManagerContextEditor.SaveLine(1468766), (uint)PaneManagerContextEditor.SaveLine(1468770)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468774));
            addressAvailable[PaneManagerContextEditor.SaveLine(1468778)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468782), (uint)PaneManagerContextEditor.SaveLine(1468786), (uint)PaneManagerContextEditor.SaveLine(1468790), (uint)PaneManagerContextEditor.SaveLine(1468794)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468798));
            addressAvailable[PaneManagerContextEditor.SaveLine(1468802)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468806), (uint)PaneManagerContextEditor.SaveLine(1468810), (uint)PaneManagerContextEditor.SaveLine(1468814), (uint)PaneManagerContextEditor.SaveLine(1468818)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468822));
            addressAvailable[PaneManagerContextEditor.SaveLine(1468826)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468830), (uint)PaneManagerContextEditor.SaveLine(1468834), (uint)PaneManagerContextEditor.SaveLine(1468838), (uint)PaneManagerContextEditor.SaveLine(1468842)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468846));
            addressAvailable[PaneManagerContextEditor.SaveLine(1468850)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468854), (uint)PaneManagerContextEditor.SaveLine(1468858), (uint)PaneManagerContextEditor.SaveLine(1468862), (uint)PaneManagerContextEditor.SaveLine(1468866)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468870));
            addressAvailable[PaneManagerContextEditor.SaveLine(1468874)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468878), (uint)PaneManagerContextEditor.SaveLine(1468882), (uint)PaneManagerContextEditor.SaveLine(1468886), (uint)PaneManagerContextEditor.SaveLine(1468890)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468894));

            // Built the same way as addressAvailable. AttachNetwork reads it only when its
            // DirectoryScope condition holds.
            lockMap = new XmlFileDesigner[PaneManagerContextEditor.SaveLine(1468898)];
            lockMap[PaneManagerContextEditor.SaveLine(1468902)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468906), (uint)PaneManagerContextEditor.SaveLine(1468910), (uint)PaneManagerContextEditor.SaveLine(1468914), (uint)PaneManagerContextEditor.SaveLine(1468918)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468922));
            lockMap[PaneManagerContextEditor.SaveLine(1468926)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468930), (uint)PaneManagerContextEditor.SaveLine(1468934), (uint)PaneManagerContextEditor.SaveLine(1468938), (uint)PaneManagerContextEditor.SaveLine(1468942)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468946));
            lockMap[PaneManagerContextEditor.SaveLine(1468950)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468954), (uint)PaneManagerContextEditor.SaveLine(1468958), (uint)PaneManagerContextEditor.SaveLine(1468962), (uint)PaneManagerContextEditor.SaveLine(1468966)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468970));
            lockMap[PaneManagerContextEditor.SaveLine(1468974)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1468978), (uint)PaneManagerContextEditor.SaveLine(1468982), (uint)PaneManagerContextEditor.SaveLine(1468986), (uint)PaneManagerContextEditor.SaveLine(1468990)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1468994));
            lockMap[PaneManagerContextEditor.SaveLine(1468998)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1469002), (uint)PaneManagerContextEditor.SaveLine(1469006), (uint)PaneManagerContextEditor.SaveLine(1469010), (uint)PaneManagerContextEditor.SaveLine(1469014)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1469018));
            lockMap[PaneManagerContextEditor.SaveLine(1469022)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1469026), (uint)PaneManagerContextEditor.SaveLine(1469030), (uint)PaneManagerContextEditor.SaveLine(1469034), (uint)PaneManagerContextEditor.SaveLine(1469038)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1469042));
            lockMap[PaneManagerContextEditor.SaveLine(1469046)] = new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1469050), (uint)PaneManagerContextEditor.SaveLine(1469054), (uint)PaneManagerContextEditor.SaveLine(1469058), (uint)PaneManagerContextEditor.SaveLine(1469062)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1469066));
        }

        /// <summary>
        /// Read-only access to the DatabaseQueue given to the constructor. Its managerInitialized
        /// member picks the branches in AttachNetwork.
        /// </summary>
        internal DatabaseQueue DisposeMethod {
            get {
                return managerInitialized;
            }
        }

        internal MenuItemAttribute ExitAssistant {
            get {
                return activeMessage;
            }
        }

        private NetworkDictionary lineAvailable;
        private DatabaseQueue managerInitialized;

        private MenuItemAttribute activeMessage;

        /// <summary>
        /// Set only by the constructor. The members of this class read none of the three flags.
        /// </summary>
        private bool lastPropStore;
        private bool childVariable;
        private bool messageCollection;

        private PluginManager activeManager;

        static private XmlFileDesigner[] addressAvailable;

        static private XmlFileDesigner[] lockMap;

        /// <summary>
        /// Sends activeMessage a fixed sequence of calls, in the order written. The DirectoryScope
        /// value adds calls after the first pair. The PluginManager flags ViewPane and ListControl
        /// decide whether ExtractTemplate and OpenQueue get this loader.
        /// </summary>
        internal void AttachNetwork() {
            // 1 == 0 is false, so this clears the MenuItemAttribute flag before the calls below.
            activeMessage.ExitAssistant = (1 == 0);

            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x66);
            activeMessage.HidePartition(null);
            // Only the managerInitialized and activeMessage scopes add calls. The three other
            // listed scopes, and any unlisted value, add nothing and fall through to the shared
            // calls that follow.
            switch (managerInitialized.managerInitialized) {
                case DirectoryScope.managerInitialized:
                    activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x64);
                    activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x65);
                    break;

                case DirectoryScope.activeMessage:
                    activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x63);
                    activeMessage.JoinEmulator(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x66);
                    break;

                case DirectoryScope.lineAvailable:
                    break;

                case DirectoryScope.lastPropStore:
                    break;

                case DirectoryScope.childVariable:
                    break;
            }

            activeMessage.JoinEmulator(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x68);
            activeMessage.JoinEmulator(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x67);
            activeMessage.JoinEmulator(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x6A);

            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x5A);
            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x5B);
            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x5C);
            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x44, (uint)0x3AF0, (uint)0x3E40, (uint)0x3B1E), (TeltanexInvoker)0xE, (uint)0x5D);


            // ExitAssistant is cleared again before the PluginManager receives this loader, so
            // ExtractTemplate starts with the flag false even if earlier calls changed it.
            if (activeManager.ViewPane) {
                activeMessage.ExitAssistant = (1 == 0);
                activeManager.ExtractTemplate(this);
            }

            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0xE, (uint)0x3B08, (uint)0x3E6A, (uint)0x3B1C), (TeltanexInvoker)0xE, (uint)0x83);

            activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x1A, (uint)0x3B1A, (uint)0x3E16, (uint)0x3B1C), (TeltanexInvoker)0xE, (uint)0xB7);

            // Steps by 2, so only slots 0, 2, 4 … are read and odd slots are skipped. Every slot
            // the loop reaches must have been filled by the static constructor. With a length of
            // 7, for example, slots 0, 2, 4 and 6 are used.
            for (int i = 0; i < addressAvailable.Length; i += 2) {
                activeMessage.JoinEmulator(addressAvailable[i].SaveLine, addressAvailable[i].RebuildAddin, (uint)PaneManagerContextEditor.SaveLine(1468662));
            }

            // Conditional used as a condition: if the scope equals the first SaveLine value, the
            // result is a fixed SaveLine-derived flag; otherwise it is true only when the scope
            // equals the second value.
            if ((int)managerInitialized.managerInitialized == PaneManagerContextEditor.SaveLine(1468670)
                ? PaneManagerContextEditor.SaveLine(1468678) != 0
                : (int)managerInitialized.managerInitialized == PaneManagerContextEditor.SaveLine(1468674)) {
                for (int i = 0; i < lockMap.Length; i += 2) {
                    activeMessage.JoinEmulator(lockMap[i].SaveLine, lockMap[i].RebuildAddin, (uint)PaneManagerContextEditor.SaveLine(1468686));
                }
            } else {
                // Runs instead of the lockMap calls whenever the condition above is false.
                activeMessage.CopyLine(StubLayout.AttachDrive((uint)0x4, (uint)0x3AFC, (uint)0x3E1E, (uint)0x3B1C), (TeltanexInvoker)0xE, (uint)0x69);
            }

            if (activeManager.ListControl) {
                activeManager.OpenQueue(this);
            }
        }
    }
    #endregion

    #region autoRegisterSetting

    /// <summary>
    /// A cursor-based scanner over the entries of a LineService. The constructor sets nothing, so
    /// every field starts at its default (null or 0) until the methods below assign it.
    /// </summary>
    internal class DeploymentLoader {
        public DeploymentLoader() {

        }

        /// <summary>
        /// Returns the cursor, which is the index last examined or set by AttachNetwork or
        /// EditSymbol.
        /// </summary>
        internal int EditConfig {
            get {
                return messageCollection;
            }
        }

        internal void RemoveProcess(int lineAvailable) {
            managerInitialized.EditSymbol(lineAvailable);
        }

        internal void DisposeMethod(ToolboxList.DeviceSite lineAvailable, object managerInitialized) {
            this.managerInitialized.CopyLine(lineAvailable, managerInitialized);
        }

        /// <summary>
        /// Installs the side array and its current index. From then on DetachStore reads from it
        /// and PublishReference/ProcessMenu move the index. While the array is null, those methods
        /// fall back or do nothing.
        /// </summary>
        internal void ExitAssistant(int[] lineAvailable, int managerInitialized) {
            activeMessage = lineAvailable;
            lastPropStore = managerInitialized;
        }

        /// <summary>
        /// Moves the cursor to the given position and takes the scan bound from
        /// SelectMenuItem.ExitToolbar. It then passes one byte to JoinEmulator:
        /// LoadCommand().ProcessMenu when ShowConnection equals the position, otherwise a SaveLine
        /// value. The cast keeps only the low 8 bits.
        /// </summary>
        internal void EditSymbol(int lineAvailable) {
            messageCollection = lineAvailable;
            childVariable = this.lineAvailable.SelectMenuItem.ExitToolbar;
            managerInitialized.JoinEmulator(
                (byte)
                (this.lineAvailable.SelectMenuItem.ShowConnection == lineAvailable
                    ? this.lineAvailable.SelectMenuItem.LoadCommand().ProcessMenu
                    : PaneManagerContextEditor.SaveLine(1469098))
            );
        }

        internal void AttachNetwork(int lineAvailable) {
            messageCollection = lineAvailable;
        }

        /// <summary>
        /// Steps the side index back by one unit, the same as ProcessMenu.
        /// </summary>
        internal void ReduceDialog() {
            ProcessMenu();
        }

        internal ToolboxList.ProcessLayout JoinEmulator(VectorTree lineAvailable) {
            return managerInitialized.HidePartition(this.lineAvailable, lineAvailable);
        }

        /// <summary>
        /// Classifies one entry. First HidePartition's result is checked against a SaveLine value
        /// for an early answer. Otherwise the result of ReplaceTextFile, given the current
        /// DetachStore value, feeds a nested conditional. Any case not matched there returns the
        /// last SaveLine value.
        /// </summary>
        internal DeploymentLoader.OptionsCollection CopyLine(VectorTree lineAvailable) {
            ToolboxList.ProcessLayout result = managerInitialized.HidePartition(this.lineAvailable, lineAvailable);
            if ((int)result == PaneManagerContextEditor.SaveLine(1469102)) {
                return (DeploymentLoader.OptionsCollection)PaneManagerContextEditor.SaveLine(1469106);
            } else {
                ToolboxList.DockingPaneCollection type = managerInitialized.ReplaceTextFile(lineAvailable, DetachStore());
                // Read as: if type equals the first value, use a fixed flag; else if type differs
                // from the second value, use another fixed flag; else test whether result equals a
                // third value.
                if ((int)type == PaneManagerContextEditor.SaveLine(1469110)
                    ? PaneManagerContextEditor.SaveLine(1469126) != 0
                    : (int)type != PaneManagerContextEditor.SaveLine(1469114)
                        ? PaneManagerContextEditor.SaveLine(1469122) != 0
                        : (int)result == PaneManagerContextEditor.SaveLine(1469118)) {
                    return (DeploymentLoader.OptionsCollection)PaneManagerContextEditor.SaveLine(1469130);
                } else if ((int)result == PaneManagerContextEditor.SaveLine(1469134)) {
                    return (DeploymentLoader.OptionsCollection)PaneManagerContextEditor.SaveLine(1469138);
                }
                return (DeploymentLoader.OptionsCollection)PaneManagerContextEditor.SaveLine(1469142);
            }
        }

        /// <summary>
        /// Forward scan from cursor+1 up to childVariable−1 over OrderComponent. Example: cursor 3,
        /// childVariable 6 gives limit 5, so indexes 4 and 5 are examined. A 0 result advances the
        /// side index and returns true. A 1 result writes the next index into the out slot and
        /// returns true. A 2 or any other value keeps scanning.
        /// </summary>
        internal bool ReplaceTextFile(int[] lineAvailable) {
            int limit = (childVariable - 1);
            while (messageCollection < limit) {
                messageCollection += 1;
                // The cursor is advanced before the lookup and stays where the scan stopped, so
                // the next call resumes after it.
                switch (CopyLine(this.lineAvailable.SelectMenuItem.OrderComponent[messageCollection])) {
                    case DeploymentLoader.OptionsCollection.lineAvailable:
                        PublishReference();
                        return true;

                    case DeploymentLoader.OptionsCollection.managerInitialized:
                        if (lineAvailable != null) {
                            lineAvailable[0x0] = messageCollection + 0x01;
                        }
                        return true;

                    case DeploymentLoader.OptionsCollection.activeMessage:
                        break;
                }
            }

            // When no entry stops the scan, the out slot gets childVariable, one past the last
            // index examined.
            if (lineAvailable != null) {
                lineAvailable[0x0] = childVariable;
            }

            return false;
        }

        /// <summary>
        /// Backward scan from cursor−1 down to 0 over FreeView, the mirror of ReplaceTextFile.
        /// Example: cursor 2 examines indexes 1 and then 0.
        /// </summary>
        internal bool HidePartition(int[] lineAvailable) {
            int limit = 0;
            while (messageCollection > limit) {
                messageCollection -= 1;
                switch (CopyLine(this.lineAvailable.SelectMenuItem.FreeView[messageCollection])) {
                    case DeploymentLoader.OptionsCollection.lineAvailable:
                        PublishReference();
                        return true;

                    case DeploymentLoader.OptionsCollection.managerInitialized:
                        if (lineAvailable != null) {
                            // The cursor is already ≥ 0 here, so Math.Max leaves it unchanged. A
                            // match at index 0 writes −1.
                            lineAvailable[0x0] = Math.Max(0x00, messageCollection) - 0x01;
                        }
                        return true;

                    case DeploymentLoader.OptionsCollection.activeMessage:
                        break;
                }
            }

            if (lineAvailable != null) {
                // When no entry stops the backward scan, the fixed value 0xFFB is written.
                lineAvailable[0x0] = 0xFFB;
            }

            return false;
        }

        /// <summary>
        /// Reads the side array at the current index. If the index has been moved outside the
        /// array, this throws IndexOutOfRangeException. With no array installed, a SaveLine value
        /// is returned instead.
        /// </summary>
        internal int DetachStore() {
            if (activeMessage != null) {
                return activeMessage[lastPropStore];
            }
            return PaneManagerContextEditor.SaveLine(1469218);
        }

        /// <summary>
        /// Steps the side index by a SaveLine amount, and only while an array is installed.
        /// ProcessMenu undoes this step.
        /// </summary>
        internal void PublishReference() {
            if (activeMessage != null) {
                lastPropStore += PaneManagerContextEditor.SaveLine(1469222);
            }
        }

        internal void ProcessMenu() {
            if (activeMessage != null) {
                lastPropStore -= PaneManagerContextEditor.SaveLine(1469226);
            }
        }

        private LineService lineAvailable;
        private ToolboxList managerInitialized;
        private int[] activeMessage;
        private int lastPropStore;
        private int childVariable;
        private int messageCollection;

        /// <summary>
        /// How the scans use these values: 0 ends the scan and advances the side index, 1 ends it
        /// and reports a position, 2 continues to the next entry.
        /// </summary>
        internal enum OptionsCollection {
            managerInitialized = 1,
            activeMessage = 2,
            lineAvailable = 0
        }
    }
    #endregion

    #region autoRegisterForm

    /// <summary>
    /// Holds one flag and one number that callers can only read. Subclasses set them through the
    /// protected fields; the empty constructor leaves them false and 0.
    /// </summary>
    internal class FormHelper {
        public FormHelper() {

        }

        internal bool AttachDrive {
            get {
                return activeMessage;
            }
        }

        internal int ToggleDatabase {
            get {
                return lastPropStore;
            }
        }

        protected bool activeMessage;
        protected int lastPropStore;
    }
    #endregion
}
