/*
 * Builds a lookup from strings to small integers. Each key comes from calling
 * AssemblyDesigner.QuoteXmlFile with a numeric argument. Each value is an integer literal that
 * rises from 0 to 222 in the order the statements appear. All of the work is in the static method
 * CloneResource, which puts a new dictionary into lockID and then makes 223 indexer assignments
 * into it. Because these are indexer writes, statement order decides the result whenever two calls
 * return the same key. Several arguments, such as 32041 and 31129, appear more than once, so the
 * finished dictionary can hold fewer than 223 entries.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Render;
    internal partial class ContextEditor : MivaFen.Render.DockingPaneAttribute
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new dictionary left in
        /// lockID. Each call rebuilds the table from scratch. The keys are the strings returned by
        /// QuoteXmlFile, and the values are the literal integers on the right. The statements must
        /// stay in their current order: when two calls yield the same key, the last write decides
        /// the stored value.
        /// </summary>
        private static void CloneResource()
        {
            // A new instance is assigned instead of clearing the old one. Any reader that still
            // holds the previous dictionary keeps the contents it had, and only later reads of
            // lockID see this table. With no comparer passed, string keys are compared ordinally
            // and case-sensitively. Two keys that differ only in letter case therefore stay
            // separate entries.
            lockID = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer setter inserts a missing key and overwrites an existing one. Unlike Add,
            // it never throws on a repeated key, so duplicates pass silently. It does throw
            // ArgumentNullException if QuoteXmlFile returns null for a key. Values are hard-coded
            // literals and are not taken from the statement position, so moving a line does not
            // renumber it.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(30922)] = 0;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(30933)] = 1;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(30946)] = 2;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(30963)] = 3;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(30984)] = 4;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(30997)] = 5;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31012)] = 6;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31807)] = 7;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31052)] = 8;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31071)] = 9;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31092)] = 10;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31109)] = 11;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31118)] = 12;
            // The same argument, 31129, is used again later with value 140. If both calls return
            // the same string, that later write replaces this 13, and a lookup of the key yields
            // 140.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31129)] = 13;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31142)] = 14;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31155)] = 15;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31166)] = 16;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31175)] = 17;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31182)] = 18;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31189)] = 19;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31200)] = 20;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31209)] = 21;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31218)] = 22;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31225)] = 23;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31236)] = 24;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31247)] = 25;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31256)] = 26;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31267)] = 27;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31286)] = 28;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31295)] = 29;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31306)] = 30;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31321)] = 31;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31338)] = 32;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31343)] = 33;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31346)] = 34;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31349)] = 35;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31352)] = 36;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31355)] = 37;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31358)] = 38;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31361)] = 39;
            // This argument falls far below its neighbours, but the value it stores still follows
            // the running sequence, here 40. The values depend only on the literal written on each
            // line, not on the argument passed.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(166)] = 40;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31364)] = 41;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31367)] = 42;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31370)] = 43;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31373)] = 44;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31376)] = 45;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31379)] = 46;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31382)] = 47;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31385)] = 48;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31388)] = 49;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31391)] = 50;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31394)] = 51;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31397)] = 52;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31400)] = 53;
            // As with value 40, a small argument sits among larger ones. The stored value 54 keeps
            // the same running count, and the lookup gives 54 for this key unless a later
            // statement writes the same key.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(163)] = 54;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31403)] = 55;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31406)] = 56;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31409)] = 57;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31412)] = 58;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31415)] = 59;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31438)] = 60;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31457)] = 61;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31482)] = 62;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31505)] = 63;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32229)] = 64;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31545)] = 65;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31548)] = 66;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31551)] = 67;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31554)] = 68;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31557)] = 69;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31560)] = 70;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31563)] = 71;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31566)] = 72;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31569)] = 73;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31572)] = 74;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31575)] = 75;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31578)] = 76;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31581)] = 77;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31584)] = 78;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31587)] = 79;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31590)] = 80;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31593)] = 81;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31596)] = 82;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31599)] = 83;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31602)] = 84;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31605)] = 85;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31608)] = 86;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31611)] = 87;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31614)] = 88;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31617)] = 89;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31620)] = 90;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31623)] = 91;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31642)] = 92;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31649)] = 93;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31670)] = 94;
            // First of several writes that pass 32041. The key is given value 95 here, but later
            // statements reuse the argument. The value that finally remains is decided by the last
            // of those writes.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 95;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(38015)] = 96;
            // Repeats the argument from two statements earlier. If QuoteXmlFile returns the same
            // string for it, the entry set to 95 now holds 97, and no key in the finished table
            // maps to 95.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 97;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32054)] = 98;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31762)] = 99;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32083)] = 100;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32164)] = 101;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31961)] = 102;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31974)] = 103;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32251)] = 104;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32181)] = 105;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33275)] = 106;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31882)] = 107;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32483)] = 108;
            // Third write with 32041. Traced so far, the shared key has gone from 95 to 97 and now
            // to 109.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 109;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33388)] = 110;
            // Fourth write with 32041, which moves the shared key from 109 to 111.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 111;
            // Fifth write with 32041, straight after the fourth. The key moves from 111 to 112,
            // and the value 111 is lost from the table.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 112;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31526)] = 113;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31031)] = 114;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31830)] = 115;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32108)] = 116;
            // Sixth write with 32041, moving the shared key from 112 to 117.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 117;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31948)] = 118;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32416)] = 119;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32272)] = 120;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32636)] = 121;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33740)] = 122;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31909)] = 123;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32561)] = 124;
            // Last write that passes 32041, so it decides the outcome. The trace for the shared
            // key runs 95, 97, 109, 111, 112, 117, 125, and lookups return 125. The values 95, 97,
            // 109, 111, 112 and 117 are not stored under any key after the method finishes.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32041)] = 125;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33853)] = 126;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33369)] = 127;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31691)] = 128;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31712)] = 129;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31721)] = 130;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31790)] = 131;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31755)] = 132;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32741)] = 133;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31775)] = 134;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32326)] = 135;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32917)] = 136;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32434)] = 137;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31855)] = 138;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32610)] = 139;
            // Reuses 31129, which first received 13. Being later, this write decides the entry,
            // and the key maps to 140. A maintainer who wants 13 back must remove or reorder one
            // of the two statements.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31129)] = 140;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32834)] = 141;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32283)] = 142;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32760)] = 143;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32677)] = 144;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32811)] = 145;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32890)] = 146;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32240)] = 147;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32631)] = 148;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32022)] = 149;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(31993)] = 150;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32352)] = 151;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32587)] = 152;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32488)] = 153;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32135)] = 154;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32707)] = 155;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32662)] = 156;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32784)] = 157;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32204)] = 158;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32991)] = 159;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32936)] = 160;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32949)] = 161;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33015)] = 162;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32972)] = 163;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33004)] = 164;
            // When editing the table, check a new or changed argument against every other line. A
            // collision does not raise an error; the later statement simply takes the mapping from
            // the earlier one.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32429)] = 165;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33028)] = 166;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33100)] = 167;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33045)] = 168;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33058)] = 169;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33081)] = 170;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33168)] = 171;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33113)] = 172;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33126)] = 173;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33149)] = 174;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32655)] = 175;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33181)] = 176;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33249)] = 177;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33194)] = 178;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33207)] = 179;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33262)] = 180;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33230)] = 181;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32873)] = 182;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32470)] = 183;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33343)] = 184;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33288)] = 185;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33301)] = 186;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33324)] = 187;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33356)] = 188;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32696)] = 189;
            // Values keep climbing by one per statement. Appending a new entry at the end with
            // value 223 follows the existing pattern and overwrites nothing, unless its key
            // matches an existing one.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32566)] = 190;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33456)] = 191;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33401)] = 192;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33414)] = 193;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33480)] = 194;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33437)] = 195;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33469)] = 196;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32513)] = 197;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33493)] = 198;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33565)] = 199;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33510)] = 200;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33523)] = 201;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33546)] = 202;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33633)] = 203;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33578)] = 204;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33591)] = 205;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33614)] = 206;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32866)] = 207;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33646)] = 208;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33714)] = 209;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33659)] = 210;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33672)] = 211;
            // The last value, 222. After the overwrites traced above, the dictionary holds fewer
            // than 223 entries whenever repeated arguments give equal strings. Code that uses
            // lockID should not assume Count equals the highest value plus one, or that every
            // integer from 0 to 222 is present.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33727)] = 212;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33695)] = 213;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32728)] = 214;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32548)] = 215;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33808)] = 216;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33753)] = 217;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33766)] = 218;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33789)] = 219;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33821)] = 220;
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(32773)] = 221;
            // Final statement of the method. With it, all 223 writes have been applied to the
            // dictionary placed in lockID.
            lockID[MivaFen.Render.AssemblyDesigner.QuoteXmlFile(33834)] = 222;
        }
    }
}
