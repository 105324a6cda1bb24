/*
 * Builds a ProjectLoader entry of type ComponentLoader.LinkState that also lists outlines. Each
 * TestControl call snapshots an OutlineInfo into a DeviceType, and JoinBuilder writes the base
 * fields followed by every snapshot in the order it was added.
 */
using System.IO;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class EditorSet : ProjectLoader
    {
        internal EditorSet(string message)
            : base(ComponentLoader.LinkState, message)
        {
            deviceTypes = new List<DeviceType>();
        }


        /// <summary>
        /// The outline's values are copied into int and long fields now, so later changes to
        /// outlineInfo do not alter what is written.
        /// </summary>
        internal void TestControl(OutlineInfo outlineInfo)
        {
            deviceTypes.Add(new DeviceType(outlineInfo));
        }





        /// <summary>
        /// Output order is the base fields, the 0x1660 and 0x1665 strings, then each snapshot with
        /// the 0x1660 string between neighbours, then the 0x163C string with no line break; with no
        /// snapshots, only the opening and closing strings follow the base fields.
        /// </summary>
        internal override void JoinBuilder(StreamWriter torrentStreamWriter)
        {
            base.JoinBuilder(torrentStreamWriter);


            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1660));
            torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1665));

            for (int counter = 0; counter < deviceTypes.Count; counter++)
            {
                deviceTypes[counter].AllocateRegistry(torrentStreamWriter);

                // The separator goes only between entries: three snapshots give two separators,
                // and the last snapshot is followed directly by the closing string.
                if (counter < deviceTypes.Count - 1)
                {
                    torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1660));
                }
            }

            torrentStreamWriter.Write(DatabaseDesigner.NavigateActivity(0x163C));
        }







        private class DeviceType
        {
            internal DeviceType(OutlineInfo outlineInfo)
            {
                // Each value is read from the outline once here, and AllocateRegistry formats each
                // stored value into its own line.
                controlID = outlineInfo.GetHashCode();
                controlType = outlineInfo.FormatConnection;
                messageCode = outlineInfo.CloneResource;
            }


            internal void AllocateRegistry(StreamWriter torrentStreamWriter)
            {
                torrentStreamWriter.WriteLine(DatabaseDesigner.NavigateActivity(0x1766));
                torrentStreamWriter.WriteLine(string.Format(DatabaseDesigner.NavigateActivity(0x176C), controlID));
                torrentStreamWriter.WriteLine(string.Format(DatabaseDesigner.NavigateActivity(0x1783), controlType));
                torrentStreamWriter.WriteLine(string.Format(DatabaseDesigner.NavigateActivity(0x17A2), keyCode));
                torrentStreamWriter.WriteLine(string.Format(DatabaseDesigner.NavigateActivity(0x17BF), modifierKeys));
                torrentStreamWriter.WriteLine(string.Format(DatabaseDesigner.NavigateActivity(0x17DE), messageCode));
                torrentStreamWriter.Write(DatabaseDesigner.NavigateActivity(0x1763));
            }


            internal int controlID;
            internal long controlType;
            internal int keyCode;
            internal int modifierKeys;
            internal int messageCode;
        }

        private List<DeviceType> deviceTypes;
    }
}
