using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// apv starts false and apw starts from a fixed text.
    /// </summary>
    internal class FunctionToken
    {
        #region Static Fields

        #endregion

        #region Constructors

        #endregion

        #region Properties

        public bool apv { get; set; }

        public string apw { get; set; } = IconConverterContextEditor.NavigateXmlFile(712558);

        #endregion
    }

    /// <summary>
    /// Plain field record. uriCount is allocated per instance with a fixed length, so each instance
    /// has its own buffer.
    /// </summary>
    internal class AssemblyStackDomainLoader
    {
        #region Fields

        public uint logID;
        public uint firstContainer;
        public uint nodeInstance;
        public ushort valuesID;
        public ushort windowList;
        public uint idCache;
        public uint lineEnabled;
        public uint variableLength;
        public uint lastFilter;
        public uint logMap;
        public uint rootAddress;
        public uint lineLength;
        public uint cancelEnabled;
        public uint valuesSet;
        public uint filterCollection;
        public uint logCache;
        public uint rootWrapper;
        public uint managerPosition;
        public uint firstLog;
        public uint childCancel;
        public uint filterCache;
        public uint wrapperEnabled;
        public uint currentQuery;
        public byte[] uriCount = new byte[PaneManagerContextEditor.SaveLine(2742454)];

        #endregion

        #region Ordinary Methods

        #endregion
    }
}
