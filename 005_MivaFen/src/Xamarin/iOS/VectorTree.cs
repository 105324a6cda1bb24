/*
 * Declares two boolean tests, one taking an AssistantConverter and one taking a MenuItemInfo.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface VectorTree
    {
        bool EnableToolbar(AssistantConverter sessionCount);
        bool DisposeDialog(MenuItemInfo sessionCount);
    }
}
