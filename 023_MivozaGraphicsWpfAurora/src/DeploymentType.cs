/*
 * A plain holder of five double fields, with no methods and each value starting at zero.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    internal class DeploymentType {
        internal double lastPropStore;

        internal double userDataSet;

        internal double nextFilter;

        internal double generatorID;

        internal double variableLength;
    }
}
