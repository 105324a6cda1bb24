/*
 * Dequantizes code blocks tile by tile. Each block request is forwarded to the wrapped source. Its
 * sign-magnitude samples are then either shifted down to plain integers (reversible case) or
 * scaled by one step-size factor into int or double samples. FreeComponent or OpenFile must run
 * for the current tile before any request, since they set the tile index and fill parentLock,
 * which the scale factor reads. Geometry and subband queries pass straight through to the source.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Uwp
{

    /// <summary>
    /// Dequantizes the data of a source.
    /// </summary>
    internal class ProcessStack : DriveInvoker
    {
        private const int IntDataType = 3;
        private const int DoubleDataType = 4;

        internal const char cancelInitialized = 'Q';

        /// <summary>
        /// Bit depths of the components after the inverse component transformation.
        /// </summary>
        internal int[] parentLock;

        /// <summary>
        /// The source of the quantized data.
        /// </summary>
        internal MenuContext versionAvailable;

        /// <summary>
        /// Component transformation settings.
        /// </summary>
        private readonly AspectCollection reasonCount;

        /// <summary>
        /// Wavelet filter settings.
        /// </summary>
        private readonly TextFileEditor nextWindow;
        private readonly GroupQueue previousCancel;
        private readonly ProjectSite variableLength;

        /// <summary> Bit depths of the components as given</summary>
        internal int[] keywordsCount;

        /// <summary> Temporary integer block used for floating point requests</summary>
        private LineDesigner activeOptions;

        /// <summary>
        /// Data type of the requested block.
        /// </summary>
        private int keywordsCollection;

        internal ProcessStack(MenuContext lineSet, int[] colorInitialized, ConnectionTable cancelInitialized) : base(lineSet)
        {
            // One bit depth per component is required; a length that differs from the source's
            // component count throws.
            if (colorInitialized.Length != lineSet.SelectPage)
                throw new ArgumentException("Invalid _rb argument");
            versionAvailable = lineSet;
            this.keywordsCount = colorInitialized;
            // Keeps the component-transform, wavelet-filter, step-size and reversibility settings,
            // which are later looked up by tile and component.
            reasonCount = cancelInitialized.colorInitialized;
            nextWindow = cancelInitialized.categoryList;
            previousCancel = cancelInitialized.filterHeader;
            variableLength = cancelInitialized.addressPosition;
        } // end of constructor ProcessStack

        internal virtual int ViewQueue
        {
            get
            {
                return versionAvailable.ViewQueue;
            }
        } // end of ViewQueue

        internal virtual int DeployMenuItem
        {
            get
            {
                return versionAvailable.DeployMenuItem;
            }
        } // end of DeployMenuItem [property]

        /// <summary>
        /// Always returns 0, whatever component is asked for.
        /// </summary>
        internal int EnableStub(int lineSet)
        {
            return 0;
        } // end of EnableStub(int)

        internal StubInvoker DisposeCommand(int lineSet, int colorInitialized, int cancelInitialized, CommandManager generatorAvailable, StubInvoker firstNames)
        {
            // Same as OrderCondition; both entry points dequantize into the given block.
            return OrderCondition(lineSet, colorInitialized, cancelInitialized, generatorAvailable, firstNames);
        } // end of DisposeCommand(int, int, int, CommandManager, StubInvoker)

        internal StubInvoker OrderCondition(int lineSet, int colorInitialized, int cancelInitialized, CommandManager generatorAvailable, StubInvoker firstNames)
        {
            int requestIndex;
            int startIndex;
            int dataIndex = 0;
            // Looked up per tile (this.colorInitialized) and component (lineSet). The reversible
            // flag picks shifting or scaling below, and the derived flag picks how the scale
            // factor is built.
            bool reversible = variableLength.RebuildView(this.colorInitialized, lineSet);
            // Check if the step sizes are derived from a single value
            bool derived = variableLength.CopyTreeNode(this.colorInitialized, lineSet);
            PluginCollection tmpStepSizes = (PluginCollection)previousCancel.OpenPartition(this.colorInitialized, lineSet);
            // The requested block's data type decides where source samples are read from and which
            // array is written.
            keywordsCollection = firstNames.AllocateStream;
            if (reversible)
            {
                // For reversible case case check if provided Data is of type int
                if (keywordsCollection != IntDataType)
                    throw new ArgumentException("Reversible quantizations must use int Data");
            }

            int[] intData = null;
            double[] doubleData = null;
            int[] dataProg = null;
            switch (keywordsCollection)
            {
                case IntDataType:
                    // Int requests are filled in place: the source writes into the same block,
                    // which is then converted element by element.
                    firstNames = versionAvailable.DisposeCommand(lineSet, colorInitialized, cancelInitialized, generatorAvailable, firstNames);
                    intData = (int[])firstNames.RebuildIcon;
                    break;

                case DoubleDataType:
                    // Double requests read the source into a reused int block. That block's
                    // geometry is then copied into the request with offset 0 and scan width equal
                    // to the width, so the output array is compact.
                    activeOptions = (LineDesigner)versionAvailable.OrderCondition(lineSet, colorInitialized, cancelInitialized, generatorAvailable, activeOptions);
                    dataProg = activeOptions.BuildAspect; // Data from progressive source
                    firstNames.outputAvailable = activeOptions.outputAvailable;
                    firstNames.syncObjectToken = activeOptions.syncObjectToken;
                    firstNames.categoryID = activeOptions.categoryID;
                    firstNames.firstNames = activeOptions.firstNames;
                    firstNames.colorHandle = 0;
                    firstNames.containerSet = firstNames.categoryID;
                    firstNames.valuesList = activeOptions.valuesList;
                    doubleData = (double[])firstNames.RebuildIcon;
                    // An existing data array is reused when it holds at least width × height
                    // values; otherwise a new one is created and stored in the block.
                    if (doubleData == null || doubleData.Length < firstNames.categoryID * firstNames.firstNames)
                    { // need a new Data array
                        doubleData = new double[firstNames.categoryID * firstNames.firstNames];
                        firstNames.RebuildIcon = doubleData;
                    }
                    break;
            }

            // Sets the shift 31 - scaled used in both branches; for example, 10 gives a shift of
            // 21.
            int scaled = generatorAvailable.parentOutput;
            if (reversible)
            {
                // Combine sample Data and width scales
                // to account for fixed point representation
                int shift = 31 - scaled; // Operand must be < 32
                if (intData != null)
                {
                    // Samples are sign-magnitude: the sign bit is masked off with int.MaxValue,
                    // the magnitude is shifted, and the sign is reapplied. With shift 21,
                    // 0x00600000 gives 3 and 0x80600000 gives -3.
                    for (int i = intData.Length - 1; i >= 0; i--)
                    {
                        dataIndex = intData[i];
                        if (dataIndex >= 0)
                        {
                            intData[i] = dataIndex >> shift;
                        }
                        else
                        {
                            intData[i] = -((dataIndex & int.MaxValue) >> shift);
                        }
                    }
                }
            }
            else
            {
                // convert subband samples from integer to float
                // Combine sample Data, gain bits, wmsedB and 
                // range normalization factor in one step.
                double mul;
                if (derived)
                {
                    // With derived step sizes only the first step value is used. The exponent is
                    // then corrected by the source's queryCache for this subband minus
                    // generatorAvailable.valuesList.
                    int downShift = versionAvailable.ReduceControl(ResolveAddin, lineSet).queryCache;
                    mul = tmpStepSizes.cancelInitialized[0][0] * (1L << (parentLock[lineSet] + generatorAvailable.firstNames + downShift - generatorAvailable.valuesList)); // range normalization is combined with 1/deltab
                }
                else
                {
                    // Otherwise the step size is looked up by the subband's queryCache and
                    // filterHeader indices.
                    mul = tmpStepSizes.cancelInitialized[generatorAvailable.queryCache][generatorAvailable.filterHeader] * (1L << (parentLock[lineSet] + generatorAvailable.firstNames)); // range normalization is combined with 1/deltab
                }

                int shift = 31 - scaled; // Operand must be < 32
                // Folds the fixed-point scale into one factor. For example, step 0.5 with
                // parentLock 8 and generatorAvailable.firstNames 1 gives 0.5 × 2^9 = 256, and 256
                // / 2^21 = 2^-13 per magnitude unit.
                mul /= (1 << shift); // divide by 2^shift (should produce common dyadic rational)


                switch (keywordsCollection)
                {
                    case IntDataType:
                        if (intData == null)
                            break;

                        for (int i = intData.Length - 1; i >= 0; i--)
                        {
                            dataIndex = intData[i];
                            // Int results are the scaled signed magnitude, truncated toward zero
                            // by the cast.
                            intData[i] = (int)((dataIndex >= 0 ? dataIndex : -(dataIndex & int.MaxValue)) * mul);
                        }
                        break;

                    case DoubleDataType:
                        // Walks both blocks from the last sample backwards. requestIndex is the
                        // compact output index, startIndex the matching index in the temporary
                        // block, and outX the first output index of the current row. After each
                        // row, startIndex also skips the scan-width padding. With width 4, height
                        // 2, offset 10 and scan width 6, outputs 7..4 read 19..16, then outputs
                        // 3..0 read 13..10.
                        int outWidth = firstNames.categoryID;
                        int outHeight = firstNames.firstNames;
                        requestIndex = outWidth * outHeight - 1;
                        startIndex = activeOptions.colorHandle + (outHeight - 1) * activeOptions.containerSet + outWidth - 1;
                        int outX = outWidth * (outHeight - 1);
                        for (; requestIndex >= 0; startIndex -= activeOptions.containerSet - outWidth, outX -= outWidth)
                        {
                            for (; requestIndex >= outX; requestIndex--)
                            {
                                if (dataProg != null)
                                {
                                    dataIndex = dataProg[startIndex];
                                }
                                if (doubleData != null)
                                {
                                    doubleData[requestIndex] = (dataIndex >= 0 ? dataIndex : -(dataIndex & int.MaxValue)) * mul;
                                }
                                startIndex--;
                            }
                        }
                        break;
                } // end of firstNames.AllocateStream
            } // end of else of if(reversible)

            // On the non-reversible path, a data type other than 3 or 4 matches no case, and the
            // block comes back without converted samples.
            return firstNames;
        } // end of OrderCondition

        internal virtual int NavigateNetwork(int lineSet)
        {
            // Valid only after FreeComponent or OpenFile has filled parentLock.
            return parentLock[lineSet];
        } // end of NavigateNetwork

        internal override CommandManager ReduceControl(int lineSet, int colorInitialized)
        {
            return versionAvailable.ReduceControl(lineSet, colorInitialized);
        } // end of ReduceControl(int, int)

        internal override void FreeComponent(int lineSet, int colorInitialized)
        {
            versionAvailable.FreeComponent(lineSet, colorInitialized);
            // Takes the current tile index after the source has moved; every later lookup by tile
            // uses it.
            this.colorInitialized = ResolveAddin;
            int mappingMessage;
            // Mode 0 keeps the given bit depths. Otherwise the wavelet flags of at most three
            // components are counted: exactly three true picks mode 1, none picks mode 2, and any
            // other count throws.
            if ((int)reasonCount.DeployEmulator(this.colorInitialized) == 0)
            {
                mappingMessage = 0;
            }
            else
            {
                int nComp = versionAvailable.SelectPage > 3 ? 3 : versionAvailable.SelectPage;
                int std = 0;
                for (int comp = 0; comp < nComp; comp++)
                {
                    std += nextWindow.RebuildView(this.colorInitialized, comp)?1:0;
                }
                if (std == 3)
                {
                    mappingMessage = 1;
                }
                else if (std == 0)
                {
                    mappingMessage = 2;
                }
                else
                {
                    throw new ArgumentException("Wavelet transformation and component transformation not coherent in tile" + this.colorInitialized);
                }
            }
            // Modes 1 and 2 derive the bit depths through ConfigConverter.RegisterSelection; mode
            // 0 reuses keywordsCount as is.
            switch (mappingMessage)
            {
                case 0:
                    parentLock = keywordsCount;
                    break;

                case 1:
                    parentLock = ConfigConverter.RegisterSelection(keywordsCount, 1, null);
                    break;

                case 2:
                    parentLock = ConfigConverter.RegisterSelection(keywordsCount, 2, null);
                    break;

                default:
                    throw new ArgumentException("Non JPEG 2000 part _ component transformation for tile: " + this.colorInitialized);
            }
        } // end of FreeComponent(int, int)

        internal override void OpenFile()
        {
            versionAvailable.OpenFile();
            colorInitialized = ResolveAddin;
            // Unlike FreeComponent, the mode comes straight from the component-transform setting
            // without checking wavelet filters; any value other than 0, 1 or 2 throws.
            switch ((int)reasonCount.DeployEmulator(colorInitialized))
            {
                case 0:
                    parentLock = keywordsCount;
                    break;

                case 1:
                    parentLock = ConfigConverter.RegisterSelection(keywordsCount, 1, null);
                    break;

                case 2:
                    parentLock = ConfigConverter.RegisterSelection(keywordsCount, 2, null);
                    break;

                default:
                    throw new ArgumentException("Non JPEG 2000 part _ component transformation for tile: " + colorInitialized);
            }
        } // end of OpenFile()

    } // end of class ProcessStack
} // end of MivaFen.Uwp
