/*
 * Decodes PDF stream data through a chain of filters and holds the byte-level decoders that the
 * chain uses. BatchBuildLine first turns a stream's filter names and decode parameters into two
 * index-aligned arrays. NavigateProcess then applies every filter in order, each result becoming
 * the next input. DisconnectForm runs all but the last filter that way and decodes the last one
 * straight into a PdfImageStream. The helpers cover run-length, two-character and base-85 text
 * decoding, a compressor driven through TreeNodeScope, predictor undoing, and scattering of
 * seven-pass interlaced PNG rows into a full image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;

using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// Data filter class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter
    {

        /// <summary>
        /// Fills nextData with filter names and childId with their parameter dictionaries, so that
        /// entry i of each array belongs to the same filter; call it before NavigateProcess or
        /// DisconnectForm, which index both arrays together.
        /// </summary>
        internal static void BatchBuildLine(PdfCosStream nodeInitialized, PdfCosArray nextData, PdfCosArray childId)
        {
            PdfCosArray fileEnabled;
            PdfCosName pageDispose;
            // The filter entry may be an array or a single name; any other type adds nothing, so a
            // stream without it yields an empty chain.
            fileEnabled = nodeInitialized[PdfNames.Filter] as PdfCosArray;

            if (fileEnabled == null)
            {
                pageDispose = nodeInitialized[PdfNames.Filter] as PdfCosName;
                if (pageDispose != null)
                    nextData.Add(pageDispose);
            }
            else
                nextData.AddRange(fileEnabled);

            // Parameters follow the same rule: an array is copied whole and a lone dictionary
            // becomes one entry.
            fileEnabled = nodeInitialized[PdfNames.DecodeParms] as PdfCosArray;
            PdfCosDictionary idApp;

            if (fileEnabled == null)
            {
                idApp = nodeInitialized[PdfNames.DecodeParms] as PdfCosDictionary;
                if (idApp != null)
                    childId.Add(idApp);
            }
            else
                childId.AddRange(fileEnabled);

            // Adds one null per filter, so childId[i] exists for every filter even when parameters
            // are missing or short; e.g. two filters with one dictionary give dict, null, null.
            for (int i = 0; i < nextData.Length; i++)
                { childId.Add(PdfCosNull.DisposeActivator); }

            // nextData.Length is re-read on every pass, so entries inserted below are visited by
            // this same loop.
            for (int i = 0; i < nextData.Length; i++)
            {
                string typePic = (nextData[i] as PdfCosName).Value;
                // For these names the stream's own dictionary replaces the parameters entry, so
                // the later decoder reads its values from the stream dictionary.
                if (typePic == SelectionResolver.NavigateProcess(27269) || typePic == SelectionResolver.NavigateProcess(27226))
                { childId[i] = nodeInitialized; }
                else if (typePic == SelectionResolver.NavigateProcess(451666) || typePic == SelectionResolver.NavigateProcess(507125))
                {
                    // Copies Height from the stream dictionary into the parameters, but only when
                    // a parameters dictionary exists.
                    PdfCosDictionary parmsDictionary = childId[i] as PdfCosDictionary;
                    if (parmsDictionary != null)
                        parmsDictionary[PdfNames.Height] = nodeInitialized[PdfNames.Height];
                }
                else if (typePic == SelectionResolver.NavigateProcess(453458) || typePic == SelectionResolver.NavigateProcess(507134) || typePic == SelectionResolver.NavigateProcess(454584) || typePic == SelectionResolver.NavigateProcess(507141))
                {
                    // Moves the parameters to a new step inserted just after this filter, named by
                    // SelectionResolver.NavigateProcess(507150) and handled through UpdateOptions;
                    // both arrays get an insert at i + 1, so they stay aligned, and this filter
                    // keeps a null entry.
                    PdfCosDictionary parmsDictionary = childId[i] as PdfCosDictionary;
                    if (parmsDictionary != null)
                    {
                        childId[i] = PdfCosNull.DisposeActivator;
                        nextData.Insert(i + 1, new PdfCosName(SelectionResolver.NavigateProcess(507150)));
                        childId.Insert(i + 1, parmsDictionary);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the filters in array order, each step's output feeding the next; sessionLength
        /// chooses the compressor path for one name group and is passed to AspectManager. Several
        /// steps swallow their errors and leave the previous stream in place.
        /// </summary>
        internal static PdfStream NavigateProcess(PdfStream nodeInitialized, PdfCosArray nextData, PdfCosArray childId, bool sessionLength)
        {
            PdfStream messageServer = nodeInitialized;
            for (int i = 0; i < nextData.Length; i++)
            {
                string effectResolver = nextData[i].ToString();
                if (effectResolver == SelectionResolver.NavigateProcess(451171) || effectResolver == SelectionResolver.NavigateProcess(507173))
                { messageServer = EditAspect(messageServer); }
                else if (effectResolver == SelectionResolver.NavigateProcess(451142) || effectResolver == SelectionResolver.NavigateProcess(507182))
                { messageServer = DeleteAddin(messageServer); }
                else if (effectResolver == SelectionResolver.NavigateProcess(456746) || effectResolver == SelectionResolver.NavigateProcess(450418))
                { messageServer = ResolveServer(messageServer); }
                else if (effectResolver == SelectionResolver.NavigateProcess(453458) || effectResolver == SelectionResolver.NavigateProcess(507134))
                {
                    // With sessionLength set, SplitBookmark runs; it rewinds the input past unused
                    // bytes and lets errors escape. Otherwise ReplaceFile runs through BuildPage,
                    // which swallows them.
                    if (sessionLength)
                        messageServer = SplitBookmark(messageServer);
                    else
                        messageServer = ReplaceFile(messageServer);
                }
                else if (effectResolver == SelectionResolver.NavigateProcess(507150))
                {
                    // Runs only when a parameters dictionary exists; a null entry leaves the
                    // stream untouched.
                    PdfCosDictionary idApp = childId[i] as PdfCosDictionary;
                    if (idApp != null)
                        messageServer = UpdateOptions(messageServer, idApp);
                }
                else if (effectResolver == SelectionResolver.NavigateProcess(451666) || effectResolver == SelectionResolver.NavigateProcess(507125))
                {
                    // The parameters entry may be null here; it is passed to ConditionManager as
                    // is.
                    ConditionManager fileEffect = new ConditionManager(childId[i] as PdfCosDictionary);
                    messageServer = fileEffect.SortCondition(messageServer);
                }
                else if (effectResolver == SelectionResolver.NavigateProcess(454227) || effectResolver == SelectionResolver.NavigateProcess(507191))
                {
                    // On any failure the current input is truncated with SetLength(0), so later
                    // steps see empty data instead of an exception.
                    try
                    {
                        EditorManager successServer = new EditorManager(childId[i] as PdfCosDictionary);
                        messageServer = successServer.NavigateProcess(messageServer);
                    }
                    catch { messageServer.SetLength(0); }
                }
                else if (effectResolver == SelectionResolver.NavigateProcess(27269) || effectResolver == SelectionResolver.NavigateProcess(27226))
                {
                    // The step's result replaces the stream; AspectManager's DeleteAddin takes the
                    // sessionLength flag.
                    PdfStream messageClose = new AspectManager(childId[i] as PdfCosDictionary) { DeleteAddin = sessionLength }.SplitBookmark(messageServer, false, true);
                    messageServer = messageClose;
                }
                else if (effectResolver == SelectionResolver.NavigateProcess(454279) || effectResolver == SelectionResolver.NavigateProcess(27235))
                {
                    // The two counters exist only to satisfy the ref parameters and are dropped;
                    // on failure the previous stream stays current.
                    try
                    {
                        int moveAspect = 0;
                        int motionStack = 0;
                        ReferenceStack sampleNavigate = new ReferenceStack();
                        messageServer = sampleNavigate.EditAspect(messageServer, ref moveAspect, ref motionStack);
                    }
                    catch { }
                }
                else if (effectResolver == SelectionResolver.NavigateProcess(454584) || effectResolver == SelectionResolver.NavigateProcess(507141))// Lzw
                {
                    // BeginDecode must be called before the decoder reads data; a failure keeps
                    // the previous stream.
                    LzwFilter characterConnect = new LzwFilter(childId[i] as PdfCosDictionary);
                    characterConnect.BeginDecode();
                    try
                    {
                        messageServer = characterConnect.DisconnectPartition(messageServer);
                    }
                    catch { }
                }
            }
            // The result is rewound only when at least one filter ran; an empty chain returns the
            // input with its position unchanged.
            if (messageServer != null)
            {
                if (nextData.Length > 0)
                    messageServer.Position = 0;
            }
            return messageServer;
        }

        /// <summary>
        /// Removes the last filter from the caller's nextData, runs the remaining ones with
        /// NavigateProcess, then decodes the last filter straight into a new PdfImageStream.
        /// childId keeps all its entries, so the earlier indices still line up. valuesEnabled and
        /// parentAddress size the image stream, and parentCancel and parentAddress are passed by
        /// ref to ReferenceStack.
        /// </summary>
        internal static PdfImageStream DisconnectForm(PdfStream nodeInitialized, PdfCosArray nextData, PdfCosArray childId, bool sessionLength, bool containerSet, bool syncObjectSet, int userDataHeader, int valuesEnabled, ref int parentCancel, ref int parentAddress)
        {
            int releaseSettings = nextData.Length - 1;
            // With no filters, this name (marked uncompressed below) is the default, and the data
            // is copied unchanged.
            PdfCosName typePic = new PdfCosName(SelectionResolver.NavigateProcess(1806));
            PdfCosDictionary idApp = null;
            if (releaseSettings >= 0)
            {
                typePic = nextData[releaseSettings] as PdfCosName;
                idApp = childId[releaseSettings] as PdfCosDictionary;
                nextData.RemoveAt(releaseSettings);
            }
            PdfStream creator = NavigateProcess(nodeInitialized, nextData, childId, containerSet);
            PdfImageStream imageFile;
            string messageViewer = typePic.ToString();
            // For these two groups with sessionLength false, the last filter is not applied: the
            // chain output is copied raw into one strip sized to its length.
            if ((messageViewer == SelectionResolver.NavigateProcess(27269) || messageViewer == SelectionResolver.NavigateProcess(27226) || messageViewer == SelectionResolver.NavigateProcess(454279) || messageViewer == SelectionResolver.NavigateProcess(27235)) && !sessionLength)
            {
                imageFile = new PdfImageStream((int)creator.Length, 1);
                for (int i = 0; i < imageFile.Strips.Length; i++)
                {
                    // The count Read returns is ignored; a short read leaves the rest of the strip
                    // as it was allocated.
                    int memoryConnect = creator.Read(imageFile.Strips[i], 0, imageFile.Strips[i].Length);
                }
            }
            else
            {
                if (messageViewer == SelectionResolver.NavigateProcess(454279) || messageViewer == SelectionResolver.NavigateProcess(27235))
                {
                    // This group starts with an empty (0, 0) image stream, which ReferenceStack
                    // fills later.
                    imageFile = new PdfImageStream(0, 0);
                }
                else
                { imageFile = new PdfImageStream(valuesEnabled, parentAddress); }
                if (messageViewer == SelectionResolver.NavigateProcess(1806))// Uncompressed
                {
                    for (int i = 0; i < imageFile.Strips.Length; i++)
                    {
                        int memoryConnect = creator.Read(imageFile.Strips[i], 0, imageFile.Strips[i].Length);
                    }
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(451171) || messageViewer == SelectionResolver.NavigateProcess(507173))
                {
                    EditAspect(creator, imageFile);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(451142) || messageViewer == SelectionResolver.NavigateProcess(507182))
                {
                    DeleteAddin(creator, imageFile);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(456746) || messageViewer == SelectionResolver.NavigateProcess(450418))
                {
                    ResolveServer(creator, imageFile);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(453458) || messageViewer == SelectionResolver.NavigateProcess(507134))
                {
                    if (containerSet)
                        SplitBookmark(creator, imageFile);
                    else
                        ReplaceFile(creator, imageFile);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(507150))
                {
                    // The output is not rewound here (last argument false), so its position still
                    // shows how much was written when the final check runs.
                    if (idApp != null)
                        UpdateOptions(creator, idApp, imageFile, false);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(451666) || messageViewer == SelectionResolver.NavigateProcess(507125))
                {
                    ConditionManager typeEffect = new ConditionManager(idApp);
                    // The success flag is ignored; whatever ConditionManager wrote is kept.
                    bool processPage = typeEffect.SortCondition(creator, imageFile);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(454227) || messageViewer == SelectionResolver.NavigateProcess(507191))
                {
                    try
                    {
                        EditorManager resourceManager = new EditorManager(idApp);
                        resourceManager.NavigateProcess(creator, imageFile);
                    }
                    catch { imageFile.SetLength(0); }
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(27269) || messageViewer == SelectionResolver.NavigateProcess(27226))
                {
                    new AspectManager(idApp) { DeleteAddin = containerSet }.SplitBookmark(creator, imageFile, false, true);
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(454279) || messageViewer == SelectionResolver.NavigateProcess(27235))
                {
                    try
                    {
                        ReferenceStack sessionNavigate = new ReferenceStack();
                        sessionNavigate.EditAspect(creator, imageFile, ref parentCancel, ref parentAddress);
                    }
                    catch { }
                }
                else if (messageViewer == SelectionResolver.NavigateProcess(454584) || messageViewer == SelectionResolver.NavigateProcess(507141))// Lzw
                {
                    LzwFilter characterConnect = new LzwFilter(idApp);
                    characterConnect.BeginDecode();
                    try
                    {
                        characterConnect.Decode(creator, imageFile);
                    }
                    catch { }
                }
            }
            // JoinProject(0xFF) is called only when output stopped part way (position between 0
            // and length); empty or completely filled output is left as is.
            if (imageFile.Position > 0)
            {
                if (imageFile.Position < imageFile.Length)
                    imageFile.JoinProject(0xFF);
            }
            imageFile.Position = 0;
            return imageFile;
        }

        /// <summary>
        /// Decodes into a new PdfBlockStream, which comes back rewound to position 0.
        /// </summary>
        internal static PdfBlockStream ResolveServer(Stream nodeInitialized)
        {
            PdfBlockStream messageServer = new PdfBlockStream();
            ResolveServer(nodeInitialized, messageServer);
            return messageServer;
        }

        /// <summary>
        /// Run-length decoder: a control byte below 128 copies the next control + 1 bytes, one
        /// above 128 repeats the next byte 257 − control times, and 128 or end of input stops. The
        /// 128-byte buffer holds the longest literal run (127 + 1).
        /// </summary>
        internal static void ResolveServer(Stream nodeInitialized, PdfStream nextData)
        {
            byte[] effectSettings = new byte[128];
            int exitFilter = 0;
            int packetUpdate = 0;
            bool dataAction;
            long sitesDrive = -1;
            dataAction = false;
            PdfImageStream appEffect;

            // Only a PdfImageStream gives a capacity bound; -1 means the output may grow freely.
            appEffect = nextData as PdfImageStream;
            if (appEffect != null)
                sitesDrive = appEffect.Length;

            while (true)
            {
                exitFilter = nodeInitialized.ReadByte();

                if (exitFilter == 128 || exitFilter == -1)
                    break;

                if (exitFilter < 128)
                {
                    if (sitesDrive != -1)
                    {
                        // Shortens a literal run to the space left and then stops; e.g. capacity
                        // 100 at position 97 with control 10 gives 2, so 3 bytes are read and the
                        // output is exactly full.
                        if (exitFilter + 1 > sitesDrive - nextData.Position)
                        {
                            exitFilter = (int)(sitesDrive - nextData.Position - 1);
                            dataAction = true;
                        }
                    }

                    packetUpdate = nodeInitialized.Read(effectSettings, 0, exitFilter + 1);
                    nextData.Write(effectSettings, 0, packetUpdate);

                    // Stops on a short read from the input or after a clamped run.
                    if (packetUpdate != exitFilter + 1 || dataAction)
                        break;
                }
                else if (exitFilter > 128)
                {
                    // A repeat run needs one data byte; e.g. control 254 writes it 3 times and 129
                    // writes it 128 times.
                    packetUpdate = nodeInitialized.ReadByte();
                    if (packetUpdate == -1)
                        break;

                    for (int character = 0; character < 257 - exitFilter; character++)
                        nextData.WriteByte((byte)packetUpdate);
                }
            }
            nextData.Position = 0;
        }

        internal static PdfBlockStream EditAspect(Stream nodeInitialized)
        {
            PdfBlockStream messageServer = new PdfBlockStream();
            EditAspect(nodeInitialized, messageServer);
            return messageServer;
        }

        /// <summary>
        /// Combines pairs of characters accepted by BookmarkInvoker.NavigateProcess into single
        /// bytes, the first character giving the high four bits; locationAspect records that a
        /// first half is waiting.
        /// </summary>
        internal static void EditAspect(Stream nodeInitialized, PdfStream nextData)
        {
            int moveAspect = 0;
            int motionStack = 0;
            int controlEffect;
            bool locationAspect = false;
            while (true)
            {
                controlEffect = nodeInitialized.ReadByte();
                if (controlEffect < 0)
                    break;
                if (BookmarkInvoker.NavigateProcess(controlEffect))
                {
                    if (!locationAspect)
                    {
                        moveAspect = BookmarkInvoker.DisconnectForm(controlEffect);
                        locationAspect = true;
                    }
                    else
                    {
                        motionStack = BookmarkInvoker.DisconnectForm(controlEffect);
                        // E.g. values 4 then 10 give (4 << 4) | 10 = 74.
                        motionStack = (moveAspect << 4) | motionStack;
                        nextData.WriteByte((byte)motionStack);
                        locationAspect = false;
                    }
                }
                else
                {
                    // Byte 62 ends the data; a waiting unpaired half is written with a zero low
                    // half, e.g. 7 becomes 0x70.
                    if (controlEffect == 62)
                    {
                        if (!locationAspect)
                            break;

                        motionStack = moveAspect << 4;
                        nextData.WriteByte((byte)motionStack);
                        break;
                    }

                    // Any other character either is skipped or ends decoding, as
                    // ImageSettings.ResolveServer decides.
                    if (!ImageSettings.ResolveServer(controlEffect))
                        break;
                }
            }
            nextData.Position = 0;
        }

        internal static PdfBlockStream DeleteAddin(Stream nodeInitialized)
        {
            PdfBlockStream messageServer = new PdfBlockStream();
            DeleteAddin(nodeInitialized, messageServer);
            return messageServer;
        }

        /// <summary>
        /// Base-85 decoder: characters 33 to 117 are digits 0 to 84, and each group of five digits
        /// becomes four big-endian bytes; pageSettings counts digits in the current group and
        /// actionContainer holds their value.
        /// </summary>
        internal static void DeleteAddin(Stream nodeInitialized, PdfStream nextData)
        {
            int pageSettings = 0;
            int actionContainer = 0;

            while (true)
            {
                int controlEffect = nodeInitialized.ReadByte();
                if (controlEffect < 0)
                    break;

                if (controlEffect >= 33 && controlEffect <= 117)
                {
                    // The fifth digit completes the group. The value can go beyond int range, but
                    // in the default unchecked context it wraps, so the four masked bytes still
                    // hold the low 32 bits.
                    if (pageSettings == 4)
                    {
                        actionContainer = actionContainer * 85 + (controlEffect - 33);
                        nextData.WriteByte((byte)((actionContainer >> 24) & 0xFF));
                        nextData.WriteByte((byte)((actionContainer >> 16) & 0xFF));
                        nextData.WriteByte((byte)((actionContainer >> 8) & 0xFF));
                        nextData.WriteByte((byte)((actionContainer) & 0xFF));
                        actionContainer = 0;
                        pageSettings = 0;
                    }
                    else
                    {
                        actionContainer = actionContainer * 85 + (controlEffect - 33);
                        pageSettings++;
                    }
                }
                else if (controlEffect == 122 && pageSettings == 0)
                {
                    nextData.WriteByte(0);
                    nextData.WriteByte(0);
                    nextData.WriteByte(0);
                    nextData.WriteByte(0);
                }
                else if (controlEffect == 126)
                {
                    // Byte 126 ends the data; one more input byte is read and discarded, and a
                    // partial group is padded with the maximum digit. E.g. two digits are scaled
                    // by 85³, 0xFFFFFF is added and only the top byte is kept; zero or one digit
                    // writes nothing.
                    controlEffect = nodeInitialized.ReadByte();
                    switch (pageSettings)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                        case 2:
                            actionContainer = actionContainer * 85 * 85 * 85 + 0xFFFFFF;
                            nextData.WriteByte((byte)((actionContainer >> 24) & 0xFF));
                            break;
                        case 3:
                            actionContainer = (actionContainer * 85 * 85) + 0xFFFF;
                            nextData.WriteByte((byte)((actionContainer >> 24) & 0xFF));
                            nextData.WriteByte((byte)((actionContainer >> 16) & 0xFF));
                            break;
                        case 4:
                            actionContainer = (actionContainer * 85) + 0xFF;
                            nextData.WriteByte((byte)((actionContainer >> 24) & 0xFF));
                            nextData.WriteByte((byte)((actionContainer >> 16) & 0xFF));
                            nextData.WriteByte((byte)((actionContainer >> 8) & 0xFF));
                            break;
                    }
                    break;
                }
                else
                {
                    if (!ImageSettings.ResolveServer(controlEffect))
                        break;
                }
            }
            nextData.Position = 0;
        }

        /// <summary>
        /// Pushes the input through TreeNodeScope in the direction chosen by childId, 4096 bytes at
        /// a time, then calls BuildFile and UpdateGroup once after the last chunk. Errors are
        /// swallowed and whatever was already written stays. Returns the bytes written since the
        /// output's starting position, then rewinds the output to 0.
        /// </summary>
        private static long BuildPage(Stream nodeInitialized, Stream nextData, ConnectionSite childId)
        {
            long folderSettings = nextData.Position;
            int valuesHost = 4096;
            byte[] valuesActivator = new byte[valuesHost];

            int updateData;
            TreeNodeScope viewResource = new TreeNodeScope(nextData, childId, TreeNodeHelper.parentCancel);
            try
            {
                updateData = nodeInitialized.Read(valuesActivator, 0, valuesHost);
                while (updateData > 0)
                {
                    viewResource.CloseMenuItem(valuesActivator, 0, updateData);
                    updateData = nodeInitialized.Read(valuesActivator, 0, valuesHost);
                }
                viewResource.BuildFile();
                viewResource.UpdateGroup();
            }
            catch { }
            long stateFolder = nextData.Position;
            nextData.Position = 0;
            return stateFolder - folderSettings;
        }

        internal static PdfBlockStream SplitBookmark(Stream nodeInitialized)
        {
            PdfBlockStream messageServer = new PdfBlockStream();
            SplitBookmark(nodeInitialized, messageServer);
            return messageServer;
        }

        /// <summary>
        /// Same compressor direction as ReplaceFile, but a positive return from CloseMenuItem
        /// counts bytes of the last chunk that were not used. The input is moved back by that
        /// count, e.g. 100 of 4096, so the caller reads them next; this needs a seekable input, and
        /// errors are not caught here.
        /// </summary>
        static void SplitBookmark(Stream nodeInitialized, PdfStream nextData)
        {
            int valuesHost = 4096;
            int isCanceledServer = 0;
            byte[] valuesActivator = new byte[valuesHost];
            TreeNodeScope viewResource = new TreeNodeScope(nextData, ConnectionSite.nextData, TreeNodeHelper.parentCancel);
            for (int updateData = nodeInitialized.Read(valuesActivator, 0, valuesHost); updateData > 0; updateData = nodeInitialized.Read(valuesActivator, 0, valuesHost))
            {
                isCanceledServer = viewResource.CloseMenuItem(valuesActivator, 0, updateData);
                if (isCanceledServer > 0)
                {
                    nodeInitialized.Position = nodeInitialized.Position - isCanceledServer;
                    break;
                }
            }
            viewResource.BuildFile();
            viewResource.UpdateGroup();
            nextData.Position = 0;
        }

        /// <summary>
        /// Runs the chain's compressor direction through BuildPage; the byte count is discarded.
        /// </summary>
        internal static PdfBlockStream ReplaceFile(Stream nodeInitialized)
        {
            PdfBlockStream messageServer = new PdfBlockStream();
            long valuesFilter = BuildPage(nodeInitialized, messageServer, ConnectionSite.nextData);
            return messageServer;
        }

        /// <summary>
        /// Writes into the given stream; the count BuildPage returns is dropped.
        /// </summary>
        internal static void ReplaceFile(Stream nodeInitialized, PdfStream nextData)
        {
            long valuesFilter = BuildPage(nodeInitialized, nextData, ConnectionSite.nextData);
        }

        /// <summary>
        /// Rewinds the input, then runs the same direction as FlateEncode into a new block stream.
        /// </summary>
        internal static PdfBlockStream BatchBuildTreeNode(Stream nodeInitialized)
        {
            nodeInitialized.Position = 0;

            PdfBlockStream messageServer = new PdfBlockStream();
            long valuesFilter = BuildPage(nodeInitialized, messageServer, ConnectionSite.nodeInitialized);
            return messageServer;
        }

        /// <summary>
        /// Encodes data using the flate (as defined by the zlib specification) compression algorithm.
        /// </summary>
        /// <param name="input">Source stream.</param>
        /// <param name="output">Output stream.</param>
        /// <returns>Returns the number of bytes written to the output stream.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FlateEncode(Stream input, Stream output)
        {
            // Only the input is rewound; the count is measured from the output's current position,
            // and the output ends rewound to 0.
            input.Position = 0;
            return BuildPage(input, output, ConnectionSite.nodeInitialized);
        }

        /// <summary>
        /// Writes the undone-predictor data into a new block stream and rewinds it.
        /// </summary>
        internal static PdfStream UpdateOptions(Stream nodeInitialized, PdfCosDictionary nextData)
        {
            PdfBlockStream messageServer = new PdfBlockStream();
            UpdateOptions(nodeInitialized, nextData, messageServer, true);
            return messageServer;
        }

        internal static void UpdateOptions(Stream nodeInitialized, PdfCosDictionary nextData, PdfStream childId, bool sessionLength)
        {
            // The first value chooses the case below (default 0); the other three, with defaults
            // 8, 1 and 1, are multiplied into the row length.
            int enabledResolver = nextData.ListActivator(SelectionResolver.NavigateProcess(455700), 0);
            int ruleSettings = nextData.ListActivator(SelectionResolver.NavigateProcess(77510), 8);
            int limitCancel = nextData.ListActivator(SelectionResolver.NavigateProcess(451890), 1);
            int enableCancel = nextData.ListActivator(SelectionResolver.NavigateProcess(452095), 1);
            // Row bytes rounded up, e.g. 8·3·100 = 2400 bits gives 300 bytes and 1·1·10 gives 2.
            // The long math avoids overflow, and validLayout rejects non-positive values or rows
            // beyond int range.
            long rowLength = ((long)ruleSettings * limitCancel * enableCancel + 7) / 8;
            bool validLayout = ruleSettings > 0 && limitCancel > 0 && enableCancel > 0 && rowLength <= int.MaxValue;
            int optionsEnabled = validLayout ? (int)rowLength : 0;
            // Bytes per pixel rounded up, e.g. 8·3 gives 3 and 1·1 gives 1; this is the
            // left-neighbour distance for the row filters.
            int navigateResolver = validLayout ? (int)(((long)ruleSettings * limitCancel + 7) / 8) : 0;
            switch (enabledResolver)
            {
                // Case 0 needs the input to be a PdfBlockStream, because it is cast before
                // WriteTo; values not listed write nothing.
                case 0:
                    (nodeInitialized as PdfBlockStream).WriteTo(childId);
                    break;

                case 1:
                    byte[] targetAction = new byte[65536];
                    while (true)
                    {
                        int dataActivator = nodeInitialized.Read(targetAction, 0, targetAction.Length);
                        if (dataActivator <= 0)
                            break;

                        childId.Write(targetAction, 0, dataActivator);
                    }
                    break;

                case 2:
                    if (validLayout)
                        DisableDrive(nodeInitialized, optionsEnabled, enableCancel, limitCancel, ruleSettings, childId);
                    break;

                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    if (validLayout)
                        DisconnectPartition(nodeInitialized, optionsEnabled, navigateResolver, childId);
                    break;
            };

            // DisconnectForm passes false, so its image stream keeps its written position.
            if (sessionLength)
                childId.Position = 0;
        }

        /// <summary>
        /// Undoes horizontal differencing row by row: nextData is bytes per row, childId pixels per
        /// row, sessionLength components per pixel and containerSet bits per sample.
        /// </summary>
        private static void DisableDrive(Stream nodeInitialized, int nextData, int childId, int sessionLength, int containerSet, PdfStream syncObjectSet)
        {
            byte[] requestSync = new byte[nextData];
            byte[] pageAction = new byte[nextData];
            int[] location = new int[sessionLength];
            for (int u = 0; u < sessionLength; u++)
                location[u] = 0;

            int i;
            int j;

            while (true)
            {
                // Only complete rows are decoded; a trailing partial row is dropped.
                if (nodeInitialized.Read(requestSync, 0, requestSync.Length) < requestSync.Length)
                    break;

                // The output row is cleared because samples narrower than a byte are ORed into it.
                Array.Clear(pageAction, 0, pageAction.Length);

                for (i = 0; i < childId; i++)
                {
                    for (j = 0; j < sessionLength; j++)
                    {
                        int messageData = 0;
                        int syncData = i * sessionLength + j;
                        switch (containerSet)
                        {
                            case 1:
                                // Samples are packed high bits first: with 1 bit, sample s sits in
                                // byte s >> 3 at bit 7 − (s & 7); the 2- and 4-bit cases follow
                                // the same pattern.
                                messageData = (requestSync[syncData >> 3] >> (7 - (syncData & 0x7))) & 0x1;
                                break;

                            case 2:
                                messageData = (requestSync[syncData >> 2] >> ((3 - (syncData & 0x3)) << 1)) & 0x3;
                                break;

                            case 4:
                                messageData = (requestSync[syncData >> 1] >> ((1 - (syncData & 0x1)) << 2)) & 0xF;
                                break;

                            case 8:
                                messageData = requestSync[syncData];
                                break;
                        }

                        // Adds the previous sample of the same component modulo 2^bits; e.g. an
                        // 8-bit row 10, 5, 3 becomes 10, 15, 18, and in 4 bits 12 + 7 gives 3.
                        int containerPage = (messageData + location[j]) % (1 << containerSet);

                        switch (containerSet)
                        {
                            case 1:
                                pageAction[syncData >> 3] |= (byte)(containerPage << (7 - (syncData & 0x7)));
                                break;

                            case 2:
                                pageAction[syncData >> 2] |= (byte)(containerPage << ((3 - (syncData & 0x3)) << 1));
                                break;

                            case 4:
                                pageAction[syncData >> 1] |= (byte)(containerPage << ((1 - (syncData & 0x1)) << 2));
                                break;

                            case 8:
                                pageAction[syncData] = (byte)containerPage;
                                break;
                        }

                        location[j] = containerPage;
                    }
                }
                syncObjectSet.Write(pageAction, 0, pageAction.Length);
                // The running values restart at zero each row, so a row's first pixel is taken as
                // it stands.
                Array.Clear(location, 0, location.Length);
            }
        }

        /// <summary>
        /// Undoes PNG-style row filters: each row is one filter-type byte followed by nextData
        /// bytes, and childId is bytes per pixel. The input is rewound first, and userSettings
        /// holds the previous decoded row, starting as zeros.
        /// </summary>
        private static void DisconnectPartition(Stream nodeInitialized, int nextData, int childId, PdfStream sessionLength)
        {
            byte[] requestSync = new byte[nextData];
            byte[] pageAction = new byte[nextData];
            byte[] userSettings = new byte[nextData];

            nodeInitialized.Position = 0;

            int writeResolver = 0;
            bool disableFilter = true;

            while (disableFilter)
            {
                writeResolver = nodeInitialized.ReadByte();

                int valuesFilter = nodeInitialized.Read(requestSync, 0, nextData);

                switch (writeResolver)
                {
                    case 0:
                        Buffer.BlockCopy(requestSync, 0, pageAction, 0, nextData);
                        Buffer.BlockCopy(pageAction, 0, userSettings, 0, nextData);
                        break;

                    case 1:
                        // Type 1 adds the byte one pixel to the left; the first pixel is copied as
                        // is. E.g. with 3 bytes per pixel, byte 5 gets byte 2 of the decoded row
                        // added.
                        for (int onAction = 0; onAction < childId; onAction++)
                            pageAction[onAction] = requestSync[onAction];

                        for (int fileAction = childId; fileAction < nextData; fileAction++)
                            pageAction[fileAction] = (byte)(requestSync[fileAction] + pageAction[fileAction - childId]);

                        Array.Copy(pageAction, userSettings, nextData);
                        break;

                    case 2:
                        // Type 2 adds the byte directly above, from the previous decoded row.
                        for (int searchAction = 0; searchAction < nextData; searchAction++)
                            pageAction[searchAction] = (byte)(requestSync[searchAction] + userSettings[searchAction]);

                        Array.Copy(pageAction, userSettings, nextData);
                        break;

                    case 3:
                        // Type 3 adds the floor of the mean of left and above, e.g. left 10 and
                        // above 21 add 15; left counts as 0 for the first pixel.
                        for (int memoryAction = 0; memoryAction < childId; memoryAction++)
                            pageAction[memoryAction] = (byte)(requestSync[memoryAction] + userSettings[memoryAction] / 2);

                        for (int tabPage = childId; tabPage < nextData; tabPage++)
                            pageAction[tabPage] = (byte)(requestSync[tabPage] + ((pageAction[tabPage - childId] + userSettings[tabPage]) / 2));

                        Array.Copy(pageAction, userSettings, nextData);
                        break;

                    case 4:
                        // Type 4 adds the BuildFile choice among left, above and upper-left, where
                        // left and upper-left are 0 for the first pixel.
                        for (int formAction = 0; formAction < childId; formAction++)
                            pageAction[formAction] = (byte)(requestSync[formAction] + BuildFile(0, userSettings[formAction], 0));

                        for (int editAction = childId; editAction < nextData; editAction++)
                            pageAction[editAction] = (byte)(requestSync[editAction] + BuildFile(pageAction[editAction - childId], userSettings[editAction], userSettings[editAction - childId]));

                        Array.Copy(pageAction, userSettings, nextData);
                        break;

                    // Any other type, including -1 at end of input, ends the loop.
                    default:
                        disableFilter = false;
                        break;
                }
                // The row is written whenever a type byte was read.
                if (writeResolver >= 0)
                    sessionLength.Write(pageAction, 0, nextData);

                // A short row read ends decoding after that row has been written.
                if (valuesFilter < nextData)
                    disableFilter = false;
            }
        }

        /// <summary>
        /// Undoes seven-pass interlacing: nextData is image width, childId height, sessionLength
        /// bit depth (only 1 or 8; others throw) and containerSet bytes per pixel. All pass rows
        /// are unfiltered into fileUpdate first and then placed into syncObjectSet, which is
        /// returned.
        /// </summary>
        internal static PdfBlockStream CloseMenuItem(Stream nodeInitialized, int nextData, int childId, int sessionLength, int containerSet, PdfBlockStream syncObjectSet)
        {
            int[] scriptActivator = new int[7];
            int[] valuesScript = new int[7];
            // Pass widths and heights; e.g. width 10 gives widths 2, 1, 3, 2, 5, 5, 10, and height
            // 10 gives heights 2, 2, 1, 3, 2, 5, 5.
            scriptActivator[0] = (nextData + 7) / 8;
            valuesScript[0] = (childId + 7) / 8;

            scriptActivator[1] = (nextData + 3) / 8;
            valuesScript[1] = (childId + 7) / 8;

            scriptActivator[2] = (nextData + 3) / 4;
            valuesScript[2] = (childId + 3) / 8;

            scriptActivator[3] = (nextData + 1) / 4;
            valuesScript[3] = (childId + 3) / 4;

            scriptActivator[4] = (nextData + 1) / 2;
            valuesScript[4] = (childId + 1) / 4;

            scriptActivator[5] = nextData / 2;
            valuesScript[5] = (childId + 1) / 2;

            scriptActivator[6] = nextData;
            valuesScript[6] = childId / 2;

            int boolActivator;
            PdfBlockStream fileUpdate = new PdfBlockStream();
            for (int u = 0; u < 7; u++)
            {
                switch (sessionLength)
                {
                    case 1:
                        // Row bytes for this pass: packed bits for depth 1, pixels times bytes per
                        // pixel for depth 8.
                        boolActivator = (scriptActivator[u] + 7) / 8;
                        break;

                    case 8:
                        boolActivator = scriptActivator[u] * containerSet;
                        break;

                    default:
                        throw new Imaging.Png.PngDecodeException(SelectionResolver.NavigateProcess(507204) + sessionLength.ToString());
                }

                // Fresh arrays for each pass, so a pass's first row sees a zero previous row.
                byte[] requestSync = new byte[boolActivator];
                byte[] pageAction = new byte[boolActivator];
                byte[] userSettings = new byte[boolActivator];
                int relativeSize = 0;
                int relativeType = 0;

                while (relativeSize < valuesScript[u])
                {
                    relativeType = nodeInitialized.ReadByte();
                    int valuesFilter = nodeInitialized.Read(requestSync, 0, boolActivator);
                    relativeSize++;

                    switch (relativeType)
                    {
                        case 0:
                            Buffer.BlockCopy(requestSync, 0, pageAction, 0, boolActivator);
                            Buffer.BlockCopy(pageAction, 0, userSettings, 0, boolActivator);
                            break;

                        case 1:
                            // Math.Min keeps rows narrower than one pixel inside the buffer.
                            for (int typeResolver = 0; typeResolver < Math.Min(containerSet, boolActivator); typeResolver++)
                                pageAction[typeResolver] = requestSync[typeResolver];

                            for (int elementResolver = containerSet; elementResolver < boolActivator; elementResolver++)
                                pageAction[elementResolver] = (byte)(requestSync[elementResolver] + pageAction[elementResolver - containerSet]);

                            Array.Copy(pageAction, userSettings, boolActivator);
                            break;

                        case 2:
                            for (int searchResolver = 0; searchResolver < boolActivator; searchResolver++)
                                pageAction[searchResolver] = (byte)(requestSync[searchResolver] + userSettings[searchResolver]);

                            Array.Copy(pageAction, userSettings, boolActivator);
                            break;

                        case 3:
                            for (int enableResolver = 0; enableResolver < Math.Min(containerSet, boolActivator); enableResolver++)
                                pageAction[enableResolver] = (byte)(requestSync[enableResolver] + userSettings[enableResolver] / 2);

                            for (int resolverNavigate = containerSet; resolverNavigate < boolActivator; resolverNavigate++)
                                pageAction[resolverNavigate] = (byte)(requestSync[resolverNavigate] + ((pageAction[resolverNavigate - containerSet] + userSettings[resolverNavigate]) / 2));

                            Array.Copy(pageAction, userSettings, boolActivator);
                            break;

                        case 4:
                            for (int sessionResolver = 0; sessionResolver < Math.Min(containerSet, boolActivator); sessionResolver++)
                                pageAction[sessionResolver] = (byte)(requestSync[sessionResolver] + BuildFile(0, userSettings[sessionResolver], 0));

                            for (int containerResolver = containerSet; containerResolver < boolActivator; containerResolver++)
                                pageAction[containerResolver] = (byte)(requestSync[containerResolver] + BuildFile(pageAction[containerResolver - containerSet], userSettings[containerResolver], userSettings[containerResolver - containerSet]));

                            Array.Copy(pageAction, userSettings, boolActivator);
                            break;
                    }
                    // Decoded rows are appended in pass order; the placement code below reads them
                    // back in that same order.
                    fileUpdate.Write(pageAction, 0, boolActivator);
                }
            }

            fileUpdate.Position = 0;

            switch (sessionLength)
            {
                case 1:
                    boolActivator = (nextData + 7) / 8;
                    // Sizes the output to full rows times height. The helpers OR bits into bytes
                    // read with Peek, so those bytes must start at zero, and they must run in pass
                    // order to consume fileUpdate correctly.
                    syncObjectSet.SetLength(boolActivator * childId);
                    UpdateGroup(syncObjectSet, fileUpdate, valuesScript[0], scriptActivator[0], boolActivator);
                    ExitGroup(syncObjectSet, fileUpdate, valuesScript[1], scriptActivator[1], boolActivator);
                    PrintControl(syncObjectSet, fileUpdate, valuesScript[2], scriptActivator[2], boolActivator);
                    OrderForm(syncObjectSet, fileUpdate, valuesScript[3], scriptActivator[3], boolActivator);
                    ChangeResource(syncObjectSet, fileUpdate, valuesScript[4], scriptActivator[4], boolActivator);
                    FreeAddin(syncObjectSet, fileUpdate, valuesScript[5], scriptActivator[5], boolActivator);
                    ConnectDeployment(syncObjectSet, fileUpdate, valuesScript[6], scriptActivator[6], boolActivator);
                    break;

                case 8:
                    // Each pass pixel is read as containerSet bytes and written at byte (y·width +
                    // x)·containerSet.
                    syncObjectSet.SetLength(nextData * childId * containerSet);
                    byte[] requestSync = new byte[containerSet];
                    int effectSettings = 0;
                    int settingsEnabled = 0;
                    for (int u = 0; u < 7; u++)
                    {
                        for (int formSettings = 0; formSettings < valuesScript[u]; formSettings++)
                        {
                            for (int itemSettings = 0; itemSettings < scriptActivator[u]; itemSettings++)
                            {
                                int valuesFilter = fileUpdate.Read(requestSync, 0, requestSync.Length);
                                // Pass u maps item i of row j to image x, y; e.g. pass 3, item 1,
                                // row 2 lands at x = 6, y = 8.
                                switch (u)
                                {
                                    case 0:
                                        effectSettings = 8 * itemSettings;
                                        settingsEnabled = 8 * formSettings;
                                        break;

                                    case 1:
                                        effectSettings = 8 * itemSettings + 4;
                                        settingsEnabled = 8 * formSettings;
                                        break;

                                    case 2:
                                        effectSettings = 4 * itemSettings;
                                        settingsEnabled = 8 * formSettings + 4;
                                        break;

                                    case 3:
                                        effectSettings = 4 * itemSettings + 2;
                                        settingsEnabled = 4 * formSettings;
                                        break;

                                    case 4:
                                        effectSettings = 2 * itemSettings;
                                        settingsEnabled = 4 * formSettings + 2;
                                        break;

                                    case 5:
                                        effectSettings = 2 * itemSettings + 1;
                                        settingsEnabled = 2 * formSettings;
                                        break;

                                    case 6:
                                        effectSettings = itemSettings;
                                        settingsEnabled = 2 * formSettings + 1;
                                        break;
                                }
                                syncObjectSet.Position = (settingsEnabled * nextData + effectSettings) * containerSet;
                                syncObjectSet.Write(requestSync, 0, requestSync.Length);
                            }
                        }
                    }
                    break;
            }

            return syncObjectSet;
        }

        /// <summary>
        /// Paeth predictor with left, above and upper-left: the distances are |above − upperLeft|,
        /// |left − upperLeft| and |left + above − 2·upperLeft|, and ties favour left, then above.
        /// E.g. 10, 20, 15 gives 5, 5, 0, so it returns 15.
        /// </summary>
        private static int BuildFile(int nodeInitialized, int nextData, int childId)
        {
            int sessionLength = nextData - childId;
            int containerSet = nodeInitialized - childId;
            int syncObjectSet = sessionLength + containerSet;

            int userDataHeader = sessionLength < 0 ? -sessionLength : sessionLength;
            int valuesEnabled = containerSet < 0 ? -containerSet : containerSet;
            int parentCancel = syncObjectSet < 0 ? -syncObjectSet : syncObjectSet;

            if (userDataHeader <= valuesEnabled && userDataHeader <= parentCancel)
                return nodeInitialized;

            if (valuesEnabled <= parentCancel)
                return nextData;

            return childId;
        }

        /// <summary>
        /// Places pass 0 at depth 1: the arguments are target, source, pass height, pass width and
        /// image row bytes. Pixel i of pass row u sets bit 7 of byte i in image row 8u.
        /// </summary>
        static void UpdateGroup(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            int fileStack;
            int searchPage;
            int controlEffect;
            int scriptActivator;
            int urlUpdate;
            int exitFilter;

            for (int u = 0; u < childId; u++)
            {
                for (int w = 0; w < sessionLength; w += 8)
                {
                    controlEffect = nextData.ReadByte();
                    // The last source byte can hold fewer than eight pixels; its padding bits are
                    // never read.
                    exitFilter = Math.Min(8, sessionLength - w);
                    fileStack = w;
                    searchPage = 8 * u;
                    while (exitFilter > 0)
                    {
                        urlUpdate = controlEffect & 0x80;
                        nodeInitialized.Position = (searchPage * containerSet) + fileStack;
                        scriptActivator = nodeInitialized.Peek();
                        scriptActivator = scriptActivator | urlUpdate;
                        nodeInitialized.WriteByte((byte)scriptActivator);
                        fileStack++;
                        controlEffect = controlEffect << 1;
                        exitFilter--;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 1 at depth 1: pixel i lands at x = 8i + 4, which is byte i, bit 3 (0x80 &gt;&gt;
        /// 4), in image row 8u.
        /// </summary>
        static void ExitGroup(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            int fileStack;
            int searchPage;
            int controlEffect;
            int scriptActivator;
            int valuesForm;
            int exitFilter;

            for (int u = 0; u < childId; u++)
            {
                for (int w = 0; w < sessionLength; w += 8)
                {
                    controlEffect = nextData.ReadByte();
                    exitFilter = Math.Min(8, sessionLength - w);
                    fileStack = w;
                    searchPage = 8 * u;
                    while (exitFilter > 0)
                    {
                        valuesForm = (controlEffect & 0x80) >> 4;
                        nodeInitialized.Position = (searchPage * containerSet) + fileStack;
                        scriptActivator = nodeInitialized.Peek();
                        scriptActivator = scriptActivator | valuesForm;
                        nodeInitialized.WriteByte((byte)scriptActivator);
                        fileStack++;
                        controlEffect = controlEffect << 1;
                        exitFilter--;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 2 at depth 1: image rows 8u + 4 and x = 4i, so two pixels share each output byte,
        /// at bits 7 and 3; e.g. source bits 1, 1 give 0x88.
        /// </summary>
        static void PrintControl(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            for (int u = 0; u < childId; u++)
            {
                int valuesForm = 0;
                int searchPage = 4 + 8 * u;
                for (int w = 0; w < sessionLength; w += 8)
                {
                    int controlEffect = nextData.ReadByte();

                    int exitFilter = Math.Min(8, sessionLength - w);
                    int idForm = exitFilter / 2;
                    for (int i = 0; i < idForm; i++)
                    {
                        nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                        int scriptActivator = nodeInitialized.Peek();

                        int urlUpdate = controlEffect & 0x80;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 4;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        nodeInitialized.WriteByte((byte)scriptActivator);
                        valuesForm++;

                    }

                    exitFilter -= idForm * 2;

                    // An odd pixel left over from a source byte goes to bit 7 of the next output
                    // byte.
                    if (exitFilter > 0)
                    {
                        int urlUpdate = controlEffect & 0x80;
                        nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                        int scriptActivator = nodeInitialized.Peek();
                        scriptActivator |= urlUpdate;
                        nodeInitialized.WriteByte((byte)scriptActivator);
                    }
                }
            }
        }

        /// <summary>
        /// Pass 3 at depth 1: image rows 4u and x = 4i + 2, so pixel pairs go to bits 5 and 1 (0x20
        /// and 0x02).
        /// </summary>
        static void OrderForm(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            for (int u = 0; u < childId; u++)
            {
                int valuesForm = 0;
                int searchPage = 4 * u;
                for (int w = 0; w < sessionLength; w += 8)
                {
                    int controlEffect = nextData.ReadByte();

                    int exitFilter = Math.Min(8, sessionLength - w);
                    int idForm = exitFilter / 2;
                    for (int i = 0; i < idForm; i++)
                    {
                        nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                        int scriptActivator = nodeInitialized.Peek();

                        int urlUpdate = (controlEffect & 0x80) >> 2;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 6;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        nodeInitialized.WriteByte((byte)scriptActivator);
                        valuesForm++;

                    }

                    exitFilter -= idForm * 2;

                    if (exitFilter > 0)
                    {
                        int urlUpdate = (controlEffect & 0x80) >> 2;
                        nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                        int scriptActivator = nodeInitialized.Peek();
                        scriptActivator |= urlUpdate;
                        nodeInitialized.WriteByte((byte)scriptActivator);
                    }
                }
            }
        }

        /// <summary>
        /// Pass 4 at depth 1: image rows 4u + 2 and x = 2i, so four pixels per output byte go to
        /// bits 7, 5, 3 and 1; leftover pixels take their shifts from valuesImage.
        /// </summary>
        static void ChangeResource(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            int valuesForm;
            int searchPage;
            int controlEffect;
            int scriptActivator;
            int urlUpdate;
            int exitFilter;

            int[] valuesImage = new int[3] { 0, 2, 4 };
            for (int u = 0; u < childId; u++)
            {
                valuesForm = 0;
                searchPage = 2 + 4 * u;
                int idForm = 0;
                for (int w = 0; w < sessionLength; w += 8)
                {
                    controlEffect = nextData.ReadByte();
                    exitFilter = Math.Min(8, sessionLength - w);
                    int idPage = exitFilter / 4;
                    for (int i = 0; i < idPage; i++)
                    {
                        nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                        scriptActivator = nodeInitialized.Peek();

                        urlUpdate = controlEffect & 0x80;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 2;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 4;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 6;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        nodeInitialized.WriteByte((byte)scriptActivator);
                        valuesForm++;

                    }

                    exitFilter -= idPage * 4;

                    // The partially filled byte is read again and written back once for each
                    // source byte.
                    nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                    scriptActivator = nodeInitialized.Peek();

                    while (exitFilter > 0)
                    {
                        urlUpdate = (controlEffect & 0x80) >> valuesImage[idForm];
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;
                        idForm++;
                        exitFilter--;
                    }

                    nodeInitialized.WriteByte((byte)scriptActivator);
                }
            }
        }

        /// <summary>
        /// Pass 5 at depth 1: image rows 2u and x = 2i + 1, so bits 6, 4, 2 and 0; e.g. source
        /// nibble 1111 gives 0x55.
        /// </summary>
        static void FreeAddin(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            int valuesForm;
            int searchPage;
            int controlEffect;
            int scriptActivator;
            int urlUpdate;
            int exitFilter;

            int[] valuesImage = new int[3] { 1, 3, 5 };
            for (int u = 0; u < childId; u++)
            {
                valuesForm = 0;
                searchPage = 2 * u;
                int idForm = 0;

                for (int w = 0; w < sessionLength; w += 8)
                {
                    controlEffect = nextData.ReadByte();
                    exitFilter = Math.Min(8, sessionLength - w);
                    int idPage = exitFilter / 4;
                    for (int i = 0; i < idPage; i++)
                    {
                        nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                        scriptActivator = nodeInitialized.Peek();

                        urlUpdate = (controlEffect & 0x80) >> 1;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 3;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 5;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        urlUpdate = (controlEffect & 0x80) >> 7;
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;

                        nodeInitialized.WriteByte((byte)scriptActivator);
                        valuesForm++;

                    }

                    exitFilter -= idPage * 4;

                    nodeInitialized.Position = (searchPage * containerSet) + valuesForm;
                    scriptActivator = nodeInitialized.Peek();

                    while (exitFilter > 0)
                    {
                        urlUpdate = (controlEffect & 0x80) >> valuesImage[idForm];
                        scriptActivator |= urlUpdate;
                        controlEffect = controlEffect << 1;
                        idForm++;
                        exitFilter--;
                    }
                    nodeInitialized.WriteByte((byte)scriptActivator);
                }
            }
        }

        /// <summary>
        /// Pass 6 covers every column of odd image rows 2u + 1, so each source row is copied whole;
        /// containerSet here is the row length in bytes.
        /// </summary>
        static void ConnectDeployment(PdfStream nodeInitialized, PdfStream nextData, int childId, int sessionLength, int containerSet)
        {
            int searchPage;
            byte[] requestSync = new byte[containerSet];
            for (int u = 0; u < childId; u++)
            {
                searchPage = 2 * u + 1;
                int valuesFilter = nextData.Read(requestSync, 0, containerSet);
                nodeInitialized.Position = searchPage * containerSet;
                nodeInitialized.Write(requestSync, 0, containerSet);
            }
        }
    }

}
