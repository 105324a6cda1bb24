/*
 * Describes one rectangular tile of a page or of a ConnectionScope and holds its pixel buffer. The
 * tile is identified by a 64-bit key that packs kind, document, page, level, row and column.
 * ShowComponent allocates a zeroed buffer of the tile's size and ExitProject copies rows of pixels
 * into it. The read-only properties decode the key's fields, and Dispose drops the buffer once.
 */
using System;

namespace MivaFen.View.Wpf;

internal class VectorDictionary : IDisposable
{
    private DirectorySettings buffer;
    private double scale;
    private bool flag;
    internal const int firstId = 512;
    private const int ByteMask = 255;
    private const int ByteShift = 8;
    private const int ShortShift = 16;
    private const int ShortMask = 65535;
    private const int MediumShift = 32;
    private const int MediumMask = 16777215;
    private const int DocumentShift = 56;
    private const int DocumentMask = 127;
    internal const int optionsHeader = 63;
    internal const int keywordsID = 1;

    private nint handle = IntPtr.Zero;
    private bool isPage;
    private int stamp;
    private long key;
    private int width, height;
    private bool needsUpdate;
    private int[] pixels;
    private bool disposed;
    private bool isReady;
    internal VectorDictionary(StoreLayout page, int kind, int level, int row, int column, int width, int height)
    {
        isPage = true;
        this.width = width;
        this.height = height;
        needsUpdate = true;

        // Key layout from high bit to low: bit 63 kind, bits 56-62 document id, 32-55 page value,
        // 16-31 level, 8-15 row, 0-7 column. Inputs are not masked, so each must fit its width or
        // it spills into neighbouring fields.
        key = (unchecked((long)kind) << optionsHeader) | (unchecked((long)page.ResolvePath.DocumentID) << DocumentShift);
        key |= (unchecked((long)page.EnableDockingPane.ChangeGroup) << MediumShift) | (unchecked((long)level) << ShortShift) | (((long)row) << 8) | column;
        stamp = page.InsertXmlFile;
    }

    internal VectorDictionary(ConnectionScope scope, int kind, int level, int row, int column, int width, int height)
    {
        isPage = false;
        this.width = width;
        this.height = height;
        needsUpdate = true;

        key = (unchecked((long)kind) << optionsHeader) | (unchecked((long)scope.CheckAspect.ResolvePath.DocumentID) << DocumentShift);
        key |= (unchecked((long)scope.OrderProcess.ShowLine) << MediumShift) | (unchecked((long)level) << ShortShift) | (((long)row) << 8) | column;
        stamp = scope.InsertXmlFile;
        needsUpdate = true;
    }

    internal DirectorySettings FreeMemory => buffer;

    internal void ShowComponent(bool flag, double scale, EmulatorInfo info)
    {
        this.flag = flag;
        this.scale = scale;
        // A new buffer is created on every call, and PrintNode then zeroes its data array.
        buffer = new DirectorySettings(width, height, scale);
        buffer.Freeze();
        PrintNode(buffer, flag);
    }

    internal bool ListDevice => buffer is not null;

    internal void ShowDomain()
    {
        if (pixels is not null)
        {
            for (var i = 0; i < pixels.Length; i++)
            {
                // Fills every element with one fixed value; nothing happens while pixels is null.
                pixels[i] = unchecked((int)0xFFFF00FF);
            }
        }
    }

    internal void JoinToolbox()
    {
    }

    internal void ExitProject(int[] source, int x, int y, int stride)
    {
        // Copies height rows of width 32-bit pixels. x, y and stride count pixels, while BlockCopy
        // offsets are in bytes, hence the factor 4. Example: width 2, stride 10, x 3, y 1: row 0
        // reads 8 bytes starting at byte ((1*10)+3)*4 = 52. ShowComponent must run first so the
        // target array exists.
        var count = width * 4;
        for (var line = 0; line < height; line++)
        {
            Buffer.BlockCopy(source, (((line + y) * stride) + x) * 4, buffer.ChangeGroup, line * count, count);
        }
    }

    protected virtual void TestCommand(bool disposing)
    {
        // Calls after the first do nothing.
        if (!disposed)
        {
            if (buffer is not null)
            {
                buffer = null;
                handle = IntPtr.Zero;
            }
            disposed = true;
        }
    }

    internal void PrintNode(DirectorySettings target, bool flag)
    {
        if (target is not null)
        {
            Array.Clear(target.ChangeGroup, 0, target.ChangeGroup.Length);
        }
    }

    internal bool TestProcess => isPage;

    internal int ClearConnection { get => stamp; set => stamp = value; }
    internal long AddToolbar => key;

    /// <summary>
    /// Bit 63 makes the key negative, and &gt;&gt; on a long keeps the sign, so the &amp; 1 is
    /// needed to yield 0 or 1.
    /// </summary>
    internal int EditRegistry => (int)((key >> optionsHeader) & 1);  //1 bit

    internal int SearchTemplate => (int)((key >> DocumentShift) & 127);  //7 bit

    internal int DisposeSelection => (int)((key >> MediumShift) & 16777215);  //24 bit

    internal int EnableClient => (int)((key >> ShortShift) & 65535);  //16 bit

    internal int CleanQueue => (int)((key >> 8) & 255);  //8 bit

    internal int UpdateReference => (int)(key & 255);  //8 bit

    internal int DisposeForm => UpdateReference * firstId;

    /// <summary>
    /// Row times 512. Example: row 3 gives 1536, and DisposeForm with column 2 gives 1024.
    /// </summary>
    internal int CleanBitmap => CleanQueue * firstId;

    internal int ProcessBookmark => width;

    internal int ReplaceAssistant => height;

    internal bool SplitDirectory { get => needsUpdate; set => needsUpdate = value; }

    internal int[] ChangeResource { get => pixels; set => pixels = value; }

    internal bool SelectStub => disposed;

    internal bool ResolveStream { get => isReady; set => isReady = value; }

    internal void SaveLine(VectorDictionary other)
    {
        // Copies only the key, size and stamp, not the buffer, pixels or flags.
        key = other.AddToolbar;
        width = other.ProcessBookmark;
        height = other.ReplaceAssistant;
        stamp = other.ClearConnection;
    }

    public void Dispose()
    {
        TestCommand(true);
    }
}
