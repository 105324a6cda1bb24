/*
 * Lists history entry kinds: a whole session, the last operation, or a single kind of edit.
 */
namespace MivaFen.View.Win
{
    internal enum HistoryActionType
    {
        Session = 0,
        LastOperation = 1,
        Add = 2,
        Delete = 3,
        ChangeFormField = 4,
        ChangeAnnotation = 5,
        MoveContent = 6,
        ChangeTextContent = 7,
        Composite = 8,
        AddFormField = 9,
        AddAnnotation = 10
    }
}
