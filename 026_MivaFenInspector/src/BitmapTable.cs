using System.Drawing;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Adds no state of its own; every constructor forwards to ViewScope. Path, stream and font
    /// constructors read their base flag from PaneManagerContextEditor.SaveLine (true when the
    /// result is nonzero) and give each instance its own new AssemblyService. Overloads without a
    /// format take it from SaveLine as well.
    /// </summary>
    public class BitmapTable : ViewScope
    {
        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="initialized"></param>
        internal BitmapTable(AddinHelper helper, bool initialized) : base(helper, initialized)
        {
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="resolution"></param>
        /// <param name="leaveOpen"></param>
        public BitmapTable(string path, double resolution, bool leaveOpen)
            : this(path, PaneManagerContextEditor.SaveLine(1347394), resolution, leaveOpen)
        {
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="format"></param>
        /// <param name="resolution"></param>
        /// <param name="leaveOpen"></param>
        public BitmapTable(string path, int format, double resolution, bool leaveOpen)
            : base(path, format, resolution, leaveOpen, PaneManagerContextEditor.SaveLine(1347398) != 0
            , new AssemblyService())
        {
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="resolution"></param>
        /// <param name="leaveOpen"></param>
        public BitmapTable(Stream stream, double resolution, bool leaveOpen)
            : this(stream, PaneManagerContextEditor.SaveLine(1347402), resolution, leaveOpen)
        {
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="format"></param>
        /// <param name="resolution"></param>
        /// <param name="leaveOpen"></param>
        public BitmapTable(Stream stream, int format, double resolution, bool leaveOpen)
            : base(stream, format, resolution, leaveOpen, PaneManagerContextEditor.SaveLine(1347406) != 0
            , new AssemblyService())
        {
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="value"></param>
        public BitmapTable(BitmapTable value) : base(value)
        {
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="emulation"></param>
        public BitmapTable(BitmapTable value, double emulation) : this(value)
        {
            // Runs only after the copy constructor has finished, so this value replaces whatever
            // SaveEmulator the copy took from value. Setting it before chaining would let the copy
            // overwrite it.
            SaveEmulator = emulation;
        }

        /// <summary>
        /// Creates new instance of BitmapTable.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dictionaryName"></param>
        public BitmapTable(Font value, bool dictionaryName) : base(value,
            dictionaryName, PaneManagerContextEditor.SaveLine(1347410) != 0
            , new AssemblyService())
        {
        }
    }
}
