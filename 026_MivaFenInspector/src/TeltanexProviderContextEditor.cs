/*
 * Plain data holder with one ActionEditorContextEditor reference and four public arrays, three of
 * int and one of byte. Each array is sized from the lookup table and zero-filled when an instance
 * is created.
 */
namespace MivaFen.Inspector
{
    internal class TeltanexProviderContextEditor
    {
        public ActionEditorContextEditor activeMessage;

        public int[] lineAvailable = new int[PaneManagerContextEditor.SaveLine(2930356)];

        public int[] managerInitialized = new int[PaneManagerContextEditor.SaveLine(2930360)];

        public int[] lastPropStore = new int[PaneManagerContextEditor.SaveLine(2930364)];

        public byte[] childVariable = new byte[PaneManagerContextEditor.SaveLine(2930368)];

        public TeltanexProviderContextEditor()
        {
        }
    }
}
