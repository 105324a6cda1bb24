using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents parser for configuration files.
    /// </summary>
    partial class StoreProvider
    {
        bool logID;
        string firstContainer;
        string nodeInstance;
        CommandTable valuesID;
        List<global::MivaFen.Core.Xml.XmlNode> windowList;

        internal StoreProvider()
        {
            logID = false;
            firstContainer = "";
        }

        /// <summary>
        /// Performs the read from the specified stream.
        /// </summary>
        /// <param name="logID">The stream that first holds serialized configuration.</param>
        internal StoreProvider(Stream logID)
        {
            this.logID = false;
            firstContainer = "";
            PrintActivity(logID);
        }

        internal string DetachDirectory
        {
            get { return firstContainer; }
            set { firstContainer = value; }
        }

        internal string ClearFile
        {
            get { return nodeInstance; }
        }

        internal CommandTable CopyDeployment
        {
            get { return valuesID; }
        }

        internal List<global::MivaFen.Core.Xml.XmlNode> DisableAction
        {
            get { return windowList; }
        }

        /// <summary>
        /// Reads configuration from the specified file.
        /// </summary>
        /// <param name="logID">The file that stores configuration binary data.</param>
        /// <returns>Instance of the "StoreProvider" class.</returns>
        internal static StoreProvider RegisterResource(string logID)
        {
            // The stream opened here is disposed by UnregisterComponent, since the path passed is
            // non-null.
            FileStream openFile = new FileStream(logID, FileMode.Open, FileAccess.Read, FileShare.Read);
            return UnregisterComponent(logID, openFile);
        }

        /// <summary>
        /// Reads configuration from the specified stream.
        /// </summary>
        /// <param name="logID">The customization configuration stream.</param>
        /// <returns>Instance of the "StoreProvider" class.</returns>
        internal static StoreProvider UnregisterComponent(Stream logID)
        {
            // A null path leaves the caller's stream open after reading.
            return UnregisterComponent(null, logID);
        }

        /// <summary>
        /// Reads configuration from the specified stream.
        /// </summary>
        /// <param name="path">The configuration path if configuration has been obtained from file. Otherwise should be a null reference.</param>
        /// <param name="logID">The customization configuration stream.</param>
        /// <returns>Instance of the "StoreProvider" class.</returns>
        internal static StoreProvider UnregisterComponent(string path, Stream logID)
        {
            StoreProvider pi = new StoreProvider();

            try
            {
                pi.PrintActivity(logID);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (path != null)
                {
                    logID.Dispose();
                }
            }
            return pi;
        }

        public void DisconnectConnection()
        {
            ToggleNetwork(true);
        }

        protected void PrintActivity(Stream logID)
        {
            global::MivaFen.Core.Xml.XmlDocument xmlDoc = new global::MivaFen.Core.Xml.XmlDocument();
            // Any load or parse error propagates; the other fields remain unset in that case.
            xmlDoc.Load(logID);

            ConnectionType collections = new ConnectionType(xmlDoc);

            collections.CopyDeployment();

            valuesID = collections.JoinControl;
            windowList = collections.DetachDirectory;
            nodeInstance = collections.ClearFile;

            xmlDoc = null;
        }
    }
}
