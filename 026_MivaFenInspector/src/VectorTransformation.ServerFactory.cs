/*
 * Abstract base that keeps a DirectorySite and exposes its contents, mostly through the
 * MenuItemLayout returned by the site's UnregisterPackage. The constructor seeds that dictionary
 * with fixed entries and with the two Double arguments. The CleanConfig and EditPage setters later
 * overwrite exactly those two argument entries. PublishAddin packs or unpacks six Doubles stored
 * under DiskScope.firstKeywords. Every property reads the current site, so replacing it through
 * RebuildPackage redirects all of them at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace MivaFen.Inspector
{
    public abstract class NodeDesigner : RegistryFactory
    {
        #region Protected members

        protected DirectorySite propStoreAvailable;

        #endregion Protected members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the NodeDesigner class.
        /// </summary>
        public NodeDesigner(Double reasonMap, Double childGenerator)
        {
            propStoreAvailable = new DirectorySite(reasonMap, childGenerator);
            // Seeds the new site's dictionary in a fixed order, with optionsCollection explicitly
            // set to null.
            propStoreAvailable.UnregisterPackage[DiskScope.addressList] = DiskScope.previousVariable;
            propStoreAvailable.UnregisterPackage[DiskScope.optionsCollection] = null;
            propStoreAvailable.UnregisterPackage[DiskScope.wrapperCollection] = new BitmapService(AssemblyTypePageScope.OrderVector(1375521));
            propStoreAvailable.UnregisterPackage[DiskScope.dataCount] = new BitmapService(AssemblyTypePageScope.OrderVector(1375529));
            // The constructor arguments live both in the DirectorySite and in these BitmapService
            // entries; CleanConfig and EditPage overwrite only the entries.
            propStoreAvailable.UnregisterPackage[DiskScope.queryInitialized] = new BitmapService(reasonMap);
            propStoreAvailable.UnregisterPackage[DiskScope.lastWrapper] = new BitmapService(childGenerator);
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Assigning another site does not copy the seeded entries; the new site's dictionary is
        /// used as it is.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DirectorySite RebuildPackage
        {
            get
            {
                return propStoreAvailable;
            }
            set
            {
                propStoreAvailable = value;
            }
        }

        #endregion Public properties

        #region Internal properties

        /// <summary>
        /// Returns the live dictionary of the current site, not a copy.
        /// </summary>
        internal override MenuItemLayout DeploySelection
        {
            get
            {
                return propStoreAvailable.UnregisterPackage;
            }
        }

        #endregion Internal properties

        public AddinFactory UnregisterIcon
        {
            get
            {
                return propStoreAvailable.IncreaseLine;
            }
        }

        public Double ReduceStub
        {
            get
            {
                return propStoreAvailable.OpenVector;
            }
        }

        public Double InsertSolution
        {
            get
            {
                return propStoreAvailable.SelectPage;
            }
        }

        public Double CleanConfig
        {
            get
            {
                // Reads by a looked-up key with a looked-up fallback, while writing always goes to
                // DiskScope.queryInitialized, the entry seeded from the first constructor
                // argument.
                return propStoreAvailable.UnregisterPackage.ExitRegistry(VectorTypePageScope.PrintDrive(90416), AssemblyTypePageScope.OrderVector(1375477));
            }
            set
            {
                propStoreAvailable.UnregisterPackage[DiskScope.queryInitialized] = new BitmapService(value);
            }
        }

        public Double EditPage
        {
            get
            {
                // The setter targets DiskScope.lastWrapper, seeded from the second constructor
                // argument; the getter uses its own looked-up key and fallback.
                return propStoreAvailable.UnregisterPackage.ExitRegistry(VectorTypePageScope.PrintDrive(90429), AssemblyTypePageScope.OrderVector(1375485));
            }
            set
            {
                propStoreAvailable.UnregisterPackage[DiskScope.lastWrapper] = new BitmapService(value);
            }
        }

        public ActivatorInfo PublishAddin
        {
            get
            {
                ActivatorInfo displayPackage = null;
                // The as cast gives null when the entry is missing or of another type, and the
                // property then returns null instead of throwing.
                ServerDictionary reasonMap = propStoreAvailable.UnregisterPackage[DiskScope.firstKeywords] as ServerDictionary;

                if (reasonMap != null)
                {
                    Double[] childGenerator = reasonMap.EditMenuItem();
                    displayPackage = new ActivatorInfo(childGenerator);
                }

                return displayPackage;
            }
            set
            {
                ServerDictionary displayPackage = null;

                // Assigning null stores null under DiskScope.firstKeywords, clearing any earlier
                // value; otherwise six ActivatorInfo properties are copied into a new array at
                // looked-up positions.
                if (value != null)
                {
                    Double[] reasonMap = new Double[AssemblyTypePageScope.ToggleSolution(1375493)];
                    reasonMap[AssemblyTypePageScope.ToggleSolution(1375497)] = value.PublishAddin;
                    reasonMap[AssemblyTypePageScope.ToggleSolution(1375501)] = value.RebuildPackage;
                    reasonMap[AssemblyTypePageScope.ToggleSolution(1375505)] = value.UnregisterIcon;
                    reasonMap[AssemblyTypePageScope.ToggleSolution(1375509)] = value.ReduceStub;
                    reasonMap[AssemblyTypePageScope.ToggleSolution(1375513)] = value.InsertSolution;
                    reasonMap[AssemblyTypePageScope.ToggleSolution(1375517)] = value.CleanConfig;
                    Double[] childGenerator = reasonMap;
                    displayPackage = new ServerDictionary(childGenerator);
                }
                propStoreAvailable.UnregisterPackage[DiskScope.firstKeywords] = displayPackage;
            }
        }
    }
}
