/*
 * Keeps one shared license state: a key, an optional licensee name and a cached status computed
 * from them. A key set through firstContainer or activeAddress is first checked by the loader,
 * then stored, and then each validator that accepts the key writes into a fresh status.
 * ToggleResource serves the cached status and rebuilds it when it is missing or was built on an
 * earlier calendar day. Callers must set a key before the status can ever become valid.
 */
namespace MivaFen.Inspector
{
    using System;

    internal class CommandSiteAspectDesigner
    {
        /// <summary>
        /// Lazy creates the single instance on first use of Join, so the validators are built only
        /// once.
        /// </summary>
        static readonly Lazy<CommandSiteAspectDesigner> instance = new Lazy<CommandSiteAspectDesigner>(() => new CommandSiteAspectDesigner());
        readonly DirectoryLoaderAspectDesigner loader = new ContextSerializerAspectDesigner();
        /// <summary>
        /// Each validator checks the key itself and fills in the status only when it accepts the
        /// key; see currentNode.
        /// </summary>
        readonly IconQueueAspectDesigner[] validators;
        string key;
        string licensee;
        /// <summary>
        /// status and statusTime are always written together in queryHeader; only the date part of
        /// statusTime is compared.
        /// </summary>
        PackageHelperAspectDesigner status;
        DateTime statusTime;

        CommandSiteAspectDesigner()
        {
            IconQueueAspectDesigner[] items = new IconQueueAspectDesigner[PaneScopeAspectDesigner.HideSolution(2972453)];
            items[PaneScopeAspectDesigner.HideSolution(2972457)] = new IconResolverAspectDesigner(loader);
            items[PaneScopeAspectDesigner.HideSolution(2972461)] = new MenuItemTableAspectDesigner(loader);
            validators = items;
        }

        public static CommandSiteAspectDesigner Join { get => instance.Value; }

        public PackageHelperAspectDesigner ToggleResource
        {
            get
            {
                // A status built on an earlier date is rebuilt, so date-based checks run again at
                // least once per day while the status is being read.
                if (status == null || statusTime.Date != DateTime.Now.Date)
                    queryHeader();

                return status;
            }
        }

        /// <summary>
        /// Same as activeAddress, except that a name is required and is passed on to the
        /// validators.
        /// </summary>
        public void firstContainer(string licenseKey, string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(792812));

            addressSet(licenseKey, name);
        }

        public void activeAddress(string licenseKey)
        {
            addressSet(licenseKey, null);
        }

        /// <summary>
        /// Dropping the key makes the next status the default one from currentNode.
        /// </summary>
        public void userDataDisposed()
        {
            key = null;
            licensee = null;
            queryHeader();
        }

        internal PackageHelperAspectDesigner currentNode(DateTime now)
        {
            PackageHelperAspectDesigner result = new PackageHelperAspectDesigner();
            // With no key, or one the loader rejects, the fresh default status is returned without
            // running any validator.
            if (key == null || !loader.AddProcess(key))
                return result;

            IconQueueAspectDesigner[] items = validators;
            for (int i = PaneScopeAspectDesigner.HideSolution(2972445); i < items.Length; i += PaneScopeAspectDesigner.HideSolution(2972449))
            {
                IconQueueAspectDesigner validator = items[i];
                if (validator.firstContainer(key))
                    validator.ReduceAspect(key, licensee, result, now);
            }

            return result;
        }

        void addressSet(string licenseKey, string name)
        {
            if (string.IsNullOrEmpty(licenseKey))
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(792823));

            // The format check runs before any state changes, so a rejected key leaves the
            // previous key and status as they were.
            if (!loader.BuildDomain(licenseKey))
                throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(792632));

            key = licenseKey;
            licensee = name;
            // Key and name are stored before the status check below, so they stay set even when
            // that check throws.
            queryHeader();

            // Reading ToggleResource twice uses the status just cached by queryHeader, so the
            // validators run only once here.
            if (!ToggleResource.aqy)
                throw new ArgumentException(ToggleResource.aqz);
        }

        void queryHeader()
        {
            DateTime now = DateTime.Now;
            status = currentNode(now);
            statusTime = now;
        }
    }
}
