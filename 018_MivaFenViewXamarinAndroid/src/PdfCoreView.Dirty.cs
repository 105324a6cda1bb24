/*
 * Supplies page-level helpers for the view. DriveDictionary converts one PdfPage into a render
 * list and posts the result back through a SynchronizationContext. VectorType keeps a
 * least-recently-used cache of render lists keyed by page. IconEditor's static constructor loads
 * an embedded resource once through PartitionToken.ResolveTemplate, so the byte table is ready
 * before SelectIcon reads length-prefixed UTF-16 strings from it by offset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android;

internal class TemplateStack
{
    // Version number format - MivaFen.Version (i.e. JJ.N.N)
    private const string versionNumber = "7.0.0";

    // MivaFen.View.Version (JJ.N.N.N)
    internal const string timer = versionNumber + ".1";

    // MivaFen.Version
    internal const string parentValues = versionNumber;
}

/// <summary>
/// Wraps one page conversion: OpenMethod builds the render list and posts containerEnabled on the
/// captured context with this instance as state, so the callback can read DisposeConnection and
/// ChangeDomain. containerEnabled must be assigned before OpenMethod runs.
/// </summary>
internal class DriveDictionary
{
    private readonly PdfPage page;
    private readonly SynchronizationContext syncContext;
    private readonly PdfPageRenderer renderer;
    private volatile bool cancelled;
    private PdfRenderList renderList;
    internal SendOrPostCallback containerEnabled;

    internal DriveDictionary(PdfPage page, SynchronizationContext syncContext)
    {
        this.page = page;
        this.syncContext = syncContext;
        renderer = new PdfPageRenderer(page);
    }

    internal PdfPage BatchBuildQueue => page;

    internal bool ChangeDomain => cancelled;

    internal PdfRenderList DisposeConnection => renderList;

    internal void OpenMethod(object state)
    {
        renderList = renderer.ConvertPageToRenderList();
        syncContext.Post(containerEnabled, this);
    }

    internal void IncreaseDevice()
    {
        // The flag is set before the renderer is stopped, so a callback that is already posted can
        // see the cancellation through ChangeDomain; volatile makes the write visible across
        // threads.
        cancelled = true;
        renderer.StopPageToRenderListConversion();
    }
}

/// <summary>
/// Render-list cache per page; lastAccess ticks are refreshed on every store and every lookup.
/// </summary>
internal class VectorType
{
    private Dictionary<PdfPage, CacheEntry> cache;
    private int capacity;

    internal VectorType()
    {
        capacity = 32;
        cache = new Dictionary<PdfPage, CacheEntry>();
    }

    internal int SplitAction
    {
        get => capacity;
        set => capacity = value;
    }

    internal void CleanImage(PdfPage page, PdfRenderList list)
    {
        if (cache.ContainsKey(page))
        {
            CacheEntry entry = cache[page];
            entry.renderList = list;
            entry.lastAccess = DateTime.Now.Ticks;
        }
        else
        {
            CacheEntry value = new CacheEntry(list)
            {
                lastAccess = DateTime.Now.Ticks
            };

            cache[page] = value;

            // Eviction happens only when a new page is added and removes one entry, so lowering
            // SplitAction shrinks the cache gradually. With capacity 32, the 33rd page evicts the
            // entry touched longest ago, since the new entry holds the newest ticks; on a tie the
            // strict comparison keeps the first entry enumerated.
            if (cache.Count > capacity)
            {
                long oldest = long.MaxValue;
                PdfPage oldestPage = null;

                foreach (var keyValuePair in cache)
                {
                    if (keyValuePair.Value.lastAccess < oldest)
                    {
                        oldest = keyValuePair.Value.lastAccess;
                        oldestPage = keyValuePair.Key;
                    }
                }

                if (oldestPage != null)
                {
                    cache.Remove(oldestPage);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown page; a hit counts as use and delays that entry's eviction.
    /// </summary>
    internal PdfRenderList ConnectToolbar(PdfPage page)
    {
        PdfRenderList result = null;
        if (cache.ContainsKey(page))
        {
            CacheEntry entry = cache[page];
            entry.lastAccess = DateTime.Now.Ticks;
            result = entry.renderList;
        }

        return result;
    }

    internal void TestProcess()
    {
        cache.Clear();
    }

    private class CacheEntry
    {
        internal PdfRenderList renderList;
        internal long lastAccess;

        internal CacheEntry(PdfRenderList value)
        {
            renderList = value;
        }
    }
}

internal class IconEditor
{
    internal static byte[] userDataInstance;

    static IconEditor()
    {
        if (userDataInstance == null)
        {
            string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
            byte[] nameBytes = Convert.FromBase64String(resourceName);
            resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            userDataInstance = PartitionToken.ResolveTemplate(97L, stream);
        }
    }

    /// <summary>
    /// Reads a length prefix at offset, then decodes that many bytes as UTF-16. A first byte below
    /// 0x80 is the length itself (0x05 gives 5). A 10 prefix takes 14 bits from two bytes (0x81
    /// 0x02 gives 258 bytes, 129 characters). An 11 prefix takes 30 bits from four bytes. A zero
    /// length returns an empty string.
    /// </summary>
    internal static string SelectIcon(int offset)
    {
        int length = 0;

        // 0xxxxxxx
        if ((userDataInstance[offset] & 0x80) == 0)
        {
            length = userDataInstance[offset];
            offset++;
        }
        // 10xxxxxx
        else if ((userDataInstance[offset] & 0x40) == 0)
        {
            length = (userDataInstance[offset] & 0x7f) << 8;
            length |= userDataInstance[offset + 1];
            offset += 2;
        }
        // 11xxxxxx
        else
        {
            length = (userDataInstance[offset] & 0x3f) << 24;
            length |= userDataInstance[offset + 1] << 16;
            length |= userDataInstance[offset + 2] << 8;
            length |= userDataInstance[offset + 3];
            offset += 4;
        }

        if (length < 1)
            return string.Empty;
        var ret = System.Text.Encoding.Unicode.GetString(userDataInstance, offset, length);

        return ret;
    }
}

internal class AddinManager(PdfVisualPage page, int pages, int fitWidth, int zoom, int zoomPct)
{
    internal int userDataInstance = pages;
    internal int timer = fitWidth;
    internal int parentValues = zoom;
    internal int windowAvailable = zoomPct;
    internal int firstLog = 0;
    internal int containerEnabled = 0;
    internal PdfVisualPage nodeList = page;
    internal object nextOptions;
}

internal class PartitionToken
{
    internal static byte[] ResolveTemplate(long value, System.IO.Stream inputStream)
    {
        // Skips three header bytes and inverts the fourth to get flags; when bit 0x20 of the
        // inverted value is set, every remaining byte is inverted. The buffer size comes from
        // Length and Position, so the stream must be seekable.
        for (int i = 1; i < 4; i++) inputStream.ReadByte();
        var flags = (ushort)inputStream.ReadByte();
        flags = (ushort)~flags;
        var buff = new byte[inputStream.Length - inputStream.Position];
        var read = inputStream.Read(buff, 0, buff.Length);

        if ((flags & 0x20) != 0)
        {
            for (int i = 0; i < buff.Length; i++)
            {
                buff[i] = (byte)~buff[i];
            }
        }

        return buff;
    }
}
