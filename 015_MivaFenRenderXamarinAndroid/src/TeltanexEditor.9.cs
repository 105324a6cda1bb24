/*
 * Builds a static lookup table that maps strings, each produced by AssistantSerializer.CopyClient
 * from an integer argument, to integer codes 0 through 222. UncheckOutline first swaps a fresh
 * Dictionary<string, int> into the static field nextVariable. It then fills the table with one
 * indexer assignment per code, in ascending code order. The indexer replaces an existing value
 * instead of throwing, so a key that is produced more than once keeps the last code assigned to
 * it. Because of that, reordering the assignments can change what a lookup returns.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// The method is static and takes no parameters, so it works only through the shared field.
        /// Each call rebuilds the whole table and makes 223 CopyClient calls, one per assignment.
        /// </summary>
        static void UncheckOutline()
        {
            // The new instance replaces the field before any entry is written, so entries from an
            // earlier call are discarded rather than merged. A reference taken to the old
            // dictionary still sees the old contents. The default string comparer is used, so keys
            // match by exact, case-sensitive ordinal equality.
            nextVariable = new Dictionary<string, int>();
            // Codes start at 0 and rise by exactly one per assignment. The CopyClient argument on
            // each line selects the key string, and these arguments do not follow the code order,
            // so a key's code has to be read from this table rather than worked out from its
            // argument. If CopyClient returned null at any line, the indexer would throw
            // ArgumentNullException. The field would then hold a partly filled dictionary.
            nextVariable[AssistantSerializer.CopyClient(30922)] = 0;
            nextVariable[AssistantSerializer.CopyClient(30933)] = 1;
            nextVariable[AssistantSerializer.CopyClient(30946)] = 2;
            nextVariable[AssistantSerializer.CopyClient(30963)] = 3;
            nextVariable[AssistantSerializer.CopyClient(30984)] = 4;
            nextVariable[AssistantSerializer.CopyClient(30997)] = 5;
            nextVariable[AssistantSerializer.CopyClient(31012)] = 6;
            nextVariable[AssistantSerializer.CopyClient(31807)] = 7;
            nextVariable[AssistantSerializer.CopyClient(31052)] = 8;
            nextVariable[AssistantSerializer.CopyClient(31071)] = 9;
            nextVariable[AssistantSerializer.CopyClient(31092)] = 10;
            nextVariable[AssistantSerializer.CopyClient(31109)] = 11;
            nextVariable[AssistantSerializer.CopyClient(31118)] = 12;
            nextVariable[AssistantSerializer.CopyClient(31129)] = 13;
            nextVariable[AssistantSerializer.CopyClient(31142)] = 14;
            nextVariable[AssistantSerializer.CopyClient(31155)] = 15;
            nextVariable[AssistantSerializer.CopyClient(31166)] = 16;
            nextVariable[AssistantSerializer.CopyClient(31175)] = 17;
            nextVariable[AssistantSerializer.CopyClient(31182)] = 18;
            nextVariable[AssistantSerializer.CopyClient(31189)] = 19;
            nextVariable[AssistantSerializer.CopyClient(31200)] = 20;
            nextVariable[AssistantSerializer.CopyClient(31209)] = 21;
            nextVariable[AssistantSerializer.CopyClient(31218)] = 22;
            nextVariable[AssistantSerializer.CopyClient(31225)] = 23;
            nextVariable[AssistantSerializer.CopyClient(31236)] = 24;
            nextVariable[AssistantSerializer.CopyClient(31247)] = 25;
            nextVariable[AssistantSerializer.CopyClient(31256)] = 26;
            nextVariable[AssistantSerializer.CopyClient(31267)] = 27;
            nextVariable[AssistantSerializer.CopyClient(31286)] = 28;
            nextVariable[AssistantSerializer.CopyClient(31295)] = 29;
            nextVariable[AssistantSerializer.CopyClient(31306)] = 30;
            nextVariable[AssistantSerializer.CopyClient(31321)] = 31;
            nextVariable[AssistantSerializer.CopyClient(31338)] = 32;
            nextVariable[AssistantSerializer.CopyClient(31343)] = 33;
            nextVariable[AssistantSerializer.CopyClient(31346)] = 34;
            nextVariable[AssistantSerializer.CopyClient(31349)] = 35;
            nextVariable[AssistantSerializer.CopyClient(31352)] = 36;
            nextVariable[AssistantSerializer.CopyClient(31355)] = 37;
            nextVariable[AssistantSerializer.CopyClient(31358)] = 38;
            nextVariable[AssistantSerializer.CopyClient(31361)] = 39;
            // The argument 166 breaks the rising run of arguments around it. Only the resulting
            // string matters, so this entry acts like any other and maps its key to 40.
            nextVariable[AssistantSerializer.CopyClient(166)] = 40;
            nextVariable[AssistantSerializer.CopyClient(31364)] = 41;
            nextVariable[AssistantSerializer.CopyClient(31367)] = 42;
            nextVariable[AssistantSerializer.CopyClient(31370)] = 43;
            nextVariable[AssistantSerializer.CopyClient(31373)] = 44;
            nextVariable[AssistantSerializer.CopyClient(31376)] = 45;
            nextVariable[AssistantSerializer.CopyClient(31379)] = 46;
            nextVariable[AssistantSerializer.CopyClient(31382)] = 47;
            nextVariable[AssistantSerializer.CopyClient(31385)] = 48;
            nextVariable[AssistantSerializer.CopyClient(31388)] = 49;
            nextVariable[AssistantSerializer.CopyClient(31391)] = 50;
            nextVariable[AssistantSerializer.CopyClient(31394)] = 51;
            nextVariable[AssistantSerializer.CopyClient(31397)] = 52;
            nextVariable[AssistantSerializer.CopyClient(31400)] = 53;
            nextVariable[AssistantSerializer.CopyClient(163)] = 54;
            nextVariable[AssistantSerializer.CopyClient(31403)] = 55;
            nextVariable[AssistantSerializer.CopyClient(31406)] = 56;
            nextVariable[AssistantSerializer.CopyClient(31409)] = 57;
            nextVariable[AssistantSerializer.CopyClient(31412)] = 58;
            nextVariable[AssistantSerializer.CopyClient(31415)] = 59;
            nextVariable[AssistantSerializer.CopyClient(31438)] = 60;
            nextVariable[AssistantSerializer.CopyClient(31457)] = 61;
            nextVariable[AssistantSerializer.CopyClient(31482)] = 62;
            nextVariable[AssistantSerializer.CopyClient(31505)] = 63;
            nextVariable[AssistantSerializer.CopyClient(32229)] = 64;
            nextVariable[AssistantSerializer.CopyClient(31545)] = 65;
            nextVariable[AssistantSerializer.CopyClient(31548)] = 66;
            nextVariable[AssistantSerializer.CopyClient(31551)] = 67;
            nextVariable[AssistantSerializer.CopyClient(31554)] = 68;
            nextVariable[AssistantSerializer.CopyClient(31557)] = 69;
            nextVariable[AssistantSerializer.CopyClient(31560)] = 70;
            nextVariable[AssistantSerializer.CopyClient(31563)] = 71;
            nextVariable[AssistantSerializer.CopyClient(31566)] = 72;
            nextVariable[AssistantSerializer.CopyClient(31569)] = 73;
            nextVariable[AssistantSerializer.CopyClient(31572)] = 74;
            nextVariable[AssistantSerializer.CopyClient(31575)] = 75;
            nextVariable[AssistantSerializer.CopyClient(31578)] = 76;
            nextVariable[AssistantSerializer.CopyClient(31581)] = 77;
            nextVariable[AssistantSerializer.CopyClient(31584)] = 78;
            nextVariable[AssistantSerializer.CopyClient(31587)] = 79;
            nextVariable[AssistantSerializer.CopyClient(31590)] = 80;
            nextVariable[AssistantSerializer.CopyClient(31593)] = 81;
            nextVariable[AssistantSerializer.CopyClient(31596)] = 82;
            nextVariable[AssistantSerializer.CopyClient(31599)] = 83;
            nextVariable[AssistantSerializer.CopyClient(31602)] = 84;
            nextVariable[AssistantSerializer.CopyClient(31605)] = 85;
            nextVariable[AssistantSerializer.CopyClient(31608)] = 86;
            nextVariable[AssistantSerializer.CopyClient(31611)] = 87;
            nextVariable[AssistantSerializer.CopyClient(31614)] = 88;
            nextVariable[AssistantSerializer.CopyClient(31617)] = 89;
            nextVariable[AssistantSerializer.CopyClient(31620)] = 90;
            nextVariable[AssistantSerializer.CopyClient(31623)] = 91;
            nextVariable[AssistantSerializer.CopyClient(31642)] = 92;
            nextVariable[AssistantSerializer.CopyClient(31649)] = 93;
            nextVariable[AssistantSerializer.CopyClient(31670)] = 94;
            // The argument 32041 first appears here with code 95. It recurs for 97, 109, 111, 112,
            // 117 and 125. If CopyClient yields the same string for the same argument, each repeat
            // overwrites the value before it. The key then ends at 125, and a lookup on it can
            // never return 95 or the other earlier codes.
            nextVariable[AssistantSerializer.CopyClient(32041)] = 95;
            // Code 96 uses a different argument between two assignments to the 32041 key. It adds
            // its own entry unless CopyClient yields an equal string for it.
            nextVariable[AssistantSerializer.CopyClient(38015)] = 96;
            nextVariable[AssistantSerializer.CopyClient(32041)] = 97;
            nextVariable[AssistantSerializer.CopyClient(32054)] = 98;
            nextVariable[AssistantSerializer.CopyClient(31762)] = 99;
            nextVariable[AssistantSerializer.CopyClient(32083)] = 100;
            nextVariable[AssistantSerializer.CopyClient(32164)] = 101;
            nextVariable[AssistantSerializer.CopyClient(31961)] = 102;
            nextVariable[AssistantSerializer.CopyClient(31974)] = 103;
            nextVariable[AssistantSerializer.CopyClient(32251)] = 104;
            nextVariable[AssistantSerializer.CopyClient(32181)] = 105;
            nextVariable[AssistantSerializer.CopyClient(33275)] = 106;
            nextVariable[AssistantSerializer.CopyClient(31882)] = 107;
            nextVariable[AssistantSerializer.CopyClient(32483)] = 108;
            // This is another overwrite of the 32041 key: its value moves from 97 to 109 here. It
            // then moves to 111 and 112 on the following lines.
            nextVariable[AssistantSerializer.CopyClient(32041)] = 109;
            nextVariable[AssistantSerializer.CopyClient(33388)] = 110;
            nextVariable[AssistantSerializer.CopyClient(32041)] = 111;
            nextVariable[AssistantSerializer.CopyClient(32041)] = 112;
            nextVariable[AssistantSerializer.CopyClient(31526)] = 113;
            nextVariable[AssistantSerializer.CopyClient(31031)] = 114;
            nextVariable[AssistantSerializer.CopyClient(31830)] = 115;
            nextVariable[AssistantSerializer.CopyClient(32108)] = 116;
            // The 32041 key changes to 117 here, and its final value, 125, is set a few entries
            // further down.
            nextVariable[AssistantSerializer.CopyClient(32041)] = 117;
            nextVariable[AssistantSerializer.CopyClient(31948)] = 118;
            nextVariable[AssistantSerializer.CopyClient(32416)] = 119;
            nextVariable[AssistantSerializer.CopyClient(32272)] = 120;
            nextVariable[AssistantSerializer.CopyClient(32636)] = 121;
            nextVariable[AssistantSerializer.CopyClient(33740)] = 122;
            nextVariable[AssistantSerializer.CopyClient(31909)] = 123;
            nextVariable[AssistantSerializer.CopyClient(32561)] = 124;
            // This is the last assignment for the 32041 key, so 125 is the value it keeps once the
            // method returns.
            nextVariable[AssistantSerializer.CopyClient(32041)] = 125;
            nextVariable[AssistantSerializer.CopyClient(33853)] = 126;
            nextVariable[AssistantSerializer.CopyClient(33369)] = 127;
            // From here to the end, codes still rise by one per line while the arguments jump
            // around. Each line creates or overwrites exactly one entry and never removes one.
            nextVariable[AssistantSerializer.CopyClient(31691)] = 128;
            nextVariable[AssistantSerializer.CopyClient(31712)] = 129;
            nextVariable[AssistantSerializer.CopyClient(31721)] = 130;
            nextVariable[AssistantSerializer.CopyClient(31790)] = 131;
            nextVariable[AssistantSerializer.CopyClient(31755)] = 132;
            nextVariable[AssistantSerializer.CopyClient(32741)] = 133;
            nextVariable[AssistantSerializer.CopyClient(31775)] = 134;
            nextVariable[AssistantSerializer.CopyClient(32326)] = 135;
            nextVariable[AssistantSerializer.CopyClient(32917)] = 136;
            nextVariable[AssistantSerializer.CopyClient(32434)] = 137;
            nextVariable[AssistantSerializer.CopyClient(31855)] = 138;
            nextVariable[AssistantSerializer.CopyClient(32610)] = 139;
            // The argument 31129 was already used for code 13 near the top. If it yields the same
            // key string, this line replaces 13 with 140, so a lookup on that key returns 140 and
            // no longer 13.
            nextVariable[AssistantSerializer.CopyClient(31129)] = 140;
            nextVariable[AssistantSerializer.CopyClient(32834)] = 141;
            nextVariable[AssistantSerializer.CopyClient(32283)] = 142;
            nextVariable[AssistantSerializer.CopyClient(32760)] = 143;
            nextVariable[AssistantSerializer.CopyClient(32677)] = 144;
            nextVariable[AssistantSerializer.CopyClient(32811)] = 145;
            nextVariable[AssistantSerializer.CopyClient(32890)] = 146;
            nextVariable[AssistantSerializer.CopyClient(32240)] = 147;
            nextVariable[AssistantSerializer.CopyClient(32631)] = 148;
            nextVariable[AssistantSerializer.CopyClient(32022)] = 149;
            nextVariable[AssistantSerializer.CopyClient(31993)] = 150;
            nextVariable[AssistantSerializer.CopyClient(32352)] = 151;
            nextVariable[AssistantSerializer.CopyClient(32587)] = 152;
            nextVariable[AssistantSerializer.CopyClient(32488)] = 153;
            nextVariable[AssistantSerializer.CopyClient(32135)] = 154;
            nextVariable[AssistantSerializer.CopyClient(32707)] = 155;
            nextVariable[AssistantSerializer.CopyClient(32662)] = 156;
            nextVariable[AssistantSerializer.CopyClient(32784)] = 157;
            nextVariable[AssistantSerializer.CopyClient(32204)] = 158;
            nextVariable[AssistantSerializer.CopyClient(32991)] = 159;
            nextVariable[AssistantSerializer.CopyClient(32936)] = 160;
            nextVariable[AssistantSerializer.CopyClient(32949)] = 161;
            nextVariable[AssistantSerializer.CopyClient(33015)] = 162;
            nextVariable[AssistantSerializer.CopyClient(32972)] = 163;
            nextVariable[AssistantSerializer.CopyClient(33004)] = 164;
            nextVariable[AssistantSerializer.CopyClient(32429)] = 165;
            nextVariable[AssistantSerializer.CopyClient(33028)] = 166;
            nextVariable[AssistantSerializer.CopyClient(33100)] = 167;
            nextVariable[AssistantSerializer.CopyClient(33045)] = 168;
            nextVariable[AssistantSerializer.CopyClient(33058)] = 169;
            nextVariable[AssistantSerializer.CopyClient(33081)] = 170;
            nextVariable[AssistantSerializer.CopyClient(33168)] = 171;
            nextVariable[AssistantSerializer.CopyClient(33113)] = 172;
            nextVariable[AssistantSerializer.CopyClient(33126)] = 173;
            nextVariable[AssistantSerializer.CopyClient(33149)] = 174;
            nextVariable[AssistantSerializer.CopyClient(32655)] = 175;
            nextVariable[AssistantSerializer.CopyClient(33181)] = 176;
            nextVariable[AssistantSerializer.CopyClient(33249)] = 177;
            nextVariable[AssistantSerializer.CopyClient(33194)] = 178;
            nextVariable[AssistantSerializer.CopyClient(33207)] = 179;
            nextVariable[AssistantSerializer.CopyClient(33262)] = 180;
            nextVariable[AssistantSerializer.CopyClient(33230)] = 181;
            nextVariable[AssistantSerializer.CopyClient(32873)] = 182;
            nextVariable[AssistantSerializer.CopyClient(32470)] = 183;
            nextVariable[AssistantSerializer.CopyClient(33343)] = 184;
            nextVariable[AssistantSerializer.CopyClient(33288)] = 185;
            nextVariable[AssistantSerializer.CopyClient(33301)] = 186;
            nextVariable[AssistantSerializer.CopyClient(33324)] = 187;
            nextVariable[AssistantSerializer.CopyClient(33356)] = 188;
            nextVariable[AssistantSerializer.CopyClient(32696)] = 189;
            nextVariable[AssistantSerializer.CopyClient(32566)] = 190;
            nextVariable[AssistantSerializer.CopyClient(33456)] = 191;
            nextVariable[AssistantSerializer.CopyClient(33401)] = 192;
            nextVariable[AssistantSerializer.CopyClient(33414)] = 193;
            nextVariable[AssistantSerializer.CopyClient(33480)] = 194;
            nextVariable[AssistantSerializer.CopyClient(33437)] = 195;
            nextVariable[AssistantSerializer.CopyClient(33469)] = 196;
            nextVariable[AssistantSerializer.CopyClient(32513)] = 197;
            nextVariable[AssistantSerializer.CopyClient(33493)] = 198;
            nextVariable[AssistantSerializer.CopyClient(33565)] = 199;
            nextVariable[AssistantSerializer.CopyClient(33510)] = 200;
            nextVariable[AssistantSerializer.CopyClient(33523)] = 201;
            nextVariable[AssistantSerializer.CopyClient(33546)] = 202;
            nextVariable[AssistantSerializer.CopyClient(33633)] = 203;
            nextVariable[AssistantSerializer.CopyClient(33578)] = 204;
            nextVariable[AssistantSerializer.CopyClient(33591)] = 205;
            nextVariable[AssistantSerializer.CopyClient(33614)] = 206;
            nextVariable[AssistantSerializer.CopyClient(32866)] = 207;
            nextVariable[AssistantSerializer.CopyClient(33646)] = 208;
            nextVariable[AssistantSerializer.CopyClient(33714)] = 209;
            nextVariable[AssistantSerializer.CopyClient(33659)] = 210;
            nextVariable[AssistantSerializer.CopyClient(33672)] = 211;
            nextVariable[AssistantSerializer.CopyClient(33727)] = 212;
            nextVariable[AssistantSerializer.CopyClient(33695)] = 213;
            nextVariable[AssistantSerializer.CopyClient(32728)] = 214;
            nextVariable[AssistantSerializer.CopyClient(32548)] = 215;
            nextVariable[AssistantSerializer.CopyClient(33808)] = 216;
            nextVariable[AssistantSerializer.CopyClient(33753)] = 217;
            nextVariable[AssistantSerializer.CopyClient(33766)] = 218;
            nextVariable[AssistantSerializer.CopyClient(33789)] = 219;
            nextVariable[AssistantSerializer.CopyClient(33821)] = 220;
            nextVariable[AssistantSerializer.CopyClient(32773)] = 221;
            // This is the final entry, with code 222. At most 223 distinct keys can exist. The
            // repeats of 32041 (seven uses) and 31129 (two uses) fold seven of those assignments
            // into earlier keys, leaving at most 216 entries. Codes 13, 95, 97, 109, 111, 112 and
            // 117 then appear as no value. The values therefore do not form a gap-free range from
            // 0 to 222, and mapping a code back to its string cannot assume that every code in
            // that range is present.
            nextVariable[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
