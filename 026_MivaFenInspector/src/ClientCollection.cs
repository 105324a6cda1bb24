/*
 * Keeps one lazily created shared instance that remembers a chosen file path and optional
 * password, plus an AssemblyInfo built from that file. The AssemblyInfo is rebuilt when first
 * read, when read on a new calendar day, or when a caller forces it. Setting a path through
 * reasonMap or childGenerator checks it with fileAccess, stores it, rebuilds the info and throws
 * if the new info's apv flag is false. previousId creates a fresh AssemblyInfo and lets every
 * converter that accepts the path fill it for the given date.
 */
using System;

namespace MivaFen.Inspector
{
    class ClientCollection
    {
        /// <summary>
        /// The same fileAccess object is handed to both converters, so path checks and conversions
        /// share one access object.
        /// </summary>
        readonly PluginDictionary fileAccess = new ConnectionScope();

        /// <summary>
        /// previousId runs the converters in this array order, each one filling the same
        /// AssemblyInfo.
        /// </summary>
        readonly DiskConverter[] converters;

        string path;
        string password;
        AssemblyInfo currentInfo;

        DateTime lastRefresh;

        private ClientCollection()
        {
            converters = new DiskConverter[] {
                new PackageOptions(fileAccess),
                new XmlFileFactory(fileAccess)
            };
        }

        /// <summary>
        /// Lazy defers running the private constructor until RebuildPackage is first read.
        /// </summary>
        private static readonly Lazy<ClientCollection> instance = new Lazy<ClientCollection>(() => new ClientCollection());
        public static ClientCollection RebuildPackage => instance.Value;

        public AssemblyInfo UnregisterIcon
        {
            get
            {
                // Rebuilds when nothing has been built yet or the stored date differs from today.
                // For example, info built at 23:59 and read at 00:01 the next day is rebuilt.
                if (currentInfo == null || lastRefresh.Date != DateTime.Now.Date)
                    optionsMap();

                return currentInfo;
            }
        }

        public void reasonMap(string filePath, string filePassword)
        {
            // A password is required on this path. childGenerator reaches outputMap with a null
            // password instead.
            if (string.IsNullOrEmpty(filePassword))
                throw new ArgumentNullException(VectorTypePageScope.PrintDrive(711535));

            outputMap(filePath, filePassword);
        }

        public void childGenerator(string filePath) => outputMap(filePath, null);

        public void propStoreAvailable()
        {
            // With path cleared, the rebuild in optionsMap goes through previousId and yields an
            // empty AssemblyInfo.
            path = null;
            password = null;
            optionsMap();
        }

        internal AssemblyInfo previousId(DateTime date)
        {
            AssemblyInfo info = new AssemblyInfo();
            // An empty AssemblyInfo is returned, and no converter runs, when no path is set or
            // fileAccess.FormatPackage rejects it.
            if (path == null || !fileAccess.FormatPackage(path))
                return info;

            foreach (DiskConverter cvt in converters)
            {
                // Only converters whose reasonMap accepts the path get to write into info.
                if (cvt.reasonMap(path))
                    cvt.OrderVector(path, password, info, date);
            }

            return info;

        }

        private void outputMap(string filePath, string filePassword)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(VectorTypePageScope.PrintDrive(711546));

            // Both checks run before any field changes, so a rejected path leaves the previous
            // path, password and info untouched.
            if (!fileAccess.PrintDrive(filePath))
                throw new ArgumentException(VectorTypePageScope.PrintDrive(711355));

            // Path and password are stored before the rebuild, so they stay set even when the apv
            // check below throws.
            path = filePath;
            password = filePassword;
            optionsMap();

            // The rebuild just ran, so this getter normally returns the same info without
            // rebuilding, unless the date rolled over in between.
            if (!UnregisterIcon.apv)
                throw new ArgumentException(UnregisterIcon.apw);


        }

        private void optionsMap()
        {
            // One timestamp feeds both the info and lastRefresh, so the daily check in
            // UnregisterIcon compares against the exact date the info was built for.
            DateTime date = DateTime.Now;
            currentInfo = previousId(date);
            lastRefresh = date;
        }
    }
}
