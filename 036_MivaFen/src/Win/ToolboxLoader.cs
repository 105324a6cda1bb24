/*
 * Two names, 0 and 1; an unassigned value reads as previousMessage.
 */
namespace MivaFen.Win
{
    internal enum ToolboxLoader {

        previousMessage = 0,

        wrapperInitialized = 1,
    }
}
