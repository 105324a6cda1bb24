/*
 * A SelectionAttribute built from a DriveTree that adds no members of its own.
 */
namespace MivaFen.Inspector
{
    public class ActionEditor : SelectionAttribute
    {
        public ActionEditor(DriveTree lineAvailable)
            : base(lineAvailable)
        {
        }
    }
}
