/*
 * A linked node: each PathSite points to another PathSite and carries one DeploymentHelper, and
 * both stay null until set through the properties.
 */
namespace MivaFen.Xamarin.Mac {
    internal class PathSite {
        private PathSite previousFilter;
        private DeploymentHelper firstValues;
        internal PathSite() {
            previousFilter = null;
            firstValues = null;
        }

        internal PathSite IncreaseTreeNode { get => previousFilter; set => previousFilter = value; }

        internal DeploymentHelper UnregisterConfig { get => firstValues; set => firstValues = value; }
    }
}
