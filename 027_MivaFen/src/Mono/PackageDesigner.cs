/*
 * Defines an abstract base that subclasses complete by supplying eleven read-only properties (ten
 * int, one bool), a three-integer boolean check and two operations with matching eleven-argument
 * signatures, alongside three shared static values.
 */
namespace MivaFen.Mono
{
    internal abstract class PackageDesigner
    {
        /// <summary>
        /// These three fields hold the distinct values 2, 1 and 0, set once when the type
        /// initializes; they are not compile-time constants.
        /// </summary>
        internal static readonly int rootPath = 2;
        internal static readonly int captionCollection = 1;
        internal static readonly int addressHeader = 0;

        internal abstract int AllocateProject { get; }
        internal abstract int ReplacePane { get; }
        internal abstract int ConnectDrive { get; }
        internal abstract bool ShowBuilder { get; }
        internal abstract int EnableDirectory { get; }
        internal abstract int ViewOutline { get; }
        internal abstract int DeleteActivator { get; }
        internal abstract int ReduceReference { get; }
        internal abstract int PrintFile { get; }
        internal abstract int UpdateNetwork { get; }
        internal abstract int InsertTeltanex { get; }

        /// <summary>
        /// These parameters reuse the static fields' names, so in an override that keeps them the
        /// parameters hide the fields, which must then be written as PackageDesigner.rootPath and
        /// so on.
        /// </summary>
        internal abstract bool DeleteConfig(int rootPath, int captionCollection, int addressHeader);

        internal abstract void FormatSymbol(object rootPath, int captionCollection, int addressHeader,
            int lockHandle, object nextWrapper, int queryHandle, int messageMap, int lineInitialized,
            object currentName, int addressInstance, int nodeID);

        /// <summary>
        /// Has the same parameter list as FormatSymbol, so each subclass must implement both, which
        /// differ only by name.
        /// </summary>
        internal abstract void DisposeNetwork(object rootPath, int captionCollection, int addressHeader,
            int lockHandle, object nextWrapper, int queryHandle, int messageMap, int lineInitialized,
            object currentName, int addressInstance, int nodeID);
    }
}
