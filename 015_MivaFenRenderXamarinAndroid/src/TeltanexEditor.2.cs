/*
 * Builds a shared lookup from strings to small integer codes, and gives each new TeltanexEditor
 * two fixed starting values. SearchStore fills the static childTimer field with 223 assignments.
 * Each one pairs the string AssistantSerializer.CopyClient returns for a numeric argument with an
 * index from 0 to 222, in the order written. Because the table lives in a static field, every
 * instance and every other part of the partial class that reads childTimer sees the same
 * dictionary. The constructor shown does not call SearchStore, so creating an instance does not by
 * itself build or refresh the table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
  internal partial class TeltanexEditor : OptionsScope
  {
    /// <summary>
    /// Runs the OptionsScope constructor first and then assigns two members, so these values
    /// replace anything the base constructor put in lineEnabled or RebuildMenuItem.
    /// </summary>
    internal TeltanexEditor()
      : base()
    {
      // 2048 is 2 to the 11th power and 256 is 2 to the 8th, so each literal has exactly one bit
      // set. Every instance built through this constructor starts from these same two numbers,
      // because nothing here depends on arguments or other state.
      this.lineEnabled = 2048;
      this.RebuildMenuItem = 256;
    }

    /// <summary>
    /// Rebuilds the table from scratch on every call. It creates a new dictionary and stores it in
    /// childTimer, so a second call discards the earlier table rather than adding to it. Keys use
    /// the default string comparer, which is ordinal and case-sensitive, so a lookup must match the
    /// returned text exactly. Each value is the position of its line in this list, 0 through 222.
    /// </summary>
    private static void SearchStore()
    {
      // The field points at the new, empty dictionary before any entry is written. If CopyClient
      // throws partway through, childTimer keeps the partly filled table. A null key would make
      // the indexer throw ArgumentNullException, with the same partial result.
      childTimer = new Dictionary<string, int>();
      // Every line uses the indexer setter, which adds a missing key and overwrites an existing
      // one instead of throwing as Add would. Each value is a literal, so inserting or removing a
      // line renumbers nothing else; keep the literals in step by hand if the sequence must stay
      // contiguous.
      childTimer[AssistantSerializer.CopyClient(30922)] = 0;
      childTimer[AssistantSerializer.CopyClient(30933)] = 1;
      childTimer[AssistantSerializer.CopyClient(30946)] = 2;
      childTimer[AssistantSerializer.CopyClient(30963)] = 3;
      childTimer[AssistantSerializer.CopyClient(30984)] = 4;
      childTimer[AssistantSerializer.CopyClient(30997)] = 5;
      childTimer[AssistantSerializer.CopyClient(31012)] = 6;
      childTimer[AssistantSerializer.CopyClient(31807)] = 7;
      childTimer[AssistantSerializer.CopyClient(31052)] = 8;
      childTimer[AssistantSerializer.CopyClient(31071)] = 9;
      childTimer[AssistantSerializer.CopyClient(31092)] = 10;
      childTimer[AssistantSerializer.CopyClient(31109)] = 11;
      childTimer[AssistantSerializer.CopyClient(31118)] = 12;
      childTimer[AssistantSerializer.CopyClient(31129)] = 13;
      childTimer[AssistantSerializer.CopyClient(31142)] = 14;
      childTimer[AssistantSerializer.CopyClient(31155)] = 15;
      childTimer[AssistantSerializer.CopyClient(31166)] = 16;
      childTimer[AssistantSerializer.CopyClient(31175)] = 17;
      childTimer[AssistantSerializer.CopyClient(31182)] = 18;
      childTimer[AssistantSerializer.CopyClient(31189)] = 19;
      childTimer[AssistantSerializer.CopyClient(31200)] = 20;
      childTimer[AssistantSerializer.CopyClient(31209)] = 21;
      childTimer[AssistantSerializer.CopyClient(31218)] = 22;
      childTimer[AssistantSerializer.CopyClient(31225)] = 23;
      childTimer[AssistantSerializer.CopyClient(31236)] = 24;
      childTimer[AssistantSerializer.CopyClient(31247)] = 25;
      childTimer[AssistantSerializer.CopyClient(31256)] = 26;
      childTimer[AssistantSerializer.CopyClient(31267)] = 27;
      childTimer[AssistantSerializer.CopyClient(31286)] = 28;
      childTimer[AssistantSerializer.CopyClient(31295)] = 29;
      childTimer[AssistantSerializer.CopyClient(31306)] = 30;
      childTimer[AssistantSerializer.CopyClient(31321)] = 31;
      childTimer[AssistantSerializer.CopyClient(31338)] = 32;
      childTimer[AssistantSerializer.CopyClient(31343)] = 33;
      childTimer[AssistantSerializer.CopyClient(31346)] = 34;
      childTimer[AssistantSerializer.CopyClient(31349)] = 35;
      childTimer[AssistantSerializer.CopyClient(31352)] = 36;
      childTimer[AssistantSerializer.CopyClient(31355)] = 37;
      childTimer[AssistantSerializer.CopyClient(31358)] = 38;
      childTimer[AssistantSerializer.CopyClient(31361)] = 39;
      // Arguments 166 here and 163 further on are far below their neighbours, but they pass
      // through the same CopyClient call and receive no special handling in this method.
      childTimer[AssistantSerializer.CopyClient(166)] = 40;
      childTimer[AssistantSerializer.CopyClient(31364)] = 41;
      childTimer[AssistantSerializer.CopyClient(31367)] = 42;
      childTimer[AssistantSerializer.CopyClient(31370)] = 43;
      childTimer[AssistantSerializer.CopyClient(31373)] = 44;
      childTimer[AssistantSerializer.CopyClient(31376)] = 45;
      childTimer[AssistantSerializer.CopyClient(31379)] = 46;
      childTimer[AssistantSerializer.CopyClient(31382)] = 47;
      childTimer[AssistantSerializer.CopyClient(31385)] = 48;
      childTimer[AssistantSerializer.CopyClient(31388)] = 49;
      childTimer[AssistantSerializer.CopyClient(31391)] = 50;
      childTimer[AssistantSerializer.CopyClient(31394)] = 51;
      childTimer[AssistantSerializer.CopyClient(31397)] = 52;
      childTimer[AssistantSerializer.CopyClient(31400)] = 53;
      childTimer[AssistantSerializer.CopyClient(163)] = 54;
      childTimer[AssistantSerializer.CopyClient(31403)] = 55;
      childTimer[AssistantSerializer.CopyClient(31406)] = 56;
      childTimer[AssistantSerializer.CopyClient(31409)] = 57;
      childTimer[AssistantSerializer.CopyClient(31412)] = 58;
      childTimer[AssistantSerializer.CopyClient(31415)] = 59;
      childTimer[AssistantSerializer.CopyClient(31438)] = 60;
      childTimer[AssistantSerializer.CopyClient(31457)] = 61;
      childTimer[AssistantSerializer.CopyClient(31482)] = 62;
      childTimer[AssistantSerializer.CopyClient(31505)] = 63;
      childTimer[AssistantSerializer.CopyClient(32229)] = 64;
      childTimer[AssistantSerializer.CopyClient(31545)] = 65;
      childTimer[AssistantSerializer.CopyClient(31548)] = 66;
      childTimer[AssistantSerializer.CopyClient(31551)] = 67;
      childTimer[AssistantSerializer.CopyClient(31554)] = 68;
      childTimer[AssistantSerializer.CopyClient(31557)] = 69;
      childTimer[AssistantSerializer.CopyClient(31560)] = 70;
      childTimer[AssistantSerializer.CopyClient(31563)] = 71;
      childTimer[AssistantSerializer.CopyClient(31566)] = 72;
      childTimer[AssistantSerializer.CopyClient(31569)] = 73;
      childTimer[AssistantSerializer.CopyClient(31572)] = 74;
      childTimer[AssistantSerializer.CopyClient(31575)] = 75;
      childTimer[AssistantSerializer.CopyClient(31578)] = 76;
      childTimer[AssistantSerializer.CopyClient(31581)] = 77;
      childTimer[AssistantSerializer.CopyClient(31584)] = 78;
      childTimer[AssistantSerializer.CopyClient(31587)] = 79;
      childTimer[AssistantSerializer.CopyClient(31590)] = 80;
      childTimer[AssistantSerializer.CopyClient(31593)] = 81;
      childTimer[AssistantSerializer.CopyClient(31596)] = 82;
      childTimer[AssistantSerializer.CopyClient(31599)] = 83;
      childTimer[AssistantSerializer.CopyClient(31602)] = 84;
      childTimer[AssistantSerializer.CopyClient(31605)] = 85;
      childTimer[AssistantSerializer.CopyClient(31608)] = 86;
      childTimer[AssistantSerializer.CopyClient(31611)] = 87;
      childTimer[AssistantSerializer.CopyClient(31614)] = 88;
      childTimer[AssistantSerializer.CopyClient(31617)] = 89;
      childTimer[AssistantSerializer.CopyClient(31620)] = 90;
      childTimer[AssistantSerializer.CopyClient(31623)] = 91;
      childTimer[AssistantSerializer.CopyClient(31642)] = 92;
      childTimer[AssistantSerializer.CopyClient(31649)] = 93;
      childTimer[AssistantSerializer.CopyClient(31670)] = 94;
      // CopyClient(32041) is also passed for indices 97, 109, 111, 112, 117 and 125. If it returns
      // the same string each time, every repeat overwrites the one entry, so after the method
      // returns that key maps to 125. Values 95, 97, 109, 111, 112 and 117 are then not found
      // under any key from these calls.
      childTimer[AssistantSerializer.CopyClient(32041)] = 95;
      // 38015 is the largest argument in the list. The call pattern is unchanged, so its value is
      // simply 96.
      childTimer[AssistantSerializer.CopyClient(38015)] = 96;
      childTimer[AssistantSerializer.CopyClient(32041)] = 97;
      childTimer[AssistantSerializer.CopyClient(32054)] = 98;
      childTimer[AssistantSerializer.CopyClient(31762)] = 99;
      childTimer[AssistantSerializer.CopyClient(32083)] = 100;
      childTimer[AssistantSerializer.CopyClient(32164)] = 101;
      childTimer[AssistantSerializer.CopyClient(31961)] = 102;
      childTimer[AssistantSerializer.CopyClient(31974)] = 103;
      childTimer[AssistantSerializer.CopyClient(32251)] = 104;
      childTimer[AssistantSerializer.CopyClient(32181)] = 105;
      childTimer[AssistantSerializer.CopyClient(33275)] = 106;
      childTimer[AssistantSerializer.CopyClient(31882)] = 107;
      childTimer[AssistantSerializer.CopyClient(32483)] = 108;
      // Another use of 32041. At this point the key holds 109, but later repeats move it on.
      childTimer[AssistantSerializer.CopyClient(32041)] = 109;
      childTimer[AssistantSerializer.CopyClient(33388)] = 110;
      childTimer[AssistantSerializer.CopyClient(32041)] = 111;
      childTimer[AssistantSerializer.CopyClient(32041)] = 112;
      childTimer[AssistantSerializer.CopyClient(31526)] = 113;
      childTimer[AssistantSerializer.CopyClient(31031)] = 114;
      childTimer[AssistantSerializer.CopyClient(31830)] = 115;
      childTimer[AssistantSerializer.CopyClient(32108)] = 116;
      childTimer[AssistantSerializer.CopyClient(32041)] = 117;
      childTimer[AssistantSerializer.CopyClient(31948)] = 118;
      childTimer[AssistantSerializer.CopyClient(32416)] = 119;
      childTimer[AssistantSerializer.CopyClient(32272)] = 120;
      childTimer[AssistantSerializer.CopyClient(32636)] = 121;
      childTimer[AssistantSerializer.CopyClient(33740)] = 122;
      childTimer[AssistantSerializer.CopyClient(31909)] = 123;
      childTimer[AssistantSerializer.CopyClient(32561)] = 124;
      // This is the last use of 32041, which is why that key ends at 125. A later line with the
      // same argument would change the final value again.
      childTimer[AssistantSerializer.CopyClient(32041)] = 125;
      childTimer[AssistantSerializer.CopyClient(33853)] = 126;
      childTimer[AssistantSerializer.CopyClient(33369)] = 127;
      childTimer[AssistantSerializer.CopyClient(31691)] = 128;
      childTimer[AssistantSerializer.CopyClient(31712)] = 129;
      childTimer[AssistantSerializer.CopyClient(31721)] = 130;
      childTimer[AssistantSerializer.CopyClient(31790)] = 131;
      childTimer[AssistantSerializer.CopyClient(31755)] = 132;
      childTimer[AssistantSerializer.CopyClient(32741)] = 133;
      childTimer[AssistantSerializer.CopyClient(31775)] = 134;
      childTimer[AssistantSerializer.CopyClient(32326)] = 135;
      childTimer[AssistantSerializer.CopyClient(32917)] = 136;
      childTimer[AssistantSerializer.CopyClient(32434)] = 137;
      childTimer[AssistantSerializer.CopyClient(31855)] = 138;
      childTimer[AssistantSerializer.CopyClient(32610)] = 139;
      // Argument 31129 was already used for index 13. With the same returned string, this
      // assignment replaces that entry, so the key reads 140 and the value 13 is not found under
      // any key from these calls.
      childTimer[AssistantSerializer.CopyClient(31129)] = 140;
      childTimer[AssistantSerializer.CopyClient(32834)] = 141;
      childTimer[AssistantSerializer.CopyClient(32283)] = 142;
      childTimer[AssistantSerializer.CopyClient(32760)] = 143;
      childTimer[AssistantSerializer.CopyClient(32677)] = 144;
      childTimer[AssistantSerializer.CopyClient(32811)] = 145;
      childTimer[AssistantSerializer.CopyClient(32890)] = 146;
      childTimer[AssistantSerializer.CopyClient(32240)] = 147;
      childTimer[AssistantSerializer.CopyClient(32631)] = 148;
      childTimer[AssistantSerializer.CopyClient(32022)] = 149;
      childTimer[AssistantSerializer.CopyClient(31993)] = 150;
      childTimer[AssistantSerializer.CopyClient(32352)] = 151;
      childTimer[AssistantSerializer.CopyClient(32587)] = 152;
      childTimer[AssistantSerializer.CopyClient(32488)] = 153;
      childTimer[AssistantSerializer.CopyClient(32135)] = 154;
      childTimer[AssistantSerializer.CopyClient(32707)] = 155;
      childTimer[AssistantSerializer.CopyClient(32662)] = 156;
      childTimer[AssistantSerializer.CopyClient(32784)] = 157;
      childTimer[AssistantSerializer.CopyClient(32204)] = 158;
      childTimer[AssistantSerializer.CopyClient(32991)] = 159;
      childTimer[AssistantSerializer.CopyClient(32936)] = 160;
      childTimer[AssistantSerializer.CopyClient(32949)] = 161;
      childTimer[AssistantSerializer.CopyClient(33015)] = 162;
      childTimer[AssistantSerializer.CopyClient(32972)] = 163;
      childTimer[AssistantSerializer.CopyClient(33004)] = 164;
      childTimer[AssistantSerializer.CopyClient(32429)] = 165;
      childTimer[AssistantSerializer.CopyClient(33028)] = 166;
      childTimer[AssistantSerializer.CopyClient(33100)] = 167;
      childTimer[AssistantSerializer.CopyClient(33045)] = 168;
      childTimer[AssistantSerializer.CopyClient(33058)] = 169;
      childTimer[AssistantSerializer.CopyClient(33081)] = 170;
      childTimer[AssistantSerializer.CopyClient(33168)] = 171;
      childTimer[AssistantSerializer.CopyClient(33113)] = 172;
      childTimer[AssistantSerializer.CopyClient(33126)] = 173;
      childTimer[AssistantSerializer.CopyClient(33149)] = 174;
      childTimer[AssistantSerializer.CopyClient(32655)] = 175;
      childTimer[AssistantSerializer.CopyClient(33181)] = 176;
      childTimer[AssistantSerializer.CopyClient(33249)] = 177;
      childTimer[AssistantSerializer.CopyClient(33194)] = 178;
      childTimer[AssistantSerializer.CopyClient(33207)] = 179;
      childTimer[AssistantSerializer.CopyClient(33262)] = 180;
      childTimer[AssistantSerializer.CopyClient(33230)] = 181;
      childTimer[AssistantSerializer.CopyClient(32873)] = 182;
      childTimer[AssistantSerializer.CopyClient(32470)] = 183;
      childTimer[AssistantSerializer.CopyClient(33343)] = 184;
      childTimer[AssistantSerializer.CopyClient(33288)] = 185;
      childTimer[AssistantSerializer.CopyClient(33301)] = 186;
      childTimer[AssistantSerializer.CopyClient(33324)] = 187;
      childTimer[AssistantSerializer.CopyClient(33356)] = 188;
      childTimer[AssistantSerializer.CopyClient(32696)] = 189;
      childTimer[AssistantSerializer.CopyClient(32566)] = 190;
      childTimer[AssistantSerializer.CopyClient(33456)] = 191;
      childTimer[AssistantSerializer.CopyClient(33401)] = 192;
      childTimer[AssistantSerializer.CopyClient(33414)] = 193;
      childTimer[AssistantSerializer.CopyClient(33480)] = 194;
      childTimer[AssistantSerializer.CopyClient(33437)] = 195;
      childTimer[AssistantSerializer.CopyClient(33469)] = 196;
      childTimer[AssistantSerializer.CopyClient(32513)] = 197;
      childTimer[AssistantSerializer.CopyClient(33493)] = 198;
      childTimer[AssistantSerializer.CopyClient(33565)] = 199;
      childTimer[AssistantSerializer.CopyClient(33510)] = 200;
      childTimer[AssistantSerializer.CopyClient(33523)] = 201;
      childTimer[AssistantSerializer.CopyClient(33546)] = 202;
      childTimer[AssistantSerializer.CopyClient(33633)] = 203;
      childTimer[AssistantSerializer.CopyClient(33578)] = 204;
      childTimer[AssistantSerializer.CopyClient(33591)] = 205;
      childTimer[AssistantSerializer.CopyClient(33614)] = 206;
      childTimer[AssistantSerializer.CopyClient(32866)] = 207;
      childTimer[AssistantSerializer.CopyClient(33646)] = 208;
      childTimer[AssistantSerializer.CopyClient(33714)] = 209;
      childTimer[AssistantSerializer.CopyClient(33659)] = 210;
      childTimer[AssistantSerializer.CopyClient(33672)] = 211;
      childTimer[AssistantSerializer.CopyClient(33727)] = 212;
      childTimer[AssistantSerializer.CopyClient(33695)] = 213;
      childTimer[AssistantSerializer.CopyClient(32728)] = 214;
      childTimer[AssistantSerializer.CopyClient(32548)] = 215;
      childTimer[AssistantSerializer.CopyClient(33808)] = 216;
      childTimer[AssistantSerializer.CopyClient(33753)] = 217;
      childTimer[AssistantSerializer.CopyClient(33766)] = 218;
      childTimer[AssistantSerializer.CopyClient(33789)] = 219;
      childTimer[AssistantSerializer.CopyClient(33821)] = 220;
      childTimer[AssistantSerializer.CopyClient(32773)] = 221;
      // Index 222 is the last value written. Because repeated keys fold together, the dictionary
      // ends with fewer than 223 entries. Code reading childTimer should not assume Count equals
      // the highest value plus one, or that every number from 0 to 222 appears as a value.
      childTimer[AssistantSerializer.CopyClient(33834)] = 222;
    }
  }
}
