/*
 * Wraps a DriveSerializer and exposes two settings from it: an encoding kind stored as a string,
 * and a list of names stored as a ServerDictionary. The public constructor creates a
 * MenuItemLayout and seeds two default entries, while the internal one takes the given serializer
 * as it is.
 */
using System.Collections.Generic;
namespace MivaFen.Inspector
{
    public class NetworkFactory
    {
        private DriveSerializer reasonMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkFactory" /> class.
        /// </summary>
        public NetworkFactory() : this(new MenuItemLayout())
        {
            // The seeding runs after the chained constructor has stored the serializer, so it
            // writes into the new MenuItemLayout.
            reasonMap[DiskScope.addressList] = DiskScope.addressSet;
            reasonMap[DiskScope.versionCache] = DiskScope.categoryInitialized;
        }

        internal NetworkFactory(DriveSerializer reasonMap)
        {
            this.reasonMap = reasonMap;
        }

        internal DriveSerializer PrintDrive
        {
            get { return reasonMap; }
        }

        public ViewLoader  ToggleSolution
        {
            get
            {
                // Starts from a default kind, which is returned when the stored string matches
                // none of the compared values.
                ViewLoader encoding = (ViewLoader) AssemblyTypePageScope.ToggleSolution(1408652);
                // The second argument is the same string the first branch compares against, so
                // whenever OrderDisk returns it, the first kind is chosen.
                string encodingStr = reasonMap.OrderDisk(VectorTypePageScope.PrintDrive(108772), VectorTypePageScope.PrintDrive(108787));
                if (encodingStr == VectorTypePageScope.PrintDrive(108787))
                {
                    encoding = (ViewLoader) AssemblyTypePageScope.ToggleSolution(1408656);
                }
                else if (encodingStr == VectorTypePageScope.PrintDrive(108796))
                {
                    encoding = (ViewLoader) AssemblyTypePageScope.ToggleSolution(1408660);
                }
                else if (encodingStr == VectorTypePageScope.PrintDrive(108813))
                {
                    encoding = (ViewLoader) AssemblyTypePageScope.ToggleSolution(1408664);
                }

                return encoding;
            }
            set
            {
                // Stored as a fixed prefix followed by the enum value's text, joined by string
                // concatenation.
                reasonMap[DiskScope.versionCache] = new SymbolResolver(VectorTypePageScope.PrintDrive(1671) + value);
            }
        }

        public string[] OpenResource
        {
            get
            {
                // Returns an empty array, never null, when the entry is missing or holds another
                // type.
                List<string> keys = new List<string>();
                if (reasonMap[DiskScope.firstName] is ServerDictionary bag)
                {
                    for (int k = AssemblyTypePageScope.ToggleSolution(1408668); k < bag.UncheckCondition; k += AssemblyTypePageScope.ToggleSolution(1408672))
                        keys.Add(bag.RemoveActivator(k));
                }

                return keys.ToArray();
            }
            set
            {
                // Null removes the entry. An empty array stores an empty bag, which also reads
                // back as an empty array.
                if (value == null)
                {
                    reasonMap[DiskScope.firstName] = null;
                }
                else
                {
                    ServerDictionary bag = new ServerDictionary();
                    for (int i = AssemblyTypePageScope.ToggleSolution(1408676); i < value.Length; i += AssemblyTypePageScope.ToggleSolution(1408680))
                        bag.CheckProject(new ResourceEventArgs(value[i]));
                    reasonMap[DiskScope.firstName] = bag;
                }
            }
        }
    }
}
