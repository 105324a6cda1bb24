/*
 * Builds a lookup from strings to integer ordinals. BatchBuildDevice replaces lastManager with a
 * new Dictionary<string, int> and fills it in a fixed order. Each entry's key is the string
 * MethodInvoker.ExtractTreeNode returns for a literal integer argument, and its value is the
 * zero-based position of that statement, running 0 through 223. lastManager is static state of the
 * ActionInvoker partial class, so code elsewhere in the class sees whatever this method last
 * built. Entries are written through the indexer, so whenever two statements give the same key,
 * the later ordinal silently replaces the earlier one and statement order decides the result.
 */
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

#pragma warning disable CS0067

namespace MivaFen.Render.Xamarin.Mac
{
    partial class ActionInvoker : ReferenceHelper
    {
        /// <summary>
        /// Populates lastManager from scratch on every call. It takes no input and returns nothing,
        /// and its only effect is on the shared static map. It does no locking, so a reader on
        /// another thread can pick up either the old map or the new one while it is still being
        /// filled, because the field is assigned before any entry is added. Calling it twice
        /// rebuilds an equivalent map, as long as ExtractTreeNode returns the same strings for the
        /// same arguments.
        /// </summary>
        static void BatchBuildDevice()
        {
            // A fresh instance is assigned rather than the old map being cleared, so any code that
            // kept a reference to the previous dictionary keeps its old contents. No comparer is
            // passed, so keys use the default string equality, which is ordinal and
            // case-sensitive: strings differing only in letter case become separate entries.
            lastManager = new Dictionary<string, int>();
            // The indexer adds the key if it is absent and overwrites the value if it is present,
            // so no duplicate-key exception can occur here. A null key would still make the
            // Dictionary indexer throw ArgumentNullException, leaving the map partly filled with
            // the entries set so far.
            lastManager[MethodInvoker.ExtractTreeNode(30922)] = 0;
            lastManager[MethodInvoker.ExtractTreeNode(30933)] = 1;
            lastManager[MethodInvoker.ExtractTreeNode(30946)] = 2;
            lastManager[MethodInvoker.ExtractTreeNode(30963)] = 3;
            lastManager[MethodInvoker.ExtractTreeNode(30984)] = 4;
            lastManager[MethodInvoker.ExtractTreeNode(30997)] = 5;
            lastManager[MethodInvoker.ExtractTreeNode(31012)] = 6;
            // Each value is just the running position of its statement, not anything derived from
            // the argument. Inserting a statement in the middle therefore shifts every later
            // ordinal by one, and any code that stores or compares these numbers would see
            // different values.
            lastManager[MethodInvoker.ExtractTreeNode(31807)] = 7;
            lastManager[MethodInvoker.ExtractTreeNode(31052)] = 8;
            lastManager[MethodInvoker.ExtractTreeNode(31071)] = 9;
            lastManager[MethodInvoker.ExtractTreeNode(31092)] = 10;
            lastManager[MethodInvoker.ExtractTreeNode(31109)] = 11;
            lastManager[MethodInvoker.ExtractTreeNode(31118)] = 12;
            // This argument is used again for ordinal 140 further down. After the method finishes,
            // the key produced here maps to 140, and no key maps to 13.
            lastManager[MethodInvoker.ExtractTreeNode(31129)] = 13;
            lastManager[MethodInvoker.ExtractTreeNode(31142)] = 14;
            lastManager[MethodInvoker.ExtractTreeNode(31155)] = 15;
            lastManager[MethodInvoker.ExtractTreeNode(31166)] = 16;
            lastManager[MethodInvoker.ExtractTreeNode(31175)] = 17;
            lastManager[MethodInvoker.ExtractTreeNode(31182)] = 18;
            lastManager[MethodInvoker.ExtractTreeNode(31189)] = 19;
            lastManager[MethodInvoker.ExtractTreeNode(31200)] = 20;
            lastManager[MethodInvoker.ExtractTreeNode(31209)] = 21;
            lastManager[MethodInvoker.ExtractTreeNode(31218)] = 22;
            lastManager[MethodInvoker.ExtractTreeNode(31225)] = 23;
            lastManager[MethodInvoker.ExtractTreeNode(31236)] = 24;
            lastManager[MethodInvoker.ExtractTreeNode(31247)] = 25;
            lastManager[MethodInvoker.ExtractTreeNode(31256)] = 26;
            lastManager[MethodInvoker.ExtractTreeNode(31267)] = 27;
            lastManager[MethodInvoker.ExtractTreeNode(31286)] = 28;
            lastManager[MethodInvoker.ExtractTreeNode(31295)] = 29;
            lastManager[MethodInvoker.ExtractTreeNode(31306)] = 30;
            lastManager[MethodInvoker.ExtractTreeNode(31321)] = 31;
            lastManager[MethodInvoker.ExtractTreeNode(31338)] = 32;
            lastManager[MethodInvoker.ExtractTreeNode(31343)] = 33;
            lastManager[MethodInvoker.ExtractTreeNode(31346)] = 34;
            lastManager[MethodInvoker.ExtractTreeNode(31349)] = 35;
            lastManager[MethodInvoker.ExtractTreeNode(31352)] = 36;
            lastManager[MethodInvoker.ExtractTreeNode(31355)] = 37;
            lastManager[MethodInvoker.ExtractTreeNode(31358)] = 38;
            lastManager[MethodInvoker.ExtractTreeNode(31361)] = 39;
            // Arguments are not sorted or grouped by size; only the statement order fixes the
            // ordinals. The next statement gets 41 whatever its argument is.
            lastManager[MethodInvoker.ExtractTreeNode(166)] = 40;
            lastManager[MethodInvoker.ExtractTreeNode(31364)] = 41;
            lastManager[MethodInvoker.ExtractTreeNode(31367)] = 42;
            lastManager[MethodInvoker.ExtractTreeNode(31370)] = 43;
            lastManager[MethodInvoker.ExtractTreeNode(31373)] = 44;
            lastManager[MethodInvoker.ExtractTreeNode(31376)] = 45;
            lastManager[MethodInvoker.ExtractTreeNode(31379)] = 46;
            lastManager[MethodInvoker.ExtractTreeNode(31382)] = 47;
            lastManager[MethodInvoker.ExtractTreeNode(31385)] = 48;
            lastManager[MethodInvoker.ExtractTreeNode(31388)] = 49;
            lastManager[MethodInvoker.ExtractTreeNode(31391)] = 50;
            lastManager[MethodInvoker.ExtractTreeNode(31394)] = 51;
            lastManager[MethodInvoker.ExtractTreeNode(31397)] = 52;
            lastManager[MethodInvoker.ExtractTreeNode(31400)] = 53;
            lastManager[MethodInvoker.ExtractTreeNode(163)] = 54;
            lastManager[MethodInvoker.ExtractTreeNode(31403)] = 55;
            lastManager[MethodInvoker.ExtractTreeNode(31406)] = 56;
            lastManager[MethodInvoker.ExtractTreeNode(31409)] = 57;
            lastManager[MethodInvoker.ExtractTreeNode(31412)] = 58;
            lastManager[MethodInvoker.ExtractTreeNode(31415)] = 59;
            lastManager[MethodInvoker.ExtractTreeNode(31438)] = 60;
            lastManager[MethodInvoker.ExtractTreeNode(31457)] = 61;
            lastManager[MethodInvoker.ExtractTreeNode(31482)] = 62;
            lastManager[MethodInvoker.ExtractTreeNode(31505)] = 63;
            // Ordinals keep counting up by one per statement from here. The values stored for
            // these keys are 64 onward in order, unless a later statement reuses the same key.
            lastManager[MethodInvoker.ExtractTreeNode(32229)] = 64;
            lastManager[MethodInvoker.ExtractTreeNode(31545)] = 65;
            lastManager[MethodInvoker.ExtractTreeNode(31548)] = 66;
            lastManager[MethodInvoker.ExtractTreeNode(31551)] = 67;
            lastManager[MethodInvoker.ExtractTreeNode(31554)] = 68;
            lastManager[MethodInvoker.ExtractTreeNode(31557)] = 69;
            lastManager[MethodInvoker.ExtractTreeNode(31560)] = 70;
            lastManager[MethodInvoker.ExtractTreeNode(31563)] = 71;
            lastManager[MethodInvoker.ExtractTreeNode(31566)] = 72;
            lastManager[MethodInvoker.ExtractTreeNode(31569)] = 73;
            lastManager[MethodInvoker.ExtractTreeNode(31572)] = 74;
            lastManager[MethodInvoker.ExtractTreeNode(31575)] = 75;
            lastManager[MethodInvoker.ExtractTreeNode(31578)] = 76;
            lastManager[MethodInvoker.ExtractTreeNode(31581)] = 77;
            lastManager[MethodInvoker.ExtractTreeNode(31584)] = 78;
            lastManager[MethodInvoker.ExtractTreeNode(31587)] = 79;
            lastManager[MethodInvoker.ExtractTreeNode(31590)] = 80;
            lastManager[MethodInvoker.ExtractTreeNode(31593)] = 81;
            lastManager[MethodInvoker.ExtractTreeNode(31596)] = 82;
            lastManager[MethodInvoker.ExtractTreeNode(31599)] = 83;
            lastManager[MethodInvoker.ExtractTreeNode(31602)] = 84;
            lastManager[MethodInvoker.ExtractTreeNode(31605)] = 85;
            lastManager[MethodInvoker.ExtractTreeNode(31608)] = 86;
            lastManager[MethodInvoker.ExtractTreeNode(31611)] = 87;
            lastManager[MethodInvoker.ExtractTreeNode(31614)] = 88;
            lastManager[MethodInvoker.ExtractTreeNode(31617)] = 89;
            lastManager[MethodInvoker.ExtractTreeNode(31620)] = 90;
            lastManager[MethodInvoker.ExtractTreeNode(31623)] = 91;
            lastManager[MethodInvoker.ExtractTreeNode(31642)] = 92;
            lastManager[MethodInvoker.ExtractTreeNode(31649)] = 93;
            lastManager[MethodInvoker.ExtractTreeNode(31670)] = 94;
            // This argument recurs for ordinals 97, 109, 111, 112, 117 and 125. Its key is
            // overwritten six more times, so the 95 stored here does not survive.
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 95;
            lastManager[MethodInvoker.ExtractTreeNode(38015)] = 96;
            // Reassigns the key set two statements earlier, replacing 95 with 97. Worked trace for
            // that key: 95, 97, 109, 111, 112, 117, 125, so the final value is 125.
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 97;
            lastManager[MethodInvoker.ExtractTreeNode(32054)] = 98;
            lastManager[MethodInvoker.ExtractTreeNode(31762)] = 99;
            lastManager[MethodInvoker.ExtractTreeNode(32083)] = 100;
            lastManager[MethodInvoker.ExtractTreeNode(32164)] = 101;
            lastManager[MethodInvoker.ExtractTreeNode(31961)] = 102;
            lastManager[MethodInvoker.ExtractTreeNode(31974)] = 103;
            // Ordinals after the repeated keys still advance by one per statement. Overwrites
            // remove values from the map but never shift the numbers of later entries, so this key
            // gets 104 even though some lower values will be gone.
            lastManager[MethodInvoker.ExtractTreeNode(32251)] = 104;
            lastManager[MethodInvoker.ExtractTreeNode(32181)] = 105;
            lastManager[MethodInvoker.ExtractTreeNode(33275)] = 106;
            lastManager[MethodInvoker.ExtractTreeNode(31882)] = 107;
            lastManager[MethodInvoker.ExtractTreeNode(32483)] = 108;
            // The same repeated argument again. Its key now holds 109 until the next reuse two
            // statements below.
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 109;
            lastManager[MethodInvoker.ExtractTreeNode(33388)] = 110;
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 111;
            // Two statements in a row reuse the same key. The value moves from 111 to 112 with no
            // statement in between that could read it.
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 112;
            lastManager[MethodInvoker.ExtractTreeNode(31526)] = 113;
            lastManager[MethodInvoker.ExtractTreeNode(31031)] = 114;
            lastManager[MethodInvoker.ExtractTreeNode(31830)] = 115;
            lastManager[MethodInvoker.ExtractTreeNode(32108)] = 116;
            // The repeated key is set to 117 here. One more reuse follows before the map is final.
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 117;
            lastManager[MethodInvoker.ExtractTreeNode(31948)] = 118;
            lastManager[MethodInvoker.ExtractTreeNode(32416)] = 119;
            lastManager[MethodInvoker.ExtractTreeNode(32272)] = 120;
            lastManager[MethodInvoker.ExtractTreeNode(32636)] = 121;
            lastManager[MethodInvoker.ExtractTreeNode(33740)] = 122;
            lastManager[MethodInvoker.ExtractTreeNode(31909)] = 123;
            lastManager[MethodInvoker.ExtractTreeNode(32561)] = 124;
            // The last write for the repeated key, which leaves it at 125. Because of this chain,
            // the values 95, 97, 109, 111, 112 and 117 do not appear anywhere in the finished map.
            lastManager[MethodInvoker.ExtractTreeNode(32041)] = 125;
            lastManager[MethodInvoker.ExtractTreeNode(33853)] = 126;
            lastManager[MethodInvoker.ExtractTreeNode(33369)] = 127;
            lastManager[MethodInvoker.ExtractTreeNode(31691)] = 128;
            lastManager[MethodInvoker.ExtractTreeNode(31712)] = 129;
            lastManager[MethodInvoker.ExtractTreeNode(31721)] = 130;
            lastManager[MethodInvoker.ExtractTreeNode(31790)] = 131;
            lastManager[MethodInvoker.ExtractTreeNode(31755)] = 132;
            lastManager[MethodInvoker.ExtractTreeNode(32741)] = 133;
            lastManager[MethodInvoker.ExtractTreeNode(31775)] = 134;
            lastManager[MethodInvoker.ExtractTreeNode(32326)] = 135;
            lastManager[MethodInvoker.ExtractTreeNode(32917)] = 136;
            lastManager[MethodInvoker.ExtractTreeNode(32434)] = 137;
            lastManager[MethodInvoker.ExtractTreeNode(31855)] = 138;
            lastManager[MethodInvoker.ExtractTreeNode(32610)] = 139;
            // Second use of the argument first seen at ordinal 13. This later write wins, so that
            // key's final value is 140.
            lastManager[MethodInvoker.ExtractTreeNode(31129)] = 140;
            lastManager[MethodInvoker.ExtractTreeNode(32834)] = 141;
            lastManager[MethodInvoker.ExtractTreeNode(32283)] = 142;
            lastManager[MethodInvoker.ExtractTreeNode(32760)] = 143;
            lastManager[MethodInvoker.ExtractTreeNode(32677)] = 144;
            lastManager[MethodInvoker.ExtractTreeNode(32811)] = 145;
            lastManager[MethodInvoker.ExtractTreeNode(32890)] = 146;
            lastManager[MethodInvoker.ExtractTreeNode(32240)] = 147;
            lastManager[MethodInvoker.ExtractTreeNode(32631)] = 148;
            lastManager[MethodInvoker.ExtractTreeNode(32022)] = 149;
            lastManager[MethodInvoker.ExtractTreeNode(31993)] = 150;
            lastManager[MethodInvoker.ExtractTreeNode(32352)] = 151;
            lastManager[MethodInvoker.ExtractTreeNode(32587)] = 152;
            lastManager[MethodInvoker.ExtractTreeNode(32488)] = 153;
            lastManager[MethodInvoker.ExtractTreeNode(32135)] = 154;
            lastManager[MethodInvoker.ExtractTreeNode(32707)] = 155;
            lastManager[MethodInvoker.ExtractTreeNode(32662)] = 156;
            lastManager[MethodInvoker.ExtractTreeNode(32784)] = 157;
            lastManager[MethodInvoker.ExtractTreeNode(32204)] = 158;
            // Values from here to the end are each used for one key only, judged by the literal
            // arguments. If ExtractTreeNode returned equal strings for different arguments, those
            // keys would collapse the same way, with the later ordinal winning.
            lastManager[MethodInvoker.ExtractTreeNode(32991)] = 159;
            lastManager[MethodInvoker.ExtractTreeNode(32936)] = 160;
            lastManager[MethodInvoker.ExtractTreeNode(32949)] = 161;
            lastManager[MethodInvoker.ExtractTreeNode(33015)] = 162;
            lastManager[MethodInvoker.ExtractTreeNode(32972)] = 163;
            lastManager[MethodInvoker.ExtractTreeNode(33004)] = 164;
            lastManager[MethodInvoker.ExtractTreeNode(32429)] = 165;
            lastManager[MethodInvoker.ExtractTreeNode(33028)] = 166;
            lastManager[MethodInvoker.ExtractTreeNode(33100)] = 167;
            lastManager[MethodInvoker.ExtractTreeNode(33045)] = 168;
            lastManager[MethodInvoker.ExtractTreeNode(33058)] = 169;
            lastManager[MethodInvoker.ExtractTreeNode(33081)] = 170;
            lastManager[MethodInvoker.ExtractTreeNode(33168)] = 171;
            lastManager[MethodInvoker.ExtractTreeNode(33113)] = 172;
            lastManager[MethodInvoker.ExtractTreeNode(33126)] = 173;
            lastManager[MethodInvoker.ExtractTreeNode(33149)] = 174;
            lastManager[MethodInvoker.ExtractTreeNode(32655)] = 175;
            lastManager[MethodInvoker.ExtractTreeNode(33181)] = 176;
            lastManager[MethodInvoker.ExtractTreeNode(33249)] = 177;
            lastManager[MethodInvoker.ExtractTreeNode(33194)] = 178;
            lastManager[MethodInvoker.ExtractTreeNode(33207)] = 179;
            lastManager[MethodInvoker.ExtractTreeNode(33262)] = 180;
            lastManager[MethodInvoker.ExtractTreeNode(33230)] = 181;
            lastManager[MethodInvoker.ExtractTreeNode(32873)] = 182;
            // Ordinals continue strictly in statement order. Anything that depends on a particular
            // key's number depends on this exact position in the sequence.
            lastManager[MethodInvoker.ExtractTreeNode(32470)] = 183;
            lastManager[MethodInvoker.ExtractTreeNode(33343)] = 184;
            lastManager[MethodInvoker.ExtractTreeNode(33288)] = 185;
            lastManager[MethodInvoker.ExtractTreeNode(33301)] = 186;
            lastManager[MethodInvoker.ExtractTreeNode(33324)] = 187;
            lastManager[MethodInvoker.ExtractTreeNode(33356)] = 188;
            lastManager[MethodInvoker.ExtractTreeNode(32696)] = 189;
            lastManager[MethodInvoker.ExtractTreeNode(32566)] = 190;
            lastManager[MethodInvoker.ExtractTreeNode(33456)] = 191;
            lastManager[MethodInvoker.ExtractTreeNode(33401)] = 192;
            lastManager[MethodInvoker.ExtractTreeNode(33414)] = 193;
            lastManager[MethodInvoker.ExtractTreeNode(33480)] = 194;
            lastManager[MethodInvoker.ExtractTreeNode(33437)] = 195;
            lastManager[MethodInvoker.ExtractTreeNode(33469)] = 196;
            lastManager[MethodInvoker.ExtractTreeNode(32513)] = 197;
            lastManager[MethodInvoker.ExtractTreeNode(33493)] = 198;
            lastManager[MethodInvoker.ExtractTreeNode(33565)] = 199;
            lastManager[MethodInvoker.ExtractTreeNode(33510)] = 200;
            lastManager[MethodInvoker.ExtractTreeNode(33523)] = 201;
            lastManager[MethodInvoker.ExtractTreeNode(33546)] = 202;
            // The highest ordinals belong to the last block of statements. Appending a new
            // statement after the final one is the only edit that leaves every existing value
            // unchanged.
            lastManager[MethodInvoker.ExtractTreeNode(33633)] = 203;
            lastManager[MethodInvoker.ExtractTreeNode(33578)] = 204;
            lastManager[MethodInvoker.ExtractTreeNode(33591)] = 205;
            lastManager[MethodInvoker.ExtractTreeNode(33614)] = 206;
            lastManager[MethodInvoker.ExtractTreeNode(32866)] = 207;
            lastManager[MethodInvoker.ExtractTreeNode(33646)] = 208;
            lastManager[MethodInvoker.ExtractTreeNode(33714)] = 209;
            lastManager[MethodInvoker.ExtractTreeNode(33659)] = 210;
            lastManager[MethodInvoker.ExtractTreeNode(33672)] = 211;
            lastManager[MethodInvoker.ExtractTreeNode(33727)] = 212;
            lastManager[MethodInvoker.ExtractTreeNode(33695)] = 213;
            lastManager[MethodInvoker.ExtractTreeNode(32728)] = 214;
            lastManager[MethodInvoker.ExtractTreeNode(32548)] = 215;
            lastManager[MethodInvoker.ExtractTreeNode(33808)] = 216;
            lastManager[MethodInvoker.ExtractTreeNode(33753)] = 217;
            lastManager[MethodInvoker.ExtractTreeNode(33766)] = 218;
            lastManager[MethodInvoker.ExtractTreeNode(33789)] = 219;
            lastManager[MethodInvoker.ExtractTreeNode(33821)] = 220;
            lastManager[MethodInvoker.ExtractTreeNode(32773)] = 221;
            lastManager[MethodInvoker.ExtractTreeNode(33834)] = 222;
            // Final entry, ordinal 223. There are 224 assignments, but seven of them reuse keys
            // set earlier, so the finished map holds at most 217 entries, and its values skip 13,
            // 95, 97, 109, 111, 112 and 117.
            lastManager[MethodInvoker.ExtractTreeNode(32855)] = 223;
        }
    }
}
