/*
 * Plain data holder with public fields and no methods; its only initialized state is lockMap,
 * whose length comes from a PaneManagerContextEditor.SaveLine call when the object is built.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class CommandEditorContextEditor
    {
        public int lineAvailable;

        public int managerInitialized;

        public int activeMessage;

        public int lastPropStore;

        public uint childVariable;

        public ConditionOptionsContextEditor[] messageCollection;

        public int activeManager;

        public double addressAvailable;

        public uint rootUri;

        /// <summary>
        /// The length is fixed at construction, and a negative SaveLine result would make
        /// construction throw.
        /// </summary>
        public double[] lockMap = new double[PaneManagerContextEditor.SaveLine(2728563)];

        public CommandEditorContextEditor()
        {
        }
    }
}
