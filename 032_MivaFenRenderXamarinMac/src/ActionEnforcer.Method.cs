/*
 * Maps character codes to encoding values for a character map. It holds codespace ranges that
 * split byte strings into codes, a list of range units, and a shared table of ushort encodings.
 * Units are added with CloneRegistry or RebuildDatabase, which break long ranges into chunks.
 * ExtractAssistant must run afterwards: it sorts the units and merges neighbours, and the binary
 * searches in CleanFile and RebuildIcon depend on that order. RebuildTreeNode reads the next code
 * from bytes, and a lookup that finds no unit passes to the map held in IncreasePartition.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
   internal partial class CommandInvoker
   {
      private string activeContainer;
      /// <summary>
      /// Fallback map: CleanFile and RebuildIcon forward a code here when no unit of this map
      /// covers it, so a chain of maps is searched in order.
      /// </summary>
      private CommandInvoker versionToken;

      private bool activeWrapper;
      /// <summary>
      /// Codespace ranges read by RebuildTreeNode; each pairs a byte count (ProcessTeltanex) with
      /// the lowest and highest code of that length.
      /// </summary>
      private List<DriveQueue> keywordsLength;
      /// <summary>
      /// Range units, sorted by first code only after ExtractAssistant has run.
      /// </summary>
      private List<OptionsInvoker> colorHandle;
      /// <summary>
      /// Shared encoding table, addressed by table-type and multi-value units through their
      /// UnregisterOptions index; TestLine caps it at 65536 entries.
      /// </summary>
      private List<ushort> currentContainer;

      internal CommandInvoker()
      {
         keywordsLength = new List<DriveQueue>();

         colorHandle = new List<OptionsInvoker>();

         currentContainer = new List<ushort>();
      }

      internal string BatchBuildOutline { get => activeContainer; set => activeContainer = value; }
      internal CommandInvoker IncreasePartition { get => versionToken; set => versionToken = value; }

      internal bool UnregisterOptions { get => activeWrapper; set => activeWrapper = value; }
      internal List<DriveQueue> RemoveActivity => keywordsLength;

      internal List<OptionsInvoker> CloseDockingPane => colorHandle;

      internal List<ushort> AddForm => currentContainer;

      /// <summary>
      /// Appends one encoding to the shared table, or returns false once it holds 65536 entries so
      /// every index still fits a ushort; callers then leave the units unmerged.
      /// </summary>
      private bool TestLine(ushort activeContainer)
      {
         if (currentContainer.Count >= 65536)
            return false;

         currentContainer.Add(activeContainer);
         return true;
      }

      /// <summary>
      /// Adds one unit covering codes activeContainer through versionToken, whose first code maps
      /// to keywordsLength; an inverted range adds nothing. Spans wider than 0x3fff are split
      /// recursively: 0x0000..0xffff becomes 0x0000..0x3fff with keywordsLength, then
      /// 0x3fff..0xffff with keywordsLength + 0x3fff, which splits again, so each unit's count
      /// field ends up at most 0x3fff.
      /// </summary>
      internal void RebuildDatabase(ushort activeContainer, ushort versionToken, Pane activeWrapper, ushort keywordsLength)
      {
         if (activeContainer > versionToken)
            return;

         if ((uint)(versionToken - activeContainer) > 0x3fff)
         {
            RebuildDatabase(activeContainer, (ushort)(activeContainer + 0x3fff), activeWrapper, keywordsLength);
            RebuildDatabase((ushort)(activeContainer + 0x3fff), versionToken, activeWrapper, (ushort)(keywordsLength + 0x3fff));
            return;
         }

         OptionsInvoker unit = new OptionsInvoker();

         unit.RemoveLine = activeContainer; // first char code in range
         unit.UnregisterLine = (ushort)(versionToken - activeContainer); // number of character codes minus one

         unit.IncreasePartition = activeWrapper; // encoding data type
         unit.UnregisterOptions = keywordsLength; // index to first encoding

         colorHandle.Add(unit);
      }

      /// <summary>
      /// Uses the single-code type when the first and last codes are equal and the range type
      /// otherwise, then adds the unit through RebuildDatabase so long ranges are still split.
      /// </summary>
      internal void CloneRegistry(ushort activeContainer, ushort versionToken, ushort activeWrapper)
      {
         ushort firstCode = activeContainer;
         ushort lastCode = versionToken;

         Pane codeType = activeContainer == versionToken ? Pane.activeContainer : Pane.versionToken;

         RebuildDatabase(firstCode, lastCode, codeType, activeWrapper);
      }

      /// <summary>
      /// Performs a character map compaction.
      /// </summary>
      internal void ExtractAssistant()
      {
         // An empty list must stop here too, because the final RemoveRange would otherwise be
         // given a negative count.
         if (colorHandle.Count <= 1)
            return; // Nothing to compact

         // The OptionsInvoker.RemoveActivity comparer must bring neighbouring codes together,
         // since the adjacency test below and the later binary searches assume units ordered by
         // first code.
         colorHandle.Sort(OptionsInvoker.RemoveActivity);

         // In-place compaction: io is the last kept unit and pt the unit being read. Every unit
         // not merged into io is copied to the slot after io, and the tail beyond io is cut off at
         // the end.
         int io = 0;
         int pt = 1;

         for (; pt < colorHandle.Count; ++pt)
         {
            // Multi-value units are never merged into io; each one starts a new kept unit.
            if (colorHandle[pt].IncreasePartition == Pane.keywordsLength)
               colorHandle[++io] = colorHandle[pt];
            else if (colorHandle[io].BatchBuildOutline + 1 == colorHandle[pt].RemoveLine)
            {
               // We can compact

               if (colorHandle[io].BatchBuildOutline - colorHandle[io].RemoveLine + colorHandle[io].UnregisterOptions + 1 == colorHandle[pt].UnregisterOptions)
               {
                  // The data codes are contiguous
                  if (colorHandle[io].IncreasePartition == Pane.activeContainer || colorHandle[io].IncreasePartition == Pane.versionToken)
                  {
                     // Example: io covers code 10 with encoding 5 and pt covers code 11 with
                     // encoding 6. The encodings run on (0 + 5 + 1 = 6), so io becomes a range
                     // unit 10..11 with count field 1.
                     if (colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine <= 0x3fff) // check whether accumulated byte range fits into type
                     {
                        colorHandle[io].IncreasePartition = Pane.versionToken; // alter old range unit type
                        colorHandle[io].UnregisterLine = (ushort)(colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine); // include new, larger byte range in old unit
                        continue;
                     }
                  }

                  // A table-type unit followed by a single code takes that code's encoding onto
                  // the end of the shared table and widens its count to reach pt's last code.
                  if (colorHandle[io].IncreasePartition == Pane.activeWrapper)
                  {
                     if (colorHandle[pt].IncreasePartition == Pane.activeContainer)
                     {
                        if (colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine <= 0x3fff)
                        {
                           if (TestLine(colorHandle[pt].UnregisterOptions))
                           {
                              colorHandle[io].UnregisterLine = (ushort)(colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine);
                              continue;
                           }
                           else
                           {
                              // cannot use ENCODING type because encodings table is full
                              colorHandle[++io] = colorHandle[pt];
                              continue;
                           }
                        }
                     }
                  }

                  if ((colorHandle[io].IncreasePartition == Pane.activeWrapper) && (colorHandle[pt].IncreasePartition == Pane.versionToken))
                  {
                     colorHandle[++io] = colorHandle[pt];
                     continue;
                  }

                  colorHandle[++io] = colorHandle[pt];
                  continue;
               }
               else
               {
                  // We can compact; we are not continuous

                  if (colorHandle[io].IncreasePartition == Pane.activeContainer)
                  {
                     if (colorHandle[pt].IncreasePartition == Pane.activeContainer)
                     {
                        // Two single codes with unrelated encodings become one table unit: both
                        // encodings are pushed, and the start index Count-2 points at the first.
                        // Example: codes 10 and 11 with encodings 5 and 9 push 5 and 9; looking up
                        // 11 gives index 1 + (Count-2) = Count-1, which holds 9.
                        if (TestLine(colorHandle[io].UnregisterOptions) && TestLine(colorHandle[pt].UnregisterOptions))
                        {
                           colorHandle[io].IncreasePartition = Pane.activeWrapper;
                           colorHandle[io].UnregisterLine = (ushort)(colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine);
                           colorHandle[io].UnregisterOptions = (ushort)(currentContainer.Count - 2); // shared encoding
                           continue;
                        }

                        colorHandle[++io] = colorHandle[pt];
                        continue;
                     }
                  }

                  // Same absorption as in the contiguous case: a table unit takes one more single
                  // code by appending its encoding, as long as the joined span fits in 0x3fff.
                  if (colorHandle[io].IncreasePartition == Pane.activeWrapper)
                  {
                     if (colorHandle[pt].IncreasePartition == Pane.activeContainer)
                     {
                        if (colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine <= 0x3fff)
                        {
                           if (TestLine(colorHandle[pt].UnregisterOptions))
                           {
                              colorHandle[io].UnregisterLine = (ushort)(colorHandle[pt].BatchBuildOutline - colorHandle[io].RemoveLine);
                              continue;
                           }
                           else
                           {
                              colorHandle[++io] = colorHandle[pt];
                              continue;
                           }
                        }
                     }
                  }

                  colorHandle[++io] = colorHandle[pt];
                  continue;
               }
            }
            else
            {
               // Cannot compact
               colorHandle[++io] = colorHandle[pt];
               continue;
            }
         }

         // Drops the slots past io, which now hold units that were merged or already copied
         // forward.
         colorHandle.RemoveRange(io + 1, colorHandle.Count - io - 1);
      }

      /// <summary>
      /// Reads the next code from activeContainer at offset versionToken, building it big-endian
      /// one byte at a time up to four bytes. It returns the first value that falls inside a
      /// codespace range of the same byte length, and activeWrapper receives that length. Example:
      /// bytes 0x01 0x23 with only a two-byte range 0x0100..0x01ff match after the second byte,
      /// giving 0x0123 and length 2. With no match, or an offset at or past the end, it returns 0
      /// with length 1.
      /// </summary>
      internal int RebuildTreeNode(byte[] activeContainer, int versionToken, out int activeWrapper)
      {
         int get8BitsFromString = 0;

         /* Find the number of bytes needed for next code */
         {
            int numbytes = System.Math.Min(activeContainer.Length - versionToken, 4);


            for (int i = 0; i < numbytes; i++)
            {
               get8BitsFromString = (get8BitsFromString << 8) | activeContainer[i + versionToken];

               for (int k = 0; k < keywordsLength.Count; k++)
               {
                  if (keywordsLength[k].ProcessTeltanex == (i + 1))
                  {
                     if (get8BitsFromString >= keywordsLength[k].RemoveLine)
                     {
                        if (get8BitsFromString <= keywordsLength[k].UnregisterLine)
                        {
                           activeWrapper = i + 1;
                           return get8BitsFromString;
                        }
                     }
                  }
               }
            }
         }

         activeWrapper = 1;
         return 0;
      }

      /// <summary>
      ///  Retrieves the encoding for a specified character code.
      /// </summary>
      /// <param name="activeContainer">The character code.</param>
      /// <returns>The character encoding.</returns>
      internal int CleanFile(int activeContainer)
      {
         // binary search: because blocks are sorted on charcode
         int leftVal = 0;
         int rigthVal = colorHandle.Count - 1;

         while (leftVal <= rigthVal)
         {
            int middleVal = (leftVal + rigthVal) >> 1;

            if (activeContainer < colorHandle[middleVal].RemoveLine)
               rigthVal = middleVal - 1;
            else if (activeContainer > colorHandle[middleVal].BatchBuildOutline)
               leftVal = middleVal + 1;
            else
            {
               // The encoding is the offset into the unit plus its starting value: code 0x41 in a
               // unit 0x20..0x7e starting at 1 gives 0x41 - 0x20 + 1 = 34. For table-type units
               // the same sum is an index into the shared table instead.
               int index = activeContainer - colorHandle[middleVal].RemoveLine + colorHandle[middleVal].UnregisterOptions;

               if (colorHandle[middleVal].IncreasePartition == Pane.activeWrapper)
               {
                  if (index < 0 || index >= currentContainer.Count)
                     return -1; // character is not mapped

                  return currentContainer[index]; // self-encoding type: return encoding data
               }
               else if (colorHandle[middleVal].IncreasePartition == Pane.keywordsLength)
                  return -1; // character is not mapped
               else
                  return index; // plain type
            }
         }

         // Codes outside every unit go to the fallback map, which may forward again; -1 comes back
         // only when the whole chain misses.
         if (versionToken != null)
            return versionToken.CleanFile(activeContainer);

         return -1;
      }

      /// <summary>
      /// Fills versionToken with the value or values mapped to code activeContainer and returns how
      /// many were written, with 0 meaning unmapped; the array needs at least one slot. Unlike
      /// CleanFile, multi-value units are resolved here: the table entry at the unit's start index
      /// is a count followed by that many values. Every code in the unit shares that sequence.
      /// </summary>
      internal int RebuildIcon(int activeContainer, int[] versionToken)
      {
         int leftVal = 0;
         int rigthVal = colorHandle.Count - 1;

         while (leftVal <= rigthVal)
         {
            int middleVal = (leftVal + rigthVal) >> 1;

            if (activeContainer < colorHandle[middleVal].RemoveLine)
               rigthVal = middleVal - 1;
            else if (activeContainer > colorHandle[middleVal].BatchBuildOutline)
               leftVal = middleVal + 1;
            else
            {
               int index = activeContainer - colorHandle[middleVal].RemoveLine + colorHandle[middleVal].UnregisterOptions;

               if (colorHandle[middleVal].IncreasePartition == Pane.activeWrapper)
               {
                  if (index < 0 || index >= currentContainer.Count)
                     return 0;

                  versionToken[0] = currentContainer[index]; // self-encoding type: return encoding data
                  return 1;
               }
               else if (colorHandle[middleVal].IncreasePartition == Pane.keywordsLength)
               {
                  int enc = colorHandle[middleVal].UnregisterOptions;

                  if (enc >= currentContainer.Count)
                     return 0;

                  int count = currentContainer[enc];

                  // Example: with enc 4 and table[4] = 2, table[5] and table[6] are copied and 2
                  // is returned. The last value sits at enc + count, so that index must be below
                  // the table size.
                  if (enc + count >= currentContainer.Count || count > versionToken.Length)
                     return 0;

                  for (int j = 0; j < count; j++)
                     versionToken[j] = currentContainer[enc + j + 1];

                  return count;
               }
               else
               {
                  versionToken[0] = index; // plain type
                  return 1;
               }
            }
         }

         // The this. qualifier is needed because the output array parameter shadows the
         // fallback-map field.
         if (this.versionToken != null)
            return this.versionToken.RebuildIcon(activeContainer, versionToken);

         return 0;
      }
   }
}
