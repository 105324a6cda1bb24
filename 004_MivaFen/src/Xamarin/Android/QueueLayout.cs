/*
 * Splits paragraphs of Unicode code points into runs that each share one writing script, so each
 * run can carry a single script setting. FreeDialog walks every paragraph's code points and asks
 * OpenNode which Unicode block each belongs to. It closes the open run whenever a code point of a
 * different known script follows, while code points classed as rootContainer join whichever run is
 * open. Each closed run becomes a BitmapInfo paired with a DomainLayout, which records the
 * paragraph direction and script and derives a ClientSettings code from that script.
 */
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Xamarin.Android
{
    class QueueLayout
    {
        /// <summary>
        /// Returns the runs in text order. Worked example for a left-to-right paragraph "a",
        /// U+05D0, "b": 'a' opens a containerCache run, U+05D0 (Hebrew) closes it and opens a
        /// messageCount run, and 'b' closes that and opens another containerCache run. The flush at
        /// the paragraph's end then adds it, giving three runs.
        /// </summary>
        internal static List<BitmapInfo> FreeDialog(List<OptionsFactory> paragraphs)
        {
            DomainLayout layout = null;
            BitmapInfo run = null;

            List<BitmapInfo> runs = new List<BitmapInfo>();

            // rootContainer here means no script has been seen yet in the current paragraph. It is
            // reset at each paragraph end.
            PartitionCollection currentScript = PartitionCollection.rootContainer;
            List<int> codePoints = new List<int>();

            for (int i = 0; i < paragraphs.Count; i++)
            {
                int[] text = paragraphs[i].cancelEnabled;

                for (int j = 0; j < text.Length; j++)
                {
                    PartitionCollection script = OpenNode(text[j], paragraphs[i].containerCache);

                    // The code point joins the open run if it is script-neutral, if no script has
                    // been seen yet, or if it matches the open run's script. So leading neutral
                    // characters attach to the first scripted run.
                    if (script == PartitionCollection.rootContainer || currentScript == PartitionCollection.rootContainer || script == currentScript)
                    {
                        codePoints.Add(text[j]);
                    }
                    else
                    {
                        // RightToLeft paragraphs map to DialogContext.cancelEnabled. Every other
                        // direction maps to DialogContext.lastName.
                        DialogContext direction = paragraphs[i].containerCache == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? DialogContext.cancelEnabled : DialogContext.lastName;

                        // The layout uses currentScript, the script of the run being closed, not
                        // the script of the code point that caused the split.
                        layout = new DomainLayout(direction, currentScript, "");

                        run = new BitmapInfo(codePoints.ToArray(), layout);

                        runs.Add(run);
                        codePoints.Clear();

                        codePoints.Add(text[j]);
                    }

                    // Neutral code points never change currentScript, so "a b" with a space in
                    // between stays one run.
                    if (script != PartitionCollection.rootContainer)
                    {
                        currentScript = script;
                    }
                }

                // Runs never span paragraphs. An empty paragraph still adds one run with an empty
                // code point array and a rootContainer script.
                DialogContext paragraphDirection = paragraphs[i].containerCache == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? DialogContext.cancelEnabled : DialogContext.lastName;

                layout = new DomainLayout(paragraphDirection, currentScript, "");

                run = new BitmapInfo(codePoints.ToArray(), layout);

                runs.Add(run);

                codePoints.Clear();
                // Each paragraph starts over with no known script.
                currentScript = PartitionCollection.rootContainer;
            }

            return runs;
        }

        /// <summary>
        /// Classifies one code point by Unicode block ranges. Any code point outside every listed
        /// range, such as Cyrillic or CJK, returns rootContainer and is treated as neutral by
        /// FreeDialog.
        /// </summary>
        internal static PartitionCollection OpenNode(int codePoint, Graphics.Text.PdfTextDirection direction)
        {
            PartitionCollection script = PartitionCollection.rootContainer;

            // U+0000–U+024F spans Basic Latin through Latin Extended-B, and its result depends on
            // direction. In a RightToLeft paragraph these code points are neutral, so "U+05D0 a"
            // stays one messageCount run. Otherwise they are containerCache.
            if (codePoint >= 0x000000 && codePoint <= 0x00024F)
            {
                if (direction == Graphics.Text.PdfTextDirection.RightToLeft)
                {
                    script = PartitionCollection.rootContainer;
                }
                else
                {
                    script = PartitionCollection.containerCache;
                }
            }
            else if (codePoint >= 0x000590 && codePoint <= 0x0005FF || codePoint >= 0x00FB00 && codePoint <= 0x00FB4F)
            {
                // Covers the Hebrew block and the Alphabetic Presentation Forms block
                // U+FB00–U+FB4F.
                script = PartitionCollection.messageCount;
            }
            else if (codePoint >= 0x000600 && codePoint <= 0x0006FF || codePoint >= 0x000870 && codePoint <= 0x00089F || codePoint >= 0x0008A0 && codePoint <= 0x0008FF || codePoint >= 0x00FB50 && codePoint <= 0x00FDFF || codePoint >= 0x00FE70 && codePoint <= 0x00FEFF || codePoint >= 0x010EC0 && codePoint <= 0x010EFF)
            {
                // Covers Arabic, Arabic Extended-A, -B and -C, and both Arabic Presentation Forms
                // blocks.
                script = PartitionCollection.nextManager;
            }
            else if (codePoint >= 0x000900 && codePoint <= 0x00097F || codePoint >= 0x00A8E0 && codePoint <= 0x00A8FF || codePoint >= 0x011B00 && codePoint <= 0x011B5F)
            {
                // Covers Devanagari, Devanagari Extended and Devanagari Extended-A.
                script = PartitionCollection.outputList;
            }
            else if (codePoint >= 0x000980 && codePoint <= 0x0009FF)
            {
                script = PartitionCollection.activeCancel;
            }
            else if (codePoint >= 0x000A00 && codePoint <= 0x000A7F)
            {
                script = PartitionCollection.optionsMap;
            }
            else if (codePoint >= 0x000A80 && codePoint <= 0x000AFF)
            {
                script = PartitionCollection.reasonHeader;
            }
            else if (codePoint >= 0x000B00 && codePoint <= 0x000B7F)
            {
                script = PartitionCollection.pathEnabled;
            }
            else if (codePoint >= 0x000B80 && codePoint <= 0x000BFF)
            {
                script = PartitionCollection.cancelEnabled;
            }
            else if (codePoint >= 0x000C00 && codePoint <= 0x000C7F)
            {
                script = PartitionCollection.lastName;
            }
            else if (codePoint >= 0x000C80 && codePoint <= 0x000CFF)
            {
                script = PartitionCollection.parentValues;
            }
            else if (codePoint >= 0x000D00 && codePoint <= 0x000D7F)
            {
                script = PartitionCollection.nextOptions;
            }
            else if (codePoint >= 0x000E00 && codePoint <= 0x000E7F)
            {
                script = PartitionCollection.nodeID;
            }
            else if (codePoint >= 0x000E80 && codePoint <= 0x000EFF)
            {
                script = PartitionCollection.address;
            }
            else if (codePoint >= 0x001000 && codePoint <= 0x00109F || codePoint >= 0x00AA60 && codePoint <= 0x00AA7F || codePoint >= 0x00A9E0 && codePoint <= 0x00A9FF)
            {
                // Covers Myanmar and Myanmar Extended-A and -B.
                script = PartitionCollection.colorAvailable;
            }
            else if (codePoint >= 0x001780 && codePoint <= 0x0017FF || codePoint >= 0x0019E0 && codePoint <= 0x0019FF)
            {
                // Covers Khmer and Khmer Symbols.
                script = PartitionCollection.lastGenerator;
            }

            return script;
        }
    }

    /// <summary>
    /// Holds the layout settings for one run: a direction, a script, a ClientSettings code derived
    /// from the script, and a language string.
    /// </summary>
    class DomainLayout
    {
        private PartitionCollection script;
        internal DialogContext rootContainer;
        private ClientSettings scriptCode;
        internal string cancelEnabled;

        internal DomainLayout(DialogContext direction, PartitionCollection script, string language)
        {
            this.rootContainer = direction;
            this.script = script;

            // Each script OpenNode can return other than rootContainer has its own case here.
            switch (script)
            {
                case PartitionCollection.containerCache:
                    this.scriptCode = ClientSettings.pathHandle;
                    break;
                case PartitionCollection.nextManager:
                    this.scriptCode = ClientSettings.outputList;
                    break;
                case PartitionCollection.activeCancel:
                    this.scriptCode = ClientSettings.nextOptions;
                    break;
                case PartitionCollection.outputList:
                    this.scriptCode = ClientSettings.firstFont;
                    break;
                case PartitionCollection.reasonHeader:
                    this.scriptCode = ClientSettings.cancelInstance;
                    break;
                case PartitionCollection.optionsMap:
                    this.scriptCode = ClientSettings.pathLength;
                    break;
                case PartitionCollection.parentValues:
                    this.scriptCode = ClientSettings.uriID;
                    break;
                case PartitionCollection.cancelEnabled:
                    this.scriptCode = ClientSettings.userDataCount;
                    break;
                case PartitionCollection.lastName:
                    this.scriptCode = ClientSettings.managerDisposed;
                    break;
                case PartitionCollection.pathEnabled:
                    this.scriptCode = ClientSettings.rootCategory;
                    break;
                case PartitionCollection.nextOptions:
                    this.scriptCode = ClientSettings.versionCount;
                    break;
                case PartitionCollection.nodeID:
                    this.scriptCode = ClientSettings.variableEnabled;
                    break;
                case PartitionCollection.address:
                    this.scriptCode = ClientSettings.generator;
                    break;
                case PartitionCollection.colorAvailable:
                    this.scriptCode = ClientSettings.syncObjectSet;
                    break;
                case PartitionCollection.messageCount:
                    this.scriptCode = ClientSettings.activeLock;
                    break;
                case PartitionCollection.lastGenerator:
                    this.scriptCode = ClientSettings.timerInstance;
                    break;
                // rootContainer, and any other value with no case above, maps to
                // ClientSettings.colorID.
                default:
                    this.scriptCode = ClientSettings.colorID;
                    break;
            }

            // FreeDialog always passes an empty string here.
            cancelEnabled = language;
        }

        /// <summary>
        /// Returns the script exactly as it was passed to the constructor.
        /// </summary>
        internal PartitionCollection QuoteSolution
        {
            get { return script; }
        }

        /// <summary>
        /// Returns the ClientSettings code chosen by the switch in the constructor.
        /// </summary>
        internal ClientSettings ExtractDisk
        {
            get { return scriptCode; }
        }
    }

    /// <summary>
    /// Holds only integer constants. versionCache and cancelEnabled share the value 0.
    /// </summary>
    class DialogCollection
    {
        internal const int versionCache = 0;
        internal const int rootContainer = 1;
        internal const int containerCache = 2;
        internal const int cancelEnabled = 0;
    }
}
