/*
 * Builds a static string-to-integer lookup table in the static nextAddress field. ProcessAssistant
 * creates a fresh Dictionary and fills it with keys from AssemblyDesigner.QuoteXmlFile, pairing
 * each key with a small integer. Many integers are reached by two different keys, so the table
 * maps several strings onto one shared number rather than giving each string its own index. The
 * assigned numbers run from 0 to 94 and then from 129 to 222, with nothing in between. Lookups in
 * nextAddress see these entries only after ProcessAssistant has run.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using System.CodeDom.Compiler;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ContextEditor : DockingPaneAttribute
	{
		/// <summary>
		/// Works only on class-level state. Every call throws away the previous table by building a
		/// new one, so the result never depends on earlier calls, and any reference already taken
		/// to the old dictionary keeps the old contents. Statement order matters only where a key
		/// repeats, because the last write for a key decides its value.
		/// </summary>
		static void ProcessAssistant()
		{
			// Uses the default string comparer, which is ordinal and case-sensitive, so a lookup
			// must match QuoteXmlFile's output exactly. The field is assigned before any entry is
			// added. If a later QuoteXmlFile call throws, or returns null (which the Dictionary
			// indexer rejects with ArgumentNullException), nextAddress is left holding a partly
			// filled table.
			nextAddress = new System.Collections.Generic.Dictionary<string, int>();
			// Entries go in through the indexer rather than Add, so a key that is already present
			// is overwritten instead of raising ArgumentException. This is why the repeated
			// arguments further down replace earlier values without any error. Values 0 and 1 each
			// get a single key.
			nextAddress[AssemblyDesigner.QuoteXmlFile (30922)] = 0;
			nextAddress[AssemblyDesigner.QuoteXmlFile (30933)] = 1;
			// Value 2 is the first one reached by two different keys. 38024 and 30946 both map to
			// 2, so looking up either string gives 2, and the integer alone cannot tell which
			// string was used.
			nextAddress[AssemblyDesigner.QuoteXmlFile (38024)] = 2;
			nextAddress[AssemblyDesigner.QuoteXmlFile (30946)] = 2;
			nextAddress[AssemblyDesigner.QuoteXmlFile (30963)] = 3;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38043)] = 4;
			nextAddress[AssemblyDesigner.QuoteXmlFile (30984)] = 4;
			// Values 5, 6, 8, 9, 11 and 12 each receive one key, while 7 and 10 between them are
			// paired like 2 and 4.
			nextAddress[AssemblyDesigner.QuoteXmlFile (30997)] = 5;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31012)] = 6;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38066)] = 7;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31807)] = 7;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31052)] = 8;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31071)] = 9;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38083)] = 10;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31092)] = 10;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31109)] = 11;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31118)] = 12;
			// Both keys here map to 13 only for the moment. Argument 31129 is written again
			// further down with 141. Assuming QuoteXmlFile returns the same string for the same
			// number, the final table gives 141 for the 31129 string, and 13 is reached only by
			// the string from 32855.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32855)] = 13;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31129)] = 13;
			// Values 14 through 31 get exactly one key each, so each of these numbers leads back
			// to a single string.
			nextAddress[AssemblyDesigner.QuoteXmlFile (31142)] = 14;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31155)] = 15;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31166)] = 16;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31175)] = 17;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31182)] = 18;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31189)] = 19;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31200)] = 20;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31209)] = 21;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31218)] = 22;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31225)] = 23;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31236)] = 24;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31247)] = 25;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31256)] = 26;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31267)] = 27;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31286)] = 28;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31295)] = 29;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31306)] = 30;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31321)] = 31;
			// From 32 up to 94, almost every value is written twice in a row with two different
			// arguments. The first argument is often in the 37000–40000 range and the second in
			// the 30000–33000 range.
			nextAddress[AssemblyDesigner.QuoteXmlFile (38108)] = 32;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31338)] = 32;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38127)] = 33;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31343)] = 33;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38138)] = 34;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31346)] = 34;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38147)] = 35;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31349)] = 35;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37788)] = 36;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31352)] = 36;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38154)] = 37;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31355)] = 37;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38169)] = 38;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31358)] = 38;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38176)] = 39;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31361)] = 39;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38187)] = 40;
			// Two arguments in the table are small numbers: 166 here and 163 for value 54. They
			// are treated like every other argument, with the key being whatever string
			// QuoteXmlFile returns for them.
			nextAddress[AssemblyDesigner.QuoteXmlFile (166)] = 40;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38194)] = 41;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31364)] = 41;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38203)] = 42;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31367)] = 42;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38216)] = 43;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31370)] = 43;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38227)] = 44;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31373)] = 44;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38240)] = 45;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31376)] = 45;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38245)] = 46;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31379)] = 46;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38250)] = 47;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31382)] = 47;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38265)] = 48;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31385)] = 48;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38270)] = 49;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31388)] = 49;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38281)] = 50;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31391)] = 50;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38288)] = 51;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31394)] = 51;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38299)] = 52;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31397)] = 52;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38306)] = 53;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31400)] = 53;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38321)] = 54;
			nextAddress[AssemblyDesigner.QuoteXmlFile (163)] = 54;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37739)] = 55;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31403)] = 55;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38334)] = 56;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31406)] = 56;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38339)] = 57;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31409)] = 57;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38346)] = 58;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31412)] = 58;
			// Values 59, 61 and 63 each receive a single key, unlike their paired neighbours 60
			// and 62.
			nextAddress[AssemblyDesigner.QuoteXmlFile (31415)] = 59;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38355)] = 60;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31438)] = 60;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31457)] = 61;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38374)] = 62;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31482)] = 62;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31505)] = 63;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38401)] = 64;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32229)] = 64;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38420)] = 65;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31545)] = 65;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38431)] = 66;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31548)] = 66;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38440)] = 67;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31551)] = 67;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38447)] = 68;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31554)] = 68;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38458)] = 69;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31557)] = 69;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38473)] = 70;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31560)] = 70;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38480)] = 71;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31563)] = 71;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38491)] = 72;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31566)] = 72;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38498)] = 73;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31569)] = 73;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38507)] = 74;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31572)] = 74;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38516)] = 75;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31575)] = 75;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38527)] = 76;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31578)] = 76;
			// Argument 32631 is reassigned to 149 further down, so in the final table 77 is
			// reached only through the string from 31581.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32631)] = 77;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31581)] = 77;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38540)] = 78;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31584)] = 78;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38545)] = 79;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31587)] = 79;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37717)] = 80;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31590)] = 80;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38560)] = 81;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31593)] = 81;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38571)] = 82;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31596)] = 82;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38578)] = 83;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31599)] = 83;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38589)] = 84;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31602)] = 84;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38596)] = 85;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31605)] = 85;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38611)] = 86;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31608)] = 86;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38624)] = 87;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31611)] = 87;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38635)] = 88;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31614)] = 88;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38640)] = 89;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31617)] = 89;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38647)] = 90;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31620)] = 90;
			// Values 91, 92 and 93 get one key each. After 94 the numbering jumps straight to 129,
			// so no key maps to any value from 95 to 128. Code that uses these numbers as
			// positions must not assume a contiguous range.
			nextAddress[AssemblyDesigner.QuoteXmlFile (31623)] = 91;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31642)] = 92;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31649)] = 93;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38656)] = 94;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31670)] = 94;
			// Value 129 is the first after the gap. From here on, every value up to 222 keeps at
			// least one key in the final table.
			nextAddress[AssemblyDesigner.QuoteXmlFile (38671)] = 129;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31691)] = 129;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38688)] = 130;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31712)] = 130;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37616)] = 131;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31721)] = 131;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31738)] = 132;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31790)] = 132;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37599)] = 133;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31755)] = 133;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31762)] = 134;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32741)] = 134;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38701)] = 135;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31775)] = 135;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38710)] = 136;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32326)] = 136;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38725)] = 137;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32917)] = 137;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38736)] = 138;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32434)] = 138;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38747)] = 139;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31855)] = 139;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38766)] = 140;
			// Argument 32610 maps to 140 here but is written again with 184. In the final table,
			// 140 is reached only by the string from 38766, and the 32610 string belongs to 184.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32610)] = 140;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38785)] = 141;
			// Replaces the 13 set near the top for the same argument, so the 31129 string ends up
			// mapped to 141 together with the string from 38785.
			nextAddress[AssemblyDesigner.QuoteXmlFile (31129)] = 141;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38800)] = 142;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32834)] = 142;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38821)] = 143;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32283)] = 143;
			// Values 144 and 145 get a single key each, after which the paired pattern resumes.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32760)] = 144;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32677)] = 145;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38840)] = 146;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32811)] = 146;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37635)] = 147;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32890)] = 147;
			// Argument 32873 gives 148 here but is assigned 183 further down, which leaves 148
			// with only the string from 32240.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32873)] = 148;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32240)] = 148;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38853)] = 149;
			// Overwrites the 77 given to 32631 earlier, so this key ends at 149 alongside the
			// string from 38853.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32631)] = 149;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37660)] = 150;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32022)] = 150;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32041)] = 151;
			nextAddress[AssemblyDesigner.QuoteXmlFile (31993)] = 151;
			// Argument 32728 maps to 152 only until it is written again with 215. After that, 152
			// keeps just the string from 32352.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32728)] = 152;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32352)] = 152;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37582)] = 153;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32587)] = 153;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38878)] = 154;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32488)] = 154;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37765)] = 155;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32135)] = 155;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32164)] = 156;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32707)] = 156;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38901)] = 157;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32662)] = 157;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38924)] = 158;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32784)] = 158;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38949)] = 159;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32204)] = 159;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38978)] = 160;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32991)] = 160;
			nextAddress[AssemblyDesigner.QuoteXmlFile (38989)] = 161;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32936)] = 161;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39006)] = 162;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32949)] = 162;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39023)] = 163;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33015)] = 163;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39046)] = 164;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32972)] = 164;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39075)] = 165;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33004)] = 165;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39096)] = 166;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32429)] = 166;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39113)] = 167;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33028)] = 167;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39138)] = 168;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33100)] = 168;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39149)] = 169;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33045)] = 169;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39178)] = 170;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33058)] = 170;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39207)] = 171;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33081)] = 171;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39226)] = 172;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33168)] = 172;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39251)] = 173;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33113)] = 173;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39276)] = 174;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33126)] = 174;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39291)] = 175;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33149)] = 175;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39312)] = 176;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32655)] = 176;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39323)] = 177;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33181)] = 177;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39340)] = 178;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33249)] = 178;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39367)] = 179;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33194)] = 179;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39396)] = 180;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33207)] = 180;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37702)] = 181;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33262)] = 181;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37750)] = 182;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33230)] = 182;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39425)] = 183;
			// Second write for 32873. This value, 183, is the one that stays once the method
			// returns.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32873)] = 183;
			// Second write for 32610, which moves its string from 140 to 184. The string from
			// 32470 also maps to 184.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32610)] = 184;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32470)] = 184;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39440)] = 185;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33343)] = 185;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39461)] = 186;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33288)] = 186;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39480)] = 187;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33301)] = 187;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39505)] = 188;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33324)] = 188;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39530)] = 189;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33356)] = 189;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39551)] = 190;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32696)] = 190;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39578)] = 191;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32566)] = 191;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37832)] = 192;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33456)] = 192;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39603)] = 193;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33401)] = 193;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39622)] = 194;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33414)] = 194;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39647)] = 195;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33480)] = 195;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39674)] = 196;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33437)] = 196;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37683)] = 197;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33469)] = 197;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39701)] = 198;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32513)] = 198;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39724)] = 199;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33493)] = 199;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39747)] = 200;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33565)] = 200;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39770)] = 201;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33510)] = 201;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39797)] = 202;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33523)] = 202;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39824)] = 203;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33546)] = 203;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39851)] = 204;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33633)] = 204;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39874)] = 205;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33578)] = 205;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39899)] = 206;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33591)] = 206;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39922)] = 207;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33614)] = 207;
			// Value 208 has a single key, from 32866, breaking the pairing once in the upper
			// range.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32866)] = 208;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39937)] = 209;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33646)] = 209;
			nextAddress[AssemblyDesigner.QuoteXmlFile (37722)] = 210;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33714)] = 210;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39958)] = 211;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33659)] = 211;
			nextAddress[AssemblyDesigner.QuoteXmlFile (39979)] = 212;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33672)] = 212;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40000)] = 213;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33727)] = 213;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40021)] = 214;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33695)] = 214;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40046)] = 215;
			// Final write for 32728, so its string maps to 215 together with the string from 40046
			// rather than to 152.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32728)] = 215;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40071)] = 216;
			nextAddress[AssemblyDesigner.QuoteXmlFile (32548)] = 216;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40096)] = 217;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33808)] = 217;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40125)] = 218;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33753)] = 218;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40154)] = 219;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33766)] = 219;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40183)] = 220;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33789)] = 220;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40208)] = 221;
			nextAddress[AssemblyDesigner.QuoteXmlFile (33821)] = 221;
			nextAddress[AssemblyDesigner.QuoteXmlFile (40235)] = 222;
			// The last entry gives 222, the largest value in the table. There are 342 writes;
			// counting the five repeated arguments once leaves at most 337 distinct keys, spread
			// over 189 distinct values that each still have at least one key.
			nextAddress[AssemblyDesigner.QuoteXmlFile (32773)] = 222;
		}
	}
}
