/*
 * Holds int and double jagged arrays and exposes the static read-only versionID through the
 * CloseConnection property.
 */
namespace MivaFen.Uwp {
    using global::System;

    internal class AssistantResolver {

        internal static readonly int versionID;

        internal int[][] lastData;
        internal double[][] colorInitialized;

        public AssistantResolver() {
        }

        internal int CloseConnection {
            get { return versionID; }
        }
    }
}
