/*
 * Converts between three Double values and three bytes for ActivatorTree. It clamps and converts
 * three Doubles into bytes, copies three Doubles between arrays, and builds PaneOptions from a
 * Double array. Scaling factors, offsets, bounds and index offsets all come from
 * AssemblyTypePageScope lookups, so the exact mapping lives in those values rather than in these
 * methods. Instances hold nothing beyond the constructor-set cancelPosition, and Equals treats any
 * two instances as equal.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public class SolutionContext : ActivatorTree
    {
        #region Public Constructors

        /// <summary>
        /// Passes DiskScope.nodeHeader to ActivatorTree and sets the inherited cancelPosition from
        /// a lookup cast to PathOptions.
        /// </summary>
        public SolutionContext() : base(DiskScope.nodeHeader)
        {
            this.cancelPosition = (PathOptions)AssemblyTypePageScope.ToggleSolution(1327573);
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Equality depends only on the runtime type: any SolutionContext or subclass instance
        /// matches, while null and other types do not.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return obj is SolutionContext;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Public Methods

        #region Public Properties

        public override String ToggleXmlFile => VectorTypePageScope.PrintDrive(15493);

        public override Int32 CleanTextFile => AssemblyTypePageScope.ToggleSolution(1327357);

        #endregion Public Properties

        #region Internal members

        internal override PathOptions SplitBookmark => (PathOptions)AssemblyTypePageScope.ToggleSolution(1327361);

        /// <summary>
        /// Clamps each of the three source values to a looked-up upper bound and writes the clamped
        /// value back into reasonMap, so the caller's array changes. Values at or below the bound
        /// pass through unchanged. Each value is then scaled, offset and cast to Byte at previousId
        /// and the following looked-up positions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void BuildAspect(Double[] reasonMap, Int32 childGenerator, Byte[] propStoreAvailable, Int32 previousId, Int32 outputMap)
        {
            // The bound check and the replacement value use different keys, so the stored value
            // need not equal the threshold it was tested against.
            if (reasonMap[childGenerator] > AssemblyTypePageScope.OrderVector(1327365))
            {
                reasonMap[childGenerator] = AssemblyTypePageScope.OrderVector(1327373);
            }
            if (reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327381)] > AssemblyTypePageScope.OrderVector(1327385))
            {
                reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327393)] = AssemblyTypePageScope.OrderVector(1327397);
            }
            if (reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327405)] > AssemblyTypePageScope.OrderVector(1327409))
            {
                reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327417)] = AssemblyTypePageScope.OrderVector(1327421);
            }
            // The Byte cast truncates value * factor + offset toward zero; for factor 2 and offset
            // 1, an input of 3.2 gives 7.4 and stores 7.
            propStoreAvailable[previousId] = (Byte)(reasonMap[childGenerator] * AssemblyTypePageScope.OrderVector(1327429) + AssemblyTypePageScope.OrderVector(1327437));
            propStoreAvailable[previousId + AssemblyTypePageScope.ToggleSolution(1327445)] = (Byte)(reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327449)] * AssemblyTypePageScope.OrderVector(1327453) + AssemblyTypePageScope.OrderVector(1327461));
            propStoreAvailable[previousId + AssemblyTypePageScope.ToggleSolution(1327469)] = (Byte)(reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327473)] * AssemblyTypePageScope.OrderVector(1327477) + AssemblyTypePageScope.OrderVector(1327485));
        }

        /// <summary>
        /// Copies three Doubles without clamping or scaling; both arrays must extend past the
        /// looked-up offsets from their start positions, or IndexOutOfRangeException is thrown.
        /// </summary>
        internal override void ShowMenu(Double[] reasonMap, Int32 childGenerator, Double[] propStoreAvailable, Int32 previousId)
        {
            propStoreAvailable[previousId] = reasonMap[childGenerator];
            propStoreAvailable[previousId + AssemblyTypePageScope.ToggleSolution(1327493)] = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327497)];
            propStoreAvailable[previousId + AssemblyTypePageScope.ToggleSolution(1327501)] = reasonMap[childGenerator + AssemblyTypePageScope.ToggleSolution(1327505)];
        }

        internal override VectorInvoker BatchBuildOptions(Double[] reasonMap)
        {
            // A null array, or one whose length differs from the looked-up count, yields a default
            // PaneOptions instead of throwing. Otherwise three elements are scaled, offset and
            // cast to Byte as in BuildAspect, but without clamping.
            PaneOptions options = !(reasonMap == null || reasonMap.Length != AssemblyTypePageScope.ToggleSolution(1327509)) ? new PaneOptions(
                (Byte)(AssemblyTypePageScope.OrderVector(1327513) * reasonMap[AssemblyTypePageScope.ToggleSolution(1327521)] + AssemblyTypePageScope.OrderVector(1327525)),
                (Byte)(AssemblyTypePageScope.OrderVector(1327533) * reasonMap[AssemblyTypePageScope.ToggleSolution(1327541)] + AssemblyTypePageScope.OrderVector(1327545)),
                (Byte)(AssemblyTypePageScope.OrderVector(1327553) * reasonMap[AssemblyTypePageScope.ToggleSolution(1327561)] + AssemblyTypePageScope.OrderVector(1327565))
            ) : new PaneOptions();

            return options;
        }

        #endregion Internal members
    }
}
