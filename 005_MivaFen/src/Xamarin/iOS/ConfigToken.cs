/*
 * Splits text into runs of code points that share one script classification, and gives each run
 * its display settings. BatchBuildLine walks the code points of every DiskQueue and asks
 * NavigateProcess for a ResourceSerializer value for each one. It starts a new NodeFactory
 * whenever that value changes, but a value of ResourceSerializer.nextData never starts one. Each
 * run carries a DockingPaneEditor, whose constructor turns the run's value into a matching
 * MemorySerializer value and picks an AddinToken from the queue's text direction. The current run
 * and its value are the only state kept between code points, and both are reset at the end of each
 * DiskQueue.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Holds only static helpers; the empty constructor adds no state.
	/// </summary>
	internal class ConfigToken
	{
        public ConfigToken()
		{
		}

        /// <summary>
        /// Returns at least one NodeFactory per input DiskQueue, because each queue ends by
        /// flushing its current run, even when the queue has no code points and that run is empty;
        /// runs never span two queues. Example, a left-to-right queue of 0x41, 0x0915, 0x0916: 0x41
        /// gives childId, 0x0915 gives containerSet and flushes [0x41], 0x0916 matches, and the end
        /// flushes [0x0915, 0x0916], so two runs.
        /// </summary>
        internal static List<NodeFactory> BatchBuildLine(List<DiskQueue> nodeInitialized)
        {
            List<NodeFactory> nodeFactorys = new List<NodeFactory>();
            // The classification of the current run; nextData here means no classified code point
            // has been seen yet in this queue.
            ResourceSerializer valuesSetEnum = ResourceSerializer.nextData;
            // The code points of the run being built. ToArray copies them into each NodeFactory,
            // so clearing this list afterwards leaves earlier runs untouched.
            List<int> lineCodePoints = new List<int>();
            for (int i = 0; i < nodeInitialized.Count; i++)
            {
                // sessionLength holds the queue's code points and childId holds its text
                // direction; both are read for every code point.
                var codePoints = nodeInitialized[i].sessionLength;
                for (int j = 0; j < codePoints.Length; j++)
                {
                    // The result depends on the queue's direction as well as on the code point, so
                    // the same Latin character is ignored in a right-to-left queue and classified
                    // as childId in a left-to-right one.
                    var candidateEnumValue = NavigateProcess(codePoints[j], nodeInitialized[i].childId);

                    //we have to create new line if enum value doesn't match previous one
                    if (candidateEnumValue == ResourceSerializer.nextData || valuesSetEnum == ResourceSerializer.nextData ||
                        candidateEnumValue == valuesSetEnum)
                    {
                        //candidate enum value is compatible with previous one,
                        //is ignored or this is the first candidate enum value
                        lineCodePoints.Add(codePoints[j]);
                    }
                    else
                    {
                        //enum value is not compatible with previous one 
                        //create a line then create a new line with new addin

                        DockingPaneEditor displayAddin = new DockingPaneEditor(nodeInitialized[i].childId == PdfTextDirection.RightToLeft ? AddinToken.nextData : AddinToken.childId, valuesSetEnum, "");
                        // The run just closed is labelled with valuesSetEnum, which is the value
                        // from before this code point; the current code point then starts the next
                        // run.
                        NodeFactory lineGroup = new NodeFactory(lineCodePoints.ToArray(), displayAddin);
                        nodeFactorys.Add(lineGroup);
                        lineCodePoints.Clear();
                        lineCodePoints.Add(codePoints[j]);
                    }

                    // Ignored code points leave the run's value unchanged. In a right-to-left
                    // queue, 0x05D0, 0x20, 0x05D1 stays one run: 0x20 returns nextData and the run
                    // keeps childNames.
                    if (candidateEnumValue != ResourceSerializer.nextData)
                    {
                        valuesSetEnum = candidateEnumValue;
                    }
                }

                // A run made only of ignored code points keeps valuesSetEnum at nextData, which
                // DockingPaneEditor sends to its default case.
                DockingPaneEditor finalAddin = new DockingPaneEditor(nodeInitialized[i].childId == PdfTextDirection.RightToLeft ? AddinToken.nextData : AddinToken.childId, valuesSetEnum, "");
                NodeFactory finalLine = new NodeFactory(lineCodePoints.ToArray(), finalAddin);
                nodeFactorys.Add(finalLine);
                lineCodePoints.Clear();
                //reset enum (for next line)
                valuesSetEnum = ResourceSerializer.nextData;
            }

            return nodeFactorys;
        }

        /// <summary>
        /// Editing text aspect based on code point and addin text direction
        /// </summary>
        /// <param name="nodeInitialized">Unicode code point value</param>
        /// <param name="nextData">Addin text direction (bidi level)</param>
        /// <returns>
        /// Returns the script enum value for the code point. Nextdata for ignore (keep previous enum value)
        /// </returns>
        internal static ResourceSerializer NavigateProcess(int nodeInitialized, PdfTextDirection nextData)
        {
            // Starts as nextData, so negative values and code points outside every listed range
            // come back as ignored.
            ResourceSerializer valuesSetEnum = ResourceSerializer.nextData;

            // 0x0000 to 0x024F spans Basic Latin through Latin Extended-B; inside this range the
            // direction alone decides between ignored and childId.
            if ((nodeInitialized >= 0)&&(nodeInitialized <= 0x024F))
            {
                if ((nextData == PdfTextDirection.RightToLeft))
                {
                    valuesSetEnum = ResourceSerializer.nextData;
                }
                else
                    valuesSetEnum = ResourceSerializer.childId;
            }
            else if ((nodeInitialized >= 0x0590) && (nodeInitialized <= 0x05ff) ||
                (nodeInitialized >= 0xFB00) && (nodeInitialized <= 0xFB4F))
            {
                valuesSetEnum = ResourceSerializer.childNames;
            }
            else if ((nodeInitialized >= 0x0600) && (nodeInitialized <= 0x06ff) ||
                (nodeInitialized >= 0x0870) && (nodeInitialized <= 0x089f) ||
                (nodeInitialized >= 0x08a0) && (nodeInitialized <= 0x08ff) ||
                (nodeInitialized >= 0xFB50) && (nodeInitialized <= 0xFDFF) ||
                (nodeInitialized >= 0xFE70) && (nodeInitialized <= 0xFEFF) ||
                nodeInitialized >= 0x10EC0 && nodeInitialized <= 0x10EFF)
            {
                valuesSetEnum = ResourceSerializer.valuesList;
            }
            else if ((nodeInitialized >= 0x0900) && (nodeInitialized <= 0x097F) ||
                (nodeInitialized >= 0xA8E0) && (nodeInitialized <= 0xA8FF) ||
                (nodeInitialized >= 0x11B00) && (nodeInitialized <= 0x11B5F))
            {
                valuesSetEnum = ResourceSerializer.containerSet;
            }
            else if ((nodeInitialized >= 0x0980) && (nodeInitialized <= 0x09FF))
            {
                valuesSetEnum = ResourceSerializer.syncObjectSet;
            }
            else if ((nodeInitialized >= 0x0A00) && (nodeInitialized <= 0x0A7F))
            {
                valuesSetEnum = ResourceSerializer.userDataHeader;
            }
            else if ((nodeInitialized >= 0x0A80) && (nodeInitialized <= 0x0AFF))
            {
                valuesSetEnum = ResourceSerializer.valuesEnabled;
            }
            else if ((nodeInitialized >= 0x0B00) && (nodeInitialized <= 0x0B7F))
            {
                valuesSetEnum = ResourceSerializer.parentCancel;
            }
            else if ((nodeInitialized >= 0x0B80) && (nodeInitialized <= 0x0BFF))
            {
                valuesSetEnum = ResourceSerializer.sessionLength;
            }
            else if ((nodeInitialized >= 0x0C00) && (nodeInitialized <= 0x0C7F))
            {
                valuesSetEnum = ResourceSerializer.parentAddress;
            }
            else if ((nodeInitialized >= 0x0C80) && (nodeInitialized <= 0x0CFF))
            {
                valuesSetEnum = ResourceSerializer.filterAvailable;
            }
            else if ((nodeInitialized >= 0x0D00) && (nodeInitialized <= 0x0D7F))
            {
                valuesSetEnum = ResourceSerializer.parentSession;
            }
            else if ((nodeInitialized >= 0x0E00) && (nodeInitialized <= 0x0E7F))
            {
                valuesSetEnum = ResourceSerializer.lineHandle;
            }
            else if ((nodeInitialized >= 0x0E80) && (nodeInitialized <= 0x0EFF))
            {
                valuesSetEnum = ResourceSerializer.rootNames;
            }
            else if ((nodeInitialized >= 0x1000) && (nodeInitialized <= 0x109f)
                || (nodeInitialized >= 0xAA60) && (nodeInitialized <= 0xAA7f)
            || (nodeInitialized >= 0xA9E0) && (nodeInitialized <= 0xA9FF))
            {
                valuesSetEnum = ResourceSerializer.userDataInstance;
            }
            else if ((nodeInitialized >= 0x1780) && (nodeInitialized <= 0x17FF) ||
                (nodeInitialized >= 0x19e0) && (nodeInitialized <= 0x19ff))
            {
                valuesSetEnum = ResourceSerializer.logID;
            }

            // No two of the tested ranges overlap, so each code point matches at most one branch
            // and the order of the else-if chain does not change the result.
            return valuesSetEnum;
        }
    }

    /// <summary>
    /// Display settings for one run: the direction-based AddinToken, the run's ResourceSerializer
    /// value, the MemorySerializer value derived from it, and a string.
    /// </summary>
    internal class DockingPaneEditor
    {
        /// <summary>
        /// Fields and constructor parameters share names but not roles: this field takes the
        /// constructor's second argument and is exposed through EditAspect.
        /// </summary>
        private ResourceSerializer nodeInitialized;
        internal AddinToken nextData;
        /// <summary>
        /// Derived once in the constructor from the ResourceSerializer value and exposed through
        /// DeleteAddin.
        /// </summary>
        private MemorySerializer childId;
        internal string sessionLength;

        internal DockingPaneEditor(AddinToken nodeInitialized, ResourceSerializer nextData, string childId)
        {
            this.nextData = nodeInitialized;
            this.nodeInitialized = nextData;
            // Every value NavigateProcess can return, except nextData, has its own case here.
            switch (nextData)
            {
                case ResourceSerializer.childId:
                    this.childId = MemorySerializer.reasonHeader;
                    break;
                case ResourceSerializer.syncObjectSet:
                    this.childId = MemorySerializer.parentSession;
                    break;
                case ResourceSerializer.containerSet:
                    this.childId = MemorySerializer.timerHandle;
                    break;
                case ResourceSerializer.valuesEnabled:
                    this.childId = MemorySerializer.rootWrapper;
                    break;
                case ResourceSerializer.userDataHeader:
                    this.childId = MemorySerializer.namesLength;
                    break;
                case ResourceSerializer.valuesList:
                    this.childId = MemorySerializer.containerSet;
                    break;
                case ResourceSerializer.childNames:
                    this.childId = MemorySerializer.firstCancel;
                    break;
                case ResourceSerializer.filterAvailable:
                    this.childId = MemorySerializer.nodeAvailable;
                    break;
                case ResourceSerializer.sessionLength:
                    this.childId = MemorySerializer.logDisposed;
                    break;
                case ResourceSerializer.parentAddress:
                    this.childId = MemorySerializer.firstReason;
                    break;
                case ResourceSerializer.parentCancel:
                    this.childId = MemorySerializer.rootReason;
                    break;
                case ResourceSerializer.parentSession:
                    this.childId = MemorySerializer.lockCache;
                    break;
                case ResourceSerializer.lineHandle:
                    this.childId = MemorySerializer.idDisposed;
                    break;
                case ResourceSerializer.rootNames:
                    this.childId = MemorySerializer.firstWrapper;
                    break;
                case ResourceSerializer.userDataInstance:
                    this.childId = MemorySerializer.urlSet;
                    break;
                case ResourceSerializer.logID:
                    this.childId = MemorySerializer.wrapperCache;
                    break;
                // Reached by nextData, which BatchBuildLine passes for runs made only of ignored
                // code points, and by any value without a case above.
                default:
                    this.childId = MemorySerializer.managerEnabled;
                    break;
            }
            // Taken from the third argument; BatchBuildLine always passes an empty string.
            this.sessionLength = childId;
        }

        /// <summary>
        /// Returns the stored ResourceSerializer value unchanged.
        /// </summary>
        internal ResourceSerializer EditAspect
        {
            get { return nodeInitialized; }
        }

        /// <summary>
        /// Returns the MemorySerializer value chosen by the constructor's switch.
        /// </summary>
        internal MemorySerializer DeleteAddin
        {
            get { return childId; }
        }
    }
}
