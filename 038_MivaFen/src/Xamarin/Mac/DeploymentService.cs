/*
 * Extends ViewFactory with two independent boolean flags, both false on construction, which
 * callers read and set through internal properties that store values without checks or side
 * effects.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DeploymentService : ViewFactory
    {
        private bool buildConnection = false;

        private bool reduceMenu = false;

        /// <summary>
        /// Hands the dictionary unchanged to the ViewFactory constructor and sets no state of its
        /// own.
        /// </summary>
        internal DeploymentService(MivaFen.Core.Cos.PdfCosDictionary addressInstance) : base(addressInstance)
        {          
        }

        internal bool BuildConnection
        {
            get
            {
                return buildConnection;
            }
            set
            {
                buildConnection = value;
            }
        }

        internal bool ReduceMenu
        {
            get
            {
                return reduceMenu;
            }
            set
            {
                reduceMenu = value;
            }
        }
    }
}
