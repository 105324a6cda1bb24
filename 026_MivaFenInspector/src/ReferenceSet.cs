/*
 * Encodes a numeric log value as a symbol string. RegisterProcess loads the start and stop
 * characters, settings and a table of ServerScope entries, all from PaneManagerContextEditor
 * lookups. RebuildConnection derives a check character from digits of logAvailable.
 * AttachSelection appends that character to logAvailable and passes the result to ChangeMemory,
 * which rewrites the number using the syncObjectCache alphabet and wraps it in optional start and
 * stop characters. Every constant is read from SaveLine or NavigateXmlFile by offset, and
 * AttachSelection reads the fields that RegisterProcess sets.
 */
namespace MivaFen.Inspector
{
   using System.Text;

   public class ReferenceSet : DatabaseTree
   {
      /// <summary>
      /// Alphabet for ChangeMemory, where each remainder selects one character of this string by
      /// index.
      /// </summary>
      private string syncObjectCache = IconConverterContextEditor.NavigateXmlFile(54328);

      public ReferenceSet()
      {
      }

      public ReferenceSet(string lineAvailable)
      {
         // Stores the given text in the inherited CloseDockingPane property; the parameterless
         // constructor leaves it unset.
         this.CloseDockingPane = lineAvailable;
      }

      protected override void RegisterProcess()
      {
         this.timerEnabled = (char)PaneManagerContextEditor.SaveLine(1276846);
         this.parentManager = (char)PaneManagerContextEditor.SaveLine(1276850);
         this.valuesEnabled = PaneManagerContextEditor.AttachDrive(1276854);
         this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);

         // Creates an array whose size comes from a lookup and sets one lookup-chosen slot; every
         // other slot keeps its default of zero.
         int[] versions = new int[PaneManagerContextEditor.SaveLine(1276862)];
         versions[PaneManagerContextEditor.SaveLine(1276866)] = PaneManagerContextEditor.SaveLine(1276870);
         this.versionInitialized = versions;

         this.currentPropStore = PaneManagerContextEditor.SaveLine(1276874) != 0;

         // Reads 33 table records, one every 26 offset units, since (1277710 - 1276878) / 26 gives
         // 32 steps plus the first record.
         for (int offset = 1276878; offset <= 1277710; offset += 26)
         {
            this.AddScope(offset);
         }
      }

      /// <summary>
      /// Each record holds a key, symbol, width and pattern length at offsets +0, +4, +8 and +12,
      /// with the pattern bytes filled from +16, and is stored in variableCache under its key cast
      /// to char.
      /// </summary>
      private void AddScope(int offset)
      {
         int key = PaneManagerContextEditor.SaveLine(offset);
         int symbol = PaneManagerContextEditor.SaveLine(offset + 4);
         int width = PaneManagerContextEditor.SaveLine(offset + 8);
         byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(offset + 12)];
         PaneManagerContextEditor.ToggleDatabase(pattern, offset + 16);
         this.variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
      }

      protected internal override char[] RebuildConnection()
      {
         // Each digit term takes the character of logAvailable at a lookup-chosen position and
         // subtracts a lookup constant.
         int digit1 = this.logAvailable[PaneManagerContextEditor.SaveLine(1277736)] - PaneManagerContextEditor.SaveLine(1277740);
         // The alternate positions are also multiplied by a lookup factor before they are summed.
         int doubled1 = PaneManagerContextEditor.SaveLine(1277744) * (this.logAvailable[PaneManagerContextEditor.SaveLine(1277748)] - PaneManagerContextEditor.SaveLine(1277752));

         int digit2 = this.logAvailable[PaneManagerContextEditor.SaveLine(1277756)] - PaneManagerContextEditor.SaveLine(1277760);
         int doubled2 = PaneManagerContextEditor.SaveLine(1277764) * (this.logAvailable[PaneManagerContextEditor.SaveLine(1277768)] - PaneManagerContextEditor.SaveLine(1277772));

         int digit3 = this.logAvailable[PaneManagerContextEditor.SaveLine(1277776)] - PaneManagerContextEditor.SaveLine(1277780);
         int doubled3 = PaneManagerContextEditor.SaveLine(1277784) * (this.logAvailable[PaneManagerContextEditor.SaveLine(1277788)] - PaneManagerContextEditor.SaveLine(1277792));

         int digit4 = this.logAvailable[PaneManagerContextEditor.SaveLine(1277796)] - PaneManagerContextEditor.SaveLine(1277800);
         int doubled4 = PaneManagerContextEditor.SaveLine(1277804) * (this.logAvailable[PaneManagerContextEditor.SaveLine(1277808)] - PaneManagerContextEditor.SaveLine(1277812));

         // Each scaled term adds its quotient plus its remainder by lookup divisors, instead of
         // being added whole.
         int doubledSum = doubled1 / PaneManagerContextEditor.SaveLine(1277816) + doubled2 / PaneManagerContextEditor.SaveLine(1277820) + doubled3 / PaneManagerContextEditor.SaveLine(1277824) + doubled4 / PaneManagerContextEditor.SaveLine(1277828)
            + doubled1 % PaneManagerContextEditor.SaveLine(1277832) + doubled2 % PaneManagerContextEditor.SaveLine(1277836) + doubled3 % PaneManagerContextEditor.SaveLine(1277840) + doubled4 % PaneManagerContextEditor.SaveLine(1277844);
         int digitSum = digit1 + digit2 + digit3 + digit4;
         // The check value is the combined total modulo a lookup constant; it is then shifted by
         // another lookup constant into a character in a new array.
         int checkDigit = (doubledSum + digitSum) % PaneManagerContextEditor.SaveLine(1277848);

         char[] result = new char[PaneManagerContextEditor.SaveLine(1277852)];
         result[PaneManagerContextEditor.SaveLine(1277856)] = (char)(checkDigit + PaneManagerContextEditor.SaveLine(1277860));
         return result;
      }

      protected override string AttachSelection()
      {
         // Start and stop text are built only when their character is nonzero and namesLength is
         // true; otherwise they stay empty.
         string startText = ((this.timerEnabled != 0) && (this.namesLength)) ? new string(this.timerEnabled, PaneManagerContextEditor.SaveLine(1277864)) : string.Empty;
         string stopText = ((this.parentManager != 0) && (this.namesLength)) ? new string(this.parentManager, PaneManagerContextEditor.SaveLine(1277868)) : string.Empty;
         char[] checkChars = null;
         string checkText = string.Empty;

         checkChars = this.RebuildConnection();
         if (checkChars != null)
         {
            // Copies check characters from a lookup start index with a lookup step; a null result
            // leaves checkText empty.
            for (int index = PaneManagerContextEditor.SaveLine(1277872); index < checkChars.Length; index += PaneManagerContextEditor.SaveLine(1277876))
            {
               checkText = string.Concat(checkText, checkChars[index]);
            }
         }

         // The check text is appended before encoding, so it becomes part of the number that
         // ChangeMemory parses.
         string result = startText + this.ChangeMemory(this.logAvailable + checkText) + stopText;
         return result;
      }

      protected override string ChangeMemory(string lineAvailable)
      {
         StringBuilder builder = new StringBuilder();
         // int.Parse throws for non-numeric text or for values outside the int range, so
         // logAvailable plus the check characters must form a valid integer.
         int value = int.Parse(lineAvailable);

         // The unsigned comparison treats a negative value as a large one, so a negative value
         // still enters the loop.
         while ((uint)value > (uint)PaneManagerContextEditor.SaveLine(1277892))
         {
            int remainder = value % PaneManagerContextEditor.SaveLine(1277880);
            value /= PaneManagerContextEditor.SaveLine(1277884);
            // Each remainder is inserted at a lookup position, which builds the encoded symbols as
            // the value is divided down.
            builder.Insert(PaneManagerContextEditor.SaveLine(1277888), this.syncObjectCache[remainder]);
         }

         // Puts a lookup string in front of the encoded symbols.
         return IconConverterContextEditor.NavigateXmlFile(1305) + builder.ToString();
      }

      protected override string ListXmlFile()
      {
         // Adds a lookup prefix in front of the base class result.
         return IconConverterContextEditor.NavigateXmlFile(1308) + base.ListXmlFile();
      }
   }
}
