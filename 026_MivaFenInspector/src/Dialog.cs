/*
 * Matches rules by item class. ViewLayout compares the ProcessForm value that a paired object
 * gives for an item with the expected class number, so one ViewLayout serves all three
 * ProjectService positions. Each position is paired with its own StreamLoader source. The class of
 * the current item under UnregisterAction selects a DialogQueue rule set from FindVector, and
 * SaveAspect tries its rules in order through AddAssembly.
 */
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal class Dialog : XmlFileDictionary
    {
        StreamLoader OrderEditor;

        internal Dialog(StreamLoader cloneConnection)
        {
            OrderEditor = cloneConnection;
        }

        public override bool ReplaceComponent(LineService CleanVector)
        {
            if ((OrderEditor.ReplaceStream(CleanVector.SelectMenuItem.LoadCommand().JoinEmulator) ? true : false) == true)
            {
                return false;
            }
            XmlFileDictionary.ViewLayout deviceOut = new XmlFileDictionary.ViewLayout();
            ProjectService rootUri = new ProjectService(deviceOut, OrderEditor.IncreaseDirectory, deviceOut, OrderEditor.UnregisterAction,
                deviceOut, OrderEditor.BuildFunction);

            int keyWindow = OrderEditor.UnregisterAction.ProcessForm(CleanVector.SelectMenuItem.LoadCommand().JoinEmulator);
            // A class number at or past FindVector's length has no rule set, so false is returned.
            if ((keyWindow >= OrderEditor.FindVector.Length) ? true : false)
            {
                return false;
            }
            DialogQueue[] writeAssistant = OrderEditor.FindVector[keyWindow];
            return SaveAspect(writeAssistant, CleanVector, rootUri);
        }

        private bool SaveAspect(DialogQueue[] transferFactory, LineService CleanVector, ProjectService rootUri)
        {
            for (int advanced = 0; advanced < transferFactory.Length; advanced++)
            {
                // Start index 0 is passed here, where NetworkStack passes 1. The first rule that
                // AddAssembly accepts ends the search.
                if (AddAssembly(CleanVector, transferFactory[advanced].ConnectMenuItem.Length, transferFactory[advanced].ConnectMenuItem, 0,
                    transferFactory[advanced].SortComponent, transferFactory[advanced].SortComponent.Length,
                    transferFactory[advanced].SelectEmulator, transferFactory[advanced].SelectEmulator.Length,
               transferFactory[advanced].RebuildDirectory, rootUri))
                {
                    return true;
                }
            }
            return false;
        }


    }
}
