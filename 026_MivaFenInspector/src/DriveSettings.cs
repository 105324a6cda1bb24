/*
 * Contract with a settable long JoinFile and five members taking an object level, four of which
 * also take a long index.
 */
namespace MivaFen.Inspector
{
    internal interface DriveSettings
    {
        long JoinFile { get; set; }
        bool SaveActivator ( object level );
        long HideTreeNode ( object level, long index );

        long DeployRegistry ( object level, long index );

        void CleanPage ( object level, long index );

        void ExitReference ( object level, long index );
    }
}
