/*
 * Every member has an empty body, so calling any of them changes nothing. DisconnectAspect leaves
 * both ref arguments as they were passed and returns 0.
 */
namespace MivaFen.Render.Win
{
    internal class PackageSite
    {
        public PackageSite()
        {
        }
        internal void UpdateRegistry()
        {
        }

        internal void EnableEmulator(double x, double y, int command)
        {
        }

        private void ResolveAssembly()
        {
        }

        private void SelectFunction(int command)
        {
        }

        internal int DisconnectAspect(ref double x, ref double y)
        {
            return 0;
        }
    }
}
