/*
 * Keeps a list of strings in step with a SolutionList held in nameArray. The constructor decodes
 * each DriveLoader entry in the array, after dropping a leading run of characters, and skips
 * entries of other types. After that, every insert, set, remove or clear on the list is mirrored
 * into the array at the same index. Written entries are re-encoded and given a fixed prefix
 * string.
 */
namespace MivaFen.Inspector
{
    public class ClientManager : System.Collections.ObjectModel.Collection<string>
    {
        private SolutionList nameArray;
        internal ClientManager(SolutionList nameArray)
        {
            this.nameArray = nameArray;
            // Uses base.InsertItem so that loading does not write back to the array; position
            // advances only when a string is actually added.
            int position = PaneManagerContextEditor.SaveLine(1300021);
            for (int i = PaneManagerContextEditor.SaveLine(1300025); i < nameArray.OpenQueue; i += PaneManagerContextEditor.SaveLine(1300037))
            {
                DriveLoader name = nameArray.PublishPane(i) as DriveLoader;
                if (name != null)
                {
                    // Substring drops a number of leading characters given by a table constant
                    // before decoding, and it throws if the name is shorter than that.
                    string decoded = VectorAttribute.ToggleDatabase(name.AddMethod.Substring(PaneManagerContextEditor.SaveLine(1300029)));
                    base.InsertItem(position, decoded);
                    position += PaneManagerContextEditor.SaveLine(1300033);
                }
            }
        }

        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            // The list is updated first; then a DriveLoader made of the prefix string plus the
            // encoded name is inserted into the array at the same index.
            nameArray.AddAspect(index, new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(newItem)));
        }
        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            nameArray[index] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(newItem));
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Removal and clearing forward to TestSelection and DeployNode on the array, so both
            // sides shrink together.
            nameArray.TestSelection(index);
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            nameArray.DeployNode();
        }
    }
}
