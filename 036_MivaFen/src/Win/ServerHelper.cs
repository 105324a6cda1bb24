/*
 * Parses an OpenType GSUB table header and its script, feature and lookup lists without gathering
 * any feature lookups. CheckDialog reads the five header values, then seeks to each list at its
 * offset from the table start, so the header reads must come before the seeks. The parsed parts
 * stay reachable through the properties.
 */
using System.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ServerHelper : OtfTable
    {
        private ushort majorVersion;

        private ushort minorVersion;

        private ushort scriptListOffset;

        private ushort featureListOffset;

        private ushort lookupListOffset;

        private NetworkManager scriptList;

        private AspectScope featureList;

        private EditorConverter lookupList;

        internal ServerHelper()
        {
            tag = 0x47535542; // GSUB
        }

        internal ushort BuildBitmap
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }

        internal ushort JoinComponent
        {
            get { return minorVersion; }
            set { minorVersion = value; }
        }

        internal ushort ShowTeltanex
        {
            get { return scriptListOffset; }
            set { scriptListOffset = value; }
        }

        internal ushort SortResource
        {
            get { return featureListOffset; }
            set { featureListOffset = value; }
        }

        internal ushort HideStub
        {
            get { return lookupListOffset; }
            set { lookupListOffset = value; }
        }

        internal NetworkManager DeployDatabase
        {
            get { return scriptList; }
            set { scriptList = value; }
        }

        internal AspectScope JoinConfig
        {
            get { return featureList; }
            set { featureList = value; }
        }

        internal EditorConverter EnableTeltanex
        {
            get { return lookupList; }
            set { lookupList = value; }
        }

        internal static ServerHelper CheckDialog(System.IO.Stream stream, uint length, PdfTrueTypeFontFeatures features)
        {
            long tableStart = stream.Position;

            ServerHelper data = new ServerHelper();

            // A zero length skips the bounds check. Otherwise the table must end within the
            // stream: a start of 200 with length 1000 needs at least 1200 bytes.
            if (length > 0)
            {
                data.IsValid = ((tableStart + length) <= stream.Length);
            }

            data.majorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            data.minorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            data.scriptListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            data.featureListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            data.lookupListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            // Offsets are 16-bit, so each list begins within 65535 bytes of tableStart.
            long position = stream.Seek(tableStart + data.scriptListOffset, System.IO.SeekOrigin.Begin);

            data.scriptList = NetworkManager.CheckDialog(stream, 0);

            position = stream.Seek(tableStart + data.featureListOffset, System.IO.SeekOrigin.Begin);

            // The caller's feature settings go only to the feature-list parse. Unlike LineToken,
            // no lookup indices are collected afterwards.
            data.featureList = AspectScope.CheckDialog(stream, 0, features);

            position = stream.Seek(tableStart + data.lookupListOffset, System.IO.SeekOrigin.Begin);

            // Passes null as the third argument and this table as the fourth, the reverse of
            // LineToken.
            data.lookupList = EditorConverter.CheckDialog(stream, 0, null, data);

            return data;
        }
    }
}
