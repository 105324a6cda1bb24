/*
 * Reorders the entries of a FormContext within each segment, then marks one entry per segment.
 * GenerateIcon walks segments bounded by FormatOptions and lets AttachEmulator rotate their
 * entries. It then sets ChangeEditor to 22 on each segment's first entry whose UncheckPane is
 * true.
 */
using System;
using System.Xml.Xsl;
using System.Resources;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class DatabaseDictionary : MethodLoader
    {
        /// <summary>
        /// Mask of ChangeEditor categories that stop the forward move in AttachEmulator. It is read
        /// through the class name because a parameter of the same name hides it.
        /// </summary>
        private static Int64 handlerHeader;

        public DatabaseDictionary()
        {
        }

        /// <summary>
        /// Builds the mask once, before the type is first used.
        /// </summary>
        static DatabaseDictionary()
        {
            DatabaseDictionary.handlerHeader = XmlFileHelper.CloseConnection(24) | XmlFileHelper.CloseConnection(25) |
                      XmlFileHelper.CloseConnection(26) | XmlFileHelper.CloseConnection(45) |
                      XmlFileHelper.CloseConnection(46) | XmlFileHelper.CloseConnection(47) |
                      XmlFileHelper.CloseConnection(27) | XmlFileHelper.CloseConnection(28) |
                      XmlFileHelper.CloseConnection(29) | XmlFileHelper.CloseConnection(30) |
                      XmlFileHelper.CloseConnection(33) | XmlFileHelper.CloseConnection(34) |
                      XmlFileHelper.CloseConnection(35) | XmlFileHelper.CloseConnection(22) |
                      XmlFileHelper.CloseConnection(37) | XmlFileHelper.CloseConnection(38) |
                      XmlFileHelper.CloseConnection(39) | XmlFileHelper.CloseConnection(23);
        }

        /// <summary>
        /// The result reflects only ConnectTemplate; the passes below change the entries but never
        /// the result.
        /// </summary>
        public Boolean GenerateIcon(DialogList handlerHeader, MivaFen.Graphics.Fonts.Otf.OtfFont timerID, FormContext uriMap)
        {
            Boolean result = false;
            Int32 offset = 0;
            if (MenuItemInvoker.ConnectTemplate(timerID, uriMap, 7, 1, 18, offset))
            {
                result = true;
            }
            // Segments are half-open ranges. With ReduceDisk 0 the loop is skipped; otherwise it
            // ends only if FormatOptions keeps returning larger indexes up to ReduceDisk.
            Int32 count = uriMap.ReduceDisk;
            Int32 start = 0;
            Int32 end = count != 0 ? uriMap.FormatOptions(0) : 0;
            while (start < count)
            {
                this.AttachEmulator(uriMap, start, end);
                start = end;
                end = uriMap.FormatOptions(start);
            }
            // The entries and count are read again so this pass sees the order AttachEmulator
            // left.
            AspectTable[] items = uriMap.ToggleSelection;
            Int32 total = uriMap.ReduceDisk;
            Int32 first = 0;
            Int32 last = total != 0 ? uriMap.FormatOptions(0) : 0;
            while (first < total)
            {
                for (Int32 i = first; i < last; i++)
                {
                    // Only the first match in each segment is set.
                    if (items[i].UncheckPane())
                    {
                        items[i].ChangeEditor = 22;
                        break;
                    }
                }
                first = last;
                last = uriMap.FormatOptions(first);
            }
            return result;
        }

        private void AttachEmulator(FormContext handlerHeader, Int32 timerID, Int32 uriMap)
        {
            // A segment stays unchanged if the low four CopyDevice bits of its first entry fall in
            // none of the five ConnectPath categories.
            if ((XmlFileHelper.LoadDisk(handlerHeader.ToggleSelection[timerID].CopyDevice & 15) & (XmlFileHelper.ConnectPath(0) | XmlFileHelper.ConnectPath(1) |
                XmlFileHelper.ConnectPath(2) | XmlFileHelper.ConnectPath(5) | XmlFileHelper.ConnectPath(7))) == 0)
            {
                return;
            }
            AspectTable[] aspectTableArray = handlerHeader.ToggleSelection;
            // A leading entry with ChangeEditor 18 moves forward to just before the first boundary
            // entry, or to the segment's end if there is none.
            if (aspectTableArray[timerID].ChangeEditor == 18 && (uriMap - timerID) > 1)
            {
                for (Int32 i = timerID + 1; i < uriMap; i++)
                {
                    Boolean isBoundary = ((XmlFileHelper.CheckBuilder(aspectTableArray[i].ChangeEditor) & DatabaseDictionary.handlerHeader) != (Int64)0 ? true : this.LoadDisk(aspectTableArray[i]));
                    if (isBoundary || i == uriMap - 1)
                    {
                        // Stepping back keeps the boundary entry in place; with timerID 2 and a
                        // boundary at 6, the entry lands at 5.
                        if (isBoundary)
                            i--;
                        // ShowNode gets the half-open range of slots about to change.
                        handlerHeader.ShowNode(timerID, i + 1);
                        AspectTable item = aspectTableArray[timerID];
                        // Shifting from the front to the back keeps each glyph from being
                        // overwritten before it is copied; for timerID 2 and i 5, slots 3 to 5
                        // move to 2 to 4.
                        for (Int32 j = 0; j < i - timerID; j++)
                        {
                            aspectTableArray[timerID + j] = aspectTableArray[timerID + 1 + j];
                        }
                        aspectTableArray[i] = item;
                        break;
                    }
                }
            }
            // Tracks one past the last entry that LoadDisk accepts.
            Int32 insertAt = timerID;
            for (Int32 i = timerID; i < uriMap; i++)
            {
                Int32 changeEditor = XmlFileHelper.LoadDisk(aspectTableArray[i].ChangeEditor);
                if (this.LoadDisk(aspectTableArray[i]))
                {
                    insertAt = i + 1;
                }
                else
                {
                    if ((changeEditor & (XmlFileHelper.ConnectPath(22) | XmlFileHelper.ConnectPath(23))) != 0)
                    {
                        // A match with ViewCommand 0 rotates back to insertAt. insertAt is not
                        // advanced, so a later match lands ahead of this one.
                        if (aspectTableArray[i].ViewCommand() == default(int) && insertAt < i)
                        {
                            handlerHeader.ShowNode(insertAt, i + 1);
                            AspectTable item = aspectTableArray[i];
                            // Copying from the back avoids overwriting; with insertAt 1 and i 4,
                            // slots 1 to 3 move to 2 to 4.
                            for (Int32 j = i - insertAt - 1; j >= 0; j += -1)
                            {
                                aspectTableArray[insertAt + 1 + j] = aspectTableArray[insertAt + j];
                            }
                            aspectTableArray[insertAt] = item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for ChangeEditor 12, 53 or 44 when JoinStore is false; this is separate from
        /// XmlFileHelper.LoadDisk.
        /// </summary>
        private Boolean LoadDisk(AspectTable handlerHeader)
        {
            if (handlerHeader.ChangeEditor == 12 || handlerHeader.ChangeEditor == 53 || handlerHeader.ChangeEditor == 44)
            {
                return !handlerHeader.JoinStore();
            }
            return false;
        }
    }
}
