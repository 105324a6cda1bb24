/*
 * Holds per-instance state built around a TiffCompression value, several integers and a list of
 * byte arrays, all recorded by the constructor. The constructor also rounds one integer up to
 * units of eight and leaves every other field at its default value.
 */
using MivaFen.Imaging.Tiff;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    internal partial class PluginFactory
    {
        private int fontHeader;
        private int reasonPosition;
        private int messageToken;
        private List<byte[]> outputHeader;
        private int dataList;
        private int nodeCollection;
        private byte[] variableList;
        private bool valuesList;

        private int lineMap;
        private int currentHandler;
        private int timerList;
        private int[] fontList;
        private int variableLength;

        private int nodeList;
        private int nextKeywords;
        private int nextId;
        private int firstFont;
        private int uriHeader;
        private const int childSession = 1;
        /// <summary>
        /// Thirteen consecutive byte codes, 0 through 12.
        /// </summary>
        private const byte categoryEnabled = 0;
        private const byte colorEnabled = 1;
        private const byte childData = 2;
        private const byte activeFilter = 3;
        private const byte reasonCache = 4;
        private const byte windowCollection = 5;
        private const byte nodeInstance = 6;
        private const byte childKeywords = 7;
        private const byte messageCache = 8;
        private const byte containerSet = 9;
        private const byte valuesEnabled = 10;
        private const byte namesToken = 11;
        private const byte containerPosition = 12;

        private int lastVersion;
        private byte[] previousReason;
        private int containerMap;
        
        private TiffCompression addressPosition;

        private int variableSet;
        private int firstLine;
        private byte[] activeMessage;

        /// <summary>
        /// Parameter names are shifted one slot from the fields they fill: fontHeader goes to
        /// addressPosition, reasonPosition to fontHeader, and so on. The list is stored by
        /// reference, not copied.
        /// </summary>
        internal PluginFactory(TiffCompression fontHeader, int reasonPosition, int messageToken, int outputHeader, List<byte[]> dataList, int nodeCollection)
        {
            this.addressPosition = fontHeader;
            this.fontHeader = reasonPosition;
            this.reasonPosition = messageToken;
            this.messageToken = outputHeader;
            this.outputHeader = dataList;
            this.dataList = nodeCollection;
            this.valuesList = false;

            // Ceiling division by eight of the value now in this.fontHeader, for example 12 gives
            // (12 + 7) / 8 = 2 and 16 gives 2.
            this.nodeCollection = (reasonPosition + 7) / 8;
        }
    }
}
