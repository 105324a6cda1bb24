/*
 * Declares two renderer delegate types and three enums, plus a helper that hashes a string with
 * 32-bit FNV-1a.
 */
using AppKit;
using Foundation;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Mac;

//
// Internal renderer types.
//

delegate void SelectionLoader(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

delegate void DiskType(PdfRenderingGraphicsState gs);

internal sealed class PluginSite
    {
    /// <summary>
    /// Returns 0 for null and the offset basis 2166136261 for an empty string. Each UTF-16 char is
    /// XORed in whole rather than per byte, then multiplied by the FNV prime 16777619, with uint
    /// wrap-around modulo 2^32 in the default unchecked context.
    /// </summary>
    internal static uint TestEditor(string messageCache)
        {
        var fontList = 0u;

        if (messageCache != null)
            {
            fontList = 2166136261u;

            for (var index = 0; index < messageCache.Length; index++)
                {
                fontList = (messageCache[index] ^ fontList) * 16777619u;
                }
            }

        return fontList;
        }
    }

/// <summary>
/// The members take implicit values 0 to 4.
/// </summary>
enum ImageResolver
    {
    messageCache, fontList, containerCount, currentAddress,

    uriHandle
    }

enum PartitionResolver
    {
    messageCache, fontList, containerCount, currentAddress
    }

/// <summary>
/// The 24 members take implicit values 0 to 23 in declaration order.
/// </summary>
enum StoreTable
    {
    messageCache, fontList, containerCount, currentAddress,

    uriHandle, dataCache, addressHandle,

    nextSyncObject, cancelLength, currentLine, urlHeader, wrapperCount, pathHandle, versionID,

    uriDisposed, previousSyncObject,

    parentAddress, reasonHandle, reasonToken, lineHeader, messageHeader, dataEnabled,

    keywordsDisposed, pathCache
    }
