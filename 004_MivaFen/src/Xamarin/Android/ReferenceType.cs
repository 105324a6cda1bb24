/*
 * Sets a flag byte on the designer's leading entries when the client's pane set allows it, and
 * marks the designer with bit 0x1000000; false is returned on both paths.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class ReferenceType : FunctionDictionary
    {
        public ReferenceType()
        {

        }

        public bool ReplaceVector(Client handlerID, MivaFen.Graphics.Fonts.Otf.OtfFont wrapperHandle, FunctionDesigner previousReason)
        {
            // The cast throws if CopyOutline is not a DockingPaneSet.
            DockingPaneSet paneSet = (DockingPaneSet)handlerID.CopyOutline;
            if (!paneSet.ProcessVector)
            {
                return false;
            }

            int count = previousReason.EnableSymbol;
            ToolboxScope[] entries = previousReason.BatchBuildProject;
            
            for (int index = 0; index < count; index++)
            {
                if (entries[index].DisableAssembly())
                {
                    int reference = entries[index].CopyReference();
                    // Odd references, including negative ones where % gives -1, get 9; even ones
                    // get 8.
                    entries[index].EnableSymbol = (byte)((reference % 2 != 0) ? 9 : 8);
                    previousReason.dataCount |= 0x1000000;
                }
            }

            return false;
        }
    }
}
