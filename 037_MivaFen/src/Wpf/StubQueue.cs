/*
 * Parses a list of lookups: a count, then offsets counted from the list start, then one lookup per
 * offset. The kind of lookup built depends on which context object the caller supplies. The
 * resulting SearchConfig array is what rule subtables index by lookup number.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class StubQueue : OtfTable
    {
        private ushort _LOOKUP_COUNT;
        private ushort[] _LOOKUP_OFFSETS;
        private ContextStack[] _LOOKUPS;

        internal StubQueue()
            : base()
        { }

        internal ushort SearchStream
        {
            get
            {
                return _LOOKUP_COUNT;
            }
            set
            {
                _LOOKUP_COUNT = value;
            }
        }

        internal ushort[] GenerateContext
        {
            get
            {
                return _LOOKUP_OFFSETS;
            }
            set
            {
                _LOOKUP_OFFSETS = value;
            }
        }

        internal ContextStack[] SearchConfig
        {
            get
            {
                return _LOOKUPS;
            }
            set
            {
                _LOOKUPS = value;
            }
        }

        internal static StubQueue ShowRegistry(Stream optionsFile, int optionsHandle, DeploymentTree handlerToken, TeltanexLoader dataCount)
        {
            long startPosition = optionsFile.Position;
            StubQueue temp = new StubQueue();
            if (optionsHandle > 0)
            {
                // A positive length marks the list invalid when it would extend past the end of
                // the stream.
                temp.IsValid = startPosition + optionsHandle <= optionsFile.Length;
            }

            temp.SearchStream = IncreaseTreeNode(optionsFile, ref temp.isValid);
            temp.GenerateContext = new ushort[temp.SearchStream];
            FormatServer(optionsFile, temp.GenerateContext, ref temp.isValid);

            temp.SearchConfig = new ContextStack[temp.SearchStream];

            // A DeploymentTree takes precedence and yields ControlScope lookups, the only kind the
            // rule subtables cast to; when neither object is supplied the array stays all null.
            if (handlerToken != null)
            {
                for (int i = 0; i < temp.SearchStream; i++)
                {
                    // Each seek resets the position, so lookups may appear in any order in the
                    // data.
                    long getCurrPos = optionsFile.Seek(startPosition + temp.GenerateContext[i], SeekOrigin.Begin);
                    temp.SearchConfig[i] = ControlScope.ShowRegistry(optionsFile, 0, handlerToken);
                }
            }
            else if (dataCount != null)
            {
                for (int i = 0; i < temp.SearchStream; i++)
                {
                    long getCurrPos = optionsFile.Seek(startPosition + temp.GenerateContext[i], SeekOrigin.Begin);
                    temp.SearchConfig[i] = BookmarkScope.ShowRegistry(optionsFile, 0, dataCount);
                }
            }

            return temp;
        }

    }
}
