/*
 * Builds a fresh string-to-integer lookup table in the static field lastUserData. Each key is the
 * string that PageSerializer.UpdateCommand returns for a fixed integer argument, and it is paired
 * with a running number from 0 to 222. The method is the only member shown, takes no parameters
 * and returns nothing, so its whole effect is replacing what that field holds. Keys are computed
 * at run time by calling UpdateCommand rather than written as literals, so the table's exact
 * contents depend on what that method returns for each argument. Entries are stored through the
 * indexer, so any key produced more than once keeps only the last number assigned to it.
 */
using MivaFen;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class BookmarkToken : PluginInvoker
    {
/// <summary>
/// Static and parameterless, so it can act only on static state. Each call throws away whatever
/// table lastUserData held before and builds a complete new one. Any code that still holds a
/// reference to the earlier dictionary keeps seeing the earlier entries, not the new ones.
/// </summary>
static void UnregisterWindow()
{
	unchecked
	{
		// The new dictionary uses the default string comparer, so keys match by exact,
		// case-sensitive ordinal comparison. The field is assigned before any entry is added. If
		// an UpdateCommand call throws partway through, lastUserData is left holding only the
		// entries added before that call.
		lastUserData = new System.Collections.Generic.Dictionary<string, int>();
		{
			// Each line calls UpdateCommand once and stores the returned string against the next
			// number in sequence. The indexer setter adds a missing key or replaces the value of
			// an existing one, and it never throws on a repeated key the way Add would. A null
			// return would throw ArgumentNullException, because Dictionary keys cannot be null.
			lastUserData[PageSerializer.UpdateCommand(30922)] = 0;
			lastUserData[PageSerializer.UpdateCommand(30933)] = 1;
			lastUserData[PageSerializer.UpdateCommand(30946)] = 2;
			lastUserData[PageSerializer.UpdateCommand(30963)] = 3;
			lastUserData[PageSerializer.UpdateCommand(30984)] = 4;
			lastUserData[PageSerializer.UpdateCommand(30997)] = 5;
			lastUserData[PageSerializer.UpdateCommand(31012)] = 6;
			// The argument here is out of step with its neighbours, but only line order decides
			// the stored number. Whatever string 31807 yields is mapped to 7 regardless of the
			// argument's size.
			lastUserData[PageSerializer.UpdateCommand(31807)] = 7;
			lastUserData[PageSerializer.UpdateCommand(31052)] = 8;
			lastUserData[PageSerializer.UpdateCommand(31071)] = 9;
			lastUserData[PageSerializer.UpdateCommand(31092)] = 10;
			lastUserData[PageSerializer.UpdateCommand(31109)] = 11;
			lastUserData[PageSerializer.UpdateCommand(31118)] = 12;
			lastUserData[PageSerializer.UpdateCommand(31129)] = 13;
			lastUserData[PageSerializer.UpdateCommand(31142)] = 14;
			lastUserData[PageSerializer.UpdateCommand(31155)] = 15;
			lastUserData[PageSerializer.UpdateCommand(31166)] = 16;
			lastUserData[PageSerializer.UpdateCommand(31175)] = 17;
			lastUserData[PageSerializer.UpdateCommand(31182)] = 18;
			lastUserData[PageSerializer.UpdateCommand(31189)] = 19;
			lastUserData[PageSerializer.UpdateCommand(31200)] = 20;
			lastUserData[PageSerializer.UpdateCommand(31209)] = 21;
			lastUserData[PageSerializer.UpdateCommand(31218)] = 22;
			lastUserData[PageSerializer.UpdateCommand(31225)] = 23;
			lastUserData[PageSerializer.UpdateCommand(31236)] = 24;
			lastUserData[PageSerializer.UpdateCommand(31247)] = 25;
			lastUserData[PageSerializer.UpdateCommand(31256)] = 26;
			lastUserData[PageSerializer.UpdateCommand(31267)] = 27;
			// The numbers on the right rise by exactly one per line with no gaps or repeats. Every
			// value from 0 to 222 is therefore written exactly once, even where a later overwrite
			// removes it from the final table.
			lastUserData[PageSerializer.UpdateCommand(31286)] = 28;
			lastUserData[PageSerializer.UpdateCommand(31295)] = 29;
			lastUserData[PageSerializer.UpdateCommand(31306)] = 30;
			lastUserData[PageSerializer.UpdateCommand(31321)] = 31;
			lastUserData[PageSerializer.UpdateCommand(31338)] = 32;
			lastUserData[PageSerializer.UpdateCommand(31343)] = 33;
			lastUserData[PageSerializer.UpdateCommand(31346)] = 34;
			lastUserData[PageSerializer.UpdateCommand(31349)] = 35;
			lastUserData[PageSerializer.UpdateCommand(31352)] = 36;
			lastUserData[PageSerializer.UpdateCommand(31355)] = 37;
			lastUserData[PageSerializer.UpdateCommand(31358)] = 38;
			lastUserData[PageSerializer.UpdateCommand(31361)] = 39;
			// This argument is far smaller than those around it, yet it is handled like every
			// other entry. The string it yields is mapped to 40, and the next line continues with
			// 41.
			lastUserData[PageSerializer.UpdateCommand(166)] = 40;
			lastUserData[PageSerializer.UpdateCommand(31364)] = 41;
			lastUserData[PageSerializer.UpdateCommand(31367)] = 42;
			lastUserData[PageSerializer.UpdateCommand(31370)] = 43;
			lastUserData[PageSerializer.UpdateCommand(31373)] = 44;
			lastUserData[PageSerializer.UpdateCommand(31376)] = 45;
			lastUserData[PageSerializer.UpdateCommand(31379)] = 46;
			lastUserData[PageSerializer.UpdateCommand(31382)] = 47;
			lastUserData[PageSerializer.UpdateCommand(31385)] = 48;
			lastUserData[PageSerializer.UpdateCommand(31388)] = 49;
			lastUserData[PageSerializer.UpdateCommand(31391)] = 50;
			lastUserData[PageSerializer.UpdateCommand(31394)] = 51;
			lastUserData[PageSerializer.UpdateCommand(31397)] = 52;
			lastUserData[PageSerializer.UpdateCommand(31400)] = 53;
			// As with the entry for 40, a small argument sits between large ones. Its string is
			// mapped to 54 by position alone.
			lastUserData[PageSerializer.UpdateCommand(163)] = 54;
			lastUserData[PageSerializer.UpdateCommand(31403)] = 55;
			lastUserData[PageSerializer.UpdateCommand(31406)] = 56;
			lastUserData[PageSerializer.UpdateCommand(31409)] = 57;
			lastUserData[PageSerializer.UpdateCommand(31412)] = 58;
			lastUserData[PageSerializer.UpdateCommand(31415)] = 59;
			lastUserData[PageSerializer.UpdateCommand(31438)] = 60;
			lastUserData[PageSerializer.UpdateCommand(31457)] = 61;
			lastUserData[PageSerializer.UpdateCommand(31482)] = 62;
			lastUserData[PageSerializer.UpdateCommand(31505)] = 63;
			// Another argument that breaks the rising pattern of its neighbours. The stored value
			// is still simply the next in sequence, 64.
			lastUserData[PageSerializer.UpdateCommand(32229)] = 64;
			lastUserData[PageSerializer.UpdateCommand(31545)] = 65;
			lastUserData[PageSerializer.UpdateCommand(31548)] = 66;
			lastUserData[PageSerializer.UpdateCommand(31551)] = 67;
			lastUserData[PageSerializer.UpdateCommand(31554)] = 68;
			lastUserData[PageSerializer.UpdateCommand(31557)] = 69;
			lastUserData[PageSerializer.UpdateCommand(31560)] = 70;
			lastUserData[PageSerializer.UpdateCommand(31563)] = 71;
			lastUserData[PageSerializer.UpdateCommand(31566)] = 72;
			lastUserData[PageSerializer.UpdateCommand(31569)] = 73;
			lastUserData[PageSerializer.UpdateCommand(31572)] = 74;
			lastUserData[PageSerializer.UpdateCommand(31575)] = 75;
			lastUserData[PageSerializer.UpdateCommand(31578)] = 76;
			lastUserData[PageSerializer.UpdateCommand(31581)] = 77;
			lastUserData[PageSerializer.UpdateCommand(31584)] = 78;
			lastUserData[PageSerializer.UpdateCommand(31587)] = 79;
			lastUserData[PageSerializer.UpdateCommand(31590)] = 80;
			lastUserData[PageSerializer.UpdateCommand(31593)] = 81;
			lastUserData[PageSerializer.UpdateCommand(31596)] = 82;
			lastUserData[PageSerializer.UpdateCommand(31599)] = 83;
			lastUserData[PageSerializer.UpdateCommand(31602)] = 84;
			lastUserData[PageSerializer.UpdateCommand(31605)] = 85;
			lastUserData[PageSerializer.UpdateCommand(31608)] = 86;
			lastUserData[PageSerializer.UpdateCommand(31611)] = 87;
			lastUserData[PageSerializer.UpdateCommand(31614)] = 88;
			lastUserData[PageSerializer.UpdateCommand(31617)] = 89;
			lastUserData[PageSerializer.UpdateCommand(31620)] = 90;
			lastUserData[PageSerializer.UpdateCommand(31623)] = 91;
			lastUserData[PageSerializer.UpdateCommand(31642)] = 92;
			lastUserData[PageSerializer.UpdateCommand(31649)] = 93;
			lastUserData[PageSerializer.UpdateCommand(31670)] = 94;
			// The argument 32041 is passed again for 97, 109, 111, 112, 117 and 125. If
			// UpdateCommand returns the same string for the same argument, each later line
			// overwrites this one, so once the method finishes that key maps to 125. In that case
			// none of 95, 97, 109, 111, 112 or 117 remains as a value anywhere in the table.
			lastUserData[PageSerializer.UpdateCommand(32041)] = 95;
			// From here on the arguments jump around rather than rising with the stored numbers. A
			// maintainer inserting or reordering lines changes which number each string receives,
			// because the numbers are tied to position and not to the argument.
			lastUserData[PageSerializer.UpdateCommand(38015)] = 96;
			lastUserData[PageSerializer.UpdateCommand(32041)] = 97;
			lastUserData[PageSerializer.UpdateCommand(32054)] = 98;
			lastUserData[PageSerializer.UpdateCommand(31762)] = 99;
			lastUserData[PageSerializer.UpdateCommand(32083)] = 100;
			lastUserData[PageSerializer.UpdateCommand(32164)] = 101;
			lastUserData[PageSerializer.UpdateCommand(31961)] = 102;
			lastUserData[PageSerializer.UpdateCommand(31974)] = 103;
			lastUserData[PageSerializer.UpdateCommand(32251)] = 104;
			lastUserData[PageSerializer.UpdateCommand(32181)] = 105;
			lastUserData[PageSerializer.UpdateCommand(33275)] = 106;
			lastUserData[PageSerializer.UpdateCommand(31882)] = 107;
			lastUserData[PageSerializer.UpdateCommand(32483)] = 108;
			// Here 32041 appears again. Under the same assumption as before, this write replaces
			// the value left by the earlier lines for that key, and it is itself replaced two
			// lines further down.
			lastUserData[PageSerializer.UpdateCommand(32041)] = 109;
			lastUserData[PageSerializer.UpdateCommand(33388)] = 110;
			lastUserData[PageSerializer.UpdateCommand(32041)] = 111;
			lastUserData[PageSerializer.UpdateCommand(32041)] = 112;
			lastUserData[PageSerializer.UpdateCommand(31526)] = 113;
			lastUserData[PageSerializer.UpdateCommand(31031)] = 114;
			lastUserData[PageSerializer.UpdateCommand(31830)] = 115;
			lastUserData[PageSerializer.UpdateCommand(32108)] = 116;
			// Another repeat of 32041. Its value of 117 survives only until the assignment of 125
			// later on.
			lastUserData[PageSerializer.UpdateCommand(32041)] = 117;
			lastUserData[PageSerializer.UpdateCommand(31948)] = 118;
			lastUserData[PageSerializer.UpdateCommand(32416)] = 119;
			lastUserData[PageSerializer.UpdateCommand(32272)] = 120;
			lastUserData[PageSerializer.UpdateCommand(32636)] = 121;
			lastUserData[PageSerializer.UpdateCommand(33740)] = 122;
			lastUserData[PageSerializer.UpdateCommand(31909)] = 123;
			lastUserData[PageSerializer.UpdateCommand(32561)] = 124;
			// This is the last use of 32041, so if its string is the same each time, 125 is the
			// value that key finally keeps.
			lastUserData[PageSerializer.UpdateCommand(32041)] = 125;
			lastUserData[PageSerializer.UpdateCommand(33853)] = 126;
			lastUserData[PageSerializer.UpdateCommand(33369)] = 127;
			lastUserData[PageSerializer.UpdateCommand(31691)] = 128;
			lastUserData[PageSerializer.UpdateCommand(31712)] = 129;
			lastUserData[PageSerializer.UpdateCommand(31721)] = 130;
			lastUserData[PageSerializer.UpdateCommand(31790)] = 131;
			lastUserData[PageSerializer.UpdateCommand(31755)] = 132;
			lastUserData[PageSerializer.UpdateCommand(32741)] = 133;
			lastUserData[PageSerializer.UpdateCommand(31775)] = 134;
			lastUserData[PageSerializer.UpdateCommand(32326)] = 135;
			lastUserData[PageSerializer.UpdateCommand(32917)] = 136;
			lastUserData[PageSerializer.UpdateCommand(32434)] = 137;
			lastUserData[PageSerializer.UpdateCommand(31855)] = 138;
			lastUserData[PageSerializer.UpdateCommand(32610)] = 139;
			// The argument 31129 was already passed for 13. If it yields the same string again,
			// that key ends with the value 140, since the later assignment wins and 13 disappears
			// from the table.
			lastUserData[PageSerializer.UpdateCommand(31129)] = 140;
			lastUserData[PageSerializer.UpdateCommand(32834)] = 141;
			lastUserData[PageSerializer.UpdateCommand(32283)] = 142;
			lastUserData[PageSerializer.UpdateCommand(32760)] = 143;
			lastUserData[PageSerializer.UpdateCommand(32677)] = 144;
			lastUserData[PageSerializer.UpdateCommand(32811)] = 145;
			lastUserData[PageSerializer.UpdateCommand(32890)] = 146;
			lastUserData[PageSerializer.UpdateCommand(32240)] = 147;
			lastUserData[PageSerializer.UpdateCommand(32631)] = 148;
			lastUserData[PageSerializer.UpdateCommand(32022)] = 149;
			lastUserData[PageSerializer.UpdateCommand(31993)] = 150;
			lastUserData[PageSerializer.UpdateCommand(32352)] = 151;
			lastUserData[PageSerializer.UpdateCommand(32587)] = 152;
			lastUserData[PageSerializer.UpdateCommand(32488)] = 153;
			lastUserData[PageSerializer.UpdateCommand(32135)] = 154;
			lastUserData[PageSerializer.UpdateCommand(32707)] = 155;
			lastUserData[PageSerializer.UpdateCommand(32662)] = 156;
			lastUserData[PageSerializer.UpdateCommand(32784)] = 157;
			lastUserData[PageSerializer.UpdateCommand(32204)] = 158;
			lastUserData[PageSerializer.UpdateCommand(32991)] = 159;
			lastUserData[PageSerializer.UpdateCommand(32936)] = 160;
			lastUserData[PageSerializer.UpdateCommand(32949)] = 161;
			lastUserData[PageSerializer.UpdateCommand(33015)] = 162;
			lastUserData[PageSerializer.UpdateCommand(32972)] = 163;
			lastUserData[PageSerializer.UpdateCommand(33004)] = 164;
			lastUserData[PageSerializer.UpdateCommand(32429)] = 165;
			lastUserData[PageSerializer.UpdateCommand(33028)] = 166;
			lastUserData[PageSerializer.UpdateCommand(33100)] = 167;
			lastUserData[PageSerializer.UpdateCommand(33045)] = 168;
			lastUserData[PageSerializer.UpdateCommand(33058)] = 169;
			lastUserData[PageSerializer.UpdateCommand(33081)] = 170;
			lastUserData[PageSerializer.UpdateCommand(33168)] = 171;
			lastUserData[PageSerializer.UpdateCommand(33113)] = 172;
			lastUserData[PageSerializer.UpdateCommand(33126)] = 173;
			lastUserData[PageSerializer.UpdateCommand(33149)] = 174;
			// Arguments in this stretch mostly come in small clusters, but no entry depends on
			// another. Each line is independent apart from possible key collisions with earlier
			// lines.
			lastUserData[PageSerializer.UpdateCommand(32655)] = 175;
			lastUserData[PageSerializer.UpdateCommand(33181)] = 176;
			lastUserData[PageSerializer.UpdateCommand(33249)] = 177;
			lastUserData[PageSerializer.UpdateCommand(33194)] = 178;
			lastUserData[PageSerializer.UpdateCommand(33207)] = 179;
			lastUserData[PageSerializer.UpdateCommand(33262)] = 180;
			lastUserData[PageSerializer.UpdateCommand(33230)] = 181;
			lastUserData[PageSerializer.UpdateCommand(32873)] = 182;
			lastUserData[PageSerializer.UpdateCommand(32470)] = 183;
			lastUserData[PageSerializer.UpdateCommand(33343)] = 184;
			lastUserData[PageSerializer.UpdateCommand(33288)] = 185;
			lastUserData[PageSerializer.UpdateCommand(33301)] = 186;
			lastUserData[PageSerializer.UpdateCommand(33324)] = 187;
			lastUserData[PageSerializer.UpdateCommand(33356)] = 188;
			lastUserData[PageSerializer.UpdateCommand(32696)] = 189;
			lastUserData[PageSerializer.UpdateCommand(32566)] = 190;
			lastUserData[PageSerializer.UpdateCommand(33456)] = 191;
			lastUserData[PageSerializer.UpdateCommand(33401)] = 192;
			lastUserData[PageSerializer.UpdateCommand(33414)] = 193;
			lastUserData[PageSerializer.UpdateCommand(33480)] = 194;
			lastUserData[PageSerializer.UpdateCommand(33437)] = 195;
			lastUserData[PageSerializer.UpdateCommand(33469)] = 196;
			lastUserData[PageSerializer.UpdateCommand(32513)] = 197;
			lastUserData[PageSerializer.UpdateCommand(33493)] = 198;
			lastUserData[PageSerializer.UpdateCommand(33565)] = 199;
			lastUserData[PageSerializer.UpdateCommand(33510)] = 200;
			lastUserData[PageSerializer.UpdateCommand(33523)] = 201;
			lastUserData[PageSerializer.UpdateCommand(33546)] = 202;
			lastUserData[PageSerializer.UpdateCommand(33633)] = 203;
			lastUserData[PageSerializer.UpdateCommand(33578)] = 204;
			lastUserData[PageSerializer.UpdateCommand(33591)] = 205;
			lastUserData[PageSerializer.UpdateCommand(33614)] = 206;
			lastUserData[PageSerializer.UpdateCommand(32866)] = 207;
			lastUserData[PageSerializer.UpdateCommand(33646)] = 208;
			lastUserData[PageSerializer.UpdateCommand(33714)] = 209;
			lastUserData[PageSerializer.UpdateCommand(33659)] = 210;
			lastUserData[PageSerializer.UpdateCommand(33672)] = 211;
			lastUserData[PageSerializer.UpdateCommand(33727)] = 212;
			lastUserData[PageSerializer.UpdateCommand(33695)] = 213;
			lastUserData[PageSerializer.UpdateCommand(32728)] = 214;
			lastUserData[PageSerializer.UpdateCommand(32548)] = 215;
			lastUserData[PageSerializer.UpdateCommand(33808)] = 216;
			lastUserData[PageSerializer.UpdateCommand(33753)] = 217;
			lastUserData[PageSerializer.UpdateCommand(33766)] = 218;
			lastUserData[PageSerializer.UpdateCommand(33789)] = 219;
			lastUserData[PageSerializer.UpdateCommand(33821)] = 220;
			lastUserData[PageSerializer.UpdateCommand(32773)] = 221;
			// This final assignment stores 222, the largest value in the table. The dictionary's
			// Count reaches 223 only if every returned string is distinct. It is lower whenever
			// keys collide, for example with the repeated 32041 and 31129 arguments above. A
			// caller looking up a string that UpdateCommand never produced here gets no entry, so
			// TryGetValue returns false and the indexer throws KeyNotFoundException.
			lastUserData[PageSerializer.UpdateCommand(33834)] = 222;
		}
	}
}
}
}
