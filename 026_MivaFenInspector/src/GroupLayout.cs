/*
 * Visits the entries of activeMessage's OrderComponent array and, for each entry whose LoadCommand
 * returns true, sets its OrderComponent byte by testing TestSelection's result against a looked-up
 * divisor and ORs a flag into categorySet.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class GroupLayout : BuilderEventArgs
    {
        public GroupLayout()
        {
            
        }

        public bool NavigateXmlFile(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage)
        {
            // The cast throws InvalidCastException if EditBuilder is not an OptionsDesigner.
            OptionsDesigner store = (OptionsDesigner)lineAvailable.EditBuilder;

            // When ReplaceComponent matches the looked-up value, the loop is skipped and nothing
            // is changed.
            if ((store.ReplaceComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(1493818))
            {
                return PaneManagerContextEditor.SaveLine(1493822) != 0;
            }

            int collection = activeMessage.ExitToolbar;
            VectorTree[] displays = activeMessage.OrderComponent;

            // ExitToolbar bounds the loop, so it must not exceed the array length or indexing
            // throws.
            for (int context = PaneManagerContextEditor.SaveLine(1493826); context < collection; context += PaneManagerContextEditor.SaveLine(1493846))
            {
                if (displays[context].LoadCommand())
                {
                    int versionStatus = displays[context].TestSelection();
                    displays[context].OrderComponent = (byte)(versionStatus % PaneManagerContextEditor.SaveLine(1493830) != 0 ? PaneManagerContextEditor.SaveLine(1493838) : PaneManagerContextEditor.SaveLine(1493834));
                    // ORing keeps earlier bits, so later matches repeat the same change
                    // harmlessly.
                    activeMessage.categorySet |= PaneManagerContextEditor.SaveLine(1493842);
                }
            }

            return PaneManagerContextEditor.SaveLine(1493850) != 0;
        }
    }
}
