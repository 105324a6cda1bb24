/*
 * Converts decoded image components through a colour profile. The constructor picks a profile
 * reader by component count (one or three), checks the profile kind and builds the matching
 * converter. Each block request then pulls every component from rootAddress, rescales and clamps
 * its samples into per-component input blocks, and runs the converter once. Only the converted
 * block for the requested component is handed back. Requests must be int (type 3) or double (type
 * 4) blocks; any other type throws.
 */
using System;

namespace MivaFen.Uwp
{
    internal class GroupType : DialogEditor
    {
        private const int IntDataType = 3;
        private const int DoubleDataType = 4;

        internal const char childSyncObject = '_';

        /// <summary>
        /// The color profile of the image.
        /// </summary>
        internal StreamService keywordsEnabled;

        /// <summary>
        /// Information read from the color profile.
        /// </summary>
        internal QueueResolver addressSet;

        /// <summary>
        /// Line separator.
        /// </summary>
        protected internal static readonly string idDisposed = Environment.NewLine;

        /// <summary>
        /// Profile information used by the converter.
        /// </summary>
        private readonly QueueResolver urlCollection;

        /// <summary>
        /// The profile converter for the components.
        /// </summary>
        private readonly object nextTimer;

        /// <summary>
        /// Output blocks for double data.
        /// </summary>
        private BookmarkAttribute[] categoryLength;

        /// <summary>
        /// Output blocks for int data.
        /// </summary>
        private LineDesigner[] wrapperToken;

        /// <summary> Creates the converter for the given source and profile settings.
        /// </summary>  
        protected internal GroupType(IconEditor lineSet, StreamQueue colorInitialized) : base(lineSet, colorInitialized)
        {
            // Allocates one int and one double output block per component. ChangeComponent and the
            // converter index these arrays by component without null checks, so this has to run
            // before any request.
            NavigateBuilder();
            // Reads the profile and checks its kind against the component count. Counts other than
            // one or three throw here, so the converter choice below only ever sees 1 or 3.
            urlCollection = SelectPage(colorInitialized);

            if (childSession == 1)
            {
                // With a single component, the converter gets the upper clamp bound
                // (activeVariable[0]) and the level offset (valuesHandle[0]) alongside the
                // profile.
                nextTimer = new AssemblyInfo(urlCollection, activeVariable[0], valuesHandle[0]);
            }
            else
            {
                // For three components, the converter gets the whole bound array. The runtime type
                // of nextTimer follows childSession and is cast the same way in ChangeComponent.
                nextTimer = new BitmapResolver(urlCollection, activeVariable);
            }
        } // end of constructor GroupType

        /// <summary>
        /// Factory that wraps the given source in a new converter. It throws if the profile or the
        /// component count does not fit.
        /// </summary>
        internal static IconEditor CloseComponent(IconEditor lineSet, StreamQueue colorInitialized)
        {
            return new GroupType(lineSet, colorInitialized);
        } // end of CloseComponent(IconEditor, StreamQueue)

        internal override StubInvoker ChangeComponent(StubInvoker lineSet, int colorInitialized)
        {
            // Any component count other than one or three skips the profile step and returns the
            // source's block from rootAddress.
            if ((childSession != 1) && (childSession != 3))
            {
                return rootAddress.ChangeComponent(lineSet, colorInitialized);
            }
            // Data type of the requested block. Every component is fetched and rescaled in this
            // type before the requested one is returned.
            int requestIndex = lineSet.AllocateStream;
            int outWidth;
            for (int tindex = 0; tindex < childSession; tindex++)
            {
                int shift = rootAddress.ChangeMethod(tindex); // equivalent division by 2^(nbits - 1)
                int downSampledST = valuesHandle[tindex];
                int komp = activeVariable[tindex];
                int outX, outY;
                switch (requestIndex)
                {
                    case IntDataType:
                        ToggleDisk(optionsID[tindex], lineSet);
                        ToggleDisk(wrapperToken[tindex], lineSet);
                        ToggleDisk(nextColor[tindex], lineSet);
                        ResolveAddin = lineSet;
                        // The converter's input array for this component receives the rescaled
                        // samples. The source block is fetched fresh from rootAddress, and its raw
                        // array is read.
                        generatorID[tindex] = (int[])optionsID[tindex].RebuildIcon;
                        nextColor[tindex] = (LineDesigner)rootAddress.BuildWindow(nextColor[tindex], tindex);
                        userDataMap[tindex] = nextColor[tindex].BuildAspect;
                        // Copies row by row. j1 is the row's first source index (source offset
                        // plus y times its scan width), and outWidth is the index just past its
                        // last sample. outX walks the request's own offset and scan width.
                        for (int y = 0; y < lineSet.firstNames; y++)
                        {
                            int j1 = nextColor[tindex].colorHandle + y * nextColor[tindex].containerSet;
                            outWidth = j1 + nextColor[tindex].categoryID;
                            outX = lineSet.colorHandle + y * lineSet.containerSet;
                            outY = j1;
                            for (; outY < outWidth; outY++)
                            {
                                // Each sample is shifted right, offset by the level and clamped to
                                // [0, komp]. With shift 2, offset 128 and komp 255: -100 gives -25
                                // + 128 = 103, and 600 gives 150 + 128 = 278, clamped to 255.
                                int jsample = (userDataMap[tindex][outY] >> shift) + downSampledST;
                                generatorID[tindex][outX] = jsample < 0 ? 0 : (jsample > komp) ? komp : jsample;
                                outX++;
                            }
                        }
                        break;

                    case DoubleDataType:
                        ToggleDisk(sessionInitialized[tindex], lineSet);
                        ToggleDisk(categoryLength[tindex], lineSet);
                        ToggleDisk(versionCount[tindex], lineSet);
                        ResolveAddin = lineSet;
                        variableList[tindex] = (double[])sessionInitialized[tindex].RebuildIcon;
                        versionCount[tindex] = (BookmarkAttribute)rootAddress.BuildWindow(versionCount[tindex], tindex);
                        currentTimer[tindex] = versionCount[tindex].ResolveDeployment;
                        for (int y = 0; y < lineSet.firstNames; y++)
                        {
                            int j1 = versionCount[tindex].colorHandle + y * versionCount[tindex].containerSet;
                            outWidth = j1 + versionCount[tindex].categoryID;
                            outX = lineSet.colorHandle + y * lineSet.containerSet;
                            outY = j1;
                            for (; outY < outWidth; outY++)
                            {
                                // Same rescale as the int path, dividing by 1 << shift instead of
                                // shifting, then clamping to [0, komp].
                                double jsampledouble = currentTimer[tindex][outY] / (1 << shift) + downSampledST;
                                variableList[tindex][outX] = jsampledouble < 0 ? 0 : (jsampledouble > komp) ? komp : jsampledouble;
                                outX++;
                            }
                        }
                        break;

                    default:
                        throw new ArgumentException("Invalid source datablock Type");
                }
            }
            // All components now sit in the converter's input blocks. The conversion runs once
            // over them, and only the requested component's output is returned.
            switch (requestIndex)
            {
                case IntDataType:
                    // Create new DataBlkInt for returning data
                    if (childSession == 1)
                    {
                        ((AssemblyInfo)nextTimer).ShowBuilder(optionsID[colorInitialized], wrapperToken[colorInitialized]);
                    }
                    else
                    {
                        ((BitmapResolver)nextTimer).UncheckSelection(optionsID, wrapperToken);
                    }
                    // The request takes the source block's valuesList and the converted output
                    // array, in place of its own data array.
                    lineSet.valuesList = nextColor[colorInitialized].valuesList;
                    lineSet.RebuildIcon = (wrapperToken[colorInitialized].RebuildIcon);
                    break;

                case DoubleDataType:
                    if (childSession == 1)
                    {
                        ((AssemblyInfo)nextTimer).ShowBuilder(sessionInitialized[colorInitialized], categoryLength[colorInitialized]);
                    }
                    else
                    {
                        ((BitmapResolver)nextTimer).UncheckSelection(sessionInitialized, categoryLength);
                    }
                    lineSet.valuesList = versionCount[colorInitialized].valuesList;
                    lineSet.RebuildIcon = (categoryLength[colorInitialized].RebuildIcon);
                    break;

                default:
                    throw new ArgumentException("invalid source datablock Type");
            }
            // Sets offset 0 and a scan width equal to the block width, since the returned output
            // array is laid out compactly.
            lineSet.colorHandle = 0;
            lineSet.containerSet = lineSet.categoryID;
            return lineSet;
        } // end of ChangeComponent(StubInvoker, int)

        internal override StubInvoker BuildWindow(StubInvoker lineSet, int colorInitialized)
        {
            // Both request entry points share the same conversion.
            return ChangeComponent(lineSet, colorInitialized);
        } // end of BuildWindow(StubInvoker, int)

        /// <summary> Creates the output blocks for each component.
        /// </summary>
        private void NavigateBuilder()
        {
            wrapperToken = new LineDesigner[childSession];
            categoryLength = new BookmarkAttribute[childSession];
            for (int i = 0; i < childSession; i++)
            {
                wrapperToken[i] = new LineDesigner();
                categoryLength[i] = new BookmarkAttribute();
            }
        } // end of NavigateBuilder

        private QueueResolver SelectPage(StreamQueue lineSet)
        {
            // Each allowed component count has its own profile reader and an expected ShowBuilder
            // value: 0 for one component, 1 for three. A mismatch throws.
            switch (childSession)
            {
                case 1:
                    keywordsEnabled = SelectionEditor.EditCondition(lineSet);
                    addressSet = keywordsEnabled.RebuildView();
                    if (addressSet.ShowBuilder != 0)
                    {
                        throw new ArgumentException("wrong ICCProfile Type for image");
                    }
                    break;

                case 3:
                    keywordsEnabled = StoreService.EditCondition(lineSet);
                    addressSet = keywordsEnabled.RebuildView();
                    if (addressSet.ShowBuilder != 1)
                    {
                        throw new ArgumentException("wrong ICCProfile Type for image");
                    }
                    break;

                default:
                    throw new ArgumentException("illegal number of components (" + childSession + ") in image");
            }
            return addressSet;
        } // end of SelectPage
    } // end of class GroupType

} // end of MivaFen.Uwp
