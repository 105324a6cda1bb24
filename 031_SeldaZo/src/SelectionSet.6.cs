/*
 * Builds a lookup from strings to small integer codes. The static method ShowDisk replaces the
 * static field wrapperSet with a new Dictionary<string, int> and fills it with 223 assignments.
 * Each key is the string that Network.RemoveMethod returns for a fixed integer argument, and each
 * value is that assignment's zero-based position, 0 through 222. The method reads nothing else, so
 * the finished table depends only on what RemoveMethod returns for these arguments. Each further
 * call throws away the previous dictionary and builds a new one from scratch.
 */
using System.Collections.Generic;

namespace SeldaZo
{
  internal partial class SelectionSet : MethodManager
  {
    /// <summary>
    /// Takes no input and returns nothing; its only effect is reassigning wrapperSet. A new
    /// dictionary is created instead of clearing the old one, so any reference someone took from
    /// wrapperSet before the call still points at the old table, not the rebuilt one.
    /// </summary>
    private static void ShowDisk() {
        // Uses the default string comparer, so later lookups are ordinal and case-sensitive.
        // Creating the dictionary before any assignment means entries from an earlier call cannot
        // survive into this one.
        wrapperSet = new System.Collections.Generic.Dictionary<string, int>();
        // Each line uses the indexer, not Add, so a key that is already present has its value
        // overwritten instead of causing an ArgumentException. A null key would throw
        // ArgumentNullException and stop the fill partway, and wrapperSet would then hold only the
        // entries assigned before that point.
        wrapperSet[Network.RemoveMethod(31891)] = 0;
        wrapperSet[Network.RemoveMethod(31902)] = 1;
        wrapperSet[Network.RemoveMethod(31915)] = 2;
        // The argument 32098 is used again for value 140. If RemoveMethod returns equal strings
        // for equal arguments, the later line wins: this key ends up mapped to 140, and no lookup
        // can return 13.
        wrapperSet[Network.RemoveMethod(31932)] = 3;
        wrapperSet[Network.RemoveMethod(31953)] = 4;
        wrapperSet[Network.RemoveMethod(31966)] = 5;
        wrapperSet[Network.RemoveMethod(31981)] = 6;
        wrapperSet[Network.RemoveMethod(32770)] = 7;
        wrapperSet[Network.RemoveMethod(32021)] = 8;
        wrapperSet[Network.RemoveMethod(32040)] = 9;
        wrapperSet[Network.RemoveMethod(32061)] = 10;
        wrapperSet[Network.RemoveMethod(32078)] = 11;
        wrapperSet[Network.RemoveMethod(32087)] = 12;
        wrapperSet[Network.RemoveMethod(32098)] = 13;
        wrapperSet[Network.RemoveMethod(32111)] = 14;
        wrapperSet[Network.RemoveMethod(32124)] = 15;
        wrapperSet[Network.RemoveMethod(32135)] = 16;
        wrapperSet[Network.RemoveMethod(32144)] = 17;
        wrapperSet[Network.RemoveMethod(32151)] = 18;
        wrapperSet[Network.RemoveMethod(32158)] = 19;
        wrapperSet[Network.RemoveMethod(32169)] = 20;
        wrapperSet[Network.RemoveMethod(32178)] = 21;
        wrapperSet[Network.RemoveMethod(32187)] = 22;
        wrapperSet[Network.RemoveMethod(32194)] = 23;
        wrapperSet[Network.RemoveMethod(32205)] = 24;
        wrapperSet[Network.RemoveMethod(32216)] = 25;
        wrapperSet[Network.RemoveMethod(32225)] = 26;
        wrapperSet[Network.RemoveMethod(32236)] = 27;
        wrapperSet[Network.RemoveMethod(32255)] = 28;
        wrapperSet[Network.RemoveMethod(32264)] = 29;
        wrapperSet[Network.RemoveMethod(32275)] = 30;
        wrapperSet[Network.RemoveMethod(32290)] = 31;
        wrapperSet[Network.RemoveMethod(32307)] = 32;
        wrapperSet[Network.RemoveMethod(32312)] = 33;
        wrapperSet[Network.RemoveMethod(32315)] = 34;
        wrapperSet[Network.RemoveMethod(32318)] = 35;
        wrapperSet[Network.RemoveMethod(32321)] = 36;
        wrapperSet[Network.RemoveMethod(32324)] = 37;
        wrapperSet[Network.RemoveMethod(32327)] = 38;
        wrapperSet[Network.RemoveMethod(32330)] = 39;
        // Only the value written depends on a line's position. The arguments need not rise in
        // order; 166 here sits between much larger ones, and each call is independent of the
        // others.
        wrapperSet[Network.RemoveMethod(166)] = 40;
        wrapperSet[Network.RemoveMethod(32333)] = 41;
        wrapperSet[Network.RemoveMethod(32336)] = 42;
        wrapperSet[Network.RemoveMethod(32339)] = 43;
        wrapperSet[Network.RemoveMethod(32342)] = 44;
        wrapperSet[Network.RemoveMethod(32345)] = 45;
        wrapperSet[Network.RemoveMethod(32348)] = 46;
        wrapperSet[Network.RemoveMethod(32351)] = 47;
        wrapperSet[Network.RemoveMethod(32354)] = 48;
        wrapperSet[Network.RemoveMethod(32357)] = 49;
        wrapperSet[Network.RemoveMethod(32360)] = 50;
        wrapperSet[Network.RemoveMethod(32363)] = 51;
        wrapperSet[Network.RemoveMethod(32366)] = 52;
        wrapperSet[Network.RemoveMethod(32369)] = 53;
        // Same pattern as the line above: a small argument, 163, among larger ones, with value 54
        // taken from the line's position.
        wrapperSet[Network.RemoveMethod(163)] = 54;
        wrapperSet[Network.RemoveMethod(32372)] = 55;
        wrapperSet[Network.RemoveMethod(32375)] = 56;
        wrapperSet[Network.RemoveMethod(32378)] = 57;
        wrapperSet[Network.RemoveMethod(32381)] = 58;
        wrapperSet[Network.RemoveMethod(32384)] = 59;
        wrapperSet[Network.RemoveMethod(32407)] = 60;
        wrapperSet[Network.RemoveMethod(32426)] = 61;
        wrapperSet[Network.RemoveMethod(32451)] = 62;
        wrapperSet[Network.RemoveMethod(32474)] = 63;
        wrapperSet[Network.RemoveMethod(33192)] = 64;
        wrapperSet[Network.RemoveMethod(32514)] = 65;
        wrapperSet[Network.RemoveMethod(32517)] = 66;
        wrapperSet[Network.RemoveMethod(32520)] = 67;
        wrapperSet[Network.RemoveMethod(30634)] = 68;
        wrapperSet[Network.RemoveMethod(32523)] = 69;
        wrapperSet[Network.RemoveMethod(32526)] = 70;
        wrapperSet[Network.RemoveMethod(31032)] = 71;
        wrapperSet[Network.RemoveMethod(32529)] = 72;
        wrapperSet[Network.RemoveMethod(32532)] = 73;
        wrapperSet[Network.RemoveMethod(32535)] = 74;
        wrapperSet[Network.RemoveMethod(32538)] = 75;
        wrapperSet[Network.RemoveMethod(32541)] = 76;
        wrapperSet[Network.RemoveMethod(32544)] = 77;
        wrapperSet[Network.RemoveMethod(32547)] = 78;
        wrapperSet[Network.RemoveMethod(32550)] = 79;
        wrapperSet[Network.RemoveMethod(32553)] = 80;
        wrapperSet[Network.RemoveMethod(32556)] = 81;
        wrapperSet[Network.RemoveMethod(32559)] = 82;
        wrapperSet[Network.RemoveMethod(32562)] = 83;
        wrapperSet[Network.RemoveMethod(32565)] = 84;
        wrapperSet[Network.RemoveMethod(32568)] = 85;
        wrapperSet[Network.RemoveMethod(32571)] = 86;
        wrapperSet[Network.RemoveMethod(32574)] = 87;
        wrapperSet[Network.RemoveMethod(32577)] = 88;
        wrapperSet[Network.RemoveMethod(32580)] = 89;
        wrapperSet[Network.RemoveMethod(32583)] = 90;
        wrapperSet[Network.RemoveMethod(32586)] = 91;
        wrapperSet[Network.RemoveMethod(32605)] = 92;
        wrapperSet[Network.RemoveMethod(32612)] = 93;
        wrapperSet[Network.RemoveMethod(32633)] = 94;
        // The argument 33004 is used here and again for values 97, 109, 111, 112, 117 and 125. If
        // each of those calls returns the same string, the assignments overwrite one another and
        // the key finishes at 125. Values 95, 97, 109, 111, 112 and 117 then appear in no entry.
        wrapperSet[Network.RemoveMethod(33004)] = 95;
        // Value 96 falls between two uses of 33004. Because that key is overwritten later, a
        // lookup of this entry is unaffected by the repeats around it, as long as its own string
        // differs.
        wrapperSet[Network.RemoveMethod(38978)] = 96;
        wrapperSet[Network.RemoveMethod(33004)] = 97;
        wrapperSet[Network.RemoveMethod(33017)] = 98;
        wrapperSet[Network.RemoveMethod(32725)] = 99;
        wrapperSet[Network.RemoveMethod(33046)] = 100;
        wrapperSet[Network.RemoveMethod(33127)] = 101;
        wrapperSet[Network.RemoveMethod(32924)] = 102;
        wrapperSet[Network.RemoveMethod(32937)] = 103;
        wrapperSet[Network.RemoveMethod(33214)] = 104;
        wrapperSet[Network.RemoveMethod(33144)] = 105;
        wrapperSet[Network.RemoveMethod(34238)] = 106;
        wrapperSet[Network.RemoveMethod(32845)] = 107;
        wrapperSet[Network.RemoveMethod(33446)] = 108;
        wrapperSet[Network.RemoveMethod(33004)] = 109;
        wrapperSet[Network.RemoveMethod(34351)] = 110;
        wrapperSet[Network.RemoveMethod(33004)] = 111;
        wrapperSet[Network.RemoveMethod(33004)] = 112;
        wrapperSet[Network.RemoveMethod(32495)] = 113;
        wrapperSet[Network.RemoveMethod(32000)] = 114;
        wrapperSet[Network.RemoveMethod(32793)] = 115;
        wrapperSet[Network.RemoveMethod(33071)] = 116;
        wrapperSet[Network.RemoveMethod(33004)] = 117;
        wrapperSet[Network.RemoveMethod(32911)] = 118;
        wrapperSet[Network.RemoveMethod(33379)] = 119;
        wrapperSet[Network.RemoveMethod(33235)] = 120;
        wrapperSet[Network.RemoveMethod(33599)] = 121;
        wrapperSet[Network.RemoveMethod(34703)] = 122;
        wrapperSet[Network.RemoveMethod(32872)] = 123;
        wrapperSet[Network.RemoveMethod(33524)] = 124;
        // This is the last use of 33004, so under equal strings the value a lookup returns for
        // that key is fixed here at 125. Moving or removing this line would change that result to
        // the next-latest use, which is 117.
        wrapperSet[Network.RemoveMethod(33004)] = 125;
        wrapperSet[Network.RemoveMethod(34816)] = 126;
        wrapperSet[Network.RemoveMethod(34332)] = 127;
        wrapperSet[Network.RemoveMethod(32654)] = 128;
        wrapperSet[Network.RemoveMethod(32675)] = 129;
        // This is the second use of 32098. Under equal strings it overwrites the 13 stored
        // earlier, so reordering these two lines would swap which value survives.
        wrapperSet[Network.RemoveMethod(32684)] = 130;
        wrapperSet[Network.RemoveMethod(32753)] = 131;
        wrapperSet[Network.RemoveMethod(32718)] = 132;
        wrapperSet[Network.RemoveMethod(33704)] = 133;
        wrapperSet[Network.RemoveMethod(32738)] = 134;
        wrapperSet[Network.RemoveMethod(33289)] = 135;
        wrapperSet[Network.RemoveMethod(33880)] = 136;
        wrapperSet[Network.RemoveMethod(33397)] = 137;
        wrapperSet[Network.RemoveMethod(32818)] = 138;
        wrapperSet[Network.RemoveMethod(33573)] = 139;
        // Worked count: if repeated arguments yield equal strings and all other strings are
        // distinct, the six extra uses of 33004 and the one extra use of 32098 remove seven keys.
        // The dictionary then ends with 223 − 7 = 216 entries instead of 223, and Count reflects
        // that.
        wrapperSet[Network.RemoveMethod(32098)] = 140;
        wrapperSet[Network.RemoveMethod(33797)] = 141;
        wrapperSet[Network.RemoveMethod(33246)] = 142;
        wrapperSet[Network.RemoveMethod(33723)] = 143;
        wrapperSet[Network.RemoveMethod(33640)] = 144;
        wrapperSet[Network.RemoveMethod(33774)] = 145;
        wrapperSet[Network.RemoveMethod(33853)] = 146;
        wrapperSet[Network.RemoveMethod(33203)] = 147;
        wrapperSet[Network.RemoveMethod(33594)] = 148;
        wrapperSet[Network.RemoveMethod(32985)] = 149;
        wrapperSet[Network.RemoveMethod(32956)] = 150;
        wrapperSet[Network.RemoveMethod(33315)] = 151;
        wrapperSet[Network.RemoveMethod(33550)] = 152;
        wrapperSet[Network.RemoveMethod(33451)] = 153;
        wrapperSet[Network.RemoveMethod(33098)] = 154;
        wrapperSet[Network.RemoveMethod(33670)] = 155;
        wrapperSet[Network.RemoveMethod(33625)] = 156;
        wrapperSet[Network.RemoveMethod(33747)] = 157;
        wrapperSet[Network.RemoveMethod(33167)] = 158;
        wrapperSet[Network.RemoveMethod(33954)] = 159;
        wrapperSet[Network.RemoveMethod(33899)] = 160;
        wrapperSet[Network.RemoveMethod(33912)] = 161;
        wrapperSet[Network.RemoveMethod(33978)] = 162;
        wrapperSet[Network.RemoveMethod(33935)] = 163;
        wrapperSet[Network.RemoveMethod(33967)] = 164;
        wrapperSet[Network.RemoveMethod(33392)] = 165;
        wrapperSet[Network.RemoveMethod(33991)] = 166;
        wrapperSet[Network.RemoveMethod(34063)] = 167;
        wrapperSet[Network.RemoveMethod(34008)] = 168;
        wrapperSet[Network.RemoveMethod(34021)] = 169;
        wrapperSet[Network.RemoveMethod(34044)] = 170;
        wrapperSet[Network.RemoveMethod(34131)] = 171;
        wrapperSet[Network.RemoveMethod(34076)] = 172;
        wrapperSet[Network.RemoveMethod(34089)] = 173;
        wrapperSet[Network.RemoveMethod(34112)] = 174;
        // The values keep rising by one per line regardless of key, so a reader that assumes a
        // lookup result identifies a single line can rely on that only for keys that are not
        // overwritten.
        wrapperSet[Network.RemoveMethod(33618)] = 175;
        wrapperSet[Network.RemoveMethod(34144)] = 176;
        wrapperSet[Network.RemoveMethod(34212)] = 177;
        wrapperSet[Network.RemoveMethod(34157)] = 178;
        wrapperSet[Network.RemoveMethod(34170)] = 179;
        wrapperSet[Network.RemoveMethod(34225)] = 180;
        wrapperSet[Network.RemoveMethod(34193)] = 181;
        wrapperSet[Network.RemoveMethod(33836)] = 182;
        wrapperSet[Network.RemoveMethod(33433)] = 183;
        wrapperSet[Network.RemoveMethod(34306)] = 184;
        wrapperSet[Network.RemoveMethod(34251)] = 185;
        wrapperSet[Network.RemoveMethod(34264)] = 186;
        wrapperSet[Network.RemoveMethod(34287)] = 187;
        wrapperSet[Network.RemoveMethod(34319)] = 188;
        wrapperSet[Network.RemoveMethod(33659)] = 189;
        wrapperSet[Network.RemoveMethod(33529)] = 190;
        wrapperSet[Network.RemoveMethod(34419)] = 191;
        wrapperSet[Network.RemoveMethod(34364)] = 192;
        wrapperSet[Network.RemoveMethod(34377)] = 193;
        wrapperSet[Network.RemoveMethod(34443)] = 194;
        wrapperSet[Network.RemoveMethod(34400)] = 195;
        wrapperSet[Network.RemoveMethod(34432)] = 196;
        wrapperSet[Network.RemoveMethod(33476)] = 197;
        wrapperSet[Network.RemoveMethod(34456)] = 198;
        wrapperSet[Network.RemoveMethod(34528)] = 199;
        wrapperSet[Network.RemoveMethod(34473)] = 200;
        wrapperSet[Network.RemoveMethod(34486)] = 201;
        wrapperSet[Network.RemoveMethod(34509)] = 202;
        wrapperSet[Network.RemoveMethod(34596)] = 203;
        wrapperSet[Network.RemoveMethod(34541)] = 204;
        wrapperSet[Network.RemoveMethod(34554)] = 205;
        wrapperSet[Network.RemoveMethod(34577)] = 206;
        wrapperSet[Network.RemoveMethod(33829)] = 207;
        wrapperSet[Network.RemoveMethod(34609)] = 208;
        wrapperSet[Network.RemoveMethod(34677)] = 209;
        wrapperSet[Network.RemoveMethod(34622)] = 210;
        wrapperSet[Network.RemoveMethod(34635)] = 211;
        wrapperSet[Network.RemoveMethod(34690)] = 212;
        wrapperSet[Network.RemoveMethod(34658)] = 213;
        wrapperSet[Network.RemoveMethod(33691)] = 214;
        wrapperSet[Network.RemoveMethod(33511)] = 215;
        wrapperSet[Network.RemoveMethod(34771)] = 216;
        wrapperSet[Network.RemoveMethod(34716)] = 217;
        wrapperSet[Network.RemoveMethod(34729)] = 218;
        wrapperSet[Network.RemoveMethod(34752)] = 219;
        wrapperSet[Network.RemoveMethod(34784)] = 220;
        wrapperSet[Network.RemoveMethod(33736)] = 221;
        // The final assignment sets the highest value, 222. The value range therefore spans 0 to
        // 222, but some values in it may be held by no key when keys collide. The dictionary stays
        // mutable after this method returns.
        wrapperSet[Network.RemoveMethod(34797)] = 222;
      }
  }
}
