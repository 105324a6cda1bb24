/*
 * Decodes rows of packed bits from one or more input byte arrays and writes each row as bytes into
 * a DeploymentOptions result. The constructor records a mode, the row width, the row count, the
 * rows per input segment, the segment list and a table selector. DeployRegistry loads segments,
 * resets buffers and bit state, and then has DisablePane decode each row. DisablePane picks one of
 * three row decoders from the mode. The row decoders read table-driven codes through an
 * accumulator (queryMap, lastTimer) into a list of run lengths in reasonInstance. RemoveToolbar
 * then paints those runs into the row bytes, alternately clearing and setting bits. Two halves of
 * reasonInstance, starting at reasonHeader and userDataCount, are swapped after each row, so the
 * row just built becomes the reference that the next row reads.
 */
using System;
using System.Collections.Generic;


namespace MivaFen.Inspector
{
  /// <summary>
  /// Represents a PDF stream decoder.
  /// </summary>
  internal class ConfigService
  {
    /// <summary>
    /// One table lookup result: a code kind, the number of bits the code used, and a value (a run
    /// length or offset) that the row decoders act on.
    /// </summary>
    private struct MenuStream
    {
      internal MenuStream(byte firstContainer, byte activeAddress, Int32 userDataDisposed)
        : this()
      {
        this.firstContainer = firstContainer;
        this.activeAddress = activeAddress;
        this.userDataDisposed = userDataDisposed;
      }

      /// <summary>
      /// Computes an entry index by multiplying the peeked bit value by a fixed stride, then reads
      /// three entries at fixed offsets from it. The kind and length are truncated to bytes and the
      /// value is kept whole. The table must be long enough for the largest peeked value times the
      /// stride plus the offsets.
      /// </summary>
      internal static ConfigService.MenuStream OrderPackage(Int32[] firstContainer, Int32 activeAddress)
      {
        Int32 index = activeAddress * PaneScopeAspectDesigner.HideSolution(2976257);
        return new ConfigService.MenuStream((byte)firstContainer[index], (byte)firstContainer[index + PaneScopeAspectDesigner.HideSolution(2976261)], firstContainer[index + PaneScopeAspectDesigner.HideSolution(2976265)]);
      }

      /// <summary>
      /// Code kind; the row decoders switch on it after subtracting a base constant.
      /// </summary>
      internal byte firstContainer;
      /// <summary>
      /// Bit count that JoinForm and SortConfig pass to DeleteProject, so only this many of the
      /// peeked bits are consumed.
      /// </summary>
      internal byte activeAddress;
      /// <summary>
      /// Run length or offset, added to childId or passed to ReplaceServer depending on the kind.
      /// </summary>
      internal Int32 userDataDisposed;
    }

    private enum StreamHelper
    {
      firstContainer,
      activeAddress,
      userDataDisposed,
      currentNode
    }


    /// <summary>
    /// Creates a new instance of the ConfigService class.
    /// </summary>
    internal ConfigService(GroupToken firstContainer, Int32 activeAddress, Int32 userDataDisposed, Int32 currentNode, List<byte[]> addressSet, Int32 queryHeader)
    {
      // Each parameter goes into the field named one step earlier in the parameter order. So the
      // width lands in firstContainer, the row count in activeAddress, the rows per segment in
      // userDataDisposed, the segment list in currentNode and the table selector in addressSet.
      this.containerHandle = firstContainer;
      this.firstContainer = activeAddress;
      this.activeAddress = userDataDisposed;
      this.userDataDisposed = currentNode;
      this.currentNode = addressSet;
      this.addressSet = queryHeader;

      // Overrides the field initializer; DisablePane sets timer again for its first mode before
      // calling DisableAspect.
      this.timer = PaneScopeAspectDesigner.HideSolution(1081229) != 0;

      // Bytes per output row, derived from the width; it sizes the row buffer, the advance per
      // decoded row, and the lockDisposed allocation.
      this.queryHeader = (activeAddress + PaneScopeAspectDesigner.HideSolution(1081233)) / PaneScopeAspectDesigner.HideSolution(1081237);
    }

    /// <summary>
    /// Builds the six shared lookup tables once per type: nextData, previousLock and previousNode
    /// hold code triples read by OrderPackage, handlerCount holds partial-byte masks, and nextNames
    /// and fontSet are byte translation tables. Each is allocated at a computed size and filled by
    /// SplitBookmark from its own key.
    /// </summary>
    static ConfigService()
    {
      Int32[] nextData = new Int32[PaneScopeAspectDesigner.HideSolution(1081241)];
      PaneScopeAspectDesigner.SplitBookmark(nextData, 1081245);
      ConfigService.nextData = nextData;
      Int32[] previousLock = new Int32[PaneScopeAspectDesigner.HideSolution(1082783)];
      PaneScopeAspectDesigner.SplitBookmark(previousLock, 1082787);
      ConfigService.previousLock = previousLock;
      Int32[] previousNode = new Int32[PaneScopeAspectDesigner.HideSolution(1131943)];
      PaneScopeAspectDesigner.SplitBookmark(previousNode, 1131947);
      ConfigService.previousNode = previousNode;
      Byte[] handlerCount = new Byte[PaneScopeAspectDesigner.HideSolution(1230255)];
      PaneScopeAspectDesigner.SplitBookmark(handlerCount, 1230259);
      ConfigService.handlerCount = handlerCount;
      Byte[] nextNames = new Byte[PaneScopeAspectDesigner.HideSolution(1230269)];
      PaneScopeAspectDesigner.SplitBookmark(nextNames, 1230273);
      ConfigService.nextNames = nextNames;
      Byte[] fontSet = new Byte[PaneScopeAspectDesigner.HideSolution(1230531)];
      PaneScopeAspectDesigner.SplitBookmark(fontSet, 1230535);
      ConfigService.fontSet = fontSet;
    }

    /// <summary>
    /// Gets decoded data.
    /// </summary>
    /// <returns>Returns decoded data.</returns>
    internal DeploymentOptions DeployRegistry()
    {
      // Rows are appended to this result in decode order, one queryHeader-sized write per row.
      DeploymentOptions decoderResult = new DeploymentOptions();
      // A single row buffer reused for every row; the decoders change only the bits their runs
      // cover.
      Byte[] binary = new Byte[this.queryHeader];
      // Holds the index of the segment currently loaded, so the segment-switch branch below
      // compares each row's segment index with it.
      Int32 num = PaneScopeAspectDesigner.HideSolution(1079901);
      // One pass per output row, up to the row count held in the activeAddress field.
      for (Int32 key = PaneScopeAspectDesigner.HideSolution(1079905); key < this.activeAddress; key += PaneScopeAspectDesigner.HideSolution(1079937))
      {
        // Maps a row number to a segment by integer division, e.g. row 7 with 3 rows per segment
        // gives segment 2. A zero divisor is guarded and yields a fixed index instead.
        Int32 num2 = (this.userDataDisposed != 0) ? key / this.userDataDisposed : PaneScopeAspectDesigner.HideSolution(1079909);
        // Segment-switch branch: it loads currentNode[num2] as the input, restarts the read
        // position at a fixed offset and takes the segment length as the input end, then rebuilds
        // the run buffer and resets bit state before any bits are read.
        if ((num2 == num ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1079913))
        {
          // Throws if num2 is past the end of currentNode, for example when rows per segment is
          // too small for the row count.
          this.currentFont = this.currentNode[num2];
          this.currentLog = PaneScopeAspectDesigner.HideSolution(1079917);
          this.cancelCache = this.currentFont.Length;
          // IncreaseDevice must run before ExitReference, because ExitReference writes into the
          // reasonInstance array that IncreaseDevice allocates.
          Boolean flag = this.IncreaseDevice();
          Boolean flag2 = this.ExitReference((short)PaneScopeAspectDesigner.HideSolution(1079921));
          num = num2;
        }
        // Decodes one row into binary. The buffer is written to the result on the next line in any
        // case, so a row that fails to decode still adds its current bytes.
        Boolean value = this.DisablePane(binary, PaneScopeAspectDesigner.HideSolution(1079925), this.queryHeader, (short)PaneScopeAspectDesigner.HideSolution(1079929));
        // Copies the whole row buffer into the result.
        decoderResult.Write(binary, PaneScopeAspectDesigner.HideSolution(1079933), this.queryHeader);
      }
      return decoderResult;
    }

    /// <summary>
    /// Initializes the decoding buffers.
    /// </summary>
    /// <returns>Returns true if the buffers are initialized successfully, otherwise false.</returns>
    internal Boolean CleanPage()
    {
      return this.IncreaseDevice();
    }

    /// <summary>
    /// Resets the decoder state.
    /// </summary>
    internal Boolean ExitReference(short firstContainer)
    {
      // Empties the bit accumulator (lastTimer counts bits, queryMap holds them) and resets the
      // versionToken state that FindQueue and the row decoders consult.
      this.lastTimer = PaneScopeAspectDesigner.HideSolution(1079941);
      this.queryMap = PaneScopeAspectDesigner.HideSolution(1079945);
      this.versionToken = PaneScopeAspectDesigner.HideSolution(1079949);
      // Chooses which byte translation table DeployPartition and ReplaceTemplate apply to every
      // input byte, based on the selector given to the constructor.
      this.addressMap = (this.addressSet != PaneScopeAspectDesigner.HideSolution(1079953)) ? ConfigService.fontSet : ConfigService.nextNames;
      // Seeds the reference list at userDataCount with an entry equal to the width, followed by a
      // fixed entry. The first reference-based row then sees one run spanning the whole row.
      if ((this.userDataCount < PaneScopeAspectDesigner.HideSolution(1079957) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1079961))
      {
        this.reasonInstance[this.userDataCount] = this.firstContainer;
        this.reasonInstance[this.userDataCount + PaneScopeAspectDesigner.HideSolution(1079965)] = PaneScopeAspectDesigner.HideSolution(1079969);
      }
      // Restarts the count of rows decoded since the last reset.
      this.generatorCollection = PaneScopeAspectDesigner.HideSolution(1079973);
      return PaneScopeAspectDesigner.HideSolution(1079977) != 0;
    }

    /// <summary>
    /// Decodes data row by row.
    /// </summary>
    /// <returns>Returns a value indicating whether the decoding succeeded.</returns>
    internal Boolean DisablePane(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed, short currentNode)
    {
      // Dispatches on the mode held in containerHandle, offset by a base constant. Modes outside
      // the three cases fall through to the fixed result below without touching the buffer.
      switch ((Int32)this.containerHandle - PaneScopeAspectDesigner.HideSolution(1079981))
      {
        case 0:
          {
            // Sets the flag that makes DisableAspect drop leftover accumulator bits after each
            // row.
            this.timer = PaneScopeAspectDesigner.HideSolution(1079985) != 0;
            return this.DisableAspect(firstContainer, activeAddress, userDataDisposed);
          }
        case 1:
          {
            return this.DisconnectDirectory(firstContainer, activeAddress, userDataDisposed);
          }
        case 2:
          {
            return this.CopyDomain(firstContainer, activeAddress, userDataDisposed);
          }
      }
      return PaneScopeAspectDesigner.HideSolution(1079989) != 0;
    }

    /// <summary>
    /// Decompress input data and writes it to output data.
    /// </summary>
    /// <returns>Returns a value indicating whether the decompression succeeded.</returns>
    internal Boolean CopyAddin(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed, short currentNode)
    {
      return this.DisablePane(firstContainer, activeAddress, userDataDisposed, currentNode);
    }

    /// <summary>
    /// Decodes input data and writes it to output data.
    /// </summary>
    /// <returns>Returns a value indicating whether the decoding succeeded.</returns>
    internal Boolean OpenDeployment(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed, short currentNode)
    {
      return this.DisablePane(firstContainer, activeAddress, userDataDisposed, currentNode);
    }

    /// <summary>
    /// Moves the reference position forward through the reference list. Each step adds two
    /// consecutive entries, read at timerID, and advances timerID, while the test on the position
    /// against childId and the width holds. It runs only when rootUserData compared with log meets
    /// the outer test.
    /// </summary>
    private void DisposeDirectory(ref Int32 firstContainer)
    {
      if ((this.rootUserData == this.log ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1079993))
      {
        while ((firstContainer > this.childId ? PaneScopeAspectDesigner.HideSolution(1080005) : (firstContainer < this.firstContainer ? 1 : 0)) != 0)
        {
          // Two entries are added per step, so the position always lands at the start of a run of
          // the same polarity.
          firstContainer = firstContainer + (this.reasonInstance[this.timerID] + this.reasonInstance[this.timerID + PaneScopeAspectDesigner.HideSolution(1079997)]);
          this.timerID += PaneScopeAspectDesigner.HideSolution(1080001);
        }
      }
    }

    /// <summary>
    /// Swaps two values.
    /// </summary>
    private static void CheckDisk(ref Int32 firstContainer, ref Int32 activeAddress)
    {
      Int32 num = firstContainer;
      firstContainer = activeAddress;
      activeAddress = num;
    }

    /// <summary>
    /// Alignment test on an output byte index; RemoveToolbar fills single bytes until this test
    /// stops holding, then writes whole blocks.
    /// </summary>
    private static Boolean ShowBookmark(Int32 firstContainer)
    {
      return firstContainer % PaneScopeAspectDesigner.HideSolution(1080009) == PaneScopeAspectDesigner.HideSolution(1080013);
    }

    /// <summary>
    /// Same modulo test form as ShowBookmark, with its own divisor and remainder.
    /// </summary>
    private static Boolean BuildDialog(Int32 firstContainer)
    {
      return firstContainer % PaneScopeAspectDesigner.HideSolution(1080017) == PaneScopeAspectDesigner.HideSolution(1080021);
    }

    /// <summary>
    /// Writes the byte value into firstContainer whole bytes starting at userDataDisposed, then
    /// advances that index past them. A count that fails the guard writes nothing and leaves the
    /// index unchanged.
    /// </summary>
    private static void AttachAspect(Int32 firstContainer, Byte[] activeAddress, ref Int32 userDataDisposed, Byte currentNode)
    {
      if ((firstContainer > PaneScopeAspectDesigner.HideSolution(1080025) ? PaneScopeAspectDesigner.HideSolution(1080033) : (firstContainer > PaneScopeAspectDesigner.HideSolution(1080029) ? 1 : 0)) != 0)
      {
        for (Int32 i = firstContainer; i > PaneScopeAspectDesigner.HideSolution(1080045); i -= PaneScopeAspectDesigner.HideSolution(1080041))
        {
          activeAddress[userDataDisposed + i - PaneScopeAspectDesigner.HideSolution(1080037)] = currentNode;
        }
        // The caller's index moves past every byte just written, so any partial-bit work that
        // follows starts at the next byte.
        userDataDisposed += firstContainer;
      }
    }

    /// <summary>
    /// Paints one row from the run list held in userDataDisposed, between currentNode and
    /// addressSet. The first entry of each pair clears bits and the second sets them. Painting
    /// starts at byte offset activeAddress, and queryHeader is the row width in bits. num is the
    /// bit position reached so far.
    /// </summary>
    private static void RemoveToolbar(Byte[] firstContainer, Int32 activeAddress, Int32[] userDataDisposed, Int32 currentNode, Int32 addressSet, Int32 queryHeader)
    {
      // When the masked list length passes this test, an extra fixed entry is appended so the pair
      // loop below has a defined second value to read. The array must have room for that one extra
      // entry.
      if ((uint)(addressSet - currentNode & PaneScopeAspectDesigner.HideSolution(1080049)) > (uint)PaneScopeAspectDesigner.HideSolution(1080053))
      {
        userDataDisposed[addressSet] = PaneScopeAspectDesigner.HideSolution(1080057);
        addressSet += PaneScopeAspectDesigner.HideSolution(1080061);
      }
      // Bit position within the row; it starts at a fixed value and grows by each run.
      Int32 num = PaneScopeAspectDesigner.HideSolution(1080065);
      for (; currentNode < addressSet; currentNode += PaneScopeAspectDesigner.HideSolution(1080313))
      {
        Int32 num2 = userDataDisposed[currentNode];
        // Clamps a run that would pass the row width, and writes the clamped length back into the
        // list. For example, at position 60 with width 64, a run of 10 is stored as 4.
        if (((uint)(num + num2) > (uint)queryHeader ? PaneScopeAspectDesigner.HideSolution(1080069) : ((uint)num2 > (uint)queryHeader ? 1 : 0)) != 0)
        {
          userDataDisposed[currentNode] = queryHeader - num;
          num2 = userDataDisposed[currentNode];
        }
        if ((uint)num2 > (uint)PaneScopeAspectDesigner.HideSolution(1080073))
        {
          // Splits the bit position into a byte index (the high part) and a bit offset inside that
          // byte (the low part).
          Int32 num3 = activeAddress + (num >> PaneScopeAspectDesigner.HideSolution(1080077));
          Int32 num4 = num & PaneScopeAspectDesigner.HideSolution(1080081);
          if (num2 > PaneScopeAspectDesigner.HideSolution(1080085) - num4)
          {
            // Long-run path: it finishes the current partial byte, fills whole bytes, then handles
            // any trailing bits.
            if ((uint)num4 > (uint)PaneScopeAspectDesigner.HideSolution(1080089))
            {
              firstContainer[num3] &= (Byte)(PaneScopeAspectDesigner.HideSolution(1080093) << (PaneScopeAspectDesigner.HideSolution(1080097) - num4 & PaneScopeAspectDesigner.HideSolution(1080101)));
              num3 += PaneScopeAspectDesigner.HideSolution(1080105);
              num2 -= PaneScopeAspectDesigner.HideSolution(1080109) - num4;
            }
            // Counts the whole bytes the remaining run covers; after the fill, num2 is reduced to
            // the leftover bits.
            Int32 num5 = num2 >> PaneScopeAspectDesigner.HideSolution(1080113);
            if ((uint)num5 > (uint)PaneScopeAspectDesigner.HideSolution(1080117))
            {
              if (num5 / PaneScopeAspectDesigner.HideSolution(1080121) > PaneScopeAspectDesigner.HideSolution(1080125))
              {
                // Fills single bytes until the index passes the ShowBookmark alignment test or the
                // count runs out; the block loop that follows then writes only aligned blocks.
                while ((num5 == 0 ? PaneScopeAspectDesigner.HideSolution(1080145) : ((ConfigService.ShowBookmark(num3) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080141) ? 1 : 0)) != 0)
                {
                  firstContainer[num3] = (Byte)PaneScopeAspectDesigner.HideSolution(1080129);
                  num3 += PaneScopeAspectDesigner.HideSolution(1080133);
                  num5 -= PaneScopeAspectDesigner.HideSolution(1080137);
                }
                // Rounds the remaining byte count down to a multiple of the block divisor; the
                // remainder is left for AttachAspect.
                Int32 count = num5 - num5 % PaneScopeAspectDesigner.HideSolution(1080149);
                num5 -= count;
                Int32 num6 = count + num3;
                while (num3 < num6)
                {
                  firstContainer[num3] = (Byte)PaneScopeAspectDesigner.HideSolution(1080153);
                  num3 += PaneScopeAspectDesigner.HideSolution(1080157);
                }
              }
              // Writes the bytes the block loop left over, using the same fill value, and moves
              // num3 past them.
              ConfigService.AttachAspect(num5, firstContainer, ref num3, (Byte)PaneScopeAspectDesigner.HideSolution(1080161));
              num2 &= PaneScopeAspectDesigner.HideSolution(1080165);
            }
            // Applies any bits left over after the whole bytes to the final byte with a shifted
            // mask.
            if ((uint)num2 > (uint)PaneScopeAspectDesigner.HideSolution(1080169))
            {
              firstContainer[num3] &= (Byte)(PaneScopeAspectDesigner.HideSolution(1080173) >> (num2 & PaneScopeAspectDesigner.HideSolution(1080177)));
            }
          }
          else
          {
            // Short-run path: the run fits inside one byte, so a precomputed handlerCount mask for
            // this run length, shifted by the bit offset, is cleared in a single step.
            // handlerCount must have an entry for every length that reaches here.
            firstContainer[num3] &= (Byte)~(ConfigService.handlerCount[num2] >> (num4 & PaneScopeAspectDesigner.HideSolution(1080181)));
          }
          // Uses the stored, possibly clamped, length, so the position never passes the width.
          num += userDataDisposed[currentNode];
        }
        // Second entry of the pair: the same clamp and paint steps as above, but bits are set with
        // OR instead of cleared.
        num2 = userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1080185)];
        if (((uint)(num + num2) > (uint)queryHeader ? PaneScopeAspectDesigner.HideSolution(1080189) : ((uint)num2 > (uint)queryHeader ? 1 : 0)) != 0)
        {
          userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1080193)] = queryHeader - num;
          num2 = userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1080197)];
        }
        if ((uint)num2 > (uint)PaneScopeAspectDesigner.HideSolution(1080201))
        {
          Int32 num7 = activeAddress + (num >> PaneScopeAspectDesigner.HideSolution(1080205));
          Int32 num8 = num & PaneScopeAspectDesigner.HideSolution(1080209);
          if (num2 > PaneScopeAspectDesigner.HideSolution(1080213) - num8)
          {
            if ((uint)num8 > (uint)PaneScopeAspectDesigner.HideSolution(1080217))
            {
              // Sets the remaining bits of the current partial byte, then moves to the next byte.
              firstContainer[num7] |= (Byte)(PaneScopeAspectDesigner.HideSolution(1080221) >> (num8 & PaneScopeAspectDesigner.HideSolution(1080225)));
              num7 += PaneScopeAspectDesigner.HideSolution(1080229);
              num2 -= PaneScopeAspectDesigner.HideSolution(1080233) - num8;
            }
            Int32 num9 = num2 >> PaneScopeAspectDesigner.HideSolution(1080237);
            if ((uint)num9 > (uint)PaneScopeAspectDesigner.HideSolution(1080241))
            {
              if (num9 / PaneScopeAspectDesigner.HideSolution(1080245) > PaneScopeAspectDesigner.HideSolution(1080249))
              {
                while ((num9 == 0 ? PaneScopeAspectDesigner.HideSolution(1080269) : ((ConfigService.ShowBookmark(num7) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080265) ? 1 : 0)) != 0)
                {
                  firstContainer[num7] = (Byte)PaneScopeAspectDesigner.HideSolution(1080253);
                  num7 += PaneScopeAspectDesigner.HideSolution(1080257);
                  num9 -= PaneScopeAspectDesigner.HideSolution(1080261);
                }
                Int32 count2 = num9 - num9 % PaneScopeAspectDesigner.HideSolution(1080273);
                num9 -= count2;
                Int32 num10 = count2 + num7;
                while (num7 < num10)
                {
                  firstContainer[num7] = (Byte)PaneScopeAspectDesigner.HideSolution(1080277);
                  num7 += PaneScopeAspectDesigner.HideSolution(1080281);
                }
              }
              ConfigService.AttachAspect(num9, firstContainer, ref num7, (Byte)PaneScopeAspectDesigner.HideSolution(1080285));
              num2 &= PaneScopeAspectDesigner.HideSolution(1080289);
            }
            if ((uint)num2 > (uint)PaneScopeAspectDesigner.HideSolution(1080293))
            {
              firstContainer[num7] |= (Byte)(PaneScopeAspectDesigner.HideSolution(1080297) >> (num2 & PaneScopeAspectDesigner.HideSolution(1080301)));
            }
          }
          else
          {
            firstContainer[num7] |= (Byte)(ConfigService.handlerCount[num2] >> (num8 & PaneScopeAspectDesigner.HideSolution(1080305)));
          }
          num += userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1080309)];
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the input data is exhausted.
    /// </summary>
    private Boolean DisposeOutline()
    {
      // Compares the read position with the segment length captured when the segment was loaded.
      return (this.currentLog < this.cancelCache ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080317);
    }

    /// <summary>
    /// Gets the specified number of bits from the bit buffer.
    /// </summary>
    /// <returns>Returns the buffered bits.</returns>
    private Int32 BatchBuildDeployment(Int32 firstContainer)
    {
      // Peeks without consuming: it masks queryMap with a value built from the count, leaving both
      // queryMap and lastTimer unchanged.
      return this.queryMap & (PaneScopeAspectDesigner.HideSolution(1080321) << (firstContainer & PaneScopeAspectDesigner.HideSolution(1080325))) - PaneScopeAspectDesigner.HideSolution(1080329);
    }

    /// <summary>
    /// Consumes bits from the low end of the accumulator. New bytes are ORed in above the bits
    /// already held, so bits leave in the order they arrived.
    /// </summary>
    private void DeleteProject(Int32 firstContainer)
    {
      this.lastTimer -= firstContainer;
      this.queryMap = this.queryMap >> (firstContainer & PaneScopeAspectDesigner.HideSolution(1080333));
    }

    /// <summary>
    /// Tries to read a specified number of bits.
    /// </summary>
    /// <returns>True if bits are obtained, otherwise false.</returns>
    private Boolean DeployPartition(Int32 firstContainer)
    {
      // Loads at most one input byte per call, so a request larger than one byte plus the bits
      // held may still leave too few bits. ReplaceTemplate loads up to two bytes.
      if (this.lastTimer < firstContainer)
      {
        if (this.DisposeOutline())
        {
          // End of input with a particular bit count ends the read early.
          if (this.lastTimer == PaneScopeAspectDesigner.HideSolution(1080337))
          {
            return PaneScopeAspectDesigner.HideSolution(1080341) != 0;
          }
          // At end of input with bits still held, the count is raised to the request, so the
          // caller can peek the bits present plus whatever lies above them in queryMap.
          this.lastTimer = firstContainer;
        }
        else
        {
          // Translates the next input byte through addressMap and places it above the bits already
          // held.
          this.queryMap |= this.addressMap[this.currentFont[this.currentLog]] << (this.lastTimer & PaneScopeAspectDesigner.HideSolution(1080345));
          this.currentLog += PaneScopeAspectDesigner.HideSolution(1080349);
          this.lastTimer += PaneScopeAspectDesigner.HideSolution(1080353);
        }
      }
      return PaneScopeAspectDesigner.HideSolution(1080357) != 0;
    }

    /// <summary>
    /// Tries to read a specified number of bits, using up to two input bytes.
    /// </summary>
    /// <returns>True if bits are obtained, otherwise false.</returns>
    private Boolean ReplaceTemplate(Int32 firstContainer)
    {
      if (this.lastTimer < firstContainer)
      {
        if (this.DisposeOutline())
        {
          if (this.lastTimer == PaneScopeAspectDesigner.HideSolution(1080361))
          {
            return PaneScopeAspectDesigner.HideSolution(1080365) != 0;
          }
          this.lastTimer = firstContainer;
        }
        else
        {
          this.queryMap |= this.addressMap[this.currentFont[this.currentLog]] << (this.lastTimer & PaneScopeAspectDesigner.HideSolution(1080369));
          this.currentLog += PaneScopeAspectDesigner.HideSolution(1080373);
          this.lastTimer += PaneScopeAspectDesigner.HideSolution(1080377);
          // A second byte is loaded only if the first still leaves fewer bits than requested.
          // Hitting end of input here raises the count without the early-exit check used above.
          if (this.lastTimer < firstContainer)
          {
            if (this.DisposeOutline())
            {
              this.lastTimer = firstContainer;
            }
            else
            {
              this.queryMap |= this.addressMap[this.currentFont[this.currentLog]] << (this.lastTimer & PaneScopeAspectDesigner.HideSolution(1080381));
              this.currentLog += PaneScopeAspectDesigner.HideSolution(1080385);
              this.lastTimer += PaneScopeAspectDesigner.HideSolution(1080389);
            }
          }
        }
      }
      return PaneScopeAspectDesigner.HideSolution(1080393) != 0;
    }

    /// <summary>
    /// Reads a code.
    /// </summary>
    /// <returns>Returns true if a code is read, otherwise false.</returns>
    private Boolean JoinForm(out ConfigService.MenuStream firstContainer, Int32 activeAddress)
    {
      // When the bit read takes the early-exit result, the out value is set to default so the
      // caller never sees stale data.
      if ((this.DeployPartition(activeAddress) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080397))
      {
        firstContainer = default(ConfigService.MenuStream);
        return PaneScopeAspectDesigner.HideSolution(1080401) != 0;
      }
      // Uses the peeked bits directly as the table index into nextData, then consumes only the
      // code's own length. For example, peeking 7 bits for a code that uses 4 leaves 3 bits for
      // the next read.
      firstContainer = ConfigService.MenuStream.OrderPackage(ConfigService.nextData, this.BatchBuildDeployment(activeAddress));
      this.DeleteProject(firstContainer.activeAddress);
      return PaneScopeAspectDesigner.HideSolution(1080405) != 0;
    }

    /// <summary>
    /// Reads a run-length code.
    /// </summary>
    /// <returns>Returns true if a code is read, otherwise false.</returns>
    private Boolean SortConfig(out ConfigService.MenuStream firstContainer, Int32 activeAddress, Boolean userDataDisposed)
    {
      if ((this.ReplaceTemplate(activeAddress) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080409))
      {
        firstContainer = default(ConfigService.MenuStream);
        return PaneScopeAspectDesigner.HideSolution(1080413) != 0;
      }
      // The flag chooses between the previousNode and previousLock tables; DisconnectToolbar and
      // ReplaceActivity pass different flag constants to alternate tables between the two runs of
      // a pair.
      firstContainer = userDataDisposed ? ConfigService.MenuStream.OrderPackage(ConfigService.previousNode, this.BatchBuildDeployment(activeAddress)) : ConfigService.MenuStream.OrderPackage(ConfigService.previousLock, this.BatchBuildDeployment(activeAddress));
      this.DeleteProject(firstContainer.activeAddress);
      return PaneScopeAspectDesigner.HideSolution(1080417) != 0;
    }

    /// <summary>
    /// Scans the bit stream for a marker before a row. When versionToken holds a particular state,
    /// it first drops bits until a peeked value matches. It then drops bits until a peeked value
    /// passes the range test, skips matching padding, consumes the marker and updates versionToken.
    /// Running out of input at either stage returns early.
    /// </summary>
    private Boolean FindQueue()
    {
      // This pre-scan runs only in one versionToken state; the loops that follow run on every
      // call.
      if (this.versionToken == PaneScopeAspectDesigner.HideSolution(1080421))
      {
        while (true)
        {
          if ((this.ReplaceTemplate(PaneScopeAspectDesigner.HideSolution(1080425)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080429))
          {
            return PaneScopeAspectDesigner.HideSolution(1080433) != 0;
          }
          if (this.BatchBuildDeployment(PaneScopeAspectDesigner.HideSolution(1080437)) == PaneScopeAspectDesigner.HideSolution(1080441))
          {
            break;
          }
          this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1080445));
        }
      }
      // Main search: it consumes bits until the peeked value falls at or below the threshold.
      while (true)
      {
        if ((this.DeployPartition(PaneScopeAspectDesigner.HideSolution(1080449)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080453))
        {
          return PaneScopeAspectDesigner.HideSolution(1080457) != 0;
        }
        // The unsigned comparison makes negative peeked values count as large, so they never end
        // the search.
        if ((uint)this.BatchBuildDeployment(PaneScopeAspectDesigner.HideSolution(1080461)) <= (uint)PaneScopeAspectDesigner.HideSolution(1080465))
        {
          while (this.BatchBuildDeployment(PaneScopeAspectDesigner.HideSolution(1080477)) == PaneScopeAspectDesigner.HideSolution(1080481))
          {
            this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1080473));
          }
          this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1080485));
          // Records that a marker was found; other methods later test versionToken against this
          // state.
          this.versionToken = PaneScopeAspectDesigner.HideSolution(1080489);
          return PaneScopeAspectDesigner.HideSolution(1080493) != 0;
        }
        this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1080469));
      }
    }

    /// <summary>
    /// Initializes buffers to specified size.
    /// </summary>
    /// <returns>Returns true if buffer is initialized successfully, otherwise false.</returns>
    private Boolean IncreaseDevice()
    {
      // Selects the larger buffer layout for two of the modes, the ones that need a separate
      // reference list.
      Boolean flag = ((Int32)this.containerHandle == PaneScopeAspectDesigner.HideSolution(1080497) ? PaneScopeAspectDesigner.HideSolution(1080505) : ((Int32)this.containerHandle == PaneScopeAspectDesigner.HideSolution(1080501) ? 1 : 0)) != 0;
      // Cleared first, so a size failure below leaves no buffer from an earlier segment.
      this.reasonInstance = null;
      Int32 num = (this.firstContainer + PaneScopeAspectDesigner.HideSolution(1080509)) / PaneScopeAspectDesigner.HideSolution(1080513) * PaneScopeAspectDesigner.HideSolution(1080517);
      if (flag)
      {
        // The multiplication is done in 64 bits so that an oversized width is rejected instead of
        // wrapping around.
        Int64 num2 = (Int64)num * (Int64)PaneScopeAspectDesigner.HideSolution(1080521);
        if (num2 > PaneScopeAspectDesigner.HideSolution(1080525))
        {
          return PaneScopeAspectDesigner.HideSolution(1080529) != 0;
        }
        num = (Int32)num2;
      }
      // A zero size or one whose scaled size exceeds the limit is refused before any allocation.
      if ((num == 0 ? PaneScopeAspectDesigner.HideSolution(1080541) : ((Int64)num * (Int64)PaneScopeAspectDesigner.HideSolution(1080533) > PaneScopeAspectDesigner.HideSolution(1080537) ? 1 : 0)) != 0)
      {
        return PaneScopeAspectDesigner.HideSolution(1080545) != 0;
      }
      // A single array holds both run lists; reasonHeader marks the start of the one being
      // written, and userDataCount marks the start of the reference list.
      this.reasonInstance = new Int32[PaneScopeAspectDesigner.HideSolution(1080549) * num];
      this.reasonHeader = PaneScopeAspectDesigner.HideSolution(1080553);
      // In the two-list modes the reference list starts num entries after the first, so the two
      // halves do not overlap; otherwise it sits at a fixed index.
      if (flag)
      {
        this.userDataCount = num;
      }
      else
      {
        this.userDataCount = PaneScopeAspectDesigner.HideSolution(1080557);
      }
      // The extra byte buffer is allocated only in the two-list modes, sized to one row plus a
      // fixed margin.
      this.lockDisposed = flag ? new Byte[this.queryHeader + PaneScopeAspectDesigner.HideSolution(1080565)] : null;
      return PaneScopeAspectDesigner.HideSolution(1080569) != 0;
    }

    /// <summary>
    /// Row decoder for the first mode: each row is decoded by DisconnectToolbar alone, without a
    /// reference list. Rows are written starting at reasonHeader, painted, and the output offset
    /// advances by one row each time until the remaining length is used up.
    /// </summary>
    private Boolean DisableAspect(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed)
    {
      Int32 num = this.reasonHeader;
      while (userDataDisposed > PaneScopeAspectDesigner.HideSolution(1080593))
      {
        this.childId = PaneScopeAspectDesigner.HideSolution(1080573);
        this.variableInstance = PaneScopeAspectDesigner.HideSolution(1080577);
        // Each row overwrites the same list start, because this mode never reads a previous row.
        this.rootUserData = num;
        // After a failure, whatever runs were decoded are still painted before returning, so a
        // partial row keeps its decoded part.
        Boolean flag = this.DisconnectToolbar(ImageOptionsAspectDesigner.BuildDomain(50245));
        if (flag)
        {
          ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, num, this.rootUserData, this.firstContainer);
          // Drops the bits left in the accumulator below its masked low part, so the next row
          // begins at that boundary in the input.
          if (this.timer)
          {
            Int32 num2 = this.lastTimer - (this.lastTimer & PaneScopeAspectDesigner.HideSolution(1080581));
            this.DeleteProject(num2);
          }
          // Advances the write offset and reduces the remaining length by one row width in bytes.
          activeAddress += this.queryHeader;
          userDataDisposed -= this.queryHeader;
          this.generatorCollection += PaneScopeAspectDesigner.HideSolution(1080585);
        }
        else
        {
          ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, num, this.rootUserData, this.firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1080589) != 0;
        }
      }
      return PaneScopeAspectDesigner.HideSolution(1080597) != 0;
    }

    /// <summary>
    /// Row decoder that resyncs with FindQueue before each row and then decodes runs with
    /// DisconnectToolbar. Any failure still closes and paints the partial row.
    /// </summary>
    private Boolean ChangeVector(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed)
    {
      this.log = this.reasonHeader;
      while (userDataDisposed > PaneScopeAspectDesigner.HideSolution(1080629))
      {
        this.childId = PaneScopeAspectDesigner.HideSolution(1080601);
        this.variableInstance = PaneScopeAspectDesigner.HideSolution(1080605);
        this.rootUserData = this.log;
        // When no marker is found, the row is padded out to the width by HidePartition before it
        // is painted.
        if ((this.FindQueue() ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080609))
        {
          this.HidePartition(ImageOptionsAspectDesigner.BuildDomain(50272));
          ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1080613) != 0;
        }
        // The row is painted whether decoding succeeds or fails; only success continues to the
        // next row.
        Boolean flag = this.DisconnectToolbar(ImageOptionsAspectDesigner.BuildDomain(50272));
        if ((flag ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080617))
        {
          ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1080621) != 0;
        }
        ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
        activeAddress += this.queryHeader;
        userDataDisposed -= this.queryHeader;
        this.generatorCollection += PaneScopeAspectDesigner.HideSolution(1080625);
      }
      return PaneScopeAspectDesigner.HideSolution(1080633) != 0;
    }

    /// <summary>
    /// Row decoder for the second mode. For each row it resyncs, then reads a tag from the input
    /// that chooses either DisconnectToolbar or ReplaceActivity, the latter walking the previous
    /// row's runs. Successful rows are terminated, painted and become the reference for the next
    /// row.
    /// </summary>
    private Boolean DisconnectDirectory(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed)
    {
      while (userDataDisposed > PaneScopeAspectDesigner.HideSolution(1080709))
      {
        this.childId = PaneScopeAspectDesigner.HideSolution(1080637);
        this.variableInstance = PaneScopeAspectDesigner.HideSolution(1080641);
        // log marks the start of the row list, and rootUserData is its write cursor.
        this.rootUserData = this.reasonHeader;
        this.log = this.reasonHeader;
        Boolean flag = PaneScopeAspectDesigner.HideSolution(1080645) != 0;
        if ((this.FindQueue() ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080649))
        {
          flag = PaneScopeAspectDesigner.HideSolution(1080653) != 0;
        }
        // The tag read happens only if the resync succeeded.
        if ((flag ? PaneScopeAspectDesigner.HideSolution(1080665) : ((this.DeployPartition(PaneScopeAspectDesigner.HideSolution(1080657)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080661) ? 1 : 0)) != 0)
        {
          flag = PaneScopeAspectDesigner.HideSolution(1080669) != 0;
        }
        if ((flag ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080673))
        {
          // The tag value decides below which decoder handles this row.
          Int32 num = this.BatchBuildDeployment(PaneScopeAspectDesigner.HideSolution(1080677));
          this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1080681));
          // The reference walk starts at the head of the reference list, and its first entry
          // becomes the starting reference position.
          this.timerID = this.userDataCount;
          Int32 value = this.reasonInstance[this.timerID];
          this.timerID += PaneScopeAspectDesigner.HideSolution(1080685);
          Boolean flag2 = PaneScopeAspectDesigner.HideSolution(1080689) != 0;
          // Unsigned comparison: any tag above the threshold selects the decoder that does not
          // read the reference list.
          if ((uint)num > (uint)PaneScopeAspectDesigner.HideSolution(1080693))
          {
            flag2 = this.DisconnectToolbar(ImageOptionsAspectDesigner.BuildDomain(50297));
          }
          else
          {
            flag2 = this.ReplaceActivity(ImageOptionsAspectDesigner.BuildDomain(50297), value);
          }
          if (flag2)
          {
            // Paints the row before ReplaceServer appends the terminator entry. The painted range
            // ends at the cursor as it was before that entry.
            ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
            this.ReplaceServer(PaneScopeAspectDesigner.HideSolution(1080697));
            // Swapping the two list starts makes the row just written the reference for the next
            // row, and lets the next row overwrite the old reference.
            ConfigService.CheckDisk(ref this.reasonHeader, ref this.userDataCount);
            activeAddress += this.queryHeader;
            userDataDisposed -= this.queryHeader;
            this.generatorCollection += PaneScopeAspectDesigner.HideSolution(1080701);
            continue;
          }
        }
        else
        {
          // When the resync or tag read fails, the row is closed to full width before the partial
          // paint below.
          this.HidePartition(ImageOptionsAspectDesigner.BuildDomain(50297));
        }
        ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
        return PaneScopeAspectDesigner.HideSolution(1080705) != 0;
      }
      return PaneScopeAspectDesigner.HideSolution(1080713) != 0;
    }

    /// <summary>
    /// Appends a run entry equal to the pending makeup total plus n, advances the write cursor and
    /// clears the pending total. childId grows by n only, because makeup parts were already added
    /// to it. For example, with 64 pending and n = 5 the entry is 69 and childId grows by 5.
    /// </summary>
    private void ReplaceServer(Int32 firstContainer)
    {
      this.reasonInstance[this.rootUserData] = this.variableInstance + firstContainer;
      this.rootUserData += PaneScopeAspectDesigner.HideSolution(1080717);
      this.childId += firstContainer;
      this.variableInstance = PaneScopeAspectDesigner.HideSolution(1080721);
    }

    /// <summary>
    /// Closes a row so its runs cover the width. It first flushes any pending makeup total, then
    /// removes trailing entries while the position overshoots the width and more than one list
    /// entry exists. After that it appends entries to fill any shortfall or to close an overshoot.
    /// </summary>
    private void HidePartition(String firstContainer)
    {
      // A pending makeup total not yet closed by a terminating code is written as its own entry.
      if ((uint)this.variableInstance > (uint)PaneScopeAspectDesigner.HideSolution(1080725))
      {
        this.ReplaceServer(PaneScopeAspectDesigner.HideSolution(1080729));
      }
      if ((this.childId == this.firstContainer ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080733))
      {
        // Walks back over the last entries, subtracting each from childId, until the position is
        // no longer past the width or the list is back at its start.
        while ((this.childId <= this.firstContainer ? PaneScopeAspectDesigner.HideSolution(1080741) : (this.rootUserData > this.log ? 1 : 0)) != 0)
        {
          this.rootUserData -= PaneScopeAspectDesigner.HideSolution(1080737);
          this.childId -= this.reasonInstance[this.rootUserData];
        }
        if (this.childId < this.firstContainer)
        {
          // Clamps a negative position, which can come from offsets subtracted in ReplaceActivity,
          // before the fill entry is computed.
          if (this.childId < PaneScopeAspectDesigner.HideSolution(1080745))
          {
            this.childId = PaneScopeAspectDesigner.HideSolution(1080749);
          }
          // When the masked list length passes this test, a fixed entry is added first, so the
          // fill entry below lands in the right slot of the clear/set pair.
          if ((uint)(this.rootUserData - this.log & PaneScopeAspectDesigner.HideSolution(1080753)) > (uint)PaneScopeAspectDesigner.HideSolution(1080757))
          {
            this.ReplaceServer(PaneScopeAspectDesigner.HideSolution(1080761));
          }
          this.ReplaceServer(this.firstContainer - this.childId);
          return;
        }
        // Still past the width after the walk-back: a full-width entry and a fixed entry are
        // appended.
        if (this.childId > this.firstContainer)
        {
          this.ReplaceServer(this.firstContainer);
          this.ReplaceServer(PaneScopeAspectDesigner.HideSolution(1080765));
        }
      }
    }

    /// <summary>
    /// Pass-through to HidePartition, used by ReplaceActivity on every exit path.
    /// </summary>
    private void UpdatePage(String firstContainer)
    {
      this.HidePartition(firstContainer);
    }

    /// <summary>
    /// Decodes one row as alternating pairs of runs until the position reaches the width. Each half
    /// of a pair reads codes from its own table until a terminating code. Makeup codes add to both
    /// childId and the pending total, a special code sets versionToken, and any other kind ends the
    /// row. Every exit goes through HidePartition, so the list always covers the width.
    /// </summary>
    private Boolean DisconnectToolbar(String firstContainer)
    {
      while (true)
      {
        while (true)
        {
          ConfigService.MenuStream menuStream;
          // End of input while reading the first run of a pair closes the row early.
          if ((this.SortConfig(out menuStream, PaneScopeAspectDesigner.HideSolution(1080769), PaneScopeAspectDesigner.HideSolution(1080773) != 0) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080777))
          {
            this.HidePartition(firstContainer);
            return PaneScopeAspectDesigner.HideSolution(1080781) != 0;
          }
          Boolean flag = PaneScopeAspectDesigner.HideSolution(1080785) != 0;
          // The case values are relative to a base constant, and the two halves of a pair use
          // different case sets.
          switch (menuStream.firstContainer - PaneScopeAspectDesigner.HideSolution(1080789))
          {
            case 0:
              this.ReplaceServer(menuStream.userDataDisposed);
              flag = PaneScopeAspectDesigner.HideSolution(1080801) != 0;
              break;
            case 2:
            case 4:
              // Makeup: adds to the position and to the pending total; the next terminating code
              // writes the combined entry.
              this.childId += menuStream.userDataDisposed;
              this.variableInstance += menuStream.userDataDisposed;
              break;
            case 5:
              // This code kind records a state in versionToken and ends the row; callers such as
              // CopyDomain test that state.
              this.versionToken = PaneScopeAspectDesigner.HideSolution(1080793);
              this.HidePartition(firstContainer);
              return PaneScopeAspectDesigner.HideSolution(1080797) != 0;
            default:
              this.HidePartition(firstContainer);
              return PaneScopeAspectDesigner.HideSolution(1080805) != 0;
          }
          if (flag)
          {
            break;
          }
        }
        // A row that ends after the first run of a pair is closed there, without reading a second
        // run.
        if ((this.childId < this.firstContainer ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080809))
        {
          this.HidePartition(firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1080813) != 0;
        }
        while (true)
        {
          ConfigService.MenuStream menuStream2;
          // The second run of a pair uses the table the flag constant selects, which differs from
          // the first run's table.
          if ((this.SortConfig(out menuStream2, PaneScopeAspectDesigner.HideSolution(1080817), PaneScopeAspectDesigner.HideSolution(1080821) != 0) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080825))
          {
            this.HidePartition(firstContainer);
            return PaneScopeAspectDesigner.HideSolution(1080829) != 0;
          }
          Boolean flag2 = PaneScopeAspectDesigner.HideSolution(1080833) != 0;
          // In this half, makeup codes are cases 2 and 3, and the special code is case 4.
          switch (menuStream2.firstContainer - PaneScopeAspectDesigner.HideSolution(1080837))
          {
            case 0:
              this.ReplaceServer(menuStream2.userDataDisposed);
              flag2 = PaneScopeAspectDesigner.HideSolution(1080849) != 0;
              break;
            case 2:
            case 3:
              this.childId += menuStream2.userDataDisposed;
              this.variableInstance += menuStream2.userDataDisposed;
              break;
            case 4:
              this.versionToken = PaneScopeAspectDesigner.HideSolution(1080841);
              this.HidePartition(firstContainer);
              return PaneScopeAspectDesigner.HideSolution(1080845) != 0;
            default:
              this.HidePartition(firstContainer);
              return PaneScopeAspectDesigner.HideSolution(1080853) != 0;
          }
          if (flag2)
          {
            break;
          }
        }
        if ((this.childId < this.firstContainer ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080857))
        {
          this.HidePartition(firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1080861) != 0;
        }
        // When the last entries pass this test, the write cursor steps back so the next pair
        // overwrites them.
        if ((this.reasonInstance[this.rootUserData - PaneScopeAspectDesigner.HideSolution(1080865)] != 0 ? PaneScopeAspectDesigner.HideSolution(1080877) : (this.reasonInstance[this.rootUserData - PaneScopeAspectDesigner.HideSolution(1080869)] == PaneScopeAspectDesigner.HideSolution(1080873) ? 1 : 0)) != 0)
        {
          this.rootUserData -= PaneScopeAspectDesigner.HideSolution(1080881);
        }
      }
    }

    /// <summary>
    /// Decodes one row against the reference list, starting at reference position activeAddress.
    /// Codes from nextData either move the position to a reference edge, with or without an offset,
    /// or read a plain pair of runs. Other codes end the row or flag it for the end checks. The
    /// loop stops once childId reaches the width, and the row is always closed by HidePartition.
    /// </summary>
    private Boolean ReplaceActivity(String firstContainer, Int32 activeAddress)
    {
      Boolean flag = PaneScopeAspectDesigner.HideSolution(1080885) != 0;
      // childId is the current position in the row; codes keep going until it reaches the width.
      while (this.childId < this.firstContainer)
      {
        ConfigService.MenuStream menuStream;
        // A failed read closes the row and returns the early-exit result.
        if ((this.JoinForm(out menuStream, PaneScopeAspectDesigner.HideSolution(1080889)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080893))
        {
          this.UpdatePage(firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1080897) != 0;
        }
        switch (menuStream.firstContainer - PaneScopeAspectDesigner.HideSolution(1080901))
        {
          case 0:
            // Passes over a reference run: the position jumps to the end of the next reference
            // pair, with no entry written.
            this.DisposeDirectory(ref activeAddress);
            activeAddress += this.reasonInstance[this.timerID];
            this.timerID += PaneScopeAspectDesigner.HideSolution(1080905);
            // The skipped distance goes into the pending total, so the next entry includes it. For
            // example, from position 10 to reference edge 25, 15 is added to the pending total.
            this.variableInstance += activeAddress - this.childId;
            this.childId = activeAddress;
            activeAddress += this.reasonInstance[this.timerID];
            this.timerID += PaneScopeAspectDesigner.HideSolution(1080909);
            break;
          case 1:
            // Which table the first of the two runs uses depends on the masked list length, which
            // tracks whether the next entry is the clearing or setting half of a pair.
            if ((uint)(this.rootUserData - this.log & PaneScopeAspectDesigner.HideSolution(1080913)) > (uint)PaneScopeAspectDesigner.HideSolution(1080917))
            {
              while (true)
              {
                if ((this.SortConfig(out menuStream, PaneScopeAspectDesigner.HideSolution(1080921), PaneScopeAspectDesigner.HideSolution(1080925) != 0) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080929))
                {
                  this.UpdatePage(firstContainer);
                  return PaneScopeAspectDesigner.HideSolution(1080933) != 0;
                }
                Boolean flag2 = PaneScopeAspectDesigner.HideSolution(1080937) != 0;
                byte b = menuStream.firstContainer;
                if (b == PaneScopeAspectDesigner.HideSolution(1080941))
                {
                  this.ReplaceServer(menuStream.userDataDisposed);
                  flag2 = PaneScopeAspectDesigner.HideSolution(1080953) != 0;
                }
                else if ((uint)(b - PaneScopeAspectDesigner.HideSolution(1080945)) <= (uint)PaneScopeAspectDesigner.HideSolution(1080949))
                {
                  this.childId += menuStream.userDataDisposed;
                  this.variableInstance += menuStream.userDataDisposed;
                }
                else
                {
                  flag = PaneScopeAspectDesigner.HideSolution(1080957) != 0;
                }
                if (flag2 || flag)
                {
                  break;
                }
              }
              if (flag)
              {
                break;
              }
              // Second run of the pair from the other table; the same rules apply, and any
              // unexpected kind sets flag.
              while (true)
              {
                if ((this.SortConfig(out menuStream, PaneScopeAspectDesigner.HideSolution(1080961), PaneScopeAspectDesigner.HideSolution(1080965) != 0) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1080969))
                {
                  this.UpdatePage(firstContainer);
                  return PaneScopeAspectDesigner.HideSolution(1080973) != 0;
                }
                Boolean flag3 = PaneScopeAspectDesigner.HideSolution(1080977) != 0;
                switch (menuStream.firstContainer - PaneScopeAspectDesigner.HideSolution(1080981))
                {
                  case 0:
                    this.ReplaceServer(menuStream.userDataDisposed);
                    flag3 = PaneScopeAspectDesigner.HideSolution(1080985) != 0;
                    break;
                  case 2:
                  case 4:
                    this.childId += menuStream.userDataDisposed;
                    this.variableInstance += menuStream.userDataDisposed;
                    break;
                  default:
                    flag = PaneScopeAspectDesigner.HideSolution(1080989) != 0;
                    break;
                }
                if (flag3 || flag)
                {
                  break;
                }
              }
              if (flag)
              {
                break;
              }
            }
            else
            {
              while (true)
              {
                if ((this.SortConfig(out menuStream, PaneScopeAspectDesigner.HideSolution(1080993), PaneScopeAspectDesigner.HideSolution(1080997) != 0) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1081001))
                {
                  this.UpdatePage(firstContainer);
                  return PaneScopeAspectDesigner.HideSolution(1081005) != 0;
                }
                Boolean flag4 = PaneScopeAspectDesigner.HideSolution(1081009) != 0;
                switch (menuStream.firstContainer - PaneScopeAspectDesigner.HideSolution(1081013))
                {
                  case 0:
                    this.ReplaceServer(menuStream.userDataDisposed);
                    flag4 = PaneScopeAspectDesigner.HideSolution(1081017) != 0;
                    break;
                  case 2:
                  case 4:
                    this.childId += menuStream.userDataDisposed;
                    this.variableInstance += menuStream.userDataDisposed;
                    break;
                  default:
                    flag = PaneScopeAspectDesigner.HideSolution(1081021) != 0;
                    break;
                }
                if (flag4 || flag)
                {
                  break;
                }
              }
              if (flag)
              {
                break;
              }
              while (true)
              {
                if ((this.SortConfig(out menuStream, PaneScopeAspectDesigner.HideSolution(1081025), PaneScopeAspectDesigner.HideSolution(1081029) != 0) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1081033))
                {
                  this.UpdatePage(firstContainer);
                  return PaneScopeAspectDesigner.HideSolution(1081037) != 0;
                }
                Boolean flag5 = PaneScopeAspectDesigner.HideSolution(1081041) != 0;
                byte b2 = menuStream.firstContainer;
                if (b2 == PaneScopeAspectDesigner.HideSolution(1081045))
                {
                  this.ReplaceServer(menuStream.userDataDisposed);
                  flag5 = PaneScopeAspectDesigner.HideSolution(1081057) != 0;
                }
                else if ((uint)(b2 - PaneScopeAspectDesigner.HideSolution(1081049)) <= (uint)PaneScopeAspectDesigner.HideSolution(1081053))
                {
                  this.childId += menuStream.userDataDisposed;
                  this.variableInstance += menuStream.userDataDisposed;
                }
                else
                {
                  flag = PaneScopeAspectDesigner.HideSolution(1081061) != 0;
                }
                if (flag5 || flag)
                {
                  break;
                }
              }
              if (flag)
              {
                break;
              }
            }
            // After a plain pair, the reference position is moved forward past the new position.
            this.DisposeDirectory(ref activeAddress);
            break;
          case 2:
            this.DisposeDirectory(ref activeAddress);
            // Ends a run exactly at the reference position, then steps to the next reference edge.
            this.ReplaceServer(activeAddress - this.childId);
            activeAddress += this.reasonInstance[this.timerID];
            this.timerID += PaneScopeAspectDesigner.HideSolution(1081065);
            break;
          case 3:
            this.DisposeDirectory(ref activeAddress);
            // Ends a run at the reference position plus the code's value, for example edge 40 with
            // value 2 gives an entry reaching 42.
            this.ReplaceServer(activeAddress - this.childId + menuStream.userDataDisposed);
            activeAddress += this.reasonInstance[this.timerID];
            this.timerID += PaneScopeAspectDesigner.HideSolution(1081069);
            break;
          case 4:
            this.DisposeDirectory(ref activeAddress);
            // Ends a run at the reference position minus the code's value, then steps the
            // reference cursor back one entry and subtracts that entry, so the reference position
            // moves to the previous edge.
            this.ReplaceServer(activeAddress - this.childId - menuStream.userDataDisposed);
            this.timerID -= PaneScopeAspectDesigner.HideSolution(1081073);
            activeAddress -= this.reasonInstance[this.timerID];
            break;
          case 5:
            // Fills the rest of the row as one entry written directly. childId and the pending
            // total are left as they are for the end checks and HidePartition.
            this.reasonInstance[this.rootUserData] = this.firstContainer - this.childId;
            this.rootUserData += PaneScopeAspectDesigner.HideSolution(1081077);
            flag = PaneScopeAspectDesigner.HideSolution(1081081) != 0;
            break;
          case 11:
            // Same fill as above, then reads and consumes a fixed marker and records it in
            // versionToken.
            this.reasonInstance[this.rootUserData] = this.firstContainer - this.childId;
            this.rootUserData += PaneScopeAspectDesigner.HideSolution(1081085);
            if ((this.DeployPartition(PaneScopeAspectDesigner.HideSolution(1081089)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1081093))
            {
              this.UpdatePage(firstContainer);
              return PaneScopeAspectDesigner.HideSolution(1081097) != 0;
            }
            this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1081109));
            this.versionToken = PaneScopeAspectDesigner.HideSolution(1081113);
            flag = PaneScopeAspectDesigner.HideSolution(1081117) != 0;
            break;
          default:
            flag = PaneScopeAspectDesigner.HideSolution(1081121) != 0;
            break;
        }
      }
      // After the loop, a flagged row or a pending total with a short position is checked against
      // the next bits. If the check passes, a fixed entry is added before the final close.
      if ((flag ? PaneScopeAspectDesigner.HideSolution(1081129) : ((uint)this.variableInstance > (uint)PaneScopeAspectDesigner.HideSolution(1081125) ? 1 : 0)) != 0)
      {
        // The peek runs only while the row is still short of the width.
        if (this.variableInstance + this.childId < this.firstContainer)
        {
          if ((this.DeployPartition(PaneScopeAspectDesigner.HideSolution(1081133)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1081137))
          {
            this.UpdatePage(firstContainer);
            return PaneScopeAspectDesigner.HideSolution(1081141) != 0;
          }
          if (this.BatchBuildDeployment(PaneScopeAspectDesigner.HideSolution(1081145)) == PaneScopeAspectDesigner.HideSolution(1081149))
          {
            flag = PaneScopeAspectDesigner.HideSolution(1081153) != 0;
          }
          if ((flag ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1081157))
          {
            this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1081161));
          }
        }
        if ((flag ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1081165))
        {
          this.ReplaceServer(PaneScopeAspectDesigner.HideSolution(1081169));
        }
      }
      // Closes the row so its entries cover the full width.
      this.HidePartition(firstContainer);
      return PaneScopeAspectDesigner.HideSolution(1081173) != 0;
    }

    /// <summary>
    /// Row decoder for the third mode: every row is decoded by ReplaceActivity against the previous
    /// row, starting at the head of the reference list. A versionToken state left by the decode can
    /// mark the row as failed.
    /// </summary>
    private Boolean CopyDomain(Byte[] firstContainer, Int32 activeAddress, Int32 userDataDisposed)
    {
      while (userDataDisposed > PaneScopeAspectDesigner.HideSolution(1081221))
      {
        this.childId = PaneScopeAspectDesigner.HideSolution(1081177);
        this.variableInstance = PaneScopeAspectDesigner.HideSolution(1081181);
        this.log = this.reasonHeader;
        this.rootUserData = this.reasonHeader;
        // The reference walk begins at the reference list head, and its first entry is the
        // starting edge.
        this.timerID = this.userDataCount;
        Int32 num = this.reasonInstance[this.timerID];
        this.timerID += PaneScopeAspectDesigner.HideSolution(1081185);
        // ReplaceActivity updates childId, the write cursor, timerID and versionToken, and
        // RemoveToolbar relies on those values.
        Boolean flag = this.ReplaceActivity(ImageOptionsAspectDesigner.BuildDomain(50322), num);
        // A successful decode still counts as failed when versionToken passes this test.
        if ((!flag ? PaneScopeAspectDesigner.HideSolution(1081193) : ((uint)this.versionToken > (uint)PaneScopeAspectDesigner.HideSolution(1081189) ? 1 : 0)) != 0)
        {
          flag = PaneScopeAspectDesigner.HideSolution(1081197) != 0;
        }
        if (flag)
        {
          // Paints the row, appends the terminator, then swaps lists so this row becomes the
          // reference for the next.
          ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
          this.ReplaceServer(PaneScopeAspectDesigner.HideSolution(1081201));
          // Without this swap, the next row would be decoded against the reference it just
          // overwrote.
          ConfigService.CheckDisk(ref this.reasonHeader, ref this.userDataCount);
          activeAddress += this.queryHeader;
          userDataDisposed -= this.queryHeader;
          this.generatorCollection += PaneScopeAspectDesigner.HideSolution(1081205);
        }
        else
        {
          // On failure, a fixed number of bits is loaded and dropped before the partial row is
          // painted.
          Boolean flag2 = this.ReplaceTemplate(PaneScopeAspectDesigner.HideSolution(1081209));
          this.DeleteProject(PaneScopeAspectDesigner.HideSolution(1081213));
          ConfigService.RemoveToolbar(firstContainer, activeAddress, this.reasonInstance, this.log, this.rootUserData, this.firstContainer);
          return PaneScopeAspectDesigner.HideSolution(1081217) != 0;
        }
      }
      return PaneScopeAspectDesigner.HideSolution(1081225) != 0;
    }

    /// <summary>
    /// Number of valid bits held in queryMap; DeployPartition and ReplaceTemplate raise it and
    /// DeleteProject lowers it.
    /// </summary>
    private Int32 lastTimer;

    /// <summary>
    /// Bit accumulator; new input bytes go above the held bits and consumed bits are shifted out
    /// from the low end.
    /// </summary>
    private Int32 queryMap;

    /// <summary>
    /// Marker and end state set by FindQueue and the row decoders, and tested by FindQueue and
    /// CopyDomain.
    /// </summary>
    private Int32 versionToken;

    /// <summary>
    /// Row width; every row is closed so its runs add up to this value.
    /// </summary>
    private Int32 firstContainer;

    /// <summary>
    /// Total number of rows DeployRegistry produces.
    /// </summary>
    private Int32 activeAddress;

    /// <summary>
    /// Rows per input segment; zero makes every row use the same segment index.
    /// </summary>
    private Int32 userDataDisposed;

    /// <summary>
    /// Input segments, one loaded into currentFont at a time.
    /// </summary>
    private List<Byte[]> currentNode;

    /// <summary>
    /// Selector compared in ExitReference to choose the translation table.
    /// </summary>
    private Int32 addressSet;

    /// <summary>
    /// Output bytes per row; set once in the constructor.
    /// </summary>
    private Int32 queryHeader;

    /// <summary>
    /// Translation table applied to every input byte before it enters the accumulator.
    /// </summary>
    private Byte[] addressMap;

    /// <summary>
    /// When set, DisableAspect drops leftover bits after each row.
    /// </summary>
    private Boolean timer = false;

    /// <summary>
    /// Holds both run lists; the row decoders write into one half while reading the other as the
    /// reference.
    /// </summary>
    private Int32[] reasonInstance;

    /// <summary>
    /// Start index of the reference list; swapped with reasonHeader after each reference-based row.
    /// </summary>
    private Int32 userDataCount;

    /// <summary>
    /// Start index of the list the current row is written into.
    /// </summary>
    private Int32 reasonHeader;

    /// <summary>
    /// Current position in the row, as the sum of the runs decoded so far.
    /// </summary>
    private Int32 childId;

    /// <summary>
    /// Pending makeup total, added into the next entry by ReplaceServer.
    /// </summary>
    private Int32 variableInstance;

    /// <summary>
    /// Start of the current row's list, the lower limit for HidePartition's walk-back.
    /// </summary>
    private Int32 log;

    /// <summary>
    /// Write cursor for the current row's list.
    /// </summary>
    private Int32 rootUserData;

    /// <summary>
    /// Read cursor into the reference list.
    /// </summary>
    private Int32 timerID;

    private Byte[] lockDisposed;

    /// <summary>
    /// Rows decoded since ExitReference reset it.
    /// </summary>
    private Int32 generatorCollection;

    /// <summary>
    /// Code table used by JoinForm for reference-mode codes.
    /// </summary>
    private static readonly Int32[] nextData;

    /// <summary>
    /// Mode chosen at construction, which selects the row decoder in DisablePane and the buffer
    /// layout in IncreaseDevice.
    /// </summary>
    private GroupToken containerHandle;

    /// <summary>
    /// Read position within currentFont.
    /// </summary>
    private Int32 currentLog;

    /// <summary>
    /// Length of currentFont, captured when the segment was loaded.
    /// </summary>
    private Int32 cancelCache;

    /// <summary>
    /// Run code tables chosen by SortConfig's flag; the two halves of a pair use different ones.
    /// </summary>
    private static readonly Int32[] previousLock;

    private static readonly Int32[] previousNode;

    /// <summary>
    /// Masks indexed by run length for runs that fit inside one byte.
    /// </summary>
    private static readonly Byte[] handlerCount;

    /// <summary>
    /// Translation tables; ExitReference chooses one of them as addressMap.
    /// </summary>
    private static readonly Byte[] nextNames;

    private static readonly Byte[] fontSet;

    private const Int32 managerInstance = 1;

    private const Byte previousContainer = 0;

    private const Byte generatorCache = 1;

    /// <summary>
    /// Input segment currently being read.
    /// </summary>
    private Byte[] currentFont;

    private const Byte userDataID = 2;

    private const Byte handler = 3;

    private const Byte lockAvailable = 4;

    private const Byte lastColor = 5;

    private const Byte managerLength = 6;

    private const Byte valuesPosition = 7;

    private const Byte nameSet = 8;

    private const Byte outputLength = 9;

    private const Byte colorMap = 10;

    private const Byte parentFont = 11;

    private const Byte colorSet = 12;
  }
}
