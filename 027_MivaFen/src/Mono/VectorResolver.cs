/*
 * Walks a PDF content stream in one of two modes chosen by IncreasePane. In extract mode, SavePage
 * collects a string entry from each BeginMarkedContentPropertyList dictionary whose
 * ProcessBookmark(439) entry matches a set value, and stores it in ExitDomain. It also parses
 * matching form XObjects with a child resolver and merges that resolver's strings, and skips over
 * inline image data. In filter mode, UncheckBuilder copies the raw bytes of each operator into
 * ExtractControl, dropping everything from such a matching block through its balancing
 * EndMarkedContent. lastWrapper and currentLog carry that block state from one operator callback
 * to the next.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;

namespace MivaFen.Mono
{
    internal class VectorResolver : PdfContentParser
    {
        /// <summary>
        /// Starts with an empty string list and output stream, a 16384-byte copy buffer, zero
        /// nesting depth, and currentLog at -1, meaning no skipped block is open.
        /// </summary>
        internal VectorResolver(PdfContentStreamContainer wrapper, byte[] pathEnabled) : base(wrapper, pathEnabled)
        {
            activeData = new List<string>();
            valuesLength = new PdfBlockStream();
            previousVersion = new byte[16384];
            lastWrapper = 0;
            currentLog = -1;
        }

        /// <summary>
        /// True selects filter mode and false selects extract mode; HandleOperator reads it for
        /// every operator, so it must be set before parsing starts.
        /// </summary>
        internal bool IncreasePane
        {
            get
            {
                return versionSet;
            }
            set
            {
                versionSet = value;
            }
        }

        /// <summary>
        /// Filter mode appends to whatever stream is held here, so a caller can swap the stream
        /// before parsing.
        /// </summary>
        internal PdfBlockStream ExtractControl
        {
            get
            {
                return valuesLength;
            }
            set
            {
                valuesLength = value;
            }
        }

        /// <summary>
        /// Strings gathered in extract mode, including those from nested forms, in the order they
        /// occur in the stream.
        /// </summary>
        internal List<string> ExitDomain
        {
            get
            {
                return activeData;
            }
        }

        #region PdfContentParser class Members

        /// <summary>
        /// Routes each operator to one handler only: extract mode never writes to ExtractControl,
        /// and filter mode never adds to ExitDomain.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (versionSet)
            {
                // only filter
                UncheckBuilder(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                // only extract and inline
                SavePage(op, doubleOperands, objectOperands, ancestors);
            }
        }

        #endregion

        internal void SavePage(PdfContentStreamOperatorType wrapper, double[] pathEnabled, List<PdfCosObject> sessionSet, HashSet<PdfCosDictionary> managerHeader)
        {
            if (wrapper == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName GetTemplateAsPane = (sessionSet[0] as PdfCosName);
                PdfCosStream proceedPane = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.XObject, GetTemplateAsPane) as PdfCosStream;
                if (proceedPane != null)
                {
                    // A stream is parsed only if its ProcessBookmark(439) entry equals
                    // ProcessBookmark(14729); any other XObject is ignored.
                    if (proceedPane.SortActivator(BookmarkList.ProcessBookmark(439), "") == BookmarkList.ProcessBookmark(14729))
                    {
                        if (managerHeader.Contains(proceedPane))
                        {
                            // loop has been found, skip
                            return;
                        }

                        // The form is added before the child parse and removed after it, so the
                        // set holds only the current chain of forms; a form used again by a
                        // sibling is still visited, but a form that reaches itself is cut off.
                        bool GetLeadingPane = managerHeader.Add(proceedPane);

                        // since the spec does not explicity specify the resources parent as PdfCosXObjectForm
                        // (although, implied), we add an explicit parent ourselves.
                        proceedPane[PdfNames.Parent] = (context as PdfCosDictionary);

                        // The child shares the container and work buffer and inherits the mode;
                        // its strings are appended after it finishes, which keeps stream order.
                        VectorResolver SetValuePanePane = new VectorResolver(contentStreamContainer, workBuffer);
                        SetValuePanePane.Context = proceedPane;
                        SetValuePanePane.IncreasePane = versionSet;
                        SetValuePanePane.ParseContent(proceedPane.DecodedStream, false, true, managerHeader);
                        // Parent is cleared once parsing ends so the form stream no longer carries
                        // the link added above.
                        proceedPane[PdfNames.Parent] = null;

                        for (int GoPane = 0; GoPane < SetValuePanePane.ExitDomain.Count; ++GoPane)
                        {
                            activeData.Add(SetValuePanePane.ExitDomain[GoPane]);
                        }

                        bool checkSpy = managerHeader.Remove(proceedPane);
                    }
                }
            }
            else if (wrapper == PdfContentStreamOperatorType.BeginImage)
            {
                // Reading the inline image dictionary moves the stream past it; the returned
                // dictionary is not used here.
                PdfCosDictionary ImageContainmentAreaCurve = messageMap.ListActivity(workBuffer, 0, 0);
                // A CR directly followed by LF is consumed as a pair, so the scan starts at the
                // LF.
                int watchOverall = messageMap.PublishTeltanex.ReadByte();
                if (watchOverall == 13 && messageMap.PublishTeltanex.Peek() == 10)
                {
                    watchOverall = messageMap.PublishTeltanex.ReadByte();
                }

                int chargesVersion = 0;
                // Scans image data until an end marker or the end of the stream, leaving the
                // stream just after the 'I'.
                while (watchOverall != -1)
                {
                    if (watchOverall == 69) // 'E'
                    {
                        watchOverall = messageMap.PublishTeltanex.ReadByte();
                        if (watchOverall == 73) // 'I'
                        {
                            // The bytes before and after must both pass the check. For example,
                            // 0x20 'E' 'I' 0x0A ends the scan if BuilderToken.PublishTeltanex
                            // accepts 0x20 and 0x0A, while an 'EI' pair inside the image bytes
                            // with other neighbours does not.
                            if (BuilderToken.PublishTeltanex(messageMap.PublishTeltanex.Peek()) &&
                                (BuilderToken.PublishTeltanex(chargesVersion) || chargesVersion == 62 || chargesVersion == 126)) // ' ', 0x0a, 0x0d, 0x3e, 0x7e
                            {
                                break;
                            }
                        }
                    }

                    chargesVersion = watchOverall;
                    watchOverall = messageMap.PublishTeltanex.ReadByte();
                }
            }
            else if (wrapper == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The property list dictionary is the second operand; with fewer operands nothing
                // is recorded.
                if (sessionSet.Count > 1)
                {
                    PdfCosDictionary MapperAdorner = (sessionSet[1] as PdfCosDictionary);
                    if (MapperAdorner != null && MapperAdorner.SortActivator(BookmarkList.ProcessBookmark(439), "") == BookmarkList.ProcessBookmark(450420))
                    {
                        string FrameBorder = MapperAdorner.SortActivator(BookmarkList.ProcessBookmark(451928), "");
                        // Empty values are not added to the list.
                        if (FrameBorder != "")
                        {
                            activeData.Add(FrameBorder);
                        }
                    }
                }
            }
        }

        internal void UncheckBuilder(PdfContentStreamOperatorType wrapper, double[] pathEnabled, List<PdfCosObject> sessionSet, HashSet<PdfCosDictionary> managerHeader)
        {
            // Length of the current operator's source span, measured from the parser's start and
            // end offsets.
            long operatorSize = operatorEndIndex - operatorStartIndex;
            if (wrapper == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside a skipped block, every nested opening raises the depth so the matching
                // closing can be found.
                if (lastWrapper > 0)
                {
                    lastWrapper++;
                }
                else
                {
                    if (sessionSet.Count > 1)
                    {
                        PdfCosDictionary MapperAdorner = (sessionSet[1] as PdfCosDictionary);
                        if (MapperAdorner != null)
                        {
                            if (MapperAdorner.SortActivator(BookmarkList.ProcessBookmark(439), "") == BookmarkList.ProcessBookmark(450420))
                            {
                                // Entering a matching block sets depth 1 and records its start;
                                // the opening operator itself is then not copied, because the
                                // depth is no longer 0 below.
                                lastWrapper++;
                                currentLog = operatorStartIndex;
                            }
                        }
                    }
                }
            }
            else if (wrapper == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (lastWrapper > 0)
                {
                    lastWrapper++;
                }
            }
            else if (wrapper == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (lastWrapper > 0)
                {
                    lastWrapper--;
                }
            }

            // Example: a matching opener (depth 1), BeginMarkedContent (2), EndMarkedContent (1),
            // EndMarkedContent (0). Only the last reaches this branch, and it is dropped by the
            // next check.
            if (lastWrapper == 0)
            {
                // The EndMarkedContent that closes a skipped block arrives with depth 0 but
                // currentLog still set, so it is left out; any other EndMarkedContent is copied.
                if (wrapper != PdfContentStreamOperatorType.EndMarkedContent ||
                    (wrapper == PdfContentStreamOperatorType.EndMarkedContent && (currentLog < 0)))
                {
                    // Kept operators still go through the base handler before their bytes are
                    // copied.
                    base.HandleOperator(wrapper, pathEnabled, sessionSet, managerHeader);

                    // writing <NNN> sh or "string" ...
                    messageMap.PublishTeltanex.Position = operatorStartIndex;
                    // Copies the span in chunks no larger than the buffer; for example, 40000
                    // bytes are written as 16384, 16384 and 7232.
                    while (operatorSize > 0)
                    {
                        int AvailableData = (int)Math.Min(operatorSize, previousVersion.Length);
                        AvailableData = messageMap.PublishTeltanex.Read(previousVersion, 0, AvailableData);
                        valuesLength.Write(previousVersion, 0, AvailableData);
                        operatorSize -= AvailableData;
                    }
                }

                if (wrapper == PdfContentStreamOperatorType.EndMarkedContent)
                {
                    if (currentLog >= 0)
                    {
                        // The reset comes after the copy check, which is what drops the closing
                        // operator while later EndMarkedContent operators are kept.
                        currentLog = -1;
                    }
                }
            }
        }

        private bool versionSet;
        /// <summary>
        /// Reusable buffer for chunked copying in filter mode.
        /// </summary>
        private byte[] previousVersion;
        private PdfBlockStream valuesLength;
        /// <summary>
        /// Nesting depth inside a skipped block; 0 means operators are being copied.
        /// </summary>
        private int lastWrapper;
        /// <summary>
        /// Start offset of the open skipped block, or -1 when none is open.
        /// </summary>
        private long currentLog;
        private List<string> activeData;
    }
}
