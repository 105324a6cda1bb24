/*
 * Holds double arrays, doubles, ints and one uint as internal fields with no logic of its own, so
 * callers read and write the fields directly.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace SeldaZo {
    internal class XmlFileConverter {
        internal double[] lastPropStore;
        internal double[] userDataSet;
        internal double[] nextFilter;
        internal double[] generatorID;
        internal double variableLength;
        internal int previousLog;
        internal int categoryAvailable;
        internal int firstUrl;
        internal int sessionEnabled;
        internal double[] logCollection;
        internal double[] lineID;
        internal double rootUri;
        internal double childCategory;
        internal int previousVersion;
        internal int currentOptions;
        internal double generatorLength;
        internal int activeVariable;
        internal uint currentPropStore;
        internal int urlID;
        internal int parentOptions;
        /// <summary>
        /// The constructor sets nothing, so array fields start null and numeric fields start at
        /// zero until a caller assigns them.
        /// </summary>
        internal XmlFileConverter() {
        }
    }
}
