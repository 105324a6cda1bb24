/*
 * Further MenuResolver subclasses, each turning its stored operands into stream output in
 * FindEmulator and then calling the base implementation. Numeric operands go out through
 * CommandSettings.HideSolution as one double array, and an ImageList goes through
 * CommandSettings.BuildDomain followed by one byte. A ControlConverter passes bytes, along with
 * the stream, to its own DeployDockingPane. ContextTable and DatabaseCollection write nothing when
 * their ControlConverter is null, while TeltanexTree skips only the missing parts and still calls
 * the base.
 */
using System;
using System.IO;

using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class TeltanexTree : MenuResolver
    {
        // constructors
        public TeltanexTree() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618808))
        {
        }

        /// <summary>
        /// Both the array and the ImageList are stored by reference without checks; either may be
        /// null, and FindEmulator handles each separately.
        /// </summary>
        public TeltanexTree(double[] firstContainer, ImageList activeAddress) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618812))
        {
            currentFont = firstContainer;
            nextData = activeAddress;
        }
        // properties
        public double[] EditSelection
        {
            get { return currentFont; }
            set { currentFont = value; }
        }
        public ImageList UpdateControl
        {
            get { return nextData; }
            set { nextData = value; }
        }

        /// <summary>
        /// Output order is the numbers first, then the list's DisconnectToolbar value with its
        /// trailing byte, then the base; with both operands null only the base call remains. For
        /// example, an array {1, 2} plus a list gives HideSolution with both numbers, then
        /// BuildDomain, one byte and the base.
        /// </summary>
        internal override void FindEmulator(Stream firstContainer)
        {
            if (currentFont != null)
            {
                CommandSettings.HideSolution(firstContainer, currentFont);
            }

            if (nextData != null)
            {
                CommandSettings.BuildDomain(firstContainer, nextData.DisconnectToolbar);
                // The int lookup result is narrowed to byte, keeping its low eight bits.
                firstContainer.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1618804));
            }

            base.FindEmulator(firstContainer);
        }
        // fields
        double[] currentFont;
        ImageList nextData;
    }

    public class EditorEditor : MenuResolver
    {
        // constructors
        public EditorEditor() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618816))
        {
        }

        /// <summary>
        /// The array is stored as passed, with no null check and no copy, so later changes by the
        /// caller show up in the written operands.
        /// </summary>
        public EditorEditor(double[] firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618820))
        {
            currentFont = firstContainer;
        }
        // properties
        public double[] EditSelection
        {
            get { return currentFont; }
            // Only this setter rejects null. The parameterless constructor leaves the field null
            // and the other constructor accepts null, so FindEmulator can still pass a null array
            // to HideSolution.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                currentFont = value;
            }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            CommandSettings.HideSolution(firstContainer, currentFont);
            base.FindEmulator(firstContainer);
        }
        // fields
        double[] currentFont;
    }

    public class IconFactory : MenuResolver
    {
        // constructors
        public IconFactory() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618896))
        {
        }

        /// <summary>
        /// Same one-double pattern as TreeNodeResolver, with its own lookup arguments for the base.
        /// </summary>
        public IconFactory(double firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618900))
        {
            nextPropStore = firstContainer;
        }
        // properties
        public double FreeEditor
        {
            get { return nextPropStore; }
            // No range limit here, unlike the setters in ConfigSet and LineLoader.
            set { nextPropStore = value; }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            CommandSettings.HideSolution(firstContainer, new double[] { nextPropStore });
            base.FindEmulator(firstContainer);
        }
        // fields
        double nextPropStore;
    }

    public class WindowProvider : MenuResolver
    {
        // constructors
        public WindowProvider() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618932))
        {
        }

        /// <summary>
        /// Six operands are kept in separate fields in the order given here, and FindEmulator
        /// writes them in that same order.
        /// </summary>
        public WindowProvider(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618936))
        {
            lockAvailable = firstContainer;
            lastColor = activeAddress;
            managerLength = userDataDisposed;
            valuesPosition = currentNode;
            nameSet = addressSet;
            outputLength = queryHeader;
        }
        // properties
        public double ProcessImage
        {
            get { return lockAvailable; }
            set { lockAvailable = value; }
        }
        public double DisposeAspect
        {
            get { return lastColor; }
            set { lastColor = value; }
        }
        public double SearchMethod
        {
            get { return managerLength; }
            set { managerLength = value; }
        }
        public double ListReference
        {
            get { return valuesPosition; }
            set { valuesPosition = value; }
        }
        public double InsertActivator
        {
            get { return nameSet; }
            set { nameSet = value; }
        }
        public double QuoteLine
        {
            get { return outputLength; }
            set { outputLength = value; }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            // All six values go out in one HideSolution call, so the array order, not the property
            // names, fixes their position. Default construction passes six zeros.
            CommandSettings.HideSolution(firstContainer, new double[] { lockAvailable, lastColor, managerLength, valuesPosition, nameSet, outputLength });
            base.FindEmulator(firstContainer);
        }
        // fields
        double lockAvailable;
        double lastColor;
        double managerLength;
        double valuesPosition;
        double nameSet;
        double outputLength;
    }

    public class PaneInfo : MenuResolver
    {
        // constructors
        public PaneInfo() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1619016))
        {
        }

        /// <summary>
        /// Same shape as WindowProvider: six doubles stored in order and written together, with
        /// only the lookup arguments passed to the base differing.
        /// </summary>
        public PaneInfo(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1619020))
        {
            propStorePosition = firstContainer;
            previousReason = activeAddress;
            nodeToken = userDataDisposed;
            firstCaption = currentNode;
            activeReason = addressSet;
            syncObject = queryHeader;
        }
        // properties
        public double ExitConnection
        {
            get { return propStorePosition; }
            set { propStorePosition = value; }
        }
        public double UpdateCondition
        {
            get { return previousReason; }
            set { previousReason = value; }
        }
        public double ViewOptions
        {
            get { return nodeToken; }
            set { nodeToken = value; }
        }
        public double SearchDialog
        {
            get { return firstCaption; }
            set { firstCaption = value; }
        }
        public double DeployFile
        {
            get { return activeReason; }
            set { activeReason = value; }
        }
        public double UnregisterNode
        {
            get { return syncObject; }
            set { syncObject = value; }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            // Order here runs from ExitConnection through UnregisterNode; swapping elements would
            // change the written output without any error.
            CommandSettings.HideSolution(firstContainer, new double[] { propStorePosition, previousReason, nodeToken, firstCaption, activeReason, syncObject });
            base.FindEmulator(firstContainer);
        }
        // fields
        double propStorePosition;
        double previousReason;
        double nodeToken;
        double firstCaption;
        double activeReason;
        double syncObject;
    }

    public class ContextTable : MenuResolver
    {
        // constructors
        public ContextTable() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1619100))
        {
        }

        /// <summary>
        /// Chains to the internal constructor with a null ContextToken, so OpenTemplate stays null
        /// for objects built through this public form.
        /// </summary>
        public ContextTable(ControlConverter firstContainer) :
            this(firstContainer, null)
        {
            currentManager = firstContainer;
        }

        /// <summary>
        /// This internal form is the only way to set the ContextToken, since OpenTemplate has no
        /// setter.
        /// </summary>
        internal ContextTable(ControlConverter firstContainer, ContextToken activeAddress) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1619104))
        {
            currentManager = firstContainer;
            previousVariable = activeAddress;
        }
        // properties
        public ControlConverter SortAction
        {
            get { return currentManager; }
            set { currentManager = value; }
        }
        public ContextToken OpenTemplate
        {
            get { return previousVariable; }
        }

        /// <summary>
        /// Nothing is written, base output included, while currentManager is null. Otherwise the
        /// converter's UpdateControl bytes are preferred. Only when they are null does
        /// TemplateTable.OrderPackage compute bytes from DisconnectToolbar, and DeployDockingPane
        /// receives them before the base call.
        /// </summary>
        internal override void FindEmulator(Stream firstContainer)
        {
            if (currentManager != null)
            {
                byte[] minFont = (currentManager.UpdateControl != null) ? currentManager.UpdateControl : TemplateTable.OrderPackage(currentManager.DisconnectToolbar);
                currentManager.DeployDockingPane(firstContainer, minFont);
                base.FindEmulator(firstContainer);
            }
        }
        // fields
        ControlConverter currentManager;
        ContextToken previousVariable;
    }

    public class DatabaseCollection : MenuResolver
    {
        // constructors
        public DatabaseCollection() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1619120))
        {
        }

        /// <summary>
        /// This public form fixes the ContextToken to null and passes the converter and both
        /// doubles through unchanged.
        /// </summary>
        public DatabaseCollection(ControlConverter firstContainer, double activeAddress, double userDataDisposed) :
            this(firstContainer, activeAddress, userDataDisposed, null)
        {
        }

        internal DatabaseCollection(ControlConverter firstContainer, double activeAddress, double userDataDisposed, ContextToken currentNode) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1619124))
        {
            currentManager = firstContainer;
            colorToken = activeAddress;
            generatorCollection = userDataDisposed;
            previousVariable = currentNode;
        }
        // properties
        public ControlConverter SortAction
        {
            get { return currentManager; }
            set { currentManager = value; }
        }
        public double EnableStore
        {
            get { return colorToken; }
            set { colorToken = value; }
        }
        public double DeleteResource
        {
            get { return generatorCollection; }
            set { generatorCollection = value; }
        }
        public ContextToken OpenTemplate
        {
            get { return previousVariable; }
        }

        /// <summary>
        /// The two doubles are written first as one array, then the converter's bytes are chosen as
        /// in ContextTable, then the base runs; with a null converter even the doubles are skipped.
        /// For example, values 3 and 4 give HideSolution with {3, 4} before DeployDockingPane.
        /// </summary>
        internal override void FindEmulator(Stream firstContainer)
        {
            if (currentManager != null)
            {
                CommandSettings.HideSolution(firstContainer, new double[] { colorToken, generatorCollection });
                byte[] minFont = (currentManager.UpdateControl != null) ? currentManager.UpdateControl : TemplateTable.OrderPackage(currentManager.DisconnectToolbar);
                currentManager.DeployDockingPane(firstContainer, minFont);
                base.FindEmulator(firstContainer);
            }
        }
        // fields
        ControlConverter currentManager;
        double colorToken;
        double generatorCollection;
        /// <summary>
        /// Set only by the internal constructor and never passed to the stream by FindEmulator.
        /// </summary>
        ContextToken previousVariable;
    }
}
