/*
 * Parses a subtable that holds a list of DomainFactory records read back to back, each sized by a
 * value read from the header. An optional coverage table follows, found at an offset from the
 * subtable start.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ClientLoader : BitmapSerializer
    {
        private DomainFactory[] _RULE_TABLES;

        internal ClientLoader()
            : base()
        { }

        internal DomainFactory[] ExtractActivity
        {
            get
            {
                return _RULE_TABLES;
            }
        }

        internal static ClientLoader TestTeltanex(Stream optionsFile)
        {
            long startPosition = optionsFile.Position;
            ClientLoader temp = new ClientLoader();
            temp.nextLock = SplitDatabase(optionsFile, ref temp.isValid);
            ushort coverageOffset = IncreaseTreeNode(optionsFile, ref temp.isValid);
            temp.lineEnabled = SplitDatabase(optionsFile, ref temp.isValid);
            ushort tableCount = IncreaseTreeNode(optionsFile, ref temp.isValid);

            temp._RULE_TABLES = new DomainFactory[tableCount];
            for (int i = 0; i < tableCount; i++)
            {
                // Records are read in sequence with no seeking, so they must lie directly after
                // the header.
                temp._RULE_TABLES[i] = DomainFactory.OrderForm(optionsFile, temp.lineEnabled);
            }

            // A zero offset means there is no coverage, leaving colorList unset; the stream is
            // then left after the last record.
            if (coverageOffset > 0)
            {
                long getCovTablePos = optionsFile.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                temp.colorList = ImageConverter.ShowRegistry(optionsFile);
            }

            return temp;
        }

        public override string ToString()
        {
            return StubEventArgs.RebuildConfig(131189);
        }
    }
}
