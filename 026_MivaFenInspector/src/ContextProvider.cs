/*
 * Keeps named WindowOptions values in a DriveSerializer under keys made of "p_" plus the
 * BuilderCollection.OrderVector form of the name. It lists the names back by cutting a
 * two-character prefix from each stored key and passing the rest through
 * BuilderCollection.DisposeView.
 */
namespace MivaFen.Inspector {
    using System;
    using System.Collections.Generic;

    public class ContextProvider {

        private DriveSerializer reasonMap;

        public ContextProvider() {
            reasonMap = new DriveSerializer();
            // A new provider starts with one entry whose key and value both come from DiskScope.
            reasonMap[DiskScope.addressList] = (WindowOptions)DiskScope.previousPropStore;
        }

        internal ContextProvider(DriveSerializer reasonMap) {
            // The given store is kept by reference, so writes made through this provider also show
            // in the caller's DriveSerializer and through PrintDrive.
            this.reasonMap = reasonMap;
        }

        internal DriveSerializer PrintDrive {
            get {
                return reasonMap;
            }
        }

        [System.Runtime.CompilerServices.IndexerName("ToggleSolution")]
        public WindowOptions this[string reasonMap] {
            get {
                if (string.IsNullOrEmpty(reasonMap)) {
                    throw new ArgumentNullException("name", "Name cannot be null or empty string.");
                }
                reasonMap = "p_" + BuilderCollection.OrderVector(reasonMap);
                return this.reasonMap[reasonMap];
            }
            set {
                if (string.IsNullOrEmpty(reasonMap)) {
                    throw new ArgumentNullException("name", "Name cannot be null or empty string.");
                }
                // The reserved check compares the raw name before the prefix is added, so only the
                // exact text "q_w" is refused.
                if (reasonMap == "q_w") {
                    throw new ArgumentException("You cannot update items with the following reservedName value \"" + reasonMap + "\". Values with the following names are built-in values in PDF Library. The are automatically updated when data is changed. Use values with different names if you need custom value.", "name");
                }
                reasonMap = "p_" + BuilderCollection.OrderVector(reasonMap);
                if (value != null) {
                    this.reasonMap[reasonMap] = value;
                } else {
                    this.reasonMap.ConnectPane(reasonMap);
                }
            }
        }

        public string[] OpenResource {
            get {
                List<string> names = new List<string>();
                string[] keys = reasonMap.FormatAssistant;
                for (int i = 0; i < keys.Length; i += 1) {
                    if (keys[i] != "t_BlockQuote") {
                        // Substring(2) drops any two-character prefix, not only "p_", and throws
                        // for a key shorter than two characters.
                        string name = BuilderCollection.DisposeView(keys[i].Substring(2));
                        names.Add(name);
                    }
                }
                return names.ToArray();
            }
        }
    }
}
