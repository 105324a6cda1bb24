namespace MivaFen.Inspector
{
    partial class BookmarkDictionary
    {
        internal static string[] EditConfig(string lineAvailable)
        {
            // The result is always a new array, so a caller can change it without touching the
            // shared static tables. If no selector matches, it is returned with every slot null.
            string[] ViewProject = new string[PaneManagerContextEditor.SaveLine(82486)];
            string[] ToggleMethod = null;
            string sessionDisposed = lineAvailable;
            // Selectors are compared with string ==, which compares by value and is
            // case-sensitive. The first match wins, so the order of these checks matters only if
            // two keys are equal.
            if (sessionDisposed == IconConverterContextEditor.NavigateXmlFile(41090))
            {
                ToggleMethod = BookmarkDictionary.lineAvailable;
            }
            else if (sessionDisposed == IconConverterContextEditor.NavigateXmlFile(41125))
            {
                ToggleMethod = activeMessage;
            }
            else if (sessionDisposed == IconConverterContextEditor.NavigateXmlFile(41160))
            {
                ToggleMethod = lastPropStore;
            }
            else if (sessionDisposed == IconConverterContextEditor.NavigateXmlFile(32636))
            {
                ToggleMethod = childVariable;
            }
            else if (sessionDisposed == IconConverterContextEditor.NavigateXmlFile(32669))
            {
                ToggleMethod = messageCollection;
            }
            else if (sessionDisposed == IconConverterContextEditor.NavigateXmlFile(41197))
            {
                ToggleMethod = activeManager;
            }
            // The copy runs only when a table was chosen, which keeps an unknown selector from
            // dereferencing null.
            if (ToggleMethod != null)
                for (int i = PaneManagerContextEditor.SaveLine(82490); i < PaneManagerContextEditor.SaveLine(82498); i += PaneManagerContextEditor.SaveLine(82494))
                {
                    ViewProject[i] = ToggleMethod[i];
                }
            return ViewProject;
        }
    }
}
