/*
 * Fills two static string-to-int lookup tables, windowMap and nodeMap, with the same set of pairs.
 * Each key is the string ActivitySettings.TestLine returns for a fixed integer argument, and each
 * value is the zero-based position of that assignment in the sequence, from 0 to 222. Increase
 * builds windowMap and SelectAspect builds nodeMap, and neither reads the other's table, so they
 * can run in either order, but each must run before its own table is read. Every call discards the
 * previous dictionary and builds a fresh one, so calling again resets the table instead of adding
 * to it. Entries are written through the indexer, so a key written twice keeps the later value.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class FunctionProvider : OptionsLoader
    {
        /// <summary>
        /// Replaces windowMap with a newly filled dictionary built from 223 assignments. The value
        /// written is always the position of the assignment in this list and is never computed from
        /// the TestLine argument. Inserting or removing a line in the middle therefore shifts every
        /// later value by one and changes what lookups return for all of those keys.
        /// </summary>
        static void Increase ()
        {
            // A new instance is created on each call instead of clearing the old one. Code still
            // holding a reference to the previous dictionary keeps the old contents, while
            // windowMap points at the new one from here on.
            windowMap = new Dictionary<String, int> ();
            // Indexer assignment, unlike Add, does not throw when the key is already present; it
            // replaces the stored value. If TestLine returned null, the Dictionary indexer would
            // throw ArgumentNullException, and windowMap would be left holding only the entries
            // written before that line.
            windowMap [ActivitySettings.TestLine (30922)] = 0;
            windowMap [ActivitySettings.TestLine (30933)] = 1;
            // Worked example: looking up the string returned by TestLine(30946) in windowMap
            // yields 2, because this is the third assignment, counting from 0.
            windowMap [ActivitySettings.TestLine (30946)] = 2;
            windowMap [ActivitySettings.TestLine (30963)] = 3;
            windowMap [ActivitySettings.TestLine (30984)] = 4;
            windowMap [ActivitySettings.TestLine (30997)] = 5;
            windowMap [ActivitySettings.TestLine (31012)] = 6;
            windowMap [ActivitySettings.TestLine (31807)] = 7;
            windowMap [ActivitySettings.TestLine (31052)] = 8;
            windowMap [ActivitySettings.TestLine (31071)] = 9;
            windowMap [ActivitySettings.TestLine (31092)] = 10;
            windowMap [ActivitySettings.TestLine (31109)] = 11;
            windowMap [ActivitySettings.TestLine (31118)] = 12;
            windowMap [ActivitySettings.TestLine (31129)] = 13;
            windowMap [ActivitySettings.TestLine (31142)] = 14;
            windowMap [ActivitySettings.TestLine (31155)] = 15;
            windowMap [ActivitySettings.TestLine (31166)] = 16;
            windowMap [ActivitySettings.TestLine (31175)] = 17;
            windowMap [ActivitySettings.TestLine (31182)] = 18;
            windowMap [ActivitySettings.TestLine (31189)] = 19;
            windowMap [ActivitySettings.TestLine (31200)] = 20;
            windowMap [ActivitySettings.TestLine (31209)] = 21;
            windowMap [ActivitySettings.TestLine (31218)] = 22;
            windowMap [ActivitySettings.TestLine (31225)] = 23;
            windowMap [ActivitySettings.TestLine (31236)] = 24;
            windowMap [ActivitySettings.TestLine (31247)] = 25;
            windowMap [ActivitySettings.TestLine (31256)] = 26;
            windowMap [ActivitySettings.TestLine (31267)] = 27;
            windowMap [ActivitySettings.TestLine (31286)] = 28;
            windowMap [ActivitySettings.TestLine (31295)] = 29;
            windowMap [ActivitySettings.TestLine (31306)] = 30;
            windowMap [ActivitySettings.TestLine (31321)] = 31;
            windowMap [ActivitySettings.TestLine (31338)] = 32;
            windowMap [ActivitySettings.TestLine (31343)] = 33;
            windowMap [ActivitySettings.TestLine (31346)] = 34;
            windowMap [ActivitySettings.TestLine (31349)] = 35;
            windowMap [ActivitySettings.TestLine (31352)] = 36;
            windowMap [ActivitySettings.TestLine (31355)] = 37;
            windowMap [ActivitySettings.TestLine (31358)] = 38;
            windowMap [ActivitySettings.TestLine (31361)] = 39;
            // The argument here, 166, is far below its neighbours, but the value still follows
            // position: 40, between 39 and 41. Only the place of the line in the list decides the
            // value.
            windowMap [ActivitySettings.TestLine (166)] = 40;
            windowMap [ActivitySettings.TestLine (31364)] = 41;
            windowMap [ActivitySettings.TestLine (31367)] = 42;
            windowMap [ActivitySettings.TestLine (31370)] = 43;
            windowMap [ActivitySettings.TestLine (31373)] = 44;
            windowMap [ActivitySettings.TestLine (31376)] = 45;
            windowMap [ActivitySettings.TestLine (31379)] = 46;
            windowMap [ActivitySettings.TestLine (31382)] = 47;
            windowMap [ActivitySettings.TestLine (31385)] = 48;
            windowMap [ActivitySettings.TestLine (31388)] = 49;
            windowMap [ActivitySettings.TestLine (31391)] = 50;
            windowMap [ActivitySettings.TestLine (31394)] = 51;
            windowMap [ActivitySettings.TestLine (31397)] = 52;
            windowMap [ActivitySettings.TestLine (31400)] = 53;
            // As with 166 above, the small argument 163 has no effect on the value. The line's
            // position gives 54, between 53 and 55.
            windowMap [ActivitySettings.TestLine (163)] = 54;
            windowMap [ActivitySettings.TestLine (31403)] = 55;
            windowMap [ActivitySettings.TestLine (31406)] = 56;
            windowMap [ActivitySettings.TestLine (31409)] = 57;
            windowMap [ActivitySettings.TestLine (31412)] = 58;
            windowMap [ActivitySettings.TestLine (31415)] = 59;
            windowMap [ActivitySettings.TestLine (31438)] = 60;
            windowMap [ActivitySettings.TestLine (31457)] = 61;
            windowMap [ActivitySettings.TestLine (31482)] = 62;
            windowMap [ActivitySettings.TestLine (31505)] = 63;
            // Arguments are not in rising order from here on. This has no effect on lookups,
            // because a Dictionary finds entries by key, and the values follow line position.
            // Enumeration order of a Dictionary is not something to rely on either way.
            windowMap [ActivitySettings.TestLine (32229)] = 64;
            windowMap [ActivitySettings.TestLine (31545)] = 65;
            windowMap [ActivitySettings.TestLine (31548)] = 66;
            windowMap [ActivitySettings.TestLine (31551)] = 67;
            windowMap [ActivitySettings.TestLine (31554)] = 68;
            windowMap [ActivitySettings.TestLine (31557)] = 69;
            windowMap [ActivitySettings.TestLine (31560)] = 70;
            windowMap [ActivitySettings.TestLine (31563)] = 71;
            windowMap [ActivitySettings.TestLine (31566)] = 72;
            windowMap [ActivitySettings.TestLine (31569)] = 73;
            windowMap [ActivitySettings.TestLine (31572)] = 74;
            windowMap [ActivitySettings.TestLine (31575)] = 75;
            windowMap [ActivitySettings.TestLine (31578)] = 76;
            windowMap [ActivitySettings.TestLine (31581)] = 77;
            windowMap [ActivitySettings.TestLine (31584)] = 78;
            windowMap [ActivitySettings.TestLine (31587)] = 79;
            windowMap [ActivitySettings.TestLine (31590)] = 80;
            windowMap [ActivitySettings.TestLine (31593)] = 81;
            windowMap [ActivitySettings.TestLine (31596)] = 82;
            windowMap [ActivitySettings.TestLine (31599)] = 83;
            windowMap [ActivitySettings.TestLine (31602)] = 84;
            windowMap [ActivitySettings.TestLine (31605)] = 85;
            windowMap [ActivitySettings.TestLine (31608)] = 86;
            windowMap [ActivitySettings.TestLine (31611)] = 87;
            windowMap [ActivitySettings.TestLine (31614)] = 88;
            windowMap [ActivitySettings.TestLine (31617)] = 89;
            windowMap [ActivitySettings.TestLine (31620)] = 90;
            windowMap [ActivitySettings.TestLine (31623)] = 91;
            windowMap [ActivitySettings.TestLine (31642)] = 92;
            windowMap [ActivitySettings.TestLine (31649)] = 93;
            windowMap [ActivitySettings.TestLine (31670)] = 94;
            // First of seven assignments using argument 32041, with values 95, 97, 109, 111, 112,
            // 117 and 125. If TestLine returns equal strings for equal arguments, each later write
            // overwrites this one. A lookup of that string then ends at 125, and 95 is never
            // returned for it.
            windowMap [ActivitySettings.TestLine (32041)] = 95;
            windowMap [ActivitySettings.TestLine (38015)] = 96;
            // Under the same equal-string condition, this overwrites the 95 written two lines
            // above. The 96 in between belongs to a different argument and is unaffected.
            windowMap [ActivitySettings.TestLine (32041)] = 97;
            windowMap [ActivitySettings.TestLine (32054)] = 98;
            windowMap [ActivitySettings.TestLine (31762)] = 99;
            windowMap [ActivitySettings.TestLine (32083)] = 100;
            windowMap [ActivitySettings.TestLine (32164)] = 101;
            windowMap [ActivitySettings.TestLine (31961)] = 102;
            windowMap [ActivitySettings.TestLine (31974)] = 103;
            windowMap [ActivitySettings.TestLine (32251)] = 104;
            windowMap [ActivitySettings.TestLine (32181)] = 105;
            windowMap [ActivitySettings.TestLine (33275)] = 106;
            windowMap [ActivitySettings.TestLine (31882)] = 107;
            windowMap [ActivitySettings.TestLine (32483)] = 108;
            // Third write for argument 32041. Its value, 109, lasts only until the write of 111 a
            // few lines below.
            windowMap [ActivitySettings.TestLine (32041)] = 109;
            windowMap [ActivitySettings.TestLine (33388)] = 110;
            // Fourth write for 32041 (111), followed immediately by the fifth (112) on the next
            // line. Each replaces the value before it.
            windowMap [ActivitySettings.TestLine (32041)] = 111;
            windowMap [ActivitySettings.TestLine (32041)] = 112;
            windowMap [ActivitySettings.TestLine (31526)] = 113;
            windowMap [ActivitySettings.TestLine (31031)] = 114;
            windowMap [ActivitySettings.TestLine (31830)] = 115;
            windowMap [ActivitySettings.TestLine (32108)] = 116;
            // Sixth write for 32041, with value 117. It is still not the final value for that key.
            windowMap [ActivitySettings.TestLine (32041)] = 117;
            windowMap [ActivitySettings.TestLine (31948)] = 118;
            windowMap [ActivitySettings.TestLine (32416)] = 119;
            windowMap [ActivitySettings.TestLine (32272)] = 120;
            windowMap [ActivitySettings.TestLine (32636)] = 121;
            windowMap [ActivitySettings.TestLine (33740)] = 122;
            windowMap [ActivitySettings.TestLine (31909)] = 123;
            windowMap [ActivitySettings.TestLine (32561)] = 124;
            // Last write for argument 32041 in this method, so 125 is the value that key keeps
            // once Increase returns. Moving any earlier 32041 line below this one would change
            // which value survives.
            windowMap [ActivitySettings.TestLine (32041)] = 125;
            windowMap [ActivitySettings.TestLine (33853)] = 126;
            windowMap [ActivitySettings.TestLine (33369)] = 127;
            windowMap [ActivitySettings.TestLine (31691)] = 128;
            windowMap [ActivitySettings.TestLine (31712)] = 129;
            windowMap [ActivitySettings.TestLine (31721)] = 130;
            windowMap [ActivitySettings.TestLine (31790)] = 131;
            windowMap [ActivitySettings.TestLine (31755)] = 132;
            windowMap [ActivitySettings.TestLine (32741)] = 133;
            windowMap [ActivitySettings.TestLine (31775)] = 134;
            windowMap [ActivitySettings.TestLine (32326)] = 135;
            windowMap [ActivitySettings.TestLine (32917)] = 136;
            windowMap [ActivitySettings.TestLine (32434)] = 137;
            windowMap [ActivitySettings.TestLine (31855)] = 138;
            windowMap [ActivitySettings.TestLine (32610)] = 139;
            // Argument 31129 was already used for value 13. This write replaces it with 140, so 13
            // is not returned for that key. Together with the 32041 repeats, the dictionary ends
            // with fewer than 223 entries when equal arguments produce equal strings.
            windowMap [ActivitySettings.TestLine (31129)] = 140;
            windowMap [ActivitySettings.TestLine (32834)] = 141;
            windowMap [ActivitySettings.TestLine (32283)] = 142;
            windowMap [ActivitySettings.TestLine (32760)] = 143;
            windowMap [ActivitySettings.TestLine (32677)] = 144;
            windowMap [ActivitySettings.TestLine (32811)] = 145;
            windowMap [ActivitySettings.TestLine (32890)] = 146;
            windowMap [ActivitySettings.TestLine (32240)] = 147;
            windowMap [ActivitySettings.TestLine (32631)] = 148;
            windowMap [ActivitySettings.TestLine (32022)] = 149;
            windowMap [ActivitySettings.TestLine (31993)] = 150;
            windowMap [ActivitySettings.TestLine (32352)] = 151;
            windowMap [ActivitySettings.TestLine (32587)] = 152;
            windowMap [ActivitySettings.TestLine (32488)] = 153;
            windowMap [ActivitySettings.TestLine (32135)] = 154;
            windowMap [ActivitySettings.TestLine (32707)] = 155;
            windowMap [ActivitySettings.TestLine (32662)] = 156;
            windowMap [ActivitySettings.TestLine (32784)] = 157;
            windowMap [ActivitySettings.TestLine (32204)] = 158;
            windowMap [ActivitySettings.TestLine (32991)] = 159;
            windowMap [ActivitySettings.TestLine (32936)] = 160;
            windowMap [ActivitySettings.TestLine (32949)] = 161;
            windowMap [ActivitySettings.TestLine (33015)] = 162;
            windowMap [ActivitySettings.TestLine (32972)] = 163;
            windowMap [ActivitySettings.TestLine (33004)] = 164;
            windowMap [ActivitySettings.TestLine (32429)] = 165;
            windowMap [ActivitySettings.TestLine (33028)] = 166;
            windowMap [ActivitySettings.TestLine (33100)] = 167;
            windowMap [ActivitySettings.TestLine (33045)] = 168;
            windowMap [ActivitySettings.TestLine (33058)] = 169;
            windowMap [ActivitySettings.TestLine (33081)] = 170;
            windowMap [ActivitySettings.TestLine (33168)] = 171;
            windowMap [ActivitySettings.TestLine (33113)] = 172;
            windowMap [ActivitySettings.TestLine (33126)] = 173;
            windowMap [ActivitySettings.TestLine (33149)] = 174;
            windowMap [ActivitySettings.TestLine (32655)] = 175;
            windowMap [ActivitySettings.TestLine (33181)] = 176;
            windowMap [ActivitySettings.TestLine (33249)] = 177;
            windowMap [ActivitySettings.TestLine (33194)] = 178;
            windowMap [ActivitySettings.TestLine (33207)] = 179;
            windowMap [ActivitySettings.TestLine (33262)] = 180;
            windowMap [ActivitySettings.TestLine (33230)] = 181;
            windowMap [ActivitySettings.TestLine (32873)] = 182;
            windowMap [ActivitySettings.TestLine (32470)] = 183;
            windowMap [ActivitySettings.TestLine (33343)] = 184;
            windowMap [ActivitySettings.TestLine (33288)] = 185;
            windowMap [ActivitySettings.TestLine (33301)] = 186;
            windowMap [ActivitySettings.TestLine (33324)] = 187;
            windowMap [ActivitySettings.TestLine (33356)] = 188;
            windowMap [ActivitySettings.TestLine (32696)] = 189;
            windowMap [ActivitySettings.TestLine (32566)] = 190;
            windowMap [ActivitySettings.TestLine (33456)] = 191;
            windowMap [ActivitySettings.TestLine (33401)] = 192;
            windowMap [ActivitySettings.TestLine (33414)] = 193;
            windowMap [ActivitySettings.TestLine (33480)] = 194;
            windowMap [ActivitySettings.TestLine (33437)] = 195;
            windowMap [ActivitySettings.TestLine (33469)] = 196;
            windowMap [ActivitySettings.TestLine (32513)] = 197;
            windowMap [ActivitySettings.TestLine (33493)] = 198;
            windowMap [ActivitySettings.TestLine (33565)] = 199;
            windowMap [ActivitySettings.TestLine (33510)] = 200;
            windowMap [ActivitySettings.TestLine (33523)] = 201;
            windowMap [ActivitySettings.TestLine (33546)] = 202;
            windowMap [ActivitySettings.TestLine (33633)] = 203;
            windowMap [ActivitySettings.TestLine (33578)] = 204;
            windowMap [ActivitySettings.TestLine (33591)] = 205;
            windowMap [ActivitySettings.TestLine (33614)] = 206;
            windowMap [ActivitySettings.TestLine (32866)] = 207;
            windowMap [ActivitySettings.TestLine (33646)] = 208;
            windowMap [ActivitySettings.TestLine (33714)] = 209;
            windowMap [ActivitySettings.TestLine (33659)] = 210;
            windowMap [ActivitySettings.TestLine (33672)] = 211;
            windowMap [ActivitySettings.TestLine (33727)] = 212;
            windowMap [ActivitySettings.TestLine (33695)] = 213;
            windowMap [ActivitySettings.TestLine (32728)] = 214;
            windowMap [ActivitySettings.TestLine (32548)] = 215;
            windowMap [ActivitySettings.TestLine (33808)] = 216;
            windowMap [ActivitySettings.TestLine (33753)] = 217;
            windowMap [ActivitySettings.TestLine (33766)] = 218;
            windowMap [ActivitySettings.TestLine (33789)] = 219;
            windowMap [ActivitySettings.TestLine (33821)] = 220;
            windowMap [ActivitySettings.TestLine (32773)] = 221;
            // Final and highest value, 222. Values therefore lie in 0 to 222, though not every
            // number in that range survives as a value, because of the overwritten keys above.
            windowMap [ActivitySettings.TestLine (33834)] = 222;
        }

        /// <summary>
        /// Builds nodeMap from exactly the same argument sequence and values that Increase uses for
        /// windowMap, line for line. The two tables are separate dictionary instances, so changing
        /// an entry in one does not touch the other. Keeping them alike requires editing both
        /// methods the same way and in the same order.
        /// </summary>
        static void SelectAspect ()
        {
            // Swaps in an empty dictionary before filling it. Any read of nodeMap made while this
            // method is still running sees only the entries written so far.
            nodeMap = new Dictionary<String, int> ();
            // Worked example: the string from TestLine(30922) maps to 0 here, as it does in
            // windowMap. A caller gets the same answer from either table for any key both contain.
            nodeMap [ActivitySettings.TestLine (30922)] = 0;
            nodeMap [ActivitySettings.TestLine (30933)] = 1;
            nodeMap [ActivitySettings.TestLine (30946)] = 2;
            nodeMap [ActivitySettings.TestLine (30963)] = 3;
            nodeMap [ActivitySettings.TestLine (30984)] = 4;
            nodeMap [ActivitySettings.TestLine (30997)] = 5;
            nodeMap [ActivitySettings.TestLine (31012)] = 6;
            nodeMap [ActivitySettings.TestLine (31807)] = 7;
            nodeMap [ActivitySettings.TestLine (31052)] = 8;
            nodeMap [ActivitySettings.TestLine (31071)] = 9;
            nodeMap [ActivitySettings.TestLine (31092)] = 10;
            nodeMap [ActivitySettings.TestLine (31109)] = 11;
            nodeMap [ActivitySettings.TestLine (31118)] = 12;
            nodeMap [ActivitySettings.TestLine (31129)] = 13;
            nodeMap [ActivitySettings.TestLine (31142)] = 14;
            nodeMap [ActivitySettings.TestLine (31155)] = 15;
            nodeMap [ActivitySettings.TestLine (31166)] = 16;
            nodeMap [ActivitySettings.TestLine (31175)] = 17;
            nodeMap [ActivitySettings.TestLine (31182)] = 18;
            nodeMap [ActivitySettings.TestLine (31189)] = 19;
            nodeMap [ActivitySettings.TestLine (31200)] = 20;
            nodeMap [ActivitySettings.TestLine (31209)] = 21;
            nodeMap [ActivitySettings.TestLine (31218)] = 22;
            nodeMap [ActivitySettings.TestLine (31225)] = 23;
            nodeMap [ActivitySettings.TestLine (31236)] = 24;
            nodeMap [ActivitySettings.TestLine (31247)] = 25;
            nodeMap [ActivitySettings.TestLine (31256)] = 26;
            nodeMap [ActivitySettings.TestLine (31267)] = 27;
            nodeMap [ActivitySettings.TestLine (31286)] = 28;
            nodeMap [ActivitySettings.TestLine (31295)] = 29;
            nodeMap [ActivitySettings.TestLine (31306)] = 30;
            nodeMap [ActivitySettings.TestLine (31321)] = 31;
            nodeMap [ActivitySettings.TestLine (31338)] = 32;
            nodeMap [ActivitySettings.TestLine (31343)] = 33;
            nodeMap [ActivitySettings.TestLine (31346)] = 34;
            nodeMap [ActivitySettings.TestLine (31349)] = 35;
            nodeMap [ActivitySettings.TestLine (31352)] = 36;
            nodeMap [ActivitySettings.TestLine (31355)] = 37;
            nodeMap [ActivitySettings.TestLine (31358)] = 38;
            nodeMap [ActivitySettings.TestLine (31361)] = 39;
            // Matches the windowMap entry: the low argument 166 still gets value 40 from its
            // position, not from the argument.
            nodeMap [ActivitySettings.TestLine (166)] = 40;
            nodeMap [ActivitySettings.TestLine (31364)] = 41;
            nodeMap [ActivitySettings.TestLine (31367)] = 42;
            nodeMap [ActivitySettings.TestLine (31370)] = 43;
            nodeMap [ActivitySettings.TestLine (31373)] = 44;
            nodeMap [ActivitySettings.TestLine (31376)] = 45;
            nodeMap [ActivitySettings.TestLine (31379)] = 46;
            nodeMap [ActivitySettings.TestLine (31382)] = 47;
            nodeMap [ActivitySettings.TestLine (31385)] = 48;
            nodeMap [ActivitySettings.TestLine (31388)] = 49;
            nodeMap [ActivitySettings.TestLine (31391)] = 50;
            nodeMap [ActivitySettings.TestLine (31394)] = 51;
            nodeMap [ActivitySettings.TestLine (31397)] = 52;
            nodeMap [ActivitySettings.TestLine (31400)] = 53;
            // Matches windowMap again: argument 163 gets 54 by position.
            nodeMap [ActivitySettings.TestLine (163)] = 54;
            nodeMap [ActivitySettings.TestLine (31403)] = 55;
            nodeMap [ActivitySettings.TestLine (31406)] = 56;
            nodeMap [ActivitySettings.TestLine (31409)] = 57;
            nodeMap [ActivitySettings.TestLine (31412)] = 58;
            nodeMap [ActivitySettings.TestLine (31415)] = 59;
            nodeMap [ActivitySettings.TestLine (31438)] = 60;
            nodeMap [ActivitySettings.TestLine (31457)] = 61;
            nodeMap [ActivitySettings.TestLine (31482)] = 62;
            nodeMap [ActivitySettings.TestLine (31505)] = 63;
            nodeMap [ActivitySettings.TestLine (32229)] = 64;
            nodeMap [ActivitySettings.TestLine (31545)] = 65;
            nodeMap [ActivitySettings.TestLine (31548)] = 66;
            nodeMap [ActivitySettings.TestLine (31551)] = 67;
            nodeMap [ActivitySettings.TestLine (31554)] = 68;
            nodeMap [ActivitySettings.TestLine (31557)] = 69;
            nodeMap [ActivitySettings.TestLine (31560)] = 70;
            nodeMap [ActivitySettings.TestLine (31563)] = 71;
            nodeMap [ActivitySettings.TestLine (31566)] = 72;
            nodeMap [ActivitySettings.TestLine (31569)] = 73;
            nodeMap [ActivitySettings.TestLine (31572)] = 74;
            nodeMap [ActivitySettings.TestLine (31575)] = 75;
            nodeMap [ActivitySettings.TestLine (31578)] = 76;
            nodeMap [ActivitySettings.TestLine (31581)] = 77;
            nodeMap [ActivitySettings.TestLine (31584)] = 78;
            nodeMap [ActivitySettings.TestLine (31587)] = 79;
            nodeMap [ActivitySettings.TestLine (31590)] = 80;
            nodeMap [ActivitySettings.TestLine (31593)] = 81;
            nodeMap [ActivitySettings.TestLine (31596)] = 82;
            nodeMap [ActivitySettings.TestLine (31599)] = 83;
            nodeMap [ActivitySettings.TestLine (31602)] = 84;
            nodeMap [ActivitySettings.TestLine (31605)] = 85;
            nodeMap [ActivitySettings.TestLine (31608)] = 86;
            nodeMap [ActivitySettings.TestLine (31611)] = 87;
            nodeMap [ActivitySettings.TestLine (31614)] = 88;
            nodeMap [ActivitySettings.TestLine (31617)] = 89;
            nodeMap [ActivitySettings.TestLine (31620)] = 90;
            nodeMap [ActivitySettings.TestLine (31623)] = 91;
            nodeMap [ActivitySettings.TestLine (31642)] = 92;
            nodeMap [ActivitySettings.TestLine (31649)] = 93;
            nodeMap [ActivitySettings.TestLine (31670)] = 94;
            // First write for argument 32041 in nodeMap, with value 95. As in windowMap, later
            // writes with the same argument replace it, and the chain ends at 125.
            nodeMap [ActivitySettings.TestLine (32041)] = 95;
            nodeMap [ActivitySettings.TestLine (38015)] = 96;
            // Second write for 32041. It overwrites 95 with 97 if equal arguments give equal
            // strings.
            nodeMap [ActivitySettings.TestLine (32041)] = 97;
            nodeMap [ActivitySettings.TestLine (32054)] = 98;
            nodeMap [ActivitySettings.TestLine (31762)] = 99;
            nodeMap [ActivitySettings.TestLine (32083)] = 100;
            nodeMap [ActivitySettings.TestLine (32164)] = 101;
            nodeMap [ActivitySettings.TestLine (31961)] = 102;
            nodeMap [ActivitySettings.TestLine (31974)] = 103;
            nodeMap [ActivitySettings.TestLine (32251)] = 104;
            nodeMap [ActivitySettings.TestLine (32181)] = 105;
            nodeMap [ActivitySettings.TestLine (33275)] = 106;
            nodeMap [ActivitySettings.TestLine (31882)] = 107;
            nodeMap [ActivitySettings.TestLine (32483)] = 108;
            // Third write for 32041, with value 109. It is replaced further down.
            nodeMap [ActivitySettings.TestLine (32041)] = 109;
            nodeMap [ActivitySettings.TestLine (33388)] = 110;
            // Fourth and fifth writes for 32041 come back to back here (111, then 112). Only the
            // later one stays, and it too is replaced below.
            nodeMap [ActivitySettings.TestLine (32041)] = 111;
            nodeMap [ActivitySettings.TestLine (32041)] = 112;
            nodeMap [ActivitySettings.TestLine (31526)] = 113;
            nodeMap [ActivitySettings.TestLine (31031)] = 114;
            nodeMap [ActivitySettings.TestLine (31830)] = 115;
            nodeMap [ActivitySettings.TestLine (32108)] = 116;
            // Sixth write for 32041, with value 117. It is still followed by one more.
            nodeMap [ActivitySettings.TestLine (32041)] = 117;
            nodeMap [ActivitySettings.TestLine (31948)] = 118;
            nodeMap [ActivitySettings.TestLine (32416)] = 119;
            nodeMap [ActivitySettings.TestLine (32272)] = 120;
            nodeMap [ActivitySettings.TestLine (32636)] = 121;
            nodeMap [ActivitySettings.TestLine (33740)] = 122;
            nodeMap [ActivitySettings.TestLine (31909)] = 123;
            nodeMap [ActivitySettings.TestLine (32561)] = 124;
            // Last write for 32041, so 125 is the value nodeMap keeps for that key after this
            // method returns.
            nodeMap [ActivitySettings.TestLine (32041)] = 125;
            nodeMap [ActivitySettings.TestLine (33853)] = 126;
            nodeMap [ActivitySettings.TestLine (33369)] = 127;
            nodeMap [ActivitySettings.TestLine (31691)] = 128;
            nodeMap [ActivitySettings.TestLine (31712)] = 129;
            nodeMap [ActivitySettings.TestLine (31721)] = 130;
            nodeMap [ActivitySettings.TestLine (31790)] = 131;
            nodeMap [ActivitySettings.TestLine (31755)] = 132;
            nodeMap [ActivitySettings.TestLine (32741)] = 133;
            nodeMap [ActivitySettings.TestLine (31775)] = 134;
            nodeMap [ActivitySettings.TestLine (32326)] = 135;
            nodeMap [ActivitySettings.TestLine (32917)] = 136;
            nodeMap [ActivitySettings.TestLine (32434)] = 137;
            nodeMap [ActivitySettings.TestLine (31855)] = 138;
            nodeMap [ActivitySettings.TestLine (32610)] = 139;
            // Argument 31129 reappears here, replacing the 13 written near the top with 140. This
            // matches the windowMap result for the same key.
            nodeMap [ActivitySettings.TestLine (31129)] = 140;
            nodeMap [ActivitySettings.TestLine (32834)] = 141;
            nodeMap [ActivitySettings.TestLine (32283)] = 142;
            nodeMap [ActivitySettings.TestLine (32760)] = 143;
            nodeMap [ActivitySettings.TestLine (32677)] = 144;
            nodeMap [ActivitySettings.TestLine (32811)] = 145;
            nodeMap [ActivitySettings.TestLine (32890)] = 146;
            nodeMap [ActivitySettings.TestLine (32240)] = 147;
            nodeMap [ActivitySettings.TestLine (32631)] = 148;
            nodeMap [ActivitySettings.TestLine (32022)] = 149;
            nodeMap [ActivitySettings.TestLine (31993)] = 150;
            nodeMap [ActivitySettings.TestLine (32352)] = 151;
            nodeMap [ActivitySettings.TestLine (32587)] = 152;
            nodeMap [ActivitySettings.TestLine (32488)] = 153;
            nodeMap [ActivitySettings.TestLine (32135)] = 154;
            nodeMap [ActivitySettings.TestLine (32707)] = 155;
            nodeMap [ActivitySettings.TestLine (32662)] = 156;
            nodeMap [ActivitySettings.TestLine (32784)] = 157;
            nodeMap [ActivitySettings.TestLine (32204)] = 158;
            nodeMap [ActivitySettings.TestLine (32991)] = 159;
            nodeMap [ActivitySettings.TestLine (32936)] = 160;
            nodeMap [ActivitySettings.TestLine (32949)] = 161;
            nodeMap [ActivitySettings.TestLine (33015)] = 162;
            nodeMap [ActivitySettings.TestLine (32972)] = 163;
            nodeMap [ActivitySettings.TestLine (33004)] = 164;
            nodeMap [ActivitySettings.TestLine (32429)] = 165;
            nodeMap [ActivitySettings.TestLine (33028)] = 166;
            nodeMap [ActivitySettings.TestLine (33100)] = 167;
            nodeMap [ActivitySettings.TestLine (33045)] = 168;
            nodeMap [ActivitySettings.TestLine (33058)] = 169;
            nodeMap [ActivitySettings.TestLine (33081)] = 170;
            nodeMap [ActivitySettings.TestLine (33168)] = 171;
            nodeMap [ActivitySettings.TestLine (33113)] = 172;
            nodeMap [ActivitySettings.TestLine (33126)] = 173;
            nodeMap [ActivitySettings.TestLine (33149)] = 174;
            nodeMap [ActivitySettings.TestLine (32655)] = 175;
            nodeMap [ActivitySettings.TestLine (33181)] = 176;
            nodeMap [ActivitySettings.TestLine (33249)] = 177;
            nodeMap [ActivitySettings.TestLine (33194)] = 178;
            nodeMap [ActivitySettings.TestLine (33207)] = 179;
            nodeMap [ActivitySettings.TestLine (33262)] = 180;
            nodeMap [ActivitySettings.TestLine (33230)] = 181;
            nodeMap [ActivitySettings.TestLine (32873)] = 182;
            nodeMap [ActivitySettings.TestLine (32470)] = 183;
            nodeMap [ActivitySettings.TestLine (33343)] = 184;
            nodeMap [ActivitySettings.TestLine (33288)] = 185;
            nodeMap [ActivitySettings.TestLine (33301)] = 186;
            nodeMap [ActivitySettings.TestLine (33324)] = 187;
            nodeMap [ActivitySettings.TestLine (33356)] = 188;
            nodeMap [ActivitySettings.TestLine (32696)] = 189;
            nodeMap [ActivitySettings.TestLine (32566)] = 190;
            nodeMap [ActivitySettings.TestLine (33456)] = 191;
            nodeMap [ActivitySettings.TestLine (33401)] = 192;
            nodeMap [ActivitySettings.TestLine (33414)] = 193;
            nodeMap [ActivitySettings.TestLine (33480)] = 194;
            nodeMap [ActivitySettings.TestLine (33437)] = 195;
            nodeMap [ActivitySettings.TestLine (33469)] = 196;
            nodeMap [ActivitySettings.TestLine (32513)] = 197;
            nodeMap [ActivitySettings.TestLine (33493)] = 198;
            nodeMap [ActivitySettings.TestLine (33565)] = 199;
            nodeMap [ActivitySettings.TestLine (33510)] = 200;
            nodeMap [ActivitySettings.TestLine (33523)] = 201;
            nodeMap [ActivitySettings.TestLine (33546)] = 202;
            nodeMap [ActivitySettings.TestLine (33633)] = 203;
            nodeMap [ActivitySettings.TestLine (33578)] = 204;
            nodeMap [ActivitySettings.TestLine (33591)] = 205;
            nodeMap [ActivitySettings.TestLine (33614)] = 206;
            nodeMap [ActivitySettings.TestLine (32866)] = 207;
            nodeMap [ActivitySettings.TestLine (33646)] = 208;
            nodeMap [ActivitySettings.TestLine (33714)] = 209;
            nodeMap [ActivitySettings.TestLine (33659)] = 210;
            nodeMap [ActivitySettings.TestLine (33672)] = 211;
            nodeMap [ActivitySettings.TestLine (33727)] = 212;
            nodeMap [ActivitySettings.TestLine (33695)] = 213;
            nodeMap [ActivitySettings.TestLine (32728)] = 214;
            nodeMap [ActivitySettings.TestLine (32548)] = 215;
            nodeMap [ActivitySettings.TestLine (33808)] = 216;
            nodeMap [ActivitySettings.TestLine (33753)] = 217;
            nodeMap [ActivitySettings.TestLine (33766)] = 218;
            nodeMap [ActivitySettings.TestLine (33789)] = 219;
            nodeMap [ActivitySettings.TestLine (33821)] = 220;
            nodeMap [ActivitySettings.TestLine (32773)] = 221;
            // Last entry, with value 222. Afterwards nodeMap holds the same keys and surviving
            // values as windowMap does after Increase, as long as TestLine gives the same string
            // for the same argument on every call.
            nodeMap [ActivitySettings.TestLine (33834)] = 222;
        }
    }
}
