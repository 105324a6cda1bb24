/*
 * Reads a header from a stream in a fixed order: a signature compared with one expected value, a
 * version accepted if it equals either of two expected values, and then a logical screen
 * descriptor. Instances come only from the static factory, which runs Read and throws through the
 * helper when either check fails.
 */
using System.IO;

namespace MivaFen.View.Wpf
{
    internal class AssistantDictionary
      : PluginQueue
    {
        private string signature;
        private string version;
        private ConditionSettings logicalDescriptor;

        private AssistantDictionary()
        {
        }

        public string Signature
        {
            get { return signature; }
            private set { signature = value; }
        }

        public string Version
        {
            get { return version; }
            private set { version = value; }
        }

        public ConditionSettings LogicalScreenDescriptor
        {
            get { return logicalDescriptor; }
            private set { logicalDescriptor = value; }
        }

        internal override ConditionType AttachNode
        {
            get { return ConditionType.lockAvailable; }
        }

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance. The result has
        /// passed both checks, or the call has thrown.
        /// </summary>
        internal static AssistantDictionary IncreaseVector(Stream stream)
        {
            AssistantDictionary header = new AssistantDictionary();
            header.Read(stream);
            return header;
        }

        private void Read(Stream stream)
        {
            Signature = ToolboxDictionary.InsertAssistant(stream, 3);
            if (Signature != PackageList.CopyFunction(7668))
            {
                throw ToolboxDictionary.LoadEditor(Signature);
            }
            Version = ToolboxDictionary.InsertAssistant(stream, 3);
            // The nested ifs accept the version when it matches either expected value. The
            // exception is thrown only when both comparisons fail.
            if (Version != PackageList.CopyFunction(7675))
                if (Version != PackageList.CopyFunction(7682))
                {
                    throw ToolboxDictionary.DeployTextFile(Version);
                }
            // The descriptor is parsed last, so it is read only after the signature and version
            // have passed.
            LogicalScreenDescriptor = ConditionSettings.LoadEditor(stream);
        }
    }
}
