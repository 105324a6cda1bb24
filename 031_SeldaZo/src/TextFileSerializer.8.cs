/*
 * Builds a static lookup table that turns each string returned by StubSettings.RegisterTemplate
 * into an integer index from 0 through 222, in the order the entries are written. UnregisterPath
 * creates a new dictionary and fills it with 223 indexer assignments. Each call discards the
 * previous table and ends with the same contents. The table lives in the static field
 * versionInstance, which every TextFileSerializer shares along with the rest of this partial
 * class. Until UnregisterPath has run at least once the field is null, and a lookup through it
 * throws NullReferenceException.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace SeldaZo
{
  internal partial class TextFileSerializer : AspectOptions
  {

    /// <summary>
    /// Keyed by the strings that RegisterTemplate returns for the ids below, compared with the
    /// ordinal, case-sensitive equality that Dictionary&lt;string,int&gt; uses when no comparer is
    /// given. Values range from 0 to 222. A key that was never added makes the indexer throw
    /// KeyNotFoundException, so a caller that may meet an unlisted string has to use TryGetValue.
    /// </summary>
    private static Dictionary<string, int> versionInstance;

    /// <summary>
    /// Takes no input and returns nothing; its only effect is to replace versionInstance. Every key
    /// is set with the indexer rather than Add, so a key that appears twice does not throw
    /// ArgumentException. The later assignment wins, and the earlier index can no longer be reached
    /// by lookup.
    /// </summary>
    private static void UnregisterPath()
    {
      // The new dictionary goes into the static field before any entry is added. A lookup that
      // runs while this method is still filling it can find only the entries written so far. From
      // this line on, the previous table is no longer reachable through the field.
      versionInstance = new Dictionary<string, int>();
      // Each line pairs the text returned for one id with the next index. The index comes from the
      // line's position in the sequence, not from the id, and the ids are not sorted. For example
      // RegisterTemplate(31891) maps to 0 and RegisterTemplate(31902) maps to 1. If
      // RegisterTemplate returned null for an id, the assignment would throw ArgumentNullException
      // and leave the table partly filled.
      versionInstance[StubSettings.RegisterTemplate(31891)] = 0;
      versionInstance[StubSettings.RegisterTemplate(31902)] = 1;
      versionInstance[StubSettings.RegisterTemplate(31915)] = 2;
      versionInstance[StubSettings.RegisterTemplate(31932)] = 3;
      versionInstance[StubSettings.RegisterTemplate(31953)] = 4;
      versionInstance[StubSettings.RegisterTemplate(31966)] = 5;
      versionInstance[StubSettings.RegisterTemplate(31981)] = 6;
      versionInstance[StubSettings.RegisterTemplate(32770)] = 7;
      versionInstance[StubSettings.RegisterTemplate(32021)] = 8;
      versionInstance[StubSettings.RegisterTemplate(32040)] = 9;
      versionInstance[StubSettings.RegisterTemplate(32061)] = 10;
      versionInstance[StubSettings.RegisterTemplate(32078)] = 11;
      versionInstance[StubSettings.RegisterTemplate(32087)] = 12;
      versionInstance[StubSettings.RegisterTemplate(32098)] = 13;
      versionInstance[StubSettings.RegisterTemplate(32111)] = 14;
      versionInstance[StubSettings.RegisterTemplate(32124)] = 15;
      versionInstance[StubSettings.RegisterTemplate(32135)] = 16;
      versionInstance[StubSettings.RegisterTemplate(32144)] = 17;
      versionInstance[StubSettings.RegisterTemplate(32151)] = 18;
      versionInstance[StubSettings.RegisterTemplate(32158)] = 19;
      versionInstance[StubSettings.RegisterTemplate(32169)] = 20;
      versionInstance[StubSettings.RegisterTemplate(32178)] = 21;
      versionInstance[StubSettings.RegisterTemplate(32187)] = 22;
      versionInstance[StubSettings.RegisterTemplate(32194)] = 23;
      versionInstance[StubSettings.RegisterTemplate(32205)] = 24;
      versionInstance[StubSettings.RegisterTemplate(32216)] = 25;
      versionInstance[StubSettings.RegisterTemplate(32225)] = 26;
      versionInstance[StubSettings.RegisterTemplate(32236)] = 27;
      versionInstance[StubSettings.RegisterTemplate(32255)] = 28;
      versionInstance[StubSettings.RegisterTemplate(32264)] = 29;
      versionInstance[StubSettings.RegisterTemplate(32275)] = 30;
      versionInstance[StubSettings.RegisterTemplate(32290)] = 31;
      versionInstance[StubSettings.RegisterTemplate(32307)] = 32;
      versionInstance[StubSettings.RegisterTemplate(32312)] = 33;
      versionInstance[StubSettings.RegisterTemplate(32315)] = 34;
      versionInstance[StubSettings.RegisterTemplate(32318)] = 35;
      versionInstance[StubSettings.RegisterTemplate(32321)] = 36;
      versionInstance[StubSettings.RegisterTemplate(32324)] = 37;
      versionInstance[StubSettings.RegisterTemplate(32327)] = 38;
      versionInstance[StubSettings.RegisterTemplate(32330)] = 39;
      // The ids do not have to fall in one range. This entry takes index 40 from its position,
      // like its neighbours, even though its id is far smaller than theirs.
      versionInstance[StubSettings.RegisterTemplate(166)] = 40;
      versionInstance[StubSettings.RegisterTemplate(32333)] = 41;
      versionInstance[StubSettings.RegisterTemplate(32336)] = 42;
      versionInstance[StubSettings.RegisterTemplate(32339)] = 43;
      versionInstance[StubSettings.RegisterTemplate(32342)] = 44;
      versionInstance[StubSettings.RegisterTemplate(32345)] = 45;
      versionInstance[StubSettings.RegisterTemplate(32348)] = 46;
      versionInstance[StubSettings.RegisterTemplate(32351)] = 47;
      versionInstance[StubSettings.RegisterTemplate(32354)] = 48;
      versionInstance[StubSettings.RegisterTemplate(32357)] = 49;
      versionInstance[StubSettings.RegisterTemplate(32360)] = 50;
      versionInstance[StubSettings.RegisterTemplate(32363)] = 51;
      versionInstance[StubSettings.RegisterTemplate(32366)] = 52;
      versionInstance[StubSettings.RegisterTemplate(32369)] = 53;
      versionInstance[StubSettings.RegisterTemplate(163)] = 54;
      versionInstance[StubSettings.RegisterTemplate(32372)] = 55;
      versionInstance[StubSettings.RegisterTemplate(32375)] = 56;
      versionInstance[StubSettings.RegisterTemplate(32378)] = 57;
      versionInstance[StubSettings.RegisterTemplate(32381)] = 58;
      versionInstance[StubSettings.RegisterTemplate(32384)] = 59;
      versionInstance[StubSettings.RegisterTemplate(32407)] = 60;
      versionInstance[StubSettings.RegisterTemplate(32426)] = 61;
      versionInstance[StubSettings.RegisterTemplate(32451)] = 62;
      versionInstance[StubSettings.RegisterTemplate(32474)] = 63;
      versionInstance[StubSettings.RegisterTemplate(33192)] = 64;
      versionInstance[StubSettings.RegisterTemplate(32514)] = 65;
      versionInstance[StubSettings.RegisterTemplate(32517)] = 66;
      versionInstance[StubSettings.RegisterTemplate(32520)] = 67;
      versionInstance[StubSettings.RegisterTemplate(30634)] = 68;
      versionInstance[StubSettings.RegisterTemplate(32523)] = 69;
      versionInstance[StubSettings.RegisterTemplate(32526)] = 70;
      versionInstance[StubSettings.RegisterTemplate(31032)] = 71;
      versionInstance[StubSettings.RegisterTemplate(32529)] = 72;
      versionInstance[StubSettings.RegisterTemplate(32532)] = 73;
      versionInstance[StubSettings.RegisterTemplate(32535)] = 74;
      versionInstance[StubSettings.RegisterTemplate(32538)] = 75;
      versionInstance[StubSettings.RegisterTemplate(32541)] = 76;
      versionInstance[StubSettings.RegisterTemplate(32544)] = 77;
      versionInstance[StubSettings.RegisterTemplate(32547)] = 78;
      versionInstance[StubSettings.RegisterTemplate(32550)] = 79;
      versionInstance[StubSettings.RegisterTemplate(32553)] = 80;
      versionInstance[StubSettings.RegisterTemplate(32556)] = 81;
      versionInstance[StubSettings.RegisterTemplate(32559)] = 82;
      versionInstance[StubSettings.RegisterTemplate(32562)] = 83;
      versionInstance[StubSettings.RegisterTemplate(32565)] = 84;
      versionInstance[StubSettings.RegisterTemplate(32568)] = 85;
      versionInstance[StubSettings.RegisterTemplate(32571)] = 86;
      versionInstance[StubSettings.RegisterTemplate(32574)] = 87;
      versionInstance[StubSettings.RegisterTemplate(32577)] = 88;
      versionInstance[StubSettings.RegisterTemplate(32580)] = 89;
      versionInstance[StubSettings.RegisterTemplate(32583)] = 90;
      versionInstance[StubSettings.RegisterTemplate(32586)] = 91;
      versionInstance[StubSettings.RegisterTemplate(32605)] = 92;
      versionInstance[StubSettings.RegisterTemplate(32612)] = 93;
      versionInstance[StubSettings.RegisterTemplate(32633)] = 94;
      // The id 33004 is passed seven times in this method, for indexes 95, 97, 109, 111, 112, 117
      // and 125. Each later assignment overwrites the earlier one. Once the method ends, that key
      // yields 125, and a lookup of it never returns 95, 97, 109, 111, 112 or 117.
      versionInstance[StubSettings.RegisterTemplate(33004)] = 95;
      versionInstance[StubSettings.RegisterTemplate(38978)] = 96;
      // Sets the same key as index 95 and replaces its value with 97; the final value is decided
      // further down.
      versionInstance[StubSettings.RegisterTemplate(33004)] = 97;
      versionInstance[StubSettings.RegisterTemplate(33017)] = 98;
      versionInstance[StubSettings.RegisterTemplate(32725)] = 99;
      versionInstance[StubSettings.RegisterTemplate(33046)] = 100;
      versionInstance[StubSettings.RegisterTemplate(33127)] = 101;
      versionInstance[StubSettings.RegisterTemplate(32924)] = 102;
      versionInstance[StubSettings.RegisterTemplate(32937)] = 103;
      versionInstance[StubSettings.RegisterTemplate(33214)] = 104;
      versionInstance[StubSettings.RegisterTemplate(33144)] = 105;
      versionInstance[StubSettings.RegisterTemplate(34238)] = 106;
      versionInstance[StubSettings.RegisterTemplate(32845)] = 107;
      versionInstance[StubSettings.RegisterTemplate(33446)] = 108;
      // A third assignment for id 33004, so the key now holds 109 until the next repeat.
      versionInstance[StubSettings.RegisterTemplate(33004)] = 109;
      versionInstance[StubSettings.RegisterTemplate(34351)] = 110;
      versionInstance[StubSettings.RegisterTemplate(33004)] = 111;
      versionInstance[StubSettings.RegisterTemplate(33004)] = 112;
      // The number of distinct keys can be lower than 223. Two different ids that yield equal
      // strings would collapse into one entry holding the later index, the same way the repeated
      // 33004 does.
      versionInstance[StubSettings.RegisterTemplate(32495)] = 113;
      versionInstance[StubSettings.RegisterTemplate(32000)] = 114;
      versionInstance[StubSettings.RegisterTemplate(32793)] = 115;
      versionInstance[StubSettings.RegisterTemplate(33071)] = 116;
      versionInstance[StubSettings.RegisterTemplate(33004)] = 117;
      versionInstance[StubSettings.RegisterTemplate(32911)] = 118;
      versionInstance[StubSettings.RegisterTemplate(33379)] = 119;
      versionInstance[StubSettings.RegisterTemplate(33235)] = 120;
      versionInstance[StubSettings.RegisterTemplate(33599)] = 121;
      versionInstance[StubSettings.RegisterTemplate(34703)] = 122;
      versionInstance[StubSettings.RegisterTemplate(32872)] = 123;
      versionInstance[StubSettings.RegisterTemplate(33524)] = 124;
      // This is the last assignment for id 33004, so 125 is the value a lookup of that key
      // returns.
      versionInstance[StubSettings.RegisterTemplate(33004)] = 125;
      versionInstance[StubSettings.RegisterTemplate(34816)] = 126;
      versionInstance[StubSettings.RegisterTemplate(34332)] = 127;
      versionInstance[StubSettings.RegisterTemplate(32654)] = 128;
      versionInstance[StubSettings.RegisterTemplate(32675)] = 129;
      versionInstance[StubSettings.RegisterTemplate(32684)] = 130;
      versionInstance[StubSettings.RegisterTemplate(32753)] = 131;
      versionInstance[StubSettings.RegisterTemplate(32718)] = 132;
      versionInstance[StubSettings.RegisterTemplate(33704)] = 133;
      versionInstance[StubSettings.RegisterTemplate(32738)] = 134;
      versionInstance[StubSettings.RegisterTemplate(33289)] = 135;
      versionInstance[StubSettings.RegisterTemplate(33880)] = 136;
      versionInstance[StubSettings.RegisterTemplate(33397)] = 137;
      versionInstance[StubSettings.RegisterTemplate(32818)] = 138;
      versionInstance[StubSettings.RegisterTemplate(33573)] = 139;
      versionInstance[StubSettings.RegisterTemplate(33818)] = 140;
      versionInstance[StubSettings.RegisterTemplate(33797)] = 141;
      versionInstance[StubSettings.RegisterTemplate(33246)] = 142;
      versionInstance[StubSettings.RegisterTemplate(33723)] = 143;
      versionInstance[StubSettings.RegisterTemplate(33640)] = 144;
      versionInstance[StubSettings.RegisterTemplate(33774)] = 145;
      versionInstance[StubSettings.RegisterTemplate(33853)] = 146;
      versionInstance[StubSettings.RegisterTemplate(33203)] = 147;
      versionInstance[StubSettings.RegisterTemplate(33594)] = 148;
      versionInstance[StubSettings.RegisterTemplate(32985)] = 149;
      versionInstance[StubSettings.RegisterTemplate(32956)] = 150;
      versionInstance[StubSettings.RegisterTemplate(33315)] = 151;
      versionInstance[StubSettings.RegisterTemplate(33550)] = 152;
      versionInstance[StubSettings.RegisterTemplate(33451)] = 153;
      versionInstance[StubSettings.RegisterTemplate(33098)] = 154;
      versionInstance[StubSettings.RegisterTemplate(33670)] = 155;
      versionInstance[StubSettings.RegisterTemplate(33625)] = 156;
      versionInstance[StubSettings.RegisterTemplate(33747)] = 157;
      versionInstance[StubSettings.RegisterTemplate(33167)] = 158;
      versionInstance[StubSettings.RegisterTemplate(33954)] = 159;
      versionInstance[StubSettings.RegisterTemplate(33899)] = 160;
      versionInstance[StubSettings.RegisterTemplate(33912)] = 161;
      versionInstance[StubSettings.RegisterTemplate(33978)] = 162;
      versionInstance[StubSettings.RegisterTemplate(33935)] = 163;
      versionInstance[StubSettings.RegisterTemplate(33967)] = 164;
      // Indexes rise by one per line all the way to 222. Inserting or removing a line in the
      // middle shifts every later index by one. Any code that stores these numbers or compares
      // them against fixed values would then see different results for the same string.
      versionInstance[StubSettings.RegisterTemplate(33392)] = 165;
      versionInstance[StubSettings.RegisterTemplate(33991)] = 166;
      versionInstance[StubSettings.RegisterTemplate(34063)] = 167;
      versionInstance[StubSettings.RegisterTemplate(34008)] = 168;
      versionInstance[StubSettings.RegisterTemplate(34021)] = 169;
      versionInstance[StubSettings.RegisterTemplate(34044)] = 170;
      versionInstance[StubSettings.RegisterTemplate(34131)] = 171;
      versionInstance[StubSettings.RegisterTemplate(34076)] = 172;
      versionInstance[StubSettings.RegisterTemplate(34089)] = 173;
      versionInstance[StubSettings.RegisterTemplate(34112)] = 174;
      versionInstance[StubSettings.RegisterTemplate(33618)] = 175;
      versionInstance[StubSettings.RegisterTemplate(34144)] = 176;
      versionInstance[StubSettings.RegisterTemplate(34212)] = 177;
      versionInstance[StubSettings.RegisterTemplate(34157)] = 178;
      versionInstance[StubSettings.RegisterTemplate(34170)] = 179;
      versionInstance[StubSettings.RegisterTemplate(34225)] = 180;
      versionInstance[StubSettings.RegisterTemplate(34193)] = 181;
      versionInstance[StubSettings.RegisterTemplate(33836)] = 182;
      versionInstance[StubSettings.RegisterTemplate(33433)] = 183;
      versionInstance[StubSettings.RegisterTemplate(34306)] = 184;
      versionInstance[StubSettings.RegisterTemplate(34251)] = 185;
      versionInstance[StubSettings.RegisterTemplate(34264)] = 186;
      versionInstance[StubSettings.RegisterTemplate(34287)] = 187;
      versionInstance[StubSettings.RegisterTemplate(34319)] = 188;
      versionInstance[StubSettings.RegisterTemplate(33659)] = 189;
      versionInstance[StubSettings.RegisterTemplate(33529)] = 190;
      versionInstance[StubSettings.RegisterTemplate(34419)] = 191;
      versionInstance[StubSettings.RegisterTemplate(34364)] = 192;
      versionInstance[StubSettings.RegisterTemplate(34377)] = 193;
      versionInstance[StubSettings.RegisterTemplate(34443)] = 194;
      versionInstance[StubSettings.RegisterTemplate(34400)] = 195;
      versionInstance[StubSettings.RegisterTemplate(34432)] = 196;
      versionInstance[StubSettings.RegisterTemplate(33476)] = 197;
      versionInstance[StubSettings.RegisterTemplate(34456)] = 198;
      versionInstance[StubSettings.RegisterTemplate(34528)] = 199;
      versionInstance[StubSettings.RegisterTemplate(34473)] = 200;
      versionInstance[StubSettings.RegisterTemplate(34486)] = 201;
      versionInstance[StubSettings.RegisterTemplate(34509)] = 202;
      versionInstance[StubSettings.RegisterTemplate(34596)] = 203;
      versionInstance[StubSettings.RegisterTemplate(34541)] = 204;
      versionInstance[StubSettings.RegisterTemplate(34554)] = 205;
      versionInstance[StubSettings.RegisterTemplate(34577)] = 206;
      versionInstance[StubSettings.RegisterTemplate(33829)] = 207;
      versionInstance[StubSettings.RegisterTemplate(34609)] = 208;
      versionInstance[StubSettings.RegisterTemplate(34677)] = 209;
      versionInstance[StubSettings.RegisterTemplate(34622)] = 210;
      versionInstance[StubSettings.RegisterTemplate(34635)] = 211;
      versionInstance[StubSettings.RegisterTemplate(34690)] = 212;
      versionInstance[StubSettings.RegisterTemplate(34658)] = 213;
      versionInstance[StubSettings.RegisterTemplate(33691)] = 214;
      versionInstance[StubSettings.RegisterTemplate(33511)] = 215;
      versionInstance[StubSettings.RegisterTemplate(34771)] = 216;
      versionInstance[StubSettings.RegisterTemplate(34716)] = 217;
      versionInstance[StubSettings.RegisterTemplate(34729)] = 218;
      versionInstance[StubSettings.RegisterTemplate(34752)] = 219;
      versionInstance[StubSettings.RegisterTemplate(34784)] = 220;
      versionInstance[StubSettings.RegisterTemplate(33736)] = 221;
      // Index 222 is the largest value stored. Code that sizes an array from these indexes needs
      // 223 slots, even though fewer keys remain after the repeated 33004 entries merge into one.
      versionInstance[StubSettings.RegisterTemplate(34797)] = 222;
    }
  }
}
