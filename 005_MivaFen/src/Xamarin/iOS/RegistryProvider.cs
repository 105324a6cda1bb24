/*
 * Loads an XML description from a file or stream and keeps what StoreSet extracts: the trimmed
 * attribute in BuildPage, the flattened entry list in SplitBookmark and the raw child nodes in
 * ReplaceFile. Parsing happens in CloseMenuItem, called either by the stream constructor or by the
 * static UpdateOptions factories. A property whose source node is missing stays null.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.iOS
{
    internal class RegistryProvider
    {
        private bool nodeInitialized = true;

        private string nextData;

        private string childId;
        private PackageCollection sessionLength;
        private List<XmlNode> containerSet;

        internal RegistryProvider()
        {
            nextData = "";
        }

        internal RegistryProvider(Stream nodeInitialized)
        {
            nextData = "";
            CloseMenuItem(nodeInitialized);
        }

        internal string DeleteAddin
        {
            get { return nextData; }
            set { nextData = value; }
        }

        internal string BuildPage
        {
            get { return childId; }
        }

        internal PackageCollection SplitBookmark
        {
            get { return sessionLength; }
        }

        internal List<XmlNode> ReplaceFile
        {
            get { return containerSet; }
        }

        internal static RegistryProvider BatchBuildTreeNode(string nodeInitialized)
        {
            // The file is opened read-only with read sharing. Because the path is passed on as the
            // name, the stream is disposed after loading.
            FileStream fileStream = new FileStream(nodeInitialized, FileMode.Open, FileAccess.Read, FileShare.Read);
            return UpdateOptions(nodeInitialized, fileStream);
        }

        internal static RegistryProvider UpdateOptions(Stream nodeInitialized)
        {
            return UpdateOptions("", nodeInitialized);
        }

        /// <summary>
        /// The stream is disposed in finally whenever the name is non-null. That includes the empty
        /// string passed by the one-argument overload, so a caller's stream is closed on both
        /// success and failure.
        /// </summary>
        internal static RegistryProvider UpdateOptions(string nodeInitialized, Stream nextData)
        {
            RegistryProvider result = new RegistryProvider();
            try
            {
                result.CloseMenuItem(nextData);
                return result;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (nodeInitialized != null)
                {
                    nextData.Dispose();
                }
            }
        }

        public void DisableDrive()
        {
            DisconnectPartition(true);
        }

        protected void DisconnectPartition(bool nodeInitialized)
        {
            if (!this.nodeInitialized)
            {
                if (nextData != "")
                {
                    this.nodeInitialized = true;
                }
            }
        }

        protected void CloseMenuItem(Stream nodeInitialized)
        {
            XmlDocument document = new XmlDocument();
            document.Load(nodeInitialized);
            StoreSet reader = new StoreSet(document);
            // SplitBookmark must run before the three results are read, since they stay null until
            // it fills them.
            reader.SplitBookmark();
            sessionLength = reader.EditAspect;
            containerSet = reader.DeleteAddin;
            childId = reader.BuildPage;
        }
    }
}
