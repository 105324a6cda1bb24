/*
 * Holds the settings for work tied to a TiffCompression value. The constructor records that value,
 * four integers and a list of byte arrays, and derives one byte count from an integer. All other
 * fields start at their default values.
 */
namespace MivaFen.Win
{
    using System.Collections.Generic;

    internal partial class ToolboxOptions
    {
        private int reasonSet;

        private int wrapperSet;

        private int queryID;

        private List<byte[]> containerHeader;

        private int valuesSet;

        private int dataPosition;

        private byte[] messageMap;

        private bool colorToken;

        private int lastFont;

        private int managerSet;

        private int handlerHeader;

        private int[] userDataCache;

        private int lastNode;

        private int childVersion;

        private int reasonCount;

        private int versionInstance;

        private int previousGenerator;

        private int valuesMap;

        private int activeQuery;

        private byte[] previousValues;

        private int nextReason;

        private Imaging.Tiff.TiffCompression messagePosition;

        private int sessionInstance;

        private int windowHeader;

        private byte[] optionsHandle;

        /// <summary>
        /// Each argument is stored in the field named like the next parameter: reasonSet goes to
        /// messagePosition, wrapperSet to reasonSet, and so on. Callers must match arguments by
        /// position, not by name.
        /// </summary>
        internal ToolboxOptions(Imaging.Tiff.TiffCompression reasonSet, int wrapperSet, int queryID, int containerHeader, List<byte[]> valuesSet, int dataPosition)
        {
            this.messagePosition = reasonSet;
            this.reasonSet = wrapperSet;
            this.wrapperSet = queryID;
            this.queryID = containerHeader;
            this.containerHeader = valuesSet;
            this.valuesSet = dataPosition;
            this.colorToken = false;
            // Ceiling division by 8 uses the wrapperSet parameter, which is the value stored in
            // the reasonSet field. For example, 12 gives 19 / 8 = 2, 16 gives 2, and 0 gives 0.
            this.dataPosition = (wrapperSet + 7) / 8;
        }

        private const int nodeSet = 1;

        /// <summary>
        /// The constants variableLength through rootName take the consecutive byte values 0 to
        /// 0x0C, so no two share a value.
        /// </summary>
        private const byte variableLength = 0;

        private const byte keywordsSet = 1;

        private const byte containerToken = 0x02;

        private const byte session = 0x03;

        private const byte versionList = 0x04;

        private const byte parentCaption = 0x05;

        private const byte rootLine = 0x06;

        private const byte currentCaption = 0x07;

        private const byte querySet = 0x08;

        private const byte activeVersion = 0x09;

        private const byte outputToken = 0x0A;

        private const byte sessionToken = 0x0B;

        private const byte rootName = 0x0C;
    }
}
