/*
 * Static helpers that turn integers or enum codes into other integers or yes/no answers. Every
 * threshold, mask, shift and result comes from PaneScopeAspectDesigner.HideSolution rather than
 * from a literal, so the behaviour is set by those fetched values. The members share no state:
 * each call reads its arguments and fetched values and returns. Some members do shift-and-mask
 * arithmetic, some test a value against inclusive low/high pairs, and some remap codes. The
 * remapping members either return the input unchanged or return a fallback code when nothing
 * matches. PaneSettings.HideSolution, which reorders a slice of a BitmapInfo array, is a different
 * method from the PaneScopeAspectDesigner.HideSolution it calls.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
  internal class PaneSettings
  {
    /// <summary>
    /// In the first mode, value goes through a chain of shift, mask, subtract and add steps and
    /// ends in a remainder. Each mask is cast through (UInt32) first, so when promoted to Int64 it
    /// keeps only low-32 bits even if the fetched Int32 is negative. In the second mode the method
    /// calls itself in the first mode twice and sums the results. Any other mode returns a fixed
    /// fetched value.
    /// </summary>
    internal static Int32 AddProcess(Int64 value, Int32 mode)
    {
      if (mode == PaneScopeAspectDesigner.HideSolution(1403525))
      {
        Int64 b = (value >> PaneScopeAspectDesigner.HideSolution(1403529)) & (UInt32)PaneScopeAspectDesigner.HideSolution(1403533);
        b = value - b - ((b >> PaneScopeAspectDesigner.HideSolution(1403537)) & (UInt32)PaneScopeAspectDesigner.HideSolution(1403541));
        return (Int32)(((b + (b >> PaneScopeAspectDesigner.HideSolution(1403545))) & (Int64)(UInt32)PaneScopeAspectDesigner.HideSolution(1403549)) % PaneScopeAspectDesigner.HideSolution(1403553));
      }
      else if (mode == PaneScopeAspectDesigner.HideSolution(1403557))
      {
        // The upper part is cast to UInt32 before it is widened back to Int64. As a result, only
        // 32 bits above the shift reach the first mode, and that argument is never negative.
        return AddProcess(value, PaneScopeAspectDesigner.HideSolution(1403561)) + AddProcess((UInt32)(value >> PaneScopeAspectDesigner.HideSolution(1403565)), PaneScopeAspectDesigner.HideSolution(1403569));
      }
      else
        return PaneScopeAspectDesigner.HideSolution(1403573);
    }

    /// <summary>
    /// Both modes run the same table-driven loop. They differ in whether the masks are UInt32 or
    /// UInt64, and unknown modes return a fixed fetched value. The mask and shift arrays are
    /// allocated and passed to SplitBookmark on every call, so nothing is kept between calls.
    /// </summary>
    internal static Int32 BuildDomain(Int64 value, Int32 mode)
    {
      if (mode == PaneScopeAspectDesigner.HideSolution(1403577))
      {
        UInt32[] masks = new UInt32[PaneScopeAspectDesigner.HideSolution(1403581)];
        PaneScopeAspectDesigner.SplitBookmark(masks, 1403585);
        Int32[] shifts = new Int32[PaneScopeAspectDesigner.HideSolution(1403606)];
        PaneScopeAspectDesigner.SplitBookmark(shifts, 1403610);
        Int32 result = PaneScopeAspectDesigner.HideSolution(1403631);
        // The index moves down by a fetched step each pass. When the masked value, compared as
        // unsigned, exceeds the fetched threshold, value is shifted right by that slot's amount
        // and the amount is OR-ed into result. OR-ing gives the same total as adding only while
        // the recorded amounts share no bits.
        for (Int32 i = PaneScopeAspectDesigner.HideSolution(1403635); (i < PaneScopeAspectDesigner.HideSolution(1403651) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403655); i -= PaneScopeAspectDesigner.HideSolution(1403647))
          if ((UInt64)(value & (Int64)masks[i]) > (UInt64)(Int64)PaneScopeAspectDesigner.HideSolution(1403639)) { value >>= shifts[i] & PaneScopeAspectDesigner.HideSolution(1403643); result |= shifts[i]; }
        return result + PaneScopeAspectDesigner.HideSolution(1403659);
      }
      else if (mode == PaneScopeAspectDesigner.HideSolution(1403663))
      {
        // The loop is the same as in the first mode, but the masks are UInt64. This lets the test
        // see bits above the low 32, which the zero-extended UInt32 masks of the first mode
        // cannot.
        UInt64[] masks = new UInt64[PaneScopeAspectDesigner.HideSolution(1403667)];
        PaneScopeAspectDesigner.SplitBookmark(masks, 1403671);
        Int32[] shifts = new Int32[PaneScopeAspectDesigner.HideSolution(1403720)];
        PaneScopeAspectDesigner.SplitBookmark(shifts, 1403724);
        Int32 result = PaneScopeAspectDesigner.HideSolution(1403749);
        for (Int32 i = PaneScopeAspectDesigner.HideSolution(1403753); (i < PaneScopeAspectDesigner.HideSolution(1403769) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403773); i -= PaneScopeAspectDesigner.HideSolution(1403765))
          if ((UInt64)(value & (Int64)masks[i]) > (UInt64)(Int64)PaneScopeAspectDesigner.HideSolution(1403757)) { value >>= shifts[i] & PaneScopeAspectDesigner.HideSolution(1403761); result |= shifts[i]; }
        return result + PaneScopeAspectDesigner.HideSolution(1403777);
      }
      else
        return PaneScopeAspectDesigner.HideSolution(1403781);
    }

    /// <summary>
    /// Reorders items[start] through items[start + count - 1] using comparer. The element at each
    /// offset i is walked back to offset j, which is where the scan stops, and is then moved there.
    /// Only that slice is read or written, so part of a larger array can be ordered in place.
    /// </summary>
    internal static void HideSolution(BitmapInfo[] items, Int32 start, Int32 count, IComparer<BitmapInfo> comparer)
    {
      Int32 i = PaneScopeAspectDesigner.HideSolution(1403785);
      while (i < count)
      {
        Int32 j = i;
        // When j is 0 the scan ends without calling comparer, which keeps the scan from stepping
        // below the start of the slice.
        while ((j == 0 ? PaneScopeAspectDesigner.HideSolution(1403801) :
                comparer.Compare(items[start + j - PaneScopeAspectDesigner.HideSolution(1403793)], items[start + i]) > PaneScopeAspectDesigner.HideSolution(1403797) ? 1 : 0) != 0)
        {
          j -= PaneScopeAspectDesigner.HideSolution(1403789);
        }

        if (i != j)
        {
          // The element at start + i is saved first because the block copy moves the run beginning
          // at start + j before the element is written back at start + j. Array.Copy handles
          // overlapping source and destination as if through a temporary buffer, so the moved run
          // keeps its order.
          BitmapInfo b = items[start + i];
          Array.Copy(items, start + j, items, start + j + PaneScopeAspectDesigner.HideSolution(1403805), i - j);
          items[start + j] = b;
        }

        i += PaneScopeAspectDesigner.HideSolution(1403809);
      }
    }

    /// <summary>
    /// Treats ranges as bound pairs: ranges[i] is the lower bound, and the element a fetched offset
    /// further on is the upper bound. The first pair whose test fires returns a fetched result at
    /// once; reaching the end returns another. Both elements are read for each visited i, so the
    /// array length must cover i plus that offset or the read throws IndexOutOfRangeException.
    /// </summary>
    internal static Boolean OrderPackage(Int32 value, Int32[] ranges)
    {
      for (Int32 i = PaneScopeAspectDesigner.HideSolution(1403813); i < ranges.Length; i += PaneScopeAspectDesigner.HideSolution(1403833))
      {
        if ((value < ranges[i] ? PaneScopeAspectDesigner.HideSolution(1403825) :
            (value > ranges[i + PaneScopeAspectDesigner.HideSolution(1403817)] ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403821) ? 1 : 0) != 0)
        {
          return PaneScopeAspectDesigner.HideSolution(1403829) != 0;
        }
      }

      return PaneScopeAspectDesigner.HideSolution(1403837) != 0;
    }

    /// <summary>
    /// In the single-pair form, a value below low decides the answer from a fetched value alone.
    /// Any other value is judged by whether it is above high, compared with a fetched value. For
    /// example, with low 10 and high 20, value 5 takes the first branch and 25 the second.
    /// </summary>
    internal static Boolean OrderPackage(Int32 value, Int32 low, Int32 high)
    {
      return (value < low ? PaneScopeAspectDesigner.HideSolution(1403845) :
              (value > high ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403841) ? 1 : 0) != 0;
    }

    /// <summary>
    /// In the two-pair form, a value inside low1..high1 inclusive gets its answer from a fetched
    /// value without looking at the second pair. For example, with pairs 1..3 and 10..12, value 2
    /// stops at the first test, while 11 goes on to be judged against 10 and 12.
    /// </summary>
    internal static Boolean OrderPackage(Int32 value, Int32 low1, Int32 high1, Int32 low2, Int32 high2)
    {
      return (value >= low1 && value <= high1 ? PaneScopeAspectDesigner.HideSolution(1403857) :
              value < low2 ? PaneScopeAspectDesigner.HideSolution(1403853) :
              (value > high2 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403849) ? 1 : 0) != 0;
    }

    internal static Boolean OrderPackage(Int32 value, Int32 low1, Int32 high1, Int32 low2, Int32 high2, Int32 low3, Int32 high3)
    {
      Int32 i;
      // A value counts as outside a pair only when it is below low or above high, so bounds are
      // inclusive. If value lies in either earlier pair, i is fixed from a fetched value; only a
      // value outside both is checked against the third pair.
      if ((value < low1 || value > high1) && (value < low2 || value > high2))
        i = value < low3 ? PaneScopeAspectDesigner.HideSolution(1403865) :
            (value > high3 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403861) ? 1 : 0;
      else
        i = PaneScopeAspectDesigner.HideSolution(1403869);
      return i != 0;
    }

    internal static Boolean OrderPackage(Int32 value, Int32 low1, Int32 high1, Int32 low2, Int32 high2, Int32 low3, Int32 high3, Int32 low4, Int32 high4)
    {
      Int32 i;
      // The four-pair form follows the same rule: only a value outside all three earlier inclusive
      // pairs is tested against low4 and high4.
      if ((value < low1 || value > high1) && (value < low2 || value > high2) && (value < low3 || value > high3))
        i = value < low4 ? PaneScopeAspectDesigner.HideSolution(1403877) :
            (value > high4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1403873) ? 1 : 0;
      else
        i = PaneScopeAspectDesigner.HideSolution(1403881);
      return i != 0;
    }

    /// <summary>
    /// While value is below a fetched limit, returns a fetched base shifted left by value's masked
    /// low bits; otherwise returns a fixed fetched value. C# also masks Int32 shift counts to five
    /// bits, so the shift never exceeds 31.
    /// </summary>
    internal static Int32 Publish(Int32 value)
    {
      return value < PaneScopeAspectDesigner.HideSolution(1403885)
        ? PaneScopeAspectDesigner.HideSolution(1403893) << (value & PaneScopeAspectDesigner.HideSolution(1403897))
        : PaneScopeAspectDesigner.HideSolution(1403889);
    }

    /// <summary>
    /// The shift runs on Int32 before the (UInt32) mask widens the result to Int64, so bits shifted
    /// past bit 31 are already lost when the offset a is added.
    /// </summary>
    internal static Int32 ReduceAspect(Int32 value)
    {
      Int32 a = PaneScopeAspectDesigner.HideSolution(1403901);
      return a + (Int32)((PaneScopeAspectDesigner.HideSolution(1403905) << (value & PaneScopeAspectDesigner.HideSolution(1403909))) & (Int64)(UInt32)PaneScopeAspectDesigner.HideSolution(1403913));
    }

    internal static Int32 SplitBookmark(Int32 first, Int32 last)
    {
      Int32 a = PaneScopeAspectDesigner.HideSolution(1403917);
      // ReduceAspect adds its own offset in both terms, so that offset cancels in the subtraction.
      // What remains is this method's offset plus the difference between the pattern for last plus
      // a fetched step and the pattern for first.
      return a + ReduceAspect(last + PaneScopeAspectDesigner.HideSolution(1403921)) - ReduceAspect(first);
    }

    /// <summary>
    /// Same shape as Publish, but with its own fetched limit, base, mask and fallback, so the two
    /// can return different results for the same input.
    /// </summary>
    internal static Int32 Join(Int32 value)
    {
      return value < PaneScopeAspectDesigner.HideSolution(1403925)
        ? PaneScopeAspectDesigner.HideSolution(1403933) << (value & PaneScopeAspectDesigner.HideSolution(1403937))
        : PaneScopeAspectDesigner.HideSolution(1403929);
    }

    internal static Int64 ToggleResource(Int32 value)
    {
      Int64 a = PaneScopeAspectDesigner.HideSolution(1403941);
      // Here the base is widened to Int64 before shifting, so bits up to 63 survive. C# masks
      // Int64 shift counts to six bits.
      return a + (((Int64)PaneScopeAspectDesigner.HideSolution(1403945) << (value & PaneScopeAspectDesigner.HideSolution(1403949))) & PaneScopeAspectDesigner.HideSolution(1403953));
    }

    /// <summary>
    /// Judges value against one built-in range by calling the single-pair OrderPackage with fetched
    /// bounds.
    /// </summary>
    internal static Boolean ReplaceConnection(Int32 value)
    {
      return OrderPackage(value, PaneScopeAspectDesigner.HideSolution(1403957), PaneScopeAspectDesigner.HideSolution(1403961));
    }

    internal static Boolean DetachControl(CommandQueue value)
    {
      // Compares the enum's underlying Int32 with two fetched codes. Matching the second code
      // yields true, matching the first yields whatever a third fetched value gives, and any other
      // value yields false.
      return ((Int32)value == PaneScopeAspectDesigner.HideSolution(1403965) ? PaneScopeAspectDesigner.HideSolution(1403973) :
              (Int32)value == PaneScopeAspectDesigner.HideSolution(1403969) ? 1 : 0) != 0;
    }

    internal static Boolean FormatPackage(CommandQueue value)
    {
      // The same two-code test as DetachControl, using its own fetched codes.
      return ((Int32)value == PaneScopeAspectDesigner.HideSolution(1403977) ? PaneScopeAspectDesigner.HideSolution(1403985) :
              (Int32)value == PaneScopeAspectDesigner.HideSolution(1403981) ? 1 : 0) != 0;
    }

    internal static CommandQueue CleanEditor(CommandQueue value)
    {
      // Subtracting a fetched base turns four consecutive codes into cases 0 to 3, and each case
      // maps to its own fetched code; for example, base + 2 hits case 2. Any other value,
      // including one below the base, which gives a negative case, is returned unchanged.
      switch ((Int32)value - PaneScopeAspectDesigner.HideSolution(1403989))
      {
        case 0:
          return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1403993);
        case 1:
          return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1403997);
        case 2:
          return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1404001);
        case 3:
          return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1404005);
        default:
          return value;
      }
    }

    /// <summary>
    /// Classifies an ImageQueue code through nested &lt;= tests that narrow the range, ending in a
    /// leaf that sets two flags. primary takes precedence over secondary, and a code matching
    /// neither gets a third, fallback CommandQueue. Every leaf assigns primary, as C# definite
    /// assignment requires before the tests at the end.
    /// </summary>
    internal static CommandQueue UncheckEmulator(ImageQueue value)
    {
      Int32 code = (Int32)value;
      Boolean primary;
      Boolean secondary = false;

      if (code <= PaneScopeAspectDesigner.HideSolution(1404009))
      {
        if (code <= PaneScopeAspectDesigner.HideSolution(1404013))
        {
          if (code <= PaneScopeAspectDesigner.HideSolution(1404017))
          {
            if (code <= PaneScopeAspectDesigner.HideSolution(1404021))
              primary = code == PaneScopeAspectDesigner.HideSolution(1404025) || code == PaneScopeAspectDesigner.HideSolution(1404029);
            else
              primary = code == PaneScopeAspectDesigner.HideSolution(1404033) || code == PaneScopeAspectDesigner.HideSolution(1404037);
          }
          else if (code <= PaneScopeAspectDesigner.HideSolution(1404041))
            primary = code == PaneScopeAspectDesigner.HideSolution(1404045) || code == PaneScopeAspectDesigner.HideSolution(1404049);
          else
            primary = code == PaneScopeAspectDesigner.HideSolution(1404053) || code == PaneScopeAspectDesigner.HideSolution(1404057) || code == PaneScopeAspectDesigner.HideSolution(1404061);
        }
        else if (code <= PaneScopeAspectDesigner.HideSolution(1404065))
        {
          if (code <= PaneScopeAspectDesigner.HideSolution(1404069))
          {
            // primary is cleared here, so in this leaf the secondary test alone decides the
            // result.
            primary = false;
            secondary = code == PaneScopeAspectDesigner.HideSolution(1404073) || code == PaneScopeAspectDesigner.HideSolution(1404077);
          }
          else
            primary = code == PaneScopeAspectDesigner.HideSolution(1404081) || code == PaneScopeAspectDesigner.HideSolution(1404085) || code == PaneScopeAspectDesigner.HideSolution(1404089);
        }
        else if (code <= PaneScopeAspectDesigner.HideSolution(1404093))
          primary = code == PaneScopeAspectDesigner.HideSolution(1404097) || code == PaneScopeAspectDesigner.HideSolution(1404101);
        else
          primary = code == PaneScopeAspectDesigner.HideSolution(1404105) || code == PaneScopeAspectDesigner.HideSolution(1404109) || code == PaneScopeAspectDesigner.HideSolution(1404113);
      }
      else if (code <= PaneScopeAspectDesigner.HideSolution(1404117))
      {
        if (code <= PaneScopeAspectDesigner.HideSolution(1404121))
        {
          if (code <= PaneScopeAspectDesigner.HideSolution(1404125))
            primary = code == PaneScopeAspectDesigner.HideSolution(1404129) || code == PaneScopeAspectDesigner.HideSolution(1404133);
          else
            primary = code == PaneScopeAspectDesigner.HideSolution(1404137) || code == PaneScopeAspectDesigner.HideSolution(1404141);
        }
        else if (code <= PaneScopeAspectDesigner.HideSolution(1404145))
          primary = code == PaneScopeAspectDesigner.HideSolution(1404149) || code == PaneScopeAspectDesigner.HideSolution(1404153);
        else
          primary = code == PaneScopeAspectDesigner.HideSolution(1404157) || code == PaneScopeAspectDesigner.HideSolution(1404161) || code == PaneScopeAspectDesigner.HideSolution(1404165);
      }
      else if (code <= PaneScopeAspectDesigner.HideSolution(1404169))
      {
        if (code <= PaneScopeAspectDesigner.HideSolution(1404173))
        {
          primary = code == PaneScopeAspectDesigner.HideSolution(1404177);
          // secondary is set only when the primary test failed, so the two flags never both hold.
          secondary = !primary && code == PaneScopeAspectDesigner.HideSolution(1404181);
        }
        else
          primary = code == PaneScopeAspectDesigner.HideSolution(1404185) || code == PaneScopeAspectDesigner.HideSolution(1404189) || code == PaneScopeAspectDesigner.HideSolution(1404193);
      }
      else if (code <= PaneScopeAspectDesigner.HideSolution(1404197))
        primary = code == PaneScopeAspectDesigner.HideSolution(1404201) || code == PaneScopeAspectDesigner.HideSolution(1404205);
      else
      {
        // Here secondary is tested first and primary requires it to be false, the reverse order of
        // the leaf above; the flags stay exclusive either way.
        secondary = code == PaneScopeAspectDesigner.HideSolution(1404209);
        primary = !secondary && (code == PaneScopeAspectDesigner.HideSolution(1404213) || code == PaneScopeAspectDesigner.HideSolution(1404217));
      }

      if (primary)
        return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1404221);
      if (secondary)
        return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1404225);
      return (CommandQueue)PaneScopeAspectDesigner.HideSolution(1404229);
    }

    /// <summary>
    /// Groups value by its bits above a fetched shift, then remaps specific codes within a group,
    /// using == tests and switches on the offset from a fetched base. In a switch, case 7 matches
    /// base + 7. Codes with no entry fall through to the end; for example, offsets 2 to 6, 17 and
    /// 18 have no case in the first switch.
    /// </summary>
    internal static Int32 IncreaseDatabase(Int32 value)
    {
      Int32 a = value >> PaneScopeAspectDesigner.HideSolution(1404233);
      if (a <= PaneScopeAspectDesigner.HideSolution(1404237))
      {
        if (a == PaneScopeAspectDesigner.HideSolution(1404241))
        {
          if (value <= PaneScopeAspectDesigner.HideSolution(1404257))
          {
            if (value == PaneScopeAspectDesigner.HideSolution(1404261))
              return PaneScopeAspectDesigner.HideSolution(1404277);
            if (value == PaneScopeAspectDesigner.HideSolution(1404265))
              return PaneScopeAspectDesigner.HideSolution(1404281);
          }
          else
          {
            if (value == PaneScopeAspectDesigner.HideSolution(1404269))
              return PaneScopeAspectDesigner.HideSolution(1404285);
            if (value == PaneScopeAspectDesigner.HideSolution(1404273))
              return PaneScopeAspectDesigner.HideSolution(1404289);
          }
        }
        else if (a == PaneScopeAspectDesigner.HideSolution(1404245))
        {
          switch (value - PaneScopeAspectDesigner.HideSolution(1404293))
          {
            case 0:
              return PaneScopeAspectDesigner.HideSolution(1404297);
            case 1:
              return PaneScopeAspectDesigner.HideSolution(1404301);
            case 7:
              return PaneScopeAspectDesigner.HideSolution(1404305);
            case 8:
              return PaneScopeAspectDesigner.HideSolution(1404309);
            case 9:
              return PaneScopeAspectDesigner.HideSolution(1404313);
            case 10:
              return PaneScopeAspectDesigner.HideSolution(1404317);
            case 11:
              return PaneScopeAspectDesigner.HideSolution(1404321);
            case 12:
              return PaneScopeAspectDesigner.HideSolution(1404325);
            case 13:
              return PaneScopeAspectDesigner.HideSolution(1404329);
            case 14:
              return PaneScopeAspectDesigner.HideSolution(1404333);
            case 15:
              return PaneScopeAspectDesigner.HideSolution(1404337);
            case 16:
              return PaneScopeAspectDesigner.HideSolution(1404341);
            case 19:
              return PaneScopeAspectDesigner.HideSolution(1404345);
            case 20:
              return PaneScopeAspectDesigner.HideSolution(1404349);
            case 21:
              return PaneScopeAspectDesigner.HideSolution(1404353);
            case 22:
              return PaneScopeAspectDesigner.HideSolution(1404357);
          }
        }
      }
      else if (a == PaneScopeAspectDesigner.HideSolution(1404249))
      {
        if (value == PaneScopeAspectDesigner.HideSolution(1404361))
          return PaneScopeAspectDesigner.HideSolution(1404365);
      }
      else if (a == PaneScopeAspectDesigner.HideSolution(1404253))
      {
        if (value <= PaneScopeAspectDesigner.HideSolution(1404369))
        {
          if (value <= PaneScopeAspectDesigner.HideSolution(1404373))
          {
            if (value == PaneScopeAspectDesigner.HideSolution(1404377))
              return PaneScopeAspectDesigner.HideSolution(1404413);
            // A code equal to the fetched value just above is handled first; this switch then
            // covers offsets 0, 1 and 4 from a separate base.
            switch (value - PaneScopeAspectDesigner.HideSolution(1404381))
            {
              case 0:
                return PaneScopeAspectDesigner.HideSolution(1404417);
              case 1:
                return PaneScopeAspectDesigner.HideSolution(1404421);
              case 4:
                return PaneScopeAspectDesigner.HideSolution(1404425);
            }
          }
          else
          {
            if (value == PaneScopeAspectDesigner.HideSolution(1404385))
              return PaneScopeAspectDesigner.HideSolution(1404429);
            if (value == PaneScopeAspectDesigner.HideSolution(1404389))
              return PaneScopeAspectDesigner.HideSolution(1404433);
          }
        }
        else if (value <= PaneScopeAspectDesigner.HideSolution(1404393))
        {
          if (value == PaneScopeAspectDesigner.HideSolution(1404397))
            return PaneScopeAspectDesigner.HideSolution(1404437);
          switch (value - PaneScopeAspectDesigner.HideSolution(1404401))
          {
            case 0:
              return PaneScopeAspectDesigner.HideSolution(1404441);
            case 2:
              return PaneScopeAspectDesigner.HideSolution(1404445);
            case 4:
              return PaneScopeAspectDesigner.HideSolution(1404449);
          }
        }
        else
        {
          if (value == PaneScopeAspectDesigner.HideSolution(1404405))
            return PaneScopeAspectDesigner.HideSolution(1404453);
          if (value == PaneScopeAspectDesigner.HideSolution(1404409))
            return PaneScopeAspectDesigner.HideSolution(1404457);
        }
      }

      // A code with no entry in its group, or a group matching none of the branches, is returned
      // as given, so unknown codes pass through.
      return value;
    }
  }
}
