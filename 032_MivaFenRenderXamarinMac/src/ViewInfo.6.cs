/*
 * Builds a static lookup from strings, each obtained by passing an integer id to
 * ActionDictionary.FindView, to small integer values, and stores it in the firstPropStore field.
 * RebuildSelection discards whatever dictionary the field held and fills a fresh one with 342
 * indexer assignments in a fixed order. Two ids in a row usually share one value, so two different
 * strings lead to the same number, while a few values have one id only. The values run from 0 to
 * 94 and then from 129 to 222, and nothing here maps to 95 through 128. Because the indexer
 * overwrites, the order of the lines decides the result whenever two calls yield the same string.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac 
{
	internal partial class ViewInfo : DeploymentCollection
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new contents of
		/// firstPropStore. A second call rebuilds the same table only if FindView returns the same
		/// strings each time, since the keys come from FindView rather than from this code. Each
		/// line costs one FindView call and one dictionary write, and the looked-up strings are not
		/// cached between calls.
		/// </summary>
		static void RebuildSelection()
		{
			// The field points at the new, empty dictionary before any entry is added. Code that
			// reads firstPropStore while this method runs sees only the entries written so far. An
			// exception partway through leaves the field holding that partial table rather than
			// the previous one. The dictionary uses the default string comparer, so keys that
			// differ only in case are distinct.
			firstPropStore = new Dictionary<string, int>();
			// Each line uses the indexer rather than Add, so a key that is already present has its
			// value replaced instead of raising an exception. A null string from FindView would
			// make the indexer throw ArgumentNullException and end the rebuild at that line.
			firstPropStore[ActionDictionary.FindView(30750)] = 0;
			firstPropStore[ActionDictionary.FindView(30761)] = 1;
			// The two-ids-per-value pattern starts here: 37831 and 30774 both map to 2. A lookup
			// of either string returns the same number, so a caller cannot tell from the value
			// which of the two strings was used.
			firstPropStore[ActionDictionary.FindView(37831)] = 2;
			firstPropStore[ActionDictionary.FindView(30774)] = 2;
			firstPropStore[ActionDictionary.FindView(30791)] = 3;
			firstPropStore[ActionDictionary.FindView(37850)] = 4;
			firstPropStore[ActionDictionary.FindView(30812)] = 4;
			firstPropStore[ActionDictionary.FindView(30825)] = 5;
			// Value 6 has a single id, as do 0, 1, 3, 5, 8 and 9. Whether a value gets one id or
			// two is set line by line, not by any rule in the code.
			firstPropStore[ActionDictionary.FindView(30840)] = 6;
			firstPropStore[ActionDictionary.FindView(37873)] = 7;
			firstPropStore[ActionDictionary.FindView(31614)] = 7;
			firstPropStore[ActionDictionary.FindView(30880)] = 8;
			firstPropStore[ActionDictionary.FindView(30899)] = 9;
			firstPropStore[ActionDictionary.FindView(37890)] = 10;
			firstPropStore[ActionDictionary.FindView(30920)] = 10;
			firstPropStore[ActionDictionary.FindView(30937)] = 11;
			firstPropStore[ActionDictionary.FindView(30946)] = 12;
			firstPropStore[ActionDictionary.FindView(32662)] = 13;
			// Id 30957 is written here with 13 and again much later with 141. If FindView returns
			// the same string for both calls, the later assignment is the one that stands, and 13
			// stays reachable only through 32662 on the line above.
			firstPropStore[ActionDictionary.FindView(30957)] = 13;
			// From 14 through 31 each value has exactly one id, with the ids rising from 30970 to
			// 31149.
			firstPropStore[ActionDictionary.FindView(30970)] = 14;
			firstPropStore[ActionDictionary.FindView(30983)] = 15;
			firstPropStore[ActionDictionary.FindView(30994)] = 16;
			firstPropStore[ActionDictionary.FindView(31003)] = 17;
			firstPropStore[ActionDictionary.FindView(31010)] = 18;
			firstPropStore[ActionDictionary.FindView(31017)] = 19;
			firstPropStore[ActionDictionary.FindView(31028)] = 20;
			firstPropStore[ActionDictionary.FindView(31037)] = 21;
			firstPropStore[ActionDictionary.FindView(31046)] = 22;
			firstPropStore[ActionDictionary.FindView(31053)] = 23;
			firstPropStore[ActionDictionary.FindView(31064)] = 24;
			firstPropStore[ActionDictionary.FindView(31075)] = 25;
			firstPropStore[ActionDictionary.FindView(31084)] = 26;
			firstPropStore[ActionDictionary.FindView(31095)] = 27;
			firstPropStore[ActionDictionary.FindView(31114)] = 28;
			firstPropStore[ActionDictionary.FindView(31123)] = 29;
			firstPropStore[ActionDictionary.FindView(31134)] = 30;
			firstPropStore[ActionDictionary.FindView(31149)] = 31;
			// Pairs from here on usually put a larger id first and a smaller one second, both
			// given the same value. Some pairs, such as 31545 and 31597, do not follow this order,
			// so nothing should rely on the size of an id to tell the pair members apart.
			firstPropStore[ActionDictionary.FindView(37915)] = 32;
			firstPropStore[ActionDictionary.FindView(31166)] = 32;
			firstPropStore[ActionDictionary.FindView(37934)] = 33;
			firstPropStore[ActionDictionary.FindView(31171)] = 33;
			firstPropStore[ActionDictionary.FindView(37945)] = 34;
			firstPropStore[ActionDictionary.FindView(31174)] = 34;
			firstPropStore[ActionDictionary.FindView(37954)] = 35;
			firstPropStore[ActionDictionary.FindView(31177)] = 35;
			firstPropStore[ActionDictionary.FindView(37595)] = 36;
			firstPropStore[ActionDictionary.FindView(31180)] = 36;
			firstPropStore[ActionDictionary.FindView(37961)] = 37;
			firstPropStore[ActionDictionary.FindView(31183)] = 37;
			firstPropStore[ActionDictionary.FindView(37976)] = 38;
			firstPropStore[ActionDictionary.FindView(31186)] = 38;
			firstPropStore[ActionDictionary.FindView(37983)] = 39;
			firstPropStore[ActionDictionary.FindView(31189)] = 39;
			firstPropStore[ActionDictionary.FindView(37994)] = 40;
			// Id 166 is far below the other ids in the table, as is 163 further down. It is passed
			// to FindView like any other id, and its result maps to 40.
			firstPropStore[ActionDictionary.FindView(166)] = 40;
			firstPropStore[ActionDictionary.FindView(38001)] = 41;
			firstPropStore[ActionDictionary.FindView(31192)] = 41;
			firstPropStore[ActionDictionary.FindView(38010)] = 42;
			firstPropStore[ActionDictionary.FindView(31195)] = 42;
			firstPropStore[ActionDictionary.FindView(38023)] = 43;
			firstPropStore[ActionDictionary.FindView(31198)] = 43;
			firstPropStore[ActionDictionary.FindView(38034)] = 44;
			firstPropStore[ActionDictionary.FindView(31201)] = 44;
			firstPropStore[ActionDictionary.FindView(38047)] = 45;
			firstPropStore[ActionDictionary.FindView(31204)] = 45;
			firstPropStore[ActionDictionary.FindView(38052)] = 46;
			firstPropStore[ActionDictionary.FindView(31207)] = 46;
			firstPropStore[ActionDictionary.FindView(38057)] = 47;
			firstPropStore[ActionDictionary.FindView(31210)] = 47;
			firstPropStore[ActionDictionary.FindView(38072)] = 48;
			firstPropStore[ActionDictionary.FindView(31213)] = 48;
			firstPropStore[ActionDictionary.FindView(38077)] = 49;
			firstPropStore[ActionDictionary.FindView(31216)] = 49;
			firstPropStore[ActionDictionary.FindView(38088)] = 50;
			firstPropStore[ActionDictionary.FindView(31219)] = 50;
			firstPropStore[ActionDictionary.FindView(38095)] = 51;
			firstPropStore[ActionDictionary.FindView(31222)] = 51;
			firstPropStore[ActionDictionary.FindView(38106)] = 52;
			firstPropStore[ActionDictionary.FindView(31225)] = 52;
			firstPropStore[ActionDictionary.FindView(38113)] = 53;
			firstPropStore[ActionDictionary.FindView(31228)] = 53;
			firstPropStore[ActionDictionary.FindView(38128)] = 54;
			firstPropStore[ActionDictionary.FindView(163)] = 54;
			firstPropStore[ActionDictionary.FindView(37546)] = 55;
			firstPropStore[ActionDictionary.FindView(31231)] = 55;
			firstPropStore[ActionDictionary.FindView(38141)] = 56;
			firstPropStore[ActionDictionary.FindView(30680)] = 56;
			firstPropStore[ActionDictionary.FindView(38146)] = 57;
			firstPropStore[ActionDictionary.FindView(31234)] = 57;
			firstPropStore[ActionDictionary.FindView(38153)] = 58;
			firstPropStore[ActionDictionary.FindView(31237)] = 58;
			// Value 59 has a single id, which breaks the run of pairs; the same happens at 61, 63,
			// and later at 91 to 93.
			firstPropStore[ActionDictionary.FindView(31240)] = 59;
			firstPropStore[ActionDictionary.FindView(38162)] = 60;
			firstPropStore[ActionDictionary.FindView(31263)] = 60;
			firstPropStore[ActionDictionary.FindView(31282)] = 61;
			firstPropStore[ActionDictionary.FindView(38181)] = 62;
			firstPropStore[ActionDictionary.FindView(31307)] = 62;
			firstPropStore[ActionDictionary.FindView(31330)] = 63;
			firstPropStore[ActionDictionary.FindView(38208)] = 64;
			firstPropStore[ActionDictionary.FindView(32036)] = 64;
			firstPropStore[ActionDictionary.FindView(38227)] = 65;
			firstPropStore[ActionDictionary.FindView(31370)] = 65;
			firstPropStore[ActionDictionary.FindView(38238)] = 66;
			firstPropStore[ActionDictionary.FindView(31373)] = 66;
			firstPropStore[ActionDictionary.FindView(38247)] = 67;
			firstPropStore[ActionDictionary.FindView(30689)] = 67;
			firstPropStore[ActionDictionary.FindView(38254)] = 68;
			firstPropStore[ActionDictionary.FindView(31376)] = 68;
			firstPropStore[ActionDictionary.FindView(38265)] = 69;
			firstPropStore[ActionDictionary.FindView(31379)] = 69;
			firstPropStore[ActionDictionary.FindView(38280)] = 70;
			firstPropStore[ActionDictionary.FindView(31382)] = 70;
			firstPropStore[ActionDictionary.FindView(38287)] = 71;
			firstPropStore[ActionDictionary.FindView(31385)] = 71;
			firstPropStore[ActionDictionary.FindView(38298)] = 72;
			firstPropStore[ActionDictionary.FindView(30698)] = 72;
			firstPropStore[ActionDictionary.FindView(38305)] = 73;
			firstPropStore[ActionDictionary.FindView(31388)] = 73;
			firstPropStore[ActionDictionary.FindView(38314)] = 74;
			firstPropStore[ActionDictionary.FindView(31391)] = 74;
			firstPropStore[ActionDictionary.FindView(38323)] = 75;
			firstPropStore[ActionDictionary.FindView(31394)] = 75;
			firstPropStore[ActionDictionary.FindView(38334)] = 76;
			firstPropStore[ActionDictionary.FindView(30686)] = 76;
			// Id 32438 gives 77 here and is used again later for 149. As with 30957, if both calls
			// return the same string the later write wins, so 77 stays reachable only through
			// 30683.
			firstPropStore[ActionDictionary.FindView(32438)] = 77;
			firstPropStore[ActionDictionary.FindView(30683)] = 77;
			firstPropStore[ActionDictionary.FindView(38347)] = 78;
			firstPropStore[ActionDictionary.FindView(31397)] = 78;
			firstPropStore[ActionDictionary.FindView(38352)] = 79;
			firstPropStore[ActionDictionary.FindView(31400)] = 79;
			firstPropStore[ActionDictionary.FindView(37524)] = 80;
			firstPropStore[ActionDictionary.FindView(31403)] = 80;
			firstPropStore[ActionDictionary.FindView(38367)] = 81;
			firstPropStore[ActionDictionary.FindView(31406)] = 81;
			firstPropStore[ActionDictionary.FindView(38378)] = 82;
			firstPropStore[ActionDictionary.FindView(31409)] = 82;
			firstPropStore[ActionDictionary.FindView(38385)] = 83;
			firstPropStore[ActionDictionary.FindView(31412)] = 83;
			firstPropStore[ActionDictionary.FindView(38396)] = 84;
			firstPropStore[ActionDictionary.FindView(31415)] = 84;
			firstPropStore[ActionDictionary.FindView(38403)] = 85;
			firstPropStore[ActionDictionary.FindView(31418)] = 85;
			firstPropStore[ActionDictionary.FindView(38418)] = 86;
			firstPropStore[ActionDictionary.FindView(30692)] = 86;
			firstPropStore[ActionDictionary.FindView(38431)] = 87;
			firstPropStore[ActionDictionary.FindView(31421)] = 87;
			firstPropStore[ActionDictionary.FindView(38442)] = 88;
			firstPropStore[ActionDictionary.FindView(31424)] = 88;
			firstPropStore[ActionDictionary.FindView(38447)] = 89;
			firstPropStore[ActionDictionary.FindView(30695)] = 89;
			firstPropStore[ActionDictionary.FindView(38454)] = 90;
			firstPropStore[ActionDictionary.FindView(31427)] = 90;
			firstPropStore[ActionDictionary.FindView(31430)] = 91;
			firstPropStore[ActionDictionary.FindView(31449)] = 92;
			firstPropStore[ActionDictionary.FindView(31456)] = 93;
			// Value 94 is the last one before the jump, because the next line starts at 129. No
			// value from 95 to 128 is produced by this method, so a lookup expecting one of them
			// finds no entry from here.
			firstPropStore[ActionDictionary.FindView(38463)] = 94;
			firstPropStore[ActionDictionary.FindView(31477)] = 94;
			// Numbering restarts at 129 and climbs by one per pair up to 222. The exceptions are
			// 144, 145 and 208, which each have a single id.
			firstPropStore[ActionDictionary.FindView(38478)] = 129;
			firstPropStore[ActionDictionary.FindView(31498)] = 129;
			firstPropStore[ActionDictionary.FindView(38495)] = 130;
			firstPropStore[ActionDictionary.FindView(31519)] = 130;
			firstPropStore[ActionDictionary.FindView(37423)] = 131;
			firstPropStore[ActionDictionary.FindView(31528)] = 131;
			firstPropStore[ActionDictionary.FindView(31545)] = 132;
			firstPropStore[ActionDictionary.FindView(31597)] = 132;
			firstPropStore[ActionDictionary.FindView(37406)] = 133;
			firstPropStore[ActionDictionary.FindView(31562)] = 133;
			firstPropStore[ActionDictionary.FindView(31569)] = 134;
			firstPropStore[ActionDictionary.FindView(32548)] = 134;
			firstPropStore[ActionDictionary.FindView(38508)] = 135;
			firstPropStore[ActionDictionary.FindView(31582)] = 135;
			firstPropStore[ActionDictionary.FindView(38517)] = 136;
			firstPropStore[ActionDictionary.FindView(32133)] = 136;
			firstPropStore[ActionDictionary.FindView(38532)] = 137;
			firstPropStore[ActionDictionary.FindView(32724)] = 137;
			firstPropStore[ActionDictionary.FindView(38543)] = 138;
			firstPropStore[ActionDictionary.FindView(32241)] = 138;
			firstPropStore[ActionDictionary.FindView(38554)] = 139;
			firstPropStore[ActionDictionary.FindView(31662)] = 139;
			firstPropStore[ActionDictionary.FindView(38573)] = 140;
			firstPropStore[ActionDictionary.FindView(32417)] = 140;
			firstPropStore[ActionDictionary.FindView(38592)] = 141;
			// This is the second use of 30957, now with 141. If it yields the same string as on
			// the earlier line, it overwrites the 13 set there, and because the rebuild always
			// runs top to bottom, 141 is the value that remains.
			firstPropStore[ActionDictionary.FindView(30957)] = 141;
			firstPropStore[ActionDictionary.FindView(38607)] = 142;
			firstPropStore[ActionDictionary.FindView(32641)] = 142;
			firstPropStore[ActionDictionary.FindView(38628)] = 143;
			firstPropStore[ActionDictionary.FindView(32090)] = 143;
			firstPropStore[ActionDictionary.FindView(32567)] = 144;
			firstPropStore[ActionDictionary.FindView(32484)] = 145;
			firstPropStore[ActionDictionary.FindView(38647)] = 146;
			firstPropStore[ActionDictionary.FindView(32618)] = 146;
			firstPropStore[ActionDictionary.FindView(37442)] = 147;
			firstPropStore[ActionDictionary.FindView(32697)] = 147;
			// Id 32680 first appears here with 148 and is assigned again later with 183, so moving
			// either line changes which value survives for its string.
			firstPropStore[ActionDictionary.FindView(32680)] = 148;
			firstPropStore[ActionDictionary.FindView(32047)] = 148;
			firstPropStore[ActionDictionary.FindView(38660)] = 149;
			// Id 32438 is reused here; with the same string, this replaces the earlier 77 with
			// 149.
			firstPropStore[ActionDictionary.FindView(32438)] = 149;
			firstPropStore[ActionDictionary.FindView(37467)] = 150;
			firstPropStore[ActionDictionary.FindView(31829)] = 150;
			firstPropStore[ActionDictionary.FindView(31848)] = 151;
			firstPropStore[ActionDictionary.FindView(31800)] = 151;
			// Id 32535 first maps to 152 here and is written again later with 215. If both calls
			// give the same string, 152 stays reachable only through 32159.
			firstPropStore[ActionDictionary.FindView(32535)] = 152;
			firstPropStore[ActionDictionary.FindView(32159)] = 152;
			firstPropStore[ActionDictionary.FindView(37389)] = 153;
			firstPropStore[ActionDictionary.FindView(32394)] = 153;
			firstPropStore[ActionDictionary.FindView(38685)] = 154;
			firstPropStore[ActionDictionary.FindView(32295)] = 154;
			firstPropStore[ActionDictionary.FindView(37572)] = 155;
			firstPropStore[ActionDictionary.FindView(31942)] = 155;
			firstPropStore[ActionDictionary.FindView(31971)] = 156;
			firstPropStore[ActionDictionary.FindView(32514)] = 156;
			firstPropStore[ActionDictionary.FindView(38708)] = 157;
			firstPropStore[ActionDictionary.FindView(32469)] = 157;
			firstPropStore[ActionDictionary.FindView(38731)] = 158;
			firstPropStore[ActionDictionary.FindView(32591)] = 158;
			firstPropStore[ActionDictionary.FindView(38756)] = 159;
			firstPropStore[ActionDictionary.FindView(32011)] = 159;
			firstPropStore[ActionDictionary.FindView(38785)] = 160;
			firstPropStore[ActionDictionary.FindView(32798)] = 160;
			firstPropStore[ActionDictionary.FindView(38796)] = 161;
			firstPropStore[ActionDictionary.FindView(32743)] = 161;
			firstPropStore[ActionDictionary.FindView(38813)] = 162;
			firstPropStore[ActionDictionary.FindView(32756)] = 162;
			firstPropStore[ActionDictionary.FindView(38830)] = 163;
			firstPropStore[ActionDictionary.FindView(32822)] = 163;
			firstPropStore[ActionDictionary.FindView(38853)] = 164;
			firstPropStore[ActionDictionary.FindView(32779)] = 164;
			firstPropStore[ActionDictionary.FindView(38882)] = 165;
			firstPropStore[ActionDictionary.FindView(32811)] = 165;
			firstPropStore[ActionDictionary.FindView(38903)] = 166;
			firstPropStore[ActionDictionary.FindView(32236)] = 166;
			firstPropStore[ActionDictionary.FindView(38920)] = 167;
			firstPropStore[ActionDictionary.FindView(32835)] = 167;
			firstPropStore[ActionDictionary.FindView(38945)] = 168;
			firstPropStore[ActionDictionary.FindView(32907)] = 168;
			firstPropStore[ActionDictionary.FindView(38956)] = 169;
			firstPropStore[ActionDictionary.FindView(32852)] = 169;
			firstPropStore[ActionDictionary.FindView(38985)] = 170;
			firstPropStore[ActionDictionary.FindView(32865)] = 170;
			firstPropStore[ActionDictionary.FindView(39014)] = 171;
			firstPropStore[ActionDictionary.FindView(32888)] = 171;
			firstPropStore[ActionDictionary.FindView(39033)] = 172;
			firstPropStore[ActionDictionary.FindView(32975)] = 172;
			firstPropStore[ActionDictionary.FindView(39058)] = 173;
			firstPropStore[ActionDictionary.FindView(32920)] = 173;
			firstPropStore[ActionDictionary.FindView(39083)] = 174;
			firstPropStore[ActionDictionary.FindView(32933)] = 174;
			firstPropStore[ActionDictionary.FindView(39098)] = 175;
			firstPropStore[ActionDictionary.FindView(32956)] = 175;
			firstPropStore[ActionDictionary.FindView(39119)] = 176;
			firstPropStore[ActionDictionary.FindView(32462)] = 176;
			firstPropStore[ActionDictionary.FindView(39130)] = 177;
			firstPropStore[ActionDictionary.FindView(32988)] = 177;
			firstPropStore[ActionDictionary.FindView(39147)] = 178;
			firstPropStore[ActionDictionary.FindView(33056)] = 178;
			firstPropStore[ActionDictionary.FindView(39174)] = 179;
			firstPropStore[ActionDictionary.FindView(33001)] = 179;
			firstPropStore[ActionDictionary.FindView(39203)] = 180;
			firstPropStore[ActionDictionary.FindView(33014)] = 180;
			firstPropStore[ActionDictionary.FindView(37509)] = 181;
			firstPropStore[ActionDictionary.FindView(33069)] = 181;
			firstPropStore[ActionDictionary.FindView(37557)] = 182;
			firstPropStore[ActionDictionary.FindView(33037)] = 182;
			firstPropStore[ActionDictionary.FindView(39232)] = 183;
			// This reuse of 32680 replaces the 148 from its earlier line with 183 when both calls
			// return the same string. In that case 148 stays reachable only through 32047.
			firstPropStore[ActionDictionary.FindView(32680)] = 183;
			// Id 32417 was written with 140 earlier and is written again here with 184. When both
			// calls give the same string, its key ends the rebuild at 184, and 140 stays reachable
			// only through 38573.
			firstPropStore[ActionDictionary.FindView(32417)] = 184;
			firstPropStore[ActionDictionary.FindView(32277)] = 184;
			firstPropStore[ActionDictionary.FindView(39247)] = 185;
			firstPropStore[ActionDictionary.FindView(33150)] = 185;
			firstPropStore[ActionDictionary.FindView(39268)] = 186;
			firstPropStore[ActionDictionary.FindView(33095)] = 186;
			firstPropStore[ActionDictionary.FindView(39287)] = 187;
			firstPropStore[ActionDictionary.FindView(33108)] = 187;
			firstPropStore[ActionDictionary.FindView(39312)] = 188;
			firstPropStore[ActionDictionary.FindView(33131)] = 188;
			firstPropStore[ActionDictionary.FindView(39337)] = 189;
			firstPropStore[ActionDictionary.FindView(33163)] = 189;
			firstPropStore[ActionDictionary.FindView(39358)] = 190;
			firstPropStore[ActionDictionary.FindView(32503)] = 190;
			firstPropStore[ActionDictionary.FindView(39385)] = 191;
			firstPropStore[ActionDictionary.FindView(32373)] = 191;
			firstPropStore[ActionDictionary.FindView(37639)] = 192;
			firstPropStore[ActionDictionary.FindView(33263)] = 192;
			firstPropStore[ActionDictionary.FindView(39410)] = 193;
			firstPropStore[ActionDictionary.FindView(33208)] = 193;
			firstPropStore[ActionDictionary.FindView(39429)] = 194;
			firstPropStore[ActionDictionary.FindView(33221)] = 194;
			firstPropStore[ActionDictionary.FindView(39454)] = 195;
			firstPropStore[ActionDictionary.FindView(33287)] = 195;
			firstPropStore[ActionDictionary.FindView(39481)] = 196;
			firstPropStore[ActionDictionary.FindView(33244)] = 196;
			firstPropStore[ActionDictionary.FindView(37490)] = 197;
			firstPropStore[ActionDictionary.FindView(33276)] = 197;
			firstPropStore[ActionDictionary.FindView(39508)] = 198;
			firstPropStore[ActionDictionary.FindView(32320)] = 198;
			firstPropStore[ActionDictionary.FindView(39531)] = 199;
			firstPropStore[ActionDictionary.FindView(33300)] = 199;
			firstPropStore[ActionDictionary.FindView(39554)] = 200;
			firstPropStore[ActionDictionary.FindView(33372)] = 200;
			firstPropStore[ActionDictionary.FindView(39577)] = 201;
			firstPropStore[ActionDictionary.FindView(33317)] = 201;
			firstPropStore[ActionDictionary.FindView(39604)] = 202;
			firstPropStore[ActionDictionary.FindView(33330)] = 202;
			firstPropStore[ActionDictionary.FindView(39631)] = 203;
			firstPropStore[ActionDictionary.FindView(33353)] = 203;
			firstPropStore[ActionDictionary.FindView(39658)] = 204;
			firstPropStore[ActionDictionary.FindView(33440)] = 204;
			firstPropStore[ActionDictionary.FindView(39681)] = 205;
			firstPropStore[ActionDictionary.FindView(33385)] = 205;
			firstPropStore[ActionDictionary.FindView(39706)] = 206;
			firstPropStore[ActionDictionary.FindView(33398)] = 206;
			firstPropStore[ActionDictionary.FindView(39729)] = 207;
			firstPropStore[ActionDictionary.FindView(33421)] = 207;
			// Value 208 has one id, so lookups that should yield 208 depend on this single
			// FindView result.
			firstPropStore[ActionDictionary.FindView(32673)] = 208;
			firstPropStore[ActionDictionary.FindView(39744)] = 209;
			firstPropStore[ActionDictionary.FindView(33453)] = 209;
			firstPropStore[ActionDictionary.FindView(37529)] = 210;
			firstPropStore[ActionDictionary.FindView(33521)] = 210;
			firstPropStore[ActionDictionary.FindView(39765)] = 211;
			firstPropStore[ActionDictionary.FindView(33466)] = 211;
			firstPropStore[ActionDictionary.FindView(39786)] = 212;
			firstPropStore[ActionDictionary.FindView(33479)] = 212;
			firstPropStore[ActionDictionary.FindView(39807)] = 213;
			firstPropStore[ActionDictionary.FindView(33534)] = 213;
			firstPropStore[ActionDictionary.FindView(39828)] = 214;
			firstPropStore[ActionDictionary.FindView(33502)] = 214;
			firstPropStore[ActionDictionary.FindView(39853)] = 215;
			// This is the second write for 32535; when the string matches, it replaces 152 with
			// 215. It is the last reused id in the table.
			firstPropStore[ActionDictionary.FindView(32535)] = 215;
			firstPropStore[ActionDictionary.FindView(39878)] = 216;
			firstPropStore[ActionDictionary.FindView(32355)] = 216;
			firstPropStore[ActionDictionary.FindView(39903)] = 217;
			firstPropStore[ActionDictionary.FindView(33615)] = 217;
			firstPropStore[ActionDictionary.FindView(39932)] = 218;
			firstPropStore[ActionDictionary.FindView(33560)] = 218;
			firstPropStore[ActionDictionary.FindView(39961)] = 219;
			firstPropStore[ActionDictionary.FindView(33573)] = 219;
			firstPropStore[ActionDictionary.FindView(39990)] = 220;
			firstPropStore[ActionDictionary.FindView(33596)] = 220;
			firstPropStore[ActionDictionary.FindView(40015)] = 221;
			firstPropStore[ActionDictionary.FindView(33628)] = 221;
			// The final pair sets the largest value, 222. Only after this line does firstPropStore
			// hold every entry written by this method.
			firstPropStore[ActionDictionary.FindView(40042)] = 222;
			firstPropStore[ActionDictionary.FindView(32580)] = 222;
		}
	}
}
