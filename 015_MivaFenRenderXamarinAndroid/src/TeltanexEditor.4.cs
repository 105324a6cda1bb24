/*
 * Fills the static dataPosition field with a fresh string-to-int table. Each key is the text that
 * AssistantSerializer.CopyClient returns for a fixed integer argument, and each value is a
 * position from 0 through 222, in the order the assignments appear. The method takes no input and
 * returns nothing, so replacing that field is its only effect. Every entry is written through the
 * indexer, so a key produced more than once keeps the position of its last assignment instead of
 * raising an error.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
internal partial class TeltanexEditor : OptionsScope
{
/// <summary>
/// Builds the whole table in one pass: one allocation, then 223 indexer writes. Calling it again
/// discards the previous table and builds a new one, which holds the same pairs only if CopyClient
/// returns the same strings each time. Anything still holding a reference to the old dictionary
/// keeps seeing that old object.
/// </summary>
private static void DetachSymbol()
{
// The default comparer matches keys by ordinal, case-sensitive string equality. For a string never
// added here, the indexer getter throws KeyNotFoundException and TryGetValue returns false.
dataPosition = new Dictionary<string,int>();
// Positions start at 0 and rise by one per line, so each value equals the line's rank among these
// assignments. For example, the key from CopyClient(30922) reads back as 0 and the one from
// CopyClient(30933) reads back as 1. The table depends only on the strings CopyClient returns, and
// a null return would make this indexer write throw ArgumentNullException.
dataPosition[AssistantSerializer.CopyClient (30922)] = 0;
dataPosition[AssistantSerializer.CopyClient (30933)] = 1;
dataPosition[AssistantSerializer.CopyClient (30946)] = 2;
dataPosition[AssistantSerializer.CopyClient (30963)] = 3;
dataPosition[AssistantSerializer.CopyClient (30984)] = 4;
dataPosition[AssistantSerializer.CopyClient (30997)] = 5;
dataPosition[AssistantSerializer.CopyClient (31012)] = 6;
// Arguments do not rise in step with the positions: here 31807 sits between 31012 and 31052. The
// stored value comes from the literal on the right, never from the argument.
dataPosition[AssistantSerializer.CopyClient (31807)] = 7;
dataPosition[AssistantSerializer.CopyClient (31052)] = 8;
dataPosition[AssistantSerializer.CopyClient (31071)] = 9;
dataPosition[AssistantSerializer.CopyClient (31092)] = 10;
dataPosition[AssistantSerializer.CopyClient (31109)] = 11;
dataPosition[AssistantSerializer.CopyClient (31118)] = 12;
dataPosition[AssistantSerializer.CopyClient (31129)] = 13;
dataPosition[AssistantSerializer.CopyClient (31142)] = 14;
dataPosition[AssistantSerializer.CopyClient (31155)] = 15;
dataPosition[AssistantSerializer.CopyClient (31166)] = 16;
dataPosition[AssistantSerializer.CopyClient (31175)] = 17;
dataPosition[AssistantSerializer.CopyClient (31182)] = 18;
dataPosition[AssistantSerializer.CopyClient (31189)] = 19;
dataPosition[AssistantSerializer.CopyClient (31200)] = 20;
dataPosition[AssistantSerializer.CopyClient (31209)] = 21;
dataPosition[AssistantSerializer.CopyClient (31218)] = 22;
dataPosition[AssistantSerializer.CopyClient (31225)] = 23;
dataPosition[AssistantSerializer.CopyClient (31236)] = 24;
dataPosition[AssistantSerializer.CopyClient (31247)] = 25;
dataPosition[AssistantSerializer.CopyClient (31256)] = 26;
dataPosition[AssistantSerializer.CopyClient (31267)] = 27;
dataPosition[AssistantSerializer.CopyClient (31286)] = 28;
dataPosition[AssistantSerializer.CopyClient (31295)] = 29;
dataPosition[AssistantSerializer.CopyClient (31306)] = 30;
dataPosition[AssistantSerializer.CopyClient (31321)] = 31;
dataPosition[AssistantSerializer.CopyClient (31338)] = 32;
dataPosition[AssistantSerializer.CopyClient (31343)] = 33;
dataPosition[AssistantSerializer.CopyClient (31346)] = 34;
dataPosition[AssistantSerializer.CopyClient (31349)] = 35;
dataPosition[AssistantSerializer.CopyClient (31352)] = 36;
dataPosition[AssistantSerializer.CopyClient (31355)] = 37;
dataPosition[AssistantSerializer.CopyClient (31358)] = 38;
dataPosition[AssistantSerializer.CopyClient (31361)] = 39;
// Position 40 takes argument 166, far below its neighbours, and position 54 takes 163. Only the
// returned string matters for lookup, so these entries behave like any other.
dataPosition[AssistantSerializer.CopyClient (166)] = 40;
dataPosition[AssistantSerializer.CopyClient (31364)] = 41;
dataPosition[AssistantSerializer.CopyClient (31367)] = 42;
dataPosition[AssistantSerializer.CopyClient (31370)] = 43;
dataPosition[AssistantSerializer.CopyClient (31373)] = 44;
dataPosition[AssistantSerializer.CopyClient (31376)] = 45;
dataPosition[AssistantSerializer.CopyClient (31379)] = 46;
dataPosition[AssistantSerializer.CopyClient (31382)] = 47;
dataPosition[AssistantSerializer.CopyClient (31385)] = 48;
dataPosition[AssistantSerializer.CopyClient (31388)] = 49;
dataPosition[AssistantSerializer.CopyClient (31391)] = 50;
dataPosition[AssistantSerializer.CopyClient (31394)] = 51;
dataPosition[AssistantSerializer.CopyClient (31397)] = 52;
dataPosition[AssistantSerializer.CopyClient (31400)] = 53;
dataPosition[AssistantSerializer.CopyClient (163)] = 54;
dataPosition[AssistantSerializer.CopyClient (31403)] = 55;
dataPosition[AssistantSerializer.CopyClient (31406)] = 56;
dataPosition[AssistantSerializer.CopyClient (31409)] = 57;
dataPosition[AssistantSerializer.CopyClient (31412)] = 58;
dataPosition[AssistantSerializer.CopyClient (31415)] = 59;
dataPosition[AssistantSerializer.CopyClient (31438)] = 60;
dataPosition[AssistantSerializer.CopyClient (31457)] = 61;
dataPosition[AssistantSerializer.CopyClient (31482)] = 62;
dataPosition[AssistantSerializer.CopyClient (31505)] = 63;
dataPosition[AssistantSerializer.CopyClient (32229)] = 64;
dataPosition[AssistantSerializer.CopyClient (31545)] = 65;
dataPosition[AssistantSerializer.CopyClient (31548)] = 66;
dataPosition[AssistantSerializer.CopyClient (31551)] = 67;
dataPosition[AssistantSerializer.CopyClient (31554)] = 68;
dataPosition[AssistantSerializer.CopyClient (31557)] = 69;
dataPosition[AssistantSerializer.CopyClient (31560)] = 70;
dataPosition[AssistantSerializer.CopyClient (31563)] = 71;
dataPosition[AssistantSerializer.CopyClient (31566)] = 72;
dataPosition[AssistantSerializer.CopyClient (31569)] = 73;
dataPosition[AssistantSerializer.CopyClient (31572)] = 74;
dataPosition[AssistantSerializer.CopyClient (31575)] = 75;
dataPosition[AssistantSerializer.CopyClient (31578)] = 76;
dataPosition[AssistantSerializer.CopyClient (31581)] = 77;
dataPosition[AssistantSerializer.CopyClient (31584)] = 78;
dataPosition[AssistantSerializer.CopyClient (31587)] = 79;
dataPosition[AssistantSerializer.CopyClient (31590)] = 80;
dataPosition[AssistantSerializer.CopyClient (31593)] = 81;
dataPosition[AssistantSerializer.CopyClient (31596)] = 82;
dataPosition[AssistantSerializer.CopyClient (31599)] = 83;
dataPosition[AssistantSerializer.CopyClient (31602)] = 84;
dataPosition[AssistantSerializer.CopyClient (31605)] = 85;
dataPosition[AssistantSerializer.CopyClient (31608)] = 86;
dataPosition[AssistantSerializer.CopyClient (31611)] = 87;
dataPosition[AssistantSerializer.CopyClient (31614)] = 88;
dataPosition[AssistantSerializer.CopyClient (31617)] = 89;
dataPosition[AssistantSerializer.CopyClient (31620)] = 90;
dataPosition[AssistantSerializer.CopyClient (31623)] = 91;
dataPosition[AssistantSerializer.CopyClient (31642)] = 92;
dataPosition[AssistantSerializer.CopyClient (31649)] = 93;
dataPosition[AssistantSerializer.CopyClient (31670)] = 94;
// CopyClient(32041) is written here and again at positions 97, 109, 111, 112, 117 and 125. Each
// indexer write replaces the stored value, so if the calls return the same string, the key ends at
// 125. In that case no lookup of it yields 95, 97, 109, 111, 112 or 117.
dataPosition[AssistantSerializer.CopyClient (32041)] = 95;
// 38015 is the largest argument in the table, yet it is handled the same as the rest, and position
// 96 is written for this key alone.
dataPosition[AssistantSerializer.CopyClient (38015)] = 96;
// This is the second write of the CopyClient(32041) key. With equal returned strings it overwrites
// 95 with 97 and does not add an entry.
dataPosition[AssistantSerializer.CopyClient (32041)] = 97;
dataPosition[AssistantSerializer.CopyClient (32054)] = 98;
dataPosition[AssistantSerializer.CopyClient (31762)] = 99;
dataPosition[AssistantSerializer.CopyClient (32083)] = 100;
dataPosition[AssistantSerializer.CopyClient (32164)] = 101;
dataPosition[AssistantSerializer.CopyClient (31961)] = 102;
dataPosition[AssistantSerializer.CopyClient (31974)] = 103;
dataPosition[AssistantSerializer.CopyClient (32251)] = 104;
dataPosition[AssistantSerializer.CopyClient (32181)] = 105;
dataPosition[AssistantSerializer.CopyClient (33275)] = 106;
dataPosition[AssistantSerializer.CopyClient (31882)] = 107;
dataPosition[AssistantSerializer.CopyClient (32483)] = 108;
dataPosition[AssistantSerializer.CopyClient (32041)] = 109;
dataPosition[AssistantSerializer.CopyClient (33388)] = 110;
// Two consecutive writes to the same key: position 111 is replaced by 112 at once when the
// returned strings match.
dataPosition[AssistantSerializer.CopyClient (32041)] = 111;
dataPosition[AssistantSerializer.CopyClient (32041)] = 112;
dataPosition[AssistantSerializer.CopyClient (31526)] = 113;
dataPosition[AssistantSerializer.CopyClient (31031)] = 114;
dataPosition[AssistantSerializer.CopyClient (31830)] = 115;
dataPosition[AssistantSerializer.CopyClient (32108)] = 116;
dataPosition[AssistantSerializer.CopyClient (32041)] = 117;
dataPosition[AssistantSerializer.CopyClient (31948)] = 118;
dataPosition[AssistantSerializer.CopyClient (32416)] = 119;
dataPosition[AssistantSerializer.CopyClient (32272)] = 120;
dataPosition[AssistantSerializer.CopyClient (32636)] = 121;
dataPosition[AssistantSerializer.CopyClient (33740)] = 122;
dataPosition[AssistantSerializer.CopyClient (31909)] = 123;
dataPosition[AssistantSerializer.CopyClient (32561)] = 124;
// This is the last write of the CopyClient(32041) key, so a lookup returns 125 when all seven
// calls yield the same string. Deleting or moving this line above the others changes that result,
// for example to 117 if only this line is removed.
dataPosition[AssistantSerializer.CopyClient (32041)] = 125;
dataPosition[AssistantSerializer.CopyClient (33853)] = 126;
dataPosition[AssistantSerializer.CopyClient (33369)] = 127;
dataPosition[AssistantSerializer.CopyClient (31691)] = 128;
dataPosition[AssistantSerializer.CopyClient (31712)] = 129;
dataPosition[AssistantSerializer.CopyClient (31721)] = 130;
dataPosition[AssistantSerializer.CopyClient (31790)] = 131;
dataPosition[AssistantSerializer.CopyClient (31755)] = 132;
dataPosition[AssistantSerializer.CopyClient (32741)] = 133;
dataPosition[AssistantSerializer.CopyClient (31775)] = 134;
dataPosition[AssistantSerializer.CopyClient (32326)] = 135;
dataPosition[AssistantSerializer.CopyClient (32917)] = 136;
dataPosition[AssistantSerializer.CopyClient (32434)] = 137;
dataPosition[AssistantSerializer.CopyClient (31855)] = 138;
dataPosition[AssistantSerializer.CopyClient (32610)] = 139;
// CopyClient(31129) was already written at position 13, so this line replaces 13 with 140 for that
// key when both calls return the same string. Swapping the order of these two lines would flip
// which position survives.
dataPosition[AssistantSerializer.CopyClient (31129)] = 140;
dataPosition[AssistantSerializer.CopyClient (32834)] = 141;
dataPosition[AssistantSerializer.CopyClient (32283)] = 142;
dataPosition[AssistantSerializer.CopyClient (32760)] = 143;
dataPosition[AssistantSerializer.CopyClient (32677)] = 144;
dataPosition[AssistantSerializer.CopyClient (32811)] = 145;
dataPosition[AssistantSerializer.CopyClient (32890)] = 146;
dataPosition[AssistantSerializer.CopyClient (32240)] = 147;
dataPosition[AssistantSerializer.CopyClient (32631)] = 148;
dataPosition[AssistantSerializer.CopyClient (32022)] = 149;
dataPosition[AssistantSerializer.CopyClient (31993)] = 150;
dataPosition[AssistantSerializer.CopyClient (32352)] = 151;
dataPosition[AssistantSerializer.CopyClient (32587)] = 152;
dataPosition[AssistantSerializer.CopyClient (32488)] = 153;
dataPosition[AssistantSerializer.CopyClient (32135)] = 154;
dataPosition[AssistantSerializer.CopyClient (32707)] = 155;
dataPosition[AssistantSerializer.CopyClient (32662)] = 156;
dataPosition[AssistantSerializer.CopyClient (32784)] = 157;
dataPosition[AssistantSerializer.CopyClient (32204)] = 158;
dataPosition[AssistantSerializer.CopyClient (32991)] = 159;
dataPosition[AssistantSerializer.CopyClient (32936)] = 160;
dataPosition[AssistantSerializer.CopyClient (32949)] = 161;
dataPosition[AssistantSerializer.CopyClient (33015)] = 162;
dataPosition[AssistantSerializer.CopyClient (32972)] = 163;
dataPosition[AssistantSerializer.CopyClient (33004)] = 164;
// Arguments here are close to others, such as 32429 here and 32434 at position 137, but they are
// distinct integers. Whether their strings differ rests only on CopyClient's output.
dataPosition[AssistantSerializer.CopyClient (32429)] = 165;
dataPosition[AssistantSerializer.CopyClient (33028)] = 166;
dataPosition[AssistantSerializer.CopyClient (33100)] = 167;
dataPosition[AssistantSerializer.CopyClient (33045)] = 168;
dataPosition[AssistantSerializer.CopyClient (33058)] = 169;
dataPosition[AssistantSerializer.CopyClient (33081)] = 170;
dataPosition[AssistantSerializer.CopyClient (33168)] = 171;
dataPosition[AssistantSerializer.CopyClient (33113)] = 172;
dataPosition[AssistantSerializer.CopyClient (33126)] = 173;
dataPosition[AssistantSerializer.CopyClient (33149)] = 174;
dataPosition[AssistantSerializer.CopyClient (32655)] = 175;
dataPosition[AssistantSerializer.CopyClient (33181)] = 176;
dataPosition[AssistantSerializer.CopyClient (33249)] = 177;
dataPosition[AssistantSerializer.CopyClient (33194)] = 178;
dataPosition[AssistantSerializer.CopyClient (33207)] = 179;
dataPosition[AssistantSerializer.CopyClient (33262)] = 180;
dataPosition[AssistantSerializer.CopyClient (33230)] = 181;
dataPosition[AssistantSerializer.CopyClient (32873)] = 182;
dataPosition[AssistantSerializer.CopyClient (32470)] = 183;
dataPosition[AssistantSerializer.CopyClient (33343)] = 184;
dataPosition[AssistantSerializer.CopyClient (33288)] = 185;
dataPosition[AssistantSerializer.CopyClient (33301)] = 186;
dataPosition[AssistantSerializer.CopyClient (33324)] = 187;
dataPosition[AssistantSerializer.CopyClient (33356)] = 188;
dataPosition[AssistantSerializer.CopyClient (32696)] = 189;
dataPosition[AssistantSerializer.CopyClient (32566)] = 190;
dataPosition[AssistantSerializer.CopyClient (33456)] = 191;
dataPosition[AssistantSerializer.CopyClient (33401)] = 192;
dataPosition[AssistantSerializer.CopyClient (33414)] = 193;
dataPosition[AssistantSerializer.CopyClient (33480)] = 194;
dataPosition[AssistantSerializer.CopyClient (33437)] = 195;
dataPosition[AssistantSerializer.CopyClient (33469)] = 196;
dataPosition[AssistantSerializer.CopyClient (32513)] = 197;
dataPosition[AssistantSerializer.CopyClient (33493)] = 198;
dataPosition[AssistantSerializer.CopyClient (33565)] = 199;
dataPosition[AssistantSerializer.CopyClient (33510)] = 200;
dataPosition[AssistantSerializer.CopyClient (33523)] = 201;
dataPosition[AssistantSerializer.CopyClient (33546)] = 202;
dataPosition[AssistantSerializer.CopyClient (33633)] = 203;
dataPosition[AssistantSerializer.CopyClient (33578)] = 204;
dataPosition[AssistantSerializer.CopyClient (33591)] = 205;
dataPosition[AssistantSerializer.CopyClient (33614)] = 206;
// Position 207 uses 32866, next to 32873 at position 182. Adjacent-looking arguments are still
// separate keys unless CopyClient returns equal strings for them.
dataPosition[AssistantSerializer.CopyClient (32866)] = 207;
dataPosition[AssistantSerializer.CopyClient (33646)] = 208;
dataPosition[AssistantSerializer.CopyClient (33714)] = 209;
dataPosition[AssistantSerializer.CopyClient (33659)] = 210;
dataPosition[AssistantSerializer.CopyClient (33672)] = 211;
dataPosition[AssistantSerializer.CopyClient (33727)] = 212;
dataPosition[AssistantSerializer.CopyClient (33695)] = 213;
dataPosition[AssistantSerializer.CopyClient (32728)] = 214;
dataPosition[AssistantSerializer.CopyClient (32548)] = 215;
dataPosition[AssistantSerializer.CopyClient (33808)] = 216;
dataPosition[AssistantSerializer.CopyClient (33753)] = 217;
dataPosition[AssistantSerializer.CopyClient (33766)] = 218;
dataPosition[AssistantSerializer.CopyClient (33789)] = 219;
dataPosition[AssistantSerializer.CopyClient (33821)] = 220;
dataPosition[AssistantSerializer.CopyClient (32773)] = 221;
// This is the final and highest position, 222. Because the repeated 32041 and 31129 writes
// collapse onto single keys when their strings match, the table can hold fewer than 223 entries.
// Appending a new key with 223 leaves every existing position unchanged, while renumbering earlier
// lines changes what their keys return.
dataPosition[AssistantSerializer.CopyClient (33834)] = 222;
}
}
}
