/*
 * Acts as a PluginInvoker whose data comes from PDF streams. RegisterResource reads a PDF
 * dictionary and decodes the stream named by each non-null entry of sessionLength, caching it
 * under that entry's index. SelectPartition later returns the cached stream for an index, or null.
 * The matrix starts as a default PdfMatrix and the four-number array as {0,0,1,1}, and properties
 * can replace both. The name lookup and glyph hooks return -1 and null.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS;

internal class ConfigTree : PluginInvoker
{
    #region Fields

    Dictionary<int, PdfStream> sessionPosition;
    PdfMatrix nodeAvailable;
    double[] currentSyncObject;

    OtfEncodingRecordTable[] versionInstance;

    #endregion

    #region Constructors

    internal ConfigTree()
    {
        activeContainer = IconType.lineInitialized;
        nodeAvailable = new PdfMatrix();
        currentSyncObject = new double[] { 0, 0, 1, 1 };
        sessionPosition = new Dictionary<int, PdfStream>();
        versionInstance = new OtfEncodingRecordTable[1];
    }

    #endregion

    #region Public Properties

    #endregion

    #region Internal Properties

    internal PdfMatrix ToggleTreeNode { get => nodeAvailable; set => nodeAvailable = value; }
    internal double[] RebuildStore { get => currentSyncObject; set => currentSyncObject = value; }

    internal override OtfEncodingRecordTable[] HideMenu => versionInstance;

    #endregion

    #region Event Handling

    #endregion

    #region Methods

    /// <summary>
    /// Returns null when RegisterResource stored no stream for that index.
    /// </summary>
    internal PdfStream SelectPartition(int parentReason)
    {
        PdfStream sessionId = null;

        if (sessionPosition.ContainsKey(parentReason))
        {
            sessionId = sessionPosition[parentReason];
        }

        return sessionId;
    }


    /// <summary>
    /// Maps 61440 to 0 and returns every other code unchanged.
    /// </summary>
    internal override int TestFile(int parentReason)
    {
        if (parentReason == 61440)
        {
            parentReason = 0;
        }

        return parentReason;
    }

    protected override GlyphDefinition HideMemory(int parentReason, double sessionEnabled, ExtensibleGraphicPath activeAddress)
    {
        return null;
    }

    internal override int DisconnectTreeNode(string parentReason)
    {
        return -1;
    }

    internal void RegisterResource(PdfCosDictionary parentReason)
    {
        for (int i = 0; i < sessionLength.Length; i++)
        {
            if (sessionLength[i] != null)
            {
                // The key is the text from PageSerializer.UpdateCommand(1) followed by the entry's
                // name. Entries that are missing or are not streams are skipped, so any stream
                // cached earlier at that index stays.
                PdfCosStream sessionEnabled = parentReason[PageSerializer.UpdateCommand(1) + sessionLength[i]] as PdfCosStream;
                if (sessionEnabled is not null)
                {
                    sessionPosition[i] = sessionEnabled.DecodedStream;
                }
            }
        }
    }

    #endregion
}
