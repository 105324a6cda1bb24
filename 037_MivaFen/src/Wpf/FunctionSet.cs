/*
 * Reads the directory structure of a TIFF stream into a list of OptionsHelper objects.
 * GenerateIcon picks a reader from the two byte-order marker bytes, checks for the value 42, then
 * follows the chain of directory offsets, reading each directory's entries into one OptionsHelper
 * keyed by tag. Afterwards it runs UnregisterTreeNode and SelectFunction over every directory,
 * then BatchBuildXmlFile and ResolveSolution when the flags ask for them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Wpf
{
    internal class FunctionSet
    {
        List<OptionsHelper> handlerHeader;

        internal FunctionSet()
        {
            handlerHeader = new List<OptionsHelper>();
        }

        internal List<OptionsHelper> BatchBuildMethod
        {
            get
            {
                return handlerHeader;
            }
        }

        /// <summary>
        /// Reads with offset base 0 and both optional passes enabled.
        /// </summary>
        internal void GenerateIcon(Stream handlerHeader)
        {
            GenerateIcon(handlerHeader, 0, true, true);
        }

        /// <summary>
        /// timerID is the stream position that directory offsets are relative to. A true uriMap
        /// enables the BatchBuildXmlFile pass, and uriMap == false is handed to each OptionsHelper;
        /// reasonHeader enables the ResolveSolution pass. An unknown byte-order marker, or a value
        /// other than 42, throws TiffDecodeException.
        /// </summary>
        internal void GenerateIcon(Stream handlerHeader, Int64 timerID, Boolean uriMap, Boolean reasonHeader)
        {
            ConditionSet conditionSet = null;
            Int32 j = handlerHeader.ReadByte();
            Int32 ccitt = handlerHeader.ReadByte();

            if (j == 'I' && ccitt == 'I')
            {
                conditionSet = new TeltanexTree(handlerHeader);
            }
            else if (j == 'M' && ccitt == 'M')
            {
                conditionSet = new VectorInfo(handlerHeader);
            }
            else
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException(MemoryInfo.BatchBuildMethod(27399));
            }

            ccitt = conditionSet.GenerateIcon();
            if (ccitt != 42)
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException(String.Format(MemoryInfo.BatchBuildMethod(27478), ccitt));
            }

            var visitedOffsets = new HashSet<UInt32>();
            while (true)
            {
                UInt32 k = conditionSet.ConnectPath();
                // The chain ends at a zero offset, at one that reaches past the stream end, or at
                // one already visited; a zero offset ends it before the seek.
                if (k <= 0 || timerID + k >= handlerHeader.Length || !visitedOffsets.Add(k))
                {
                    break;
                }

                Int64 i = handlerHeader.Seek(timerID + k, SeekOrigin.Begin);

                // Reads the 16-bit entry count; a negative count stops the chain without adding a
                // directory.
                Int16 oldNameComponentsState = conditionSet.GenerateIcon();
                if (oldNameComponentsState < 0)
                {
                    break;
                }

                var filter = new OptionsHelper(conditionSet, (uriMap == false));
                this.handlerHeader.Add(filter);

                // A zero tag ends the entries early, and a repeated tag replaces the earlier entry
                // under the same key.
                while (oldNameComponentsState > 0)
                {
                    var filterState = AttachEmulator(conditionSet, timerID);
                    if (filterState == null)
                    {
                        break;
                    }

                    filter.EditToolbar[filterState.ConnectPath] = filterState;
                    oldNameComponentsState--;
                }
            }
            // Each pass finishes over every directory before the next pass begins.
            Int32 i1 = 0;
            while (i1 < this.handlerHeader.Count)
            {
                this.handlerHeader[i1].UnregisterTreeNode();
                i1 += 1;
            }
            Int32 k1 = 0;
            while (k1 < this.handlerHeader.Count)
            {
                this.handlerHeader[k1].SelectFunction();
                k1 += 1;
            }
            if (uriMap)
            {
                Int32 m = 0;
                while (m < this.handlerHeader.Count)
                {
                    this.handlerHeader[m].BatchBuildXmlFile();
                    m += 1;
                }
            }
            if (reasonHeader)
            {
                for (Int32 o = 0; o < this.handlerHeader.Count; o++)
                {
                    this.handlerHeader[o].ResolveSolution();
                }
            }
        }

        /// <summary>
        /// Reads one directory entry: the tag, the field type, the count, then the value or offset.
        /// A zero tag returns null. For field type SolutionSet.timerID with count 1, the value is
        /// the first 16 bits and the next 16 are read and dropped, so the position lands after the
        /// four-byte field.
        /// </summary>
        private StreamSettings AttachEmulator(ConditionSet connectPath, Int64 timerID)
        {
            UInt16 ccitt = connectPath.AttachEmulator();
            if (ccitt <= 0)
            {
                return null;
            }

            var k = (SolutionSet)connectPath.GenerateIcon();
            Int32 i = connectPath.LoadDisk();
            UInt32 oldNameComponentsState = 0;
            if (k == SolutionSet.timerID && i == 1)
            {
                oldNameComponentsState = connectPath.AttachEmulator();
                var j = connectPath.GenerateIcon();
            }
            else
            {
                oldNameComponentsState = connectPath.ConnectPath();
            }

            var fileStreamSettings = new StreamSettings();
            fileStreamSettings.ConnectPath = (TemplateFactory)ccitt;
            fileStreamSettings.SelectActivator = k;
            fileStreamSettings.CheckBuilder = oldNameComponentsState;
            fileStreamSettings.SelectAssistant = i;
            // For SolutionSet.reasonHeader, the offset points (relative to timerID) at two 32-bit
            // numbers whose quotient is stored: 300 and 2 give 150.0. The stream position is
            // restored so entry reading continues, and a zero divisor leaves CloseConnection
            // unset.
            if (k == SolutionSet.reasonHeader)
            {
                var position = connectPath.CheckBuilder.Position;
                var l = connectPath.CheckBuilder.Seek(timerID + oldNameComponentsState, SeekOrigin.Begin);
                var ca = connectPath.ConnectPath();
                var i1 = connectPath.ConnectPath();

                connectPath.CheckBuilder.Position = position;
                if (i1 != 0)
                {
                    fileStreamSettings.CloseConnection = (Double)ca / i1;
                }
            }

            return fileStreamSettings;
        }
    }
}
