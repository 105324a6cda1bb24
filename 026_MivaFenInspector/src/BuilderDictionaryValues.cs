using System.Text;

namespace MivaFen.Inspector
{
    // The kinds of value MemoryDictionary (PdfTree.cs) makes that no file of the part holds. Their
    // type codes are the SelectionSerializer values of the kinds, in the order RebuildAddin lists
    // them next to the kinds Objects.cs holds (object identifier, UTF-8 and ASCII strings, date).

    /// <summary>
    /// A boolean value.
    /// </summary>
    public class TemplateEditor : BuilderDictionary
    {
        private byte[] lineAvailable;

        internal TemplateEditor(byte[] value)
        {
            lastPropStore = SelectionSerializer.managerInitialized;
            lineAvailable = value;
            SaveValue(value);
        }

        public override string ToString()
        {
            return (lineAvailable.Length > 0 && lineAvailable[0] != 0).ToString();
        }
    }

    /// <summary>
    /// An integer value, two's complement, high byte first.
    /// </summary>
    public class OutlineTree : BuilderDictionary
    {
        private byte[] lineAvailable;

        internal OutlineTree(byte[] value)
        {
            lastPropStore = SelectionSerializer.activeMessage;
            lineAvailable = value;
            SaveValue(value);
        }

        public override string ToString()
        {
            if (lineAvailable.Length == 0 || lineAvailable.Length > 8)
                return AssistantEditor.AttachDrive(lineAvailable);
            long number = (sbyte)lineAvailable[0];
            for (int i = 1; i < lineAvailable.Length; i++)
                number = (number << 8) | lineAvailable[i];
            return number.ToString();
        }
    }

    /// <summary>
    /// A bit string: the count of unused bits in the last byte, then the bytes.
    /// </summary>
    public class PluginSite : BuilderDictionary
    {
        private byte[] lineAvailable;

        internal PluginSite(byte[] value)
        {
            lastPropStore = SelectionSerializer.lastPropStore;
            lineAvailable = value;
            SaveValue(value);
        }

        public override string ToString()
        {
            return lineAvailable.Length == 0 ? string.Empty : AssistantEditor.AttachDrive(lineAvailable, 1, lineAvailable.Length - 1);
        }
    }

    /// <summary>
    /// The null value, which has no value bytes.
    /// </summary>
    public class FunctionProvider : BuilderDictionary
    {
        internal FunctionProvider()
        {
            lastPropStore = SelectionSerializer.messageCollection;
            SaveValue(new byte[0]);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// An ASCII string of the second kind RebuildAddin reads as text.
    /// </summary>
    public class Plugin : BuilderDictionary
    {
        private string lineAvailable;

        internal Plugin(byte[] value)
        {
            lastPropStore = SelectionSerializer.categoryEnabled;
            lineAvailable = Encoding.ASCII.GetString(value);
            SaveValue(value);
        }

        public override string ToString()
        {
            return lineAvailable;
        }
    }

    /// <summary>
    /// A value of a kind the tab does not read: kept as its encoded bytes, header included, and
    /// written back unchanged.
    /// </summary>
    public class Assistant : BuilderDictionary
    {
        internal Assistant(byte[] nodeBytes)
        {
            lastPropStore = (SelectionSerializer)nodeBytes[0];
            childVariable = nodeBytes;
        }

        public override string ToString()
        {
            return AssistantEditor.AttachDrive(childVariable);
        }
    }

    /// <summary>
    /// A container of another kind than array and dictionary (the type keeps its flag bits): its
    /// children are encoded as an array's are.
    /// </summary>
    public class AddinManager : OutlineFactory
    {
        internal AddinManager(int type, bool encoded)
        {
            lastPropStore = (SelectionSerializer)type;
            activeMessage = encoded;
        }
    }
}
