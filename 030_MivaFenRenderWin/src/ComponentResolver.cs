/*
 * Carries two long values and one long array behind internal properties that read and write the
 * private fields directly, with no checks, defaults beyond zero and null, or copying.
 */
namespace MivaFen.Render.Win
{
    internal class ComponentResolver
    {
        internal long ToggleDialog
        {
            get => this.optimizationVersion;
            set => this.optimizationVersion = value;
        }

        /// <summary>
        /// The array goes in and out by reference, so a caller that changes its elements changes
        /// what every other holder of this object sees.
        /// </summary>
        internal long[] UncheckAddin
        {
            get => this.nativeControl;
            set => this.nativeControl = value;
        }

        internal long AddSolution
        {
            get => this.styleIndex;
            set => this.styleIndex = value;
        }

        public ComponentResolver()
        {
        }

        private long optimizationVersion;

        private long styleIndex;

        private long[] nativeControl;
    }
}
