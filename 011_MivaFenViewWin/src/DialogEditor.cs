/*
 * Kind values passed to ClientScope; ProcessTree always uses fontCollection.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    enum DialogEditor
    {
        node_role_to_skip = 0,
        CASScope = 1,
        fontCollection = 2
    }
}
