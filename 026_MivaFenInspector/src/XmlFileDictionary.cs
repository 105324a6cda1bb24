/*
 * Shared engine for the handlers that test each position through ProjectService. SelectMenuItem
 * picks a subclass from ReferenceConverter.AddWindow. AddAssembly runs
 * ToolboxList.PublishReference over the input positions, then runs CopyMethod and DisposeMethod
 * over two further arrays through the LineService's DeploymentLoader. When all of these allow it,
 * AddAssembly commits with SaveEmulator and lets DisposeGroup shift the stored positions. The
 * lastPropStore field carries positions from PublishReference to DisposeGroup and is shared by
 * every AddAssembly call on the instance.
 */
using System;
using System.Linq;


namespace MivaFen.Inspector
{
    internal partial class XmlFileDictionary : NodeOptions
    {
        private enum BuilderHelper
        {
            Open,
            Save,
            Build,
        }

        /// <summary>
        /// PublishReference fills this field and DisposeGroup reads it. AddAssembly's parameter of
        /// the same name hides it, so AddAssembly reaches the field as this.lastPropStore.
        /// </summary>
        protected int[] lastPropStore = new int[1];
        #region Methods

        public XmlFileDictionary()
        {
        }

        internal static XmlFileDictionary SelectMenuItem(ReferenceConverter CleanVector)
        {
            XmlFileDictionary returnWindow = null;
            // AddWindow values 0, 1 and 2 pick NetworkStack, Dialog and ClientSite, and any other
            // value returns null. Each cast goes through object, so a ReferenceConverter of
            // another subtype throws InvalidCastException.
            switch (CleanVector.AddWindow)
            {
                case 0:
                    returnWindow = new NetworkStack((OutlineStack)(object)CleanVector);
                    break;
                case 1:
                    returnWindow = new Dialog((StreamLoader)(object)CleanVector);
                    break;
                case 2:
                    returnWindow = new ClientSite((PathService)(object)CleanVector);
                    break;
            }

            return returnWindow;
        }

        protected bool AddAssembly(LineService CleanVector, int buildApart, int[] refreshAssistant, int lastPropStore, int[] childVariable,
            int messageCollection, int[] activeManager, int addressAvailable, int[] lockMap, ProjectService rootUri)
        {
            // messageTrigger starts at ShowConnection. It becomes lookupResult once
            // PublishReference returns true, and CopyMethod may then overwrite it.
            int messageTrigger = CleanVector.SelectMenuItem.ShowConnection;

            int lookupResult = 0;
            bool skipFunction = false;

            // The short path runs only when PublishReference returns true, lookupResult is
            // non-zero and CopyMethod succeeds; it calls ProcessControl and returns false. For
            // example, a true result with lookupResult 0 sets messageTrigger to 0 and goes on to
            // DisposeMethod.
            if (ToolboxList.PublishReference(CleanVector, buildApart, refreshAssistant, lastPropStore, rootUri.RemoveProcess, rootUri.DisposeMethod, ref lookupResult, this.lastPropStore, null))
            {
                if ((messageTrigger = lookupResult) != 0)
                {
                    if ((CopyMethod(CleanVector, rootUri, activeManager, addressAvailable, lookupResult, ref messageTrigger) ? true : false) == true)
                    {
                        skipFunction = true;
                    }
                }
            }

            if (skipFunction)
            {
                CleanVector.SelectMenuItem.ProcessControl(CleanVector.SelectMenuItem.ShowConnection, messageTrigger);

                return false;
            }

            // writeAssistant starts at EditBuilder. DisposeMethod replaces it with either the
            // value it found or the loader's EditConfig.
            int writeAssistant = CleanVector.SelectMenuItem.EditBuilder;

            // A true DisposeMethod ends in EditView and a false return. Otherwise SaveEmulator
            // commits, and DisposeGroup receives buildApart + 1 entries and the lockMap pairs.
            if ((DisposeMethod(CleanVector, rootUri, childVariable, messageCollection, ref writeAssistant) ? true : false) == true)
            {
                CleanVector.SelectMenuItem.EditView(writeAssistant, messageTrigger);
                return false;
            }

            CleanVector.SelectMenuItem.SaveEmulator(writeAssistant, messageTrigger);

            DisposeGroup(CleanVector, buildApart + 1, this.lastPropStore, lockMap, lookupResult);

            return true;

        }

        /// <summary>
        /// Null defaults; ClientSite overrides all three.
        /// </summary>
        protected virtual ToolboxList.DeviceSite ToggleDatabase()
        {
            return null;
        }

        protected virtual ToolboxList.DeviceSite EditConfig()
        {
            return null;
        }

        protected virtual ToolboxList.DeviceSite RemoveProcess()
        {
            return null;
        }

        /// <summary>
        /// Sets the loader to childVariable - 1 with ExitAssistant and EditSymbol and loads
        /// activeMessage. It then calls ReplaceTextFile up to lastPropStore times with the same
        /// buffer. The first true result copies decodePackage[0] out. If no call succeeds,
        /// including when lastPropStore is 0, the output is EditConfig + 1.
        /// </summary>
        protected bool CopyMethod(LineService CleanVector, ProjectService rootUri, int[] activeMessage, int lastPropStore, int childVariable, ref int messageCollection)
        {
            DeploymentLoader rendererMap = CleanVector.DisposeGroup;
            rendererMap.EditSymbol(childVariable - 1);
            rendererMap.DisposeMethod(rootUri.ExitAssistant, rootUri.EditSymbol);
            rendererMap.ExitAssistant(activeMessage, 0);
            int[] decodePackage = new int[1];

            for (int advanced = 0; advanced < lastPropStore; advanced++)
            {
                if ((rendererMap.ReplaceTextFile(decodePackage) ? true : false) == true)
                {
                    messageCollection = decodePackage[0];
                    return true;
                }
            }

            messageCollection = rendererMap.EditConfig + 1;
            return false;
        }

        /// <summary>
        /// Follows the same pattern as CopyMethod, but starts at ResolveImage, uses ToggleDatabase,
        /// EditConfig and HidePartition, and on failure yields EditConfig without the + 1.
        /// </summary>
        protected virtual bool DisposeMethod(LineService CleanVector, ProjectService rootUri, int[] activeMessage, int lastPropStore, ref int childVariable)
        {
            DeploymentLoader rendererMap = CleanVector.DisposeGroup;
            rendererMap.EditSymbol(CleanVector.SelectMenuItem.ResolveImage);
            rendererMap.DisposeMethod(rootUri.ToggleDatabase, rootUri.EditConfig);
            rendererMap.ExitAssistant(activeMessage, 0);
            int[] decodePackage = new int[1];

            for (int advanced = 0; advanced < lastPropStore; advanced++)
            {
                if ((rendererMap.HidePartition(decodePackage) ? true : false) == true)
                {
                    childVariable = decodePackage[0];
                    return true;
                }
            }

            childVariable = rendererMap.EditConfig;
            return false;
        }

        /// <summary>
        /// Moves the first buildApart entries of activeMessage by ResolveImage - ShowConnection.
        /// Then, for each pair in lastPropStore whose handling changed ResolveImage + SelectIcon,
        /// it shifts the positions after that pair's entry. managerInfo follows these changes and
        /// is finally passed to QuoteWindow.
        /// </summary>
        internal static void DisposeGroup(LineService CleanVector, int buildApart, int[] activeMessage, int[] lastPropStore, int childVariable)
        {
            PackageSettings postGet = CleanVector.SelectMenuItem;
            int dialogOut = postGet.ResolveImage;
            int managerInfo = dialogOut + childVariable - postGet.ShowConnection;
            int serviceInit = dialogOut - postGet.ShowConnection;
            for (int advanced = 0; advanced < buildApart; advanced++)
            {
                activeMessage[advanced] += serviceInit;
            }

            // Pairs are read as an index and a value, each with its top bit cleared. An index at
            // or past buildApart is skipped, and so is a position already at or past the current
            // end.
            for (int declarationEntry = 0; declarationEntry < lastPropStore.Length; declarationEntry += 2)
            {

                int linkExtension = lastPropStore[declarationEntry] & 0x7fffffff;
                if ((linkExtension >= buildApart) ? true : false)
                {
                    continue;
                }
                int bitmapParent = postGet.ResolveImage + postGet.SelectIcon;
                if ((activeMessage[linkExtension] >= bitmapParent) ? true : false)
                {
                    continue;
                }


                // A true QuoteWindow stops all remaining pairs. A true CleanComponent skips only
                // this pair, and so does a length change of zero.
                if ((postGet.QuoteWindow(activeMessage[linkExtension]) ? true : false) == true)
                {
                    break;
                }

                if ((CleanVector.CleanComponent(lastPropStore[declarationEntry + 1] & 0x7fffffff) ? true : false) == true)
                {
                    continue;
                }

                int readLocation = postGet.ResolveImage + postGet.SelectIcon;
                int externalStub = readLocation - bitmapParent;
                if ((externalStub == 0) ? true : false)
                {
                    continue;
                }

                managerInfo += externalStub;

                // managerInfo is kept at no less than this entry's position, and the growth is
                // raised by any shortfall.
                if (managerInfo < activeMessage[linkExtension])
                {
                    externalStub += (activeMessage[linkExtension] - managerInfo);
                    managerInfo = activeMessage[linkExtension];
                }

                int messageState = linkExtension + 1;
                if (externalStub >= 0)
                {
                    // A growth past the position array's capacity stops processing instead of
                    // writing past its end.
                    if (((externalStub + buildApart) > activeMessage.Length) ? true : false)
                    {
                        break;
                    }
                }
                else
                {
                    // Shrinking is limited to the number of entries after linkExtension. For
                    // example, with buildApart 4 and linkExtension 0, a change of -5 becomes -3.
                    externalStub = Math.Max(externalStub, messageState - buildApart);
                    messageState -= externalStub;
                }

                // Array.Copy handles the overlapping shift to the left. The manual loop copies
                // from the end so that a shift to the right does not overwrite entries it has not
                // moved yet.
                if (externalStub < 0)
                {
                    Array.Copy(activeMessage, messageState, activeMessage, messageState + externalStub, buildApart - messageState);
                }
                else
                for (int declarationVariable = buildApart - messageState - 1; (declarationVariable >= 0) ? true : false; --declarationVariable)
                {
                    activeMessage[(messageState + externalStub) + declarationVariable] = activeMessage[(messageState) + declarationVariable];
                }
                messageState += externalStub;

                buildApart += externalStub;

                // Example: with positions [10, 12, 14], linkExtension 0 and growth 2, the tail
                // [12, 14] moves to indices 3 and 4. Indices 1 and 2 are filled with 11 and 12,
                // and the tail is raised by 2, giving [10, 11, 12, 14, 16].
                for (int descendPath = linkExtension + 1; descendPath < messageState; ++descendPath)
                {
                    activeMessage[descendPath] = activeMessage[descendPath - 1] + 1;
                }

                for (; messageState < buildApart; ++messageState)
                {
                    activeMessage[messageState] += externalStub;
                }
            }
            postGet.QuoteWindow(managerInfo);
        }

        #endregion Methods

        #region NestedClass

        internal class XmlFileInvoker : ToolboxList.DeviceSite
        {
            #region Variables
            /// <summary>
            /// delayCheck holds one set per position, and assignmentStatement is the identity array
            /// 0..n-1 exposed as RebuildAddin.
            /// </summary>
            private PathAttribute[] delayCheck;
            private int[] assignmentStatement;
            #endregion Variables

            #region Methods
            internal XmlFileInvoker(PathAttribute[] cloneConnection)
            {
                delayCheck = cloneConnection;
                assignmentStatement = new int[cloneConnection.Length];
                for (int advanced = 0; advanced < assignmentStatement.Length; advanced++)
                {
                    assignmentStatement[advanced] = advanced;
                }
            }
            #endregion Methods

            #region Functions

            internal int[] RebuildAddin
            {
                get
                {
                    return assignmentStatement;
                }
            }

            /// <summary>
            /// Tests the item against the set at invokeLocation; activeMessage is not used.
            /// </summary>
            internal override bool SaveLine(VectorTree CleanVector, int invokeLocation, object activeMessage)
            {
                return delayCheck[invokeLocation].ReplaceStream(CleanVector.JoinEmulator);
            }

            #endregion Functions
        }

        internal class ViewLayout : ToolboxList.DeviceSite
        {

            #region Methods

            internal ViewLayout()
            {
            }

            #endregion Methods

            #region Functions

            internal override bool SaveLine(VectorTree CleanVector, int invokeLocation, object activeMessage)
            {
                // activeMessage must be a DialogContext. The position matches when its ProcessForm
                // value for the item equals invokeLocation.
                DialogContext info = (DialogContext)activeMessage;
                return info.ProcessForm(CleanVector.JoinEmulator) == invokeLocation;
            }

            #endregion Functions
        }
        #endregion NestedClass
    }
}
