  /*
   * GenerateWindow rebuilds the static lookup table variableAvailable, which maps strings produced
   * by ConditionSet.ShowStub to the integers 0 through 222. The integer for each string is its
   * position in the fill sequence, not anything derived from the ShowStub argument. The method
   * first assigns a new empty dictionary to the field and then writes the 223 entries one by one
   * in source order. Because it uses the indexer rather than Add, a later entry with an equal key
   * silently replaces an earlier one, so the order of the lines decides which number such a key
   * finally keeps.
   */
  using System.CodeDom;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Threading;
  using System.Xml.Serialization;

  namespace SeldaZo
  {
  	internal partial class ToolboxLoader : QueueProvider
  	{
      #region Methods

      #region GenerateWindow()
      /// <summary>
      /// Takes no input and returns nothing; its whole result is the content of the static field
      /// variableAvailable after it runs. A caller turns a string into its number by indexing that
      /// field, for example the string from ShowStub(31891) yields 0 and the one from
      /// ShowStub(34797) yields 222. Calling it again discards the previous table and produces a
      /// new one with the same content.
      /// </summary>
      private static void GenerateWindow()
      {
        // A fresh instance is created on every call and stored in the field before any entry is
        // added. Code that kept a reference to the previous dictionary keeps seeing the old
        // instance. No comparer is passed, so keys are matched with the default string equality,
        // which is ordinal and case-sensitive. If any later line throws, the field is left holding
        // the partly filled dictionary.
        variableAvailable = new Dictionary<string, int>();
        // Indexer assignment adds the key when it is new and overwrites the value when the key
        // already exists; it never throws for a duplicate key, unlike Add. A null key would make
        // the indexer throw ArgumentNullException and stop the fill at that point.
        variableAvailable[ConditionSet.ShowStub(31891)] = 0;
        variableAvailable[ConditionSet.ShowStub(31902)] = 1;
        variableAvailable[ConditionSet.ShowStub(31915)] = 2;
        variableAvailable[ConditionSet.ShowStub(31932)] = 3;
        variableAvailable[ConditionSet.ShowStub(31953)] = 4;
        variableAvailable[ConditionSet.ShowStub(31966)] = 5;
        variableAvailable[ConditionSet.ShowStub(31981)] = 6;
        // The ShowStub arguments are not in ascending order; this one breaks the rising run of its
        // neighbours, yet its value is still just the next position, 7. Reordering lines would
        // change the numbers that every later key receives.
        variableAvailable[ConditionSet.ShowStub(32770)] = 7;
        variableAvailable[ConditionSet.ShowStub(32021)] = 8;
        variableAvailable[ConditionSet.ShowStub(32040)] = 9;
        variableAvailable[ConditionSet.ShowStub(32061)] = 10;
        variableAvailable[ConditionSet.ShowStub(32078)] = 11;
        variableAvailable[ConditionSet.ShowStub(32087)] = 12;
        variableAvailable[ConditionSet.ShowStub(32098)] = 13;
        variableAvailable[ConditionSet.ShowStub(32111)] = 14;
        variableAvailable[ConditionSet.ShowStub(32124)] = 15;
        variableAvailable[ConditionSet.ShowStub(32135)] = 16;
        variableAvailable[ConditionSet.ShowStub(32144)] = 17;
        variableAvailable[ConditionSet.ShowStub(32151)] = 18;
        variableAvailable[ConditionSet.ShowStub(32158)] = 19;
        variableAvailable[ConditionSet.ShowStub(32169)] = 20;
        variableAvailable[ConditionSet.ShowStub(32178)] = 21;
        variableAvailable[ConditionSet.ShowStub(32187)] = 22;
        variableAvailable[ConditionSet.ShowStub(32194)] = 23;
        variableAvailable[ConditionSet.ShowStub(32205)] = 24;
        variableAvailable[ConditionSet.ShowStub(32216)] = 25;
        variableAvailable[ConditionSet.ShowStub(32225)] = 26;
        variableAvailable[ConditionSet.ShowStub(32236)] = 27;
        variableAvailable[ConditionSet.ShowStub(32255)] = 28;
        variableAvailable[ConditionSet.ShowStub(32264)] = 29;
        variableAvailable[ConditionSet.ShowStub(32275)] = 30;
        variableAvailable[ConditionSet.ShowStub(32290)] = 31;
        variableAvailable[ConditionSet.ShowStub(32307)] = 32;
        variableAvailable[ConditionSet.ShowStub(32312)] = 33;
        variableAvailable[ConditionSet.ShowStub(32315)] = 34;
        variableAvailable[ConditionSet.ShowStub(32318)] = 35;
        variableAvailable[ConditionSet.ShowStub(32321)] = 36;
        variableAvailable[ConditionSet.ShowStub(32324)] = 37;
        variableAvailable[ConditionSet.ShowStub(32327)] = 38;
        variableAvailable[ConditionSet.ShowStub(32330)] = 39;
        // This argument lies far below its neighbours, but the entry is handled like every other
        // one: the string from ShowStub(166) maps to 40, while ShowStub(163) further down maps to
        // 54. The number comes from the position, so the argument gives no hint of the value.
        variableAvailable[ConditionSet.ShowStub(166)] = 40;
        variableAvailable[ConditionSet.ShowStub(32333)] = 41;
        variableAvailable[ConditionSet.ShowStub(32336)] = 42;
        variableAvailable[ConditionSet.ShowStub(32339)] = 43;
        variableAvailable[ConditionSet.ShowStub(32342)] = 44;
        variableAvailable[ConditionSet.ShowStub(32345)] = 45;
        variableAvailable[ConditionSet.ShowStub(32348)] = 46;
        variableAvailable[ConditionSet.ShowStub(32351)] = 47;
        variableAvailable[ConditionSet.ShowStub(32354)] = 48;
        variableAvailable[ConditionSet.ShowStub(32357)] = 49;
        variableAvailable[ConditionSet.ShowStub(32360)] = 50;
        variableAvailable[ConditionSet.ShowStub(32363)] = 51;
        variableAvailable[ConditionSet.ShowStub(32366)] = 52;
        variableAvailable[ConditionSet.ShowStub(32369)] = 53;
        variableAvailable[ConditionSet.ShowStub(163)] = 54;
        variableAvailable[ConditionSet.ShowStub(32372)] = 55;
        variableAvailable[ConditionSet.ShowStub(32375)] = 56;
        variableAvailable[ConditionSet.ShowStub(32378)] = 57;
        variableAvailable[ConditionSet.ShowStub(32381)] = 58;
        variableAvailable[ConditionSet.ShowStub(32384)] = 59;
        variableAvailable[ConditionSet.ShowStub(32407)] = 60;
        variableAvailable[ConditionSet.ShowStub(32426)] = 61;
        variableAvailable[ConditionSet.ShowStub(32451)] = 62;
        variableAvailable[ConditionSet.ShowStub(32474)] = 63;
        variableAvailable[ConditionSet.ShowStub(33192)] = 64;
        variableAvailable[ConditionSet.ShowStub(32514)] = 65;
        variableAvailable[ConditionSet.ShowStub(32517)] = 66;
        variableAvailable[ConditionSet.ShowStub(32520)] = 67;
        variableAvailable[ConditionSet.ShowStub(30634)] = 68;
        variableAvailable[ConditionSet.ShowStub(32523)] = 69;
        variableAvailable[ConditionSet.ShowStub(32526)] = 70;
        variableAvailable[ConditionSet.ShowStub(31032)] = 71;
        variableAvailable[ConditionSet.ShowStub(32529)] = 72;
        variableAvailable[ConditionSet.ShowStub(32532)] = 73;
        variableAvailable[ConditionSet.ShowStub(32535)] = 74;
        variableAvailable[ConditionSet.ShowStub(32538)] = 75;
        variableAvailable[ConditionSet.ShowStub(32541)] = 76;
        variableAvailable[ConditionSet.ShowStub(32544)] = 77;
        variableAvailable[ConditionSet.ShowStub(32547)] = 78;
        variableAvailable[ConditionSet.ShowStub(32550)] = 79;
        variableAvailable[ConditionSet.ShowStub(32553)] = 80;
        variableAvailable[ConditionSet.ShowStub(32556)] = 81;
        variableAvailable[ConditionSet.ShowStub(32559)] = 82;
        variableAvailable[ConditionSet.ShowStub(32562)] = 83;
        variableAvailable[ConditionSet.ShowStub(32565)] = 84;
        variableAvailable[ConditionSet.ShowStub(32568)] = 85;
        variableAvailable[ConditionSet.ShowStub(32571)] = 86;
        variableAvailable[ConditionSet.ShowStub(32574)] = 87;
        variableAvailable[ConditionSet.ShowStub(32577)] = 88;
        variableAvailable[ConditionSet.ShowStub(32580)] = 89;
        variableAvailable[ConditionSet.ShowStub(32583)] = 90;
        variableAvailable[ConditionSet.ShowStub(32586)] = 91;
        variableAvailable[ConditionSet.ShowStub(32605)] = 92;
        variableAvailable[ConditionSet.ShowStub(32612)] = 93;
        variableAvailable[ConditionSet.ShowStub(32633)] = 94;
        // First of seven calls with the argument 33004, at values 95, 97, 109, 111, 112, 117 and
        // 125. If ShowStub returns equal strings for equal arguments, each call overwrites the
        // previous value for the same key, so only the last assignment is visible once the method
        // ends.
        variableAvailable[ConditionSet.ShowStub(33004)] = 95;
        variableAvailable[ConditionSet.ShowStub(38978)] = 96;
        // Second use of the argument 33004; under the same condition it replaces the 95 written
        // two lines earlier with 97, and that 97 is itself replaced further down.
        variableAvailable[ConditionSet.ShowStub(33004)] = 97;
        variableAvailable[ConditionSet.ShowStub(33017)] = 98;
        variableAvailable[ConditionSet.ShowStub(32725)] = 99;
        variableAvailable[ConditionSet.ShowStub(33046)] = 100;
        variableAvailable[ConditionSet.ShowStub(33127)] = 101;
        variableAvailable[ConditionSet.ShowStub(32924)] = 102;
        variableAvailable[ConditionSet.ShowStub(32937)] = 103;
        variableAvailable[ConditionSet.ShowStub(33214)] = 104;
        variableAvailable[ConditionSet.ShowStub(33144)] = 105;
        variableAvailable[ConditionSet.ShowStub(34238)] = 106;
        variableAvailable[ConditionSet.ShowStub(32845)] = 107;
        variableAvailable[ConditionSet.ShowStub(33446)] = 108;
        // Third use of the argument 33004. Traced through in order, the key for this argument
        // holds 95, then 97, then 109 at this point, with 111, 112, 117 and 125 still to come.
        variableAvailable[ConditionSet.ShowStub(33004)] = 109;
        variableAvailable[ConditionSet.ShowStub(34351)] = 110;
        variableAvailable[ConditionSet.ShowStub(33004)] = 111;
        variableAvailable[ConditionSet.ShowStub(33004)] = 112;
        variableAvailable[ConditionSet.ShowStub(32495)] = 113;
        variableAvailable[ConditionSet.ShowStub(32000)] = 114;
        variableAvailable[ConditionSet.ShowStub(32793)] = 115;
        variableAvailable[ConditionSet.ShowStub(33071)] = 116;
        variableAvailable[ConditionSet.ShowStub(33004)] = 117;
        variableAvailable[ConditionSet.ShowStub(32911)] = 118;
        variableAvailable[ConditionSet.ShowStub(33379)] = 119;
        variableAvailable[ConditionSet.ShowStub(33235)] = 120;
        variableAvailable[ConditionSet.ShowStub(33599)] = 121;
        variableAvailable[ConditionSet.ShowStub(34703)] = 122;
        variableAvailable[ConditionSet.ShowStub(32872)] = 123;
        variableAvailable[ConditionSet.ShowStub(33524)] = 124;
        // Last use of the argument 33004, so 125 is the value that survives for that key. The
        // numbers 95, 97, 109, 111, 112 and 117 are then not returned by any lookup through this
        // key, unless another argument happens to produce the same string.
        variableAvailable[ConditionSet.ShowStub(33004)] = 125;
        variableAvailable[ConditionSet.ShowStub(34816)] = 126;
        variableAvailable[ConditionSet.ShowStub(34332)] = 127;
        variableAvailable[ConditionSet.ShowStub(32654)] = 128;
        variableAvailable[ConditionSet.ShowStub(32675)] = 129;
        variableAvailable[ConditionSet.ShowStub(32684)] = 130;
        variableAvailable[ConditionSet.ShowStub(32753)] = 131;
        variableAvailable[ConditionSet.ShowStub(32718)] = 132;
        variableAvailable[ConditionSet.ShowStub(33704)] = 133;
        variableAvailable[ConditionSet.ShowStub(32738)] = 134;
        variableAvailable[ConditionSet.ShowStub(33289)] = 135;
        variableAvailable[ConditionSet.ShowStub(33880)] = 136;
        variableAvailable[ConditionSet.ShowStub(33397)] = 137;
        variableAvailable[ConditionSet.ShowStub(32818)] = 138;
        variableAvailable[ConditionSet.ShowStub(33573)] = 139;
        // The argument 32098 was already used for value 13. If ShowStub gives the same string both
        // times, this line replaces 13 with 140, so a lookup returns 140 and no lookup through
        // this key returns 13.
        variableAvailable[ConditionSet.ShowStub(32098)] = 140;
        variableAvailable[ConditionSet.ShowStub(33797)] = 141;
        variableAvailable[ConditionSet.ShowStub(33246)] = 142;
        variableAvailable[ConditionSet.ShowStub(33723)] = 143;
        variableAvailable[ConditionSet.ShowStub(33640)] = 144;
        variableAvailable[ConditionSet.ShowStub(33774)] = 145;
        variableAvailable[ConditionSet.ShowStub(33853)] = 146;
        variableAvailable[ConditionSet.ShowStub(33203)] = 147;
        variableAvailable[ConditionSet.ShowStub(33594)] = 148;
        variableAvailable[ConditionSet.ShowStub(32985)] = 149;
        variableAvailable[ConditionSet.ShowStub(32956)] = 150;
        variableAvailable[ConditionSet.ShowStub(33315)] = 151;
        variableAvailable[ConditionSet.ShowStub(33550)] = 152;
        variableAvailable[ConditionSet.ShowStub(33451)] = 153;
        variableAvailable[ConditionSet.ShowStub(33098)] = 154;
        variableAvailable[ConditionSet.ShowStub(33670)] = 155;
        variableAvailable[ConditionSet.ShowStub(33625)] = 156;
        variableAvailable[ConditionSet.ShowStub(33747)] = 157;
        variableAvailable[ConditionSet.ShowStub(33167)] = 158;
        variableAvailable[ConditionSet.ShowStub(33954)] = 159;
        variableAvailable[ConditionSet.ShowStub(33899)] = 160;
        variableAvailable[ConditionSet.ShowStub(33912)] = 161;
        variableAvailable[ConditionSet.ShowStub(33978)] = 162;
        variableAvailable[ConditionSet.ShowStub(33935)] = 163;
        variableAvailable[ConditionSet.ShowStub(33967)] = 164;
        // Values here keep counting up by one per line regardless of the argument, so inserting a
        // line in the middle shifts every following value by one, for example this entry would
        // move from 165 to 166.
        variableAvailable[ConditionSet.ShowStub(33392)] = 165;
        variableAvailable[ConditionSet.ShowStub(33991)] = 166;
        variableAvailable[ConditionSet.ShowStub(34063)] = 167;
        variableAvailable[ConditionSet.ShowStub(34008)] = 168;
        variableAvailable[ConditionSet.ShowStub(34021)] = 169;
        variableAvailable[ConditionSet.ShowStub(34044)] = 170;
        variableAvailable[ConditionSet.ShowStub(34131)] = 171;
        variableAvailable[ConditionSet.ShowStub(34076)] = 172;
        variableAvailable[ConditionSet.ShowStub(34089)] = 173;
        variableAvailable[ConditionSet.ShowStub(34112)] = 174;
        variableAvailable[ConditionSet.ShowStub(33618)] = 175;
        variableAvailable[ConditionSet.ShowStub(34144)] = 176;
        variableAvailable[ConditionSet.ShowStub(34212)] = 177;
        variableAvailable[ConditionSet.ShowStub(34157)] = 178;
        variableAvailable[ConditionSet.ShowStub(34170)] = 179;
        variableAvailable[ConditionSet.ShowStub(34225)] = 180;
        variableAvailable[ConditionSet.ShowStub(34193)] = 181;
        variableAvailable[ConditionSet.ShowStub(33836)] = 182;
        variableAvailable[ConditionSet.ShowStub(33433)] = 183;
        variableAvailable[ConditionSet.ShowStub(34306)] = 184;
        variableAvailable[ConditionSet.ShowStub(34251)] = 185;
        variableAvailable[ConditionSet.ShowStub(34264)] = 186;
        variableAvailable[ConditionSet.ShowStub(34287)] = 187;
        variableAvailable[ConditionSet.ShowStub(34319)] = 188;
        variableAvailable[ConditionSet.ShowStub(33659)] = 189;
        variableAvailable[ConditionSet.ShowStub(33529)] = 190;
        variableAvailable[ConditionSet.ShowStub(34419)] = 191;
        variableAvailable[ConditionSet.ShowStub(34364)] = 192;
        variableAvailable[ConditionSet.ShowStub(34377)] = 193;
        variableAvailable[ConditionSet.ShowStub(34443)] = 194;
        variableAvailable[ConditionSet.ShowStub(34400)] = 195;
        variableAvailable[ConditionSet.ShowStub(34432)] = 196;
        variableAvailable[ConditionSet.ShowStub(33476)] = 197;
        variableAvailable[ConditionSet.ShowStub(34456)] = 198;
        variableAvailable[ConditionSet.ShowStub(34528)] = 199;
        variableAvailable[ConditionSet.ShowStub(34473)] = 200;
        variableAvailable[ConditionSet.ShowStub(34486)] = 201;
        // Entries near the end follow the same pattern: one ShowStub call, one consecutive
        // integer. This line maps the string from ShowStub(34596) to 203.
        variableAvailable[ConditionSet.ShowStub(34509)] = 202;
        variableAvailable[ConditionSet.ShowStub(34596)] = 203;
        variableAvailable[ConditionSet.ShowStub(34541)] = 204;
        variableAvailable[ConditionSet.ShowStub(34554)] = 205;
        variableAvailable[ConditionSet.ShowStub(34577)] = 206;
        variableAvailable[ConditionSet.ShowStub(33829)] = 207;
        variableAvailable[ConditionSet.ShowStub(34609)] = 208;
        variableAvailable[ConditionSet.ShowStub(34677)] = 209;
        variableAvailable[ConditionSet.ShowStub(34622)] = 210;
        variableAvailable[ConditionSet.ShowStub(34635)] = 211;
        variableAvailable[ConditionSet.ShowStub(34690)] = 212;
        variableAvailable[ConditionSet.ShowStub(34658)] = 213;
        variableAvailable[ConditionSet.ShowStub(33691)] = 214;
        variableAvailable[ConditionSet.ShowStub(33511)] = 215;
        variableAvailable[ConditionSet.ShowStub(34771)] = 216;
        variableAvailable[ConditionSet.ShowStub(34716)] = 217;
        variableAvailable[ConditionSet.ShowStub(34729)] = 218;
        variableAvailable[ConditionSet.ShowStub(34752)] = 219;
        variableAvailable[ConditionSet.ShowStub(34784)] = 220;
        variableAvailable[ConditionSet.ShowStub(33736)] = 221;
        // Final entry and the highest value, 222. With 223 assignments the dictionary ends with at
        // most 223 keys and fewer whenever ShowStub yields equal strings, as with the repeated
        // arguments 33004 and 32098. The largest value, 222, therefore does not equal the entry
        // count minus one.
        variableAvailable[ConditionSet.ShowStub(34797)] = 222;
      }
      #endregion
      #endregion
    }
  }
