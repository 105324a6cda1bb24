/*
 * Carries numeric, flag and reference values as public fields with no checks, plus two double
 * arrays whose lengths come from PaneManagerContextEditor.SaveLine. The default constructor only
 * allocates those two arrays and leaves every other field at zero, false or null. The copy
 * constructor gives the new instance its own arrays, so writes to the copy's arrays do not reach
 * the source. The two non-array reference fields are assigned as they stand.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FunctionEditor
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double lineAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DomainCollection managerInitialized;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FunctionSettings activeMessage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double lastPropStore;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double childVariable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] messageCollection;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] activeManager;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int addressAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int lockMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool rootUri;

        /// <summary>
        /// Neither constructor allocates this array, so it stays null until a caller assigns it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] currentName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double categoryEnabled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool childAddress;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int logHeader;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double sessionEnabled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double dataHeader;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double categorySet;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FunctionEditor()
        {
            messageCollection = new double[PaneManagerContextEditor.SaveLine(54702)];

            activeManager = new double[PaneManagerContextEditor.SaveLine(54706)];
        }

        /// <summary>
        /// A null source throws NullReferenceException at the first field read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FunctionEditor(FunctionEditor lineAvailable)
        {
            this.lineAvailable = lineAvailable.lineAvailable;

            this.managerInitialized = lineAvailable.managerInitialized;

            this.activeMessage = lineAvailable.activeMessage;

            this.lastPropStore = lineAvailable.lastPropStore;

            this.childVariable = lineAvailable.childVariable;

            // The array lengths and the copy counts come from separate SaveLine calls. Array.Copy
            // throws if a source array is null or if its count exceeds the length of the source or
            // the new array.
            messageCollection = new double[PaneManagerContextEditor.SaveLine(54710)];

            Array.Copy(lineAvailable.messageCollection, messageCollection, PaneManagerContextEditor.SaveLine(54714));

            activeManager = new double[PaneManagerContextEditor.SaveLine(54718)];

            Array.Copy(lineAvailable.activeManager, activeManager, PaneManagerContextEditor.SaveLine(54722));

            this.addressAvailable = lineAvailable.addressAvailable;

            this.lockMap = lineAvailable.lockMap;

            this.rootUri = lineAvailable.rootUri;

            // When the source's currentName is null, the copy's currentName stays null. Otherwise
            // the copy gets a same-length array with every element copied.
            if (lineAvailable.currentName != null)
            {
                currentName = new double[lineAvailable.currentName.Length];

                Array.Copy(lineAvailable.currentName, currentName, currentName.Length);
            }

            this.categoryEnabled = lineAvailable.categoryEnabled;

            this.childAddress = lineAvailable.childAddress;

            this.logHeader = lineAvailable.logHeader;

            this.sessionEnabled = lineAvailable.sessionEnabled;

            this.dataHeader = lineAvailable.dataHeader;

            this.categorySet = lineAvailable.categorySet;
        }
    }
}
