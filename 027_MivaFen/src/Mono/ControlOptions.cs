/*
 * Declares a contract that extends WindowEventArgs, with two read-only integer properties and
 * three methods that produce a DatabaseSet or TemplateResolver from integer arguments.
 */
namespace MivaFen.Mono
{
    internal interface ControlOptions : WindowEventArgs
    {
        int RemoveResource
        {
            get;
        }

        int LoadFile
        {
            get;
        }

        DatabaseSet NavigateAction(int parentUserData, int urlEnabled);

        /// <summary>
        /// Has the same signature as EditMenu.
        /// </summary>
        TemplateResolver OpenIcon(int parentUserData, int urlEnabled, int categoryHeader, DatabaseSet propStoreHeader, TemplateResolver childSyncObject);

        TemplateResolver EditMenu(int parentUserData, int urlEnabled, int categoryHeader, DatabaseSet propStoreHeader, TemplateResolver childSyncObject);

    }
}
