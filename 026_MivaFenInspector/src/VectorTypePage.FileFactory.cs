/*
 * Loads a PartitionAttribute from a file path or stream, parsing it either with
 * IconLoader.UnregisterIcon or with a PathDesigner, and stores the result in
 * CleanTextFile.CloneAction. EditPage and ClearAssistant read and validate integers in
 * CleanTextFile with the same keys, bounds and target entries as the matching properties of
 * EditorType.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public class ControlList : PartitionAttribute
    {
        #region Public Constructors

        /// <summary>
        /// The one-argument forms pass a looked-up default for the flag that chooses the parser.
        /// </summary>
        public ControlList(String reasonMap) : this(reasonMap, AssemblyTypePageScope.ToggleSolution(1374297) != 0)
        {
        }

        public ControlList(String reasonMap, Boolean childGenerator)
        {
            // File mode, access and sharing are looked up; the using block closes the stream after
            // SortEmulator returns or throws.
            using (FileStream displayMap = new FileStream(reasonMap, (FileMode)AssemblyTypePageScope.ToggleSolution(1374301), (FileAccess)AssemblyTypePageScope.ToggleSolution(1374305), (FileShare)AssemblyTypePageScope.ToggleSolution(1374309)))
            {
                SortEmulator(displayMap, childGenerator);
            }
        }

        public ControlList(Stream reasonMap) : this(reasonMap, AssemblyTypePageScope.ToggleSolution(1374313) != 0)
        {
        }

        /// <summary>
        /// The caller keeps ownership of the stream; it is not closed here.
        /// </summary>
        public ControlList(Stream reasonMap, Boolean childGenerator)
        {
            SortEmulator(reasonMap, childGenerator);
        }

        #endregion Public Constructors

        #region Private methods

        private void SortEmulator(Stream reasonMap, Boolean childGenerator)
        {
            PathDesigner templateBitmap = null;

            // With the flag set, IconLoader.UnregisterIcon parses the stream and
            // DiskScope.childCaption is set to DiskScope.activeWindow. Otherwise a PathDesigner
            // reads the stream directly and childCaption is left as it was.
            if (childGenerator)
            {
                templateBitmap = IconLoader.UnregisterIcon(reasonMap);
                this.CleanTextFile[DiskScope.childCaption] = DiskScope.activeWindow;
            }
            else
            {
                templateBitmap = new PathDesigner(reasonMap);
            }

            // Assigned on both paths, after any flag-specific childCaption write.
            this.CleanTextFile.CloneAction = templateBitmap;
        }

        #endregion Private methods

        #region Public Properties

        public override Int32 EditPage
        {
            get
            {
                return CleanTextFile.RemoveTextFile(VectorTypePageScope.PrintDrive(25347), AssemblyTypePageScope.ToggleSolution(1374273));
            }
            set
            {
                // If the 1-or-0 comparison result equals the looked-up constant,
                // ArgumentOutOfRangeException is raised before anything is stored.
                if ((value > AssemblyTypePageScope.ToggleSolution(1374277) ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(1374281))
                {
                    throw new ArgumentOutOfRangeException(VectorTypePageScope.PrintDrive(14517), VectorTypePageScope.PrintDrive(89448));
                }
                this.CleanTextFile[DiskScope.reason] = new BitmapService((Double)value);
            }
        }

        public override Int32 ClearAssistant
        {
            get
            {
                return CleanTextFile.RemoveTextFile(VectorTypePageScope.PrintDrive(25360), AssemblyTypePageScope.ToggleSolution(1374285));
            }
            set
            {
                // Same bound check as EditPage under ClearAssistant's keys, storing accepted
                // values under DiskScope.parentNames.
                if ((value > AssemblyTypePageScope.ToggleSolution(1374289) ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(1374293))
                {
                    throw new ArgumentOutOfRangeException(VectorTypePageScope.PrintDrive(14528), VectorTypePageScope.PrintDrive(89535));
                }
                this.CleanTextFile[DiskScope.parentNames] = new BitmapService((Double)value);
            }
        }

        #endregion Public Properties
    }
}
