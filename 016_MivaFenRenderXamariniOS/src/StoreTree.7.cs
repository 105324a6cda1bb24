/*
 * Builds the static fontCollection map from strings to integer codes. Every key is the string
 * StubStream.ResolveQueue returns for an integer id, and every value is the literal written beside
 * it. SplitDomain replaces whatever map fontCollection held with a new Dictionary, then fills it
 * in one straight pass of indexer assignments with no branches or loops. Many codes get two keys,
 * so two different ids lead to the same number, while some codes get only one key. The codes climb
 * from 0 to 94, skip 95 through 128, and continue from 129 to 222.
 */
using ObjCRuntime;
using Foundation;
using System.Collections.Generic;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class StoreTree : EditorHelper
	{
		/// <summary>
		/// intiialize font name collection.
		/// </summary>
		private static void SplitDomain()
		{
			// A fresh Dictionary is created on every call, so the map holds only this method's
			// entries. Anything added to the previous map is dropped when the field is reassigned,
			// though code still holding the old reference keeps seeing that old dictionary. The
			// field points at the empty dictionary before the first entry is written, so code
			// reading fontCollection while this method runs sees only the entries written so far.
			// No comparer is passed, so keys match by the default ordinal, case-sensitive string
			// equality.
			fontCollection = new Dictionary<string, int>();
// The text of each key is decided by StubStream.ResolveQueue for the given id, not in this file.
// Entries go in through the indexer rather than Add, so writing a key that is already present
// replaces its value instead of throwing. If two ids resolve to equal strings, the later line in
// this list decides the stored code. Code 0 here and code 1 on the next line each get a single
// key.
fontCollection[StubStream.ResolveQueue(30750)] = 0;
fontCollection[StubStream.ResolveQueue(30761)] = 1;
// This line and the next give code 2 two keys, the strings for ids 37831 and 30774, when those
// strings differ. In most such pairs the first id is above 37000 and the second is between 30000
// and 34000, but the map does not depend on that order.
fontCollection[StubStream.ResolveQueue(37831)] = 2;
fontCollection[StubStream.ResolveQueue(30774)] = 2;
fontCollection[StubStream.ResolveQueue(30791)] = 3;
fontCollection[StubStream.ResolveQueue(37850)] = 4;
fontCollection[StubStream.ResolveQueue(30812)] = 4;
fontCollection[StubStream.ResolveQueue(30825)] = 5;
fontCollection[StubStream.ResolveQueue(30840)] = 6;
// Example: looking up the string for id 37873 or the string for id 31614 gives 7, and the string
// for id 30880 two lines below gives 8.
fontCollection[StubStream.ResolveQueue(37873)] = 7;
fontCollection[StubStream.ResolveQueue(31614)] = 7;
fontCollection[StubStream.ResolveQueue(30880)] = 8;
fontCollection[StubStream.ResolveQueue(30899)] = 9;
fontCollection[StubStream.ResolveQueue(37890)] = 10;
fontCollection[StubStream.ResolveQueue(30920)] = 10;
fontCollection[StubStream.ResolveQueue(30937)] = 11;
fontCollection[StubStream.ResolveQueue(30946)] = 12;
fontCollection[StubStream.ResolveQueue(32662)] = 13;
fontCollection[StubStream.ResolveQueue(30957)] = 13;
// From code 14 through code 31 each code has exactly one key. These eighteen consecutive lines add
// eighteen distinct codes, one per line.
fontCollection[StubStream.ResolveQueue(30970)] = 14;
fontCollection[StubStream.ResolveQueue(30983)] = 15;
fontCollection[StubStream.ResolveQueue(30994)] = 16;
fontCollection[StubStream.ResolveQueue(31003)] = 17;
fontCollection[StubStream.ResolveQueue(31010)] = 18;
fontCollection[StubStream.ResolveQueue(31017)] = 19;
fontCollection[StubStream.ResolveQueue(31028)] = 20;
fontCollection[StubStream.ResolveQueue(31037)] = 21;
fontCollection[StubStream.ResolveQueue(31046)] = 22;
fontCollection[StubStream.ResolveQueue(31053)] = 23;
fontCollection[StubStream.ResolveQueue(31064)] = 24;
fontCollection[StubStream.ResolveQueue(31075)] = 25;
fontCollection[StubStream.ResolveQueue(31084)] = 26;
fontCollection[StubStream.ResolveQueue(31095)] = 27;
fontCollection[StubStream.ResolveQueue(31114)] = 28;
fontCollection[StubStream.ResolveQueue(31123)] = 29;
fontCollection[StubStream.ResolveQueue(31134)] = 30;
fontCollection[StubStream.ResolveQueue(31149)] = 31;
// From code 32 the list returns to pairs. Two consecutive lines share each code up to 58, giving
// two lookup strings for the same number.
fontCollection[StubStream.ResolveQueue(37915)] = 32;
fontCollection[StubStream.ResolveQueue(31166)] = 32;
fontCollection[StubStream.ResolveQueue(37934)] = 33;
fontCollection[StubStream.ResolveQueue(31171)] = 33;
fontCollection[StubStream.ResolveQueue(37945)] = 34;
fontCollection[StubStream.ResolveQueue(31174)] = 34;
fontCollection[StubStream.ResolveQueue(37954)] = 35;
fontCollection[StubStream.ResolveQueue(31177)] = 35;
fontCollection[StubStream.ResolveQueue(37595)] = 36;
fontCollection[StubStream.ResolveQueue(31180)] = 36;
fontCollection[StubStream.ResolveQueue(37961)] = 37;
fontCollection[StubStream.ResolveQueue(31183)] = 37;
fontCollection[StubStream.ResolveQueue(37976)] = 38;
fontCollection[StubStream.ResolveQueue(31186)] = 38;
fontCollection[StubStream.ResolveQueue(37983)] = 39;
fontCollection[StubStream.ResolveQueue(31189)] = 39;
fontCollection[StubStream.ResolveQueue(37994)] = 40;
// Ids are not confined to one range: this entry and the one for id 163 further down use small ids,
// while their partners use ids above 37000. The id alone does not show which code an entry lands
// on; only the literal beside it does.
fontCollection[StubStream.ResolveQueue(166)] = 40;
fontCollection[StubStream.ResolveQueue(38001)] = 41;
fontCollection[StubStream.ResolveQueue(31192)] = 41;
fontCollection[StubStream.ResolveQueue(38010)] = 42;
fontCollection[StubStream.ResolveQueue(31195)] = 42;
fontCollection[StubStream.ResolveQueue(38023)] = 43;
fontCollection[StubStream.ResolveQueue(31198)] = 43;
fontCollection[StubStream.ResolveQueue(38034)] = 44;
fontCollection[StubStream.ResolveQueue(31201)] = 44;
fontCollection[StubStream.ResolveQueue(38047)] = 45;
fontCollection[StubStream.ResolveQueue(31204)] = 45;
fontCollection[StubStream.ResolveQueue(38052)] = 46;
fontCollection[StubStream.ResolveQueue(31207)] = 46;
fontCollection[StubStream.ResolveQueue(38057)] = 47;
fontCollection[StubStream.ResolveQueue(31210)] = 47;
fontCollection[StubStream.ResolveQueue(38072)] = 48;
fontCollection[StubStream.ResolveQueue(31213)] = 48;
fontCollection[StubStream.ResolveQueue(38077)] = 49;
fontCollection[StubStream.ResolveQueue(31216)] = 49;
fontCollection[StubStream.ResolveQueue(38088)] = 50;
fontCollection[StubStream.ResolveQueue(31219)] = 50;
fontCollection[StubStream.ResolveQueue(38095)] = 51;
fontCollection[StubStream.ResolveQueue(31222)] = 51;
fontCollection[StubStream.ResolveQueue(38106)] = 52;
fontCollection[StubStream.ResolveQueue(31225)] = 52;
fontCollection[StubStream.ResolveQueue(38113)] = 53;
fontCollection[StubStream.ResolveQueue(31228)] = 53;
fontCollection[StubStream.ResolveQueue(38128)] = 54;
fontCollection[StubStream.ResolveQueue(163)] = 54;
// Code 55 pairs an id in the 37000s with one in the 31000s, and code 56 pairs one in the 38000s
// with one in the 30000s. The two ids in a pair need not be close to each other or to their
// neighbours.
fontCollection[StubStream.ResolveQueue(37546)] = 55;
fontCollection[StubStream.ResolveQueue(31231)] = 55;
fontCollection[StubStream.ResolveQueue(38141)] = 56;
fontCollection[StubStream.ResolveQueue(30680)] = 56;
fontCollection[StubStream.ResolveQueue(38146)] = 57;
fontCollection[StubStream.ResolveQueue(31234)] = 57;
fontCollection[StubStream.ResolveQueue(38153)] = 58;
fontCollection[StubStream.ResolveQueue(31237)] = 58;
// Code 59 has a single key, as do 61 and 63 just below. The pairs around them keep step because
// each code sits on its own one or two lines in ascending order, so a code can be found by
// scanning for its number.
fontCollection[StubStream.ResolveQueue(31240)] = 59;
fontCollection[StubStream.ResolveQueue(38162)] = 60;
fontCollection[StubStream.ResolveQueue(31263)] = 60;
fontCollection[StubStream.ResolveQueue(31282)] = 61;
fontCollection[StubStream.ResolveQueue(38181)] = 62;
fontCollection[StubStream.ResolveQueue(31307)] = 62;
fontCollection[StubStream.ResolveQueue(31330)] = 63;
fontCollection[StubStream.ResolveQueue(38208)] = 64;
fontCollection[StubStream.ResolveQueue(32036)] = 64;
fontCollection[StubStream.ResolveQueue(38227)] = 65;
fontCollection[StubStream.ResolveQueue(31370)] = 65;
fontCollection[StubStream.ResolveQueue(38238)] = 66;
fontCollection[StubStream.ResolveQueue(31373)] = 66;
fontCollection[StubStream.ResolveQueue(38247)] = 67;
fontCollection[StubStream.ResolveQueue(30689)] = 67;
fontCollection[StubStream.ResolveQueue(38254)] = 68;
fontCollection[StubStream.ResolveQueue(31376)] = 68;
fontCollection[StubStream.ResolveQueue(38265)] = 69;
fontCollection[StubStream.ResolveQueue(31379)] = 69;
fontCollection[StubStream.ResolveQueue(38280)] = 70;
fontCollection[StubStream.ResolveQueue(31382)] = 70;
fontCollection[StubStream.ResolveQueue(38287)] = 71;
fontCollection[StubStream.ResolveQueue(31385)] = 71;
fontCollection[StubStream.ResolveQueue(38298)] = 72;
fontCollection[StubStream.ResolveQueue(30698)] = 72;
fontCollection[StubStream.ResolveQueue(38305)] = 73;
fontCollection[StubStream.ResolveQueue(31388)] = 73;
fontCollection[StubStream.ResolveQueue(38314)] = 74;
fontCollection[StubStream.ResolveQueue(31391)] = 74;
fontCollection[StubStream.ResolveQueue(38323)] = 75;
fontCollection[StubStream.ResolveQueue(31394)] = 75;
fontCollection[StubStream.ResolveQueue(38334)] = 76;
fontCollection[StubStream.ResolveQueue(30686)] = 76;
fontCollection[StubStream.ResolveQueue(32438)] = 77;
fontCollection[StubStream.ResolveQueue(30683)] = 77;
fontCollection[StubStream.ResolveQueue(38347)] = 78;
fontCollection[StubStream.ResolveQueue(31397)] = 78;
fontCollection[StubStream.ResolveQueue(38352)] = 79;
fontCollection[StubStream.ResolveQueue(31400)] = 79;
// The first ids are not strictly increasing either: 37524 sits between 38352 and 38367. Id order
// therefore cannot be used to find an entry. The code literals, which never decrease down the
// list, give the reliable order.
fontCollection[StubStream.ResolveQueue(37524)] = 80;
fontCollection[StubStream.ResolveQueue(31403)] = 80;
fontCollection[StubStream.ResolveQueue(38367)] = 81;
fontCollection[StubStream.ResolveQueue(31406)] = 81;
fontCollection[StubStream.ResolveQueue(38378)] = 82;
fontCollection[StubStream.ResolveQueue(31409)] = 82;
fontCollection[StubStream.ResolveQueue(38385)] = 83;
fontCollection[StubStream.ResolveQueue(31412)] = 83;
fontCollection[StubStream.ResolveQueue(38396)] = 84;
fontCollection[StubStream.ResolveQueue(31415)] = 84;
fontCollection[StubStream.ResolveQueue(38403)] = 85;
fontCollection[StubStream.ResolveQueue(31418)] = 85;
fontCollection[StubStream.ResolveQueue(38418)] = 86;
fontCollection[StubStream.ResolveQueue(30692)] = 86;
fontCollection[StubStream.ResolveQueue(38431)] = 87;
fontCollection[StubStream.ResolveQueue(31421)] = 87;
fontCollection[StubStream.ResolveQueue(38442)] = 88;
fontCollection[StubStream.ResolveQueue(31424)] = 88;
fontCollection[StubStream.ResolveQueue(38447)] = 89;
fontCollection[StubStream.ResolveQueue(30695)] = 89;
fontCollection[StubStream.ResolveQueue(38454)] = 90;
fontCollection[StubStream.ResolveQueue(31427)] = 90;
// Codes 91, 92 and 93 have one key each. Code 94, on the next two lines, is the last code before
// the gap.
fontCollection[StubStream.ResolveQueue(31430)] = 91;
fontCollection[StubStream.ResolveQueue(31449)] = 92;
fontCollection[StubStream.ResolveQueue(31456)] = 93;
fontCollection[StubStream.ResolveQueue(38463)] = 94;
fontCollection[StubStream.ResolveQueue(31477)] = 94;
// Code 129 follows 94 directly, so no line assigns any value from 95 to 128, and this map never
// yields a code in that range. From here the two-ids-per-code pattern resumes.
fontCollection[StubStream.ResolveQueue(38478)] = 129;
fontCollection[StubStream.ResolveQueue(31498)] = 129;
fontCollection[StubStream.ResolveQueue(38495)] = 130;
fontCollection[StubStream.ResolveQueue(31519)] = 130;
fontCollection[StubStream.ResolveQueue(37423)] = 131;
fontCollection[StubStream.ResolveQueue(31528)] = 131;
fontCollection[StubStream.ResolveQueue(31545)] = 132;
fontCollection[StubStream.ResolveQueue(31597)] = 132;
fontCollection[StubStream.ResolveQueue(37406)] = 133;
fontCollection[StubStream.ResolveQueue(31562)] = 133;
fontCollection[StubStream.ResolveQueue(31569)] = 134;
fontCollection[StubStream.ResolveQueue(32548)] = 134;
fontCollection[StubStream.ResolveQueue(38508)] = 135;
fontCollection[StubStream.ResolveQueue(31582)] = 135;
fontCollection[StubStream.ResolveQueue(38517)] = 136;
fontCollection[StubStream.ResolveQueue(32133)] = 136;
fontCollection[StubStream.ResolveQueue(38532)] = 137;
fontCollection[StubStream.ResolveQueue(32724)] = 137;
fontCollection[StubStream.ResolveQueue(38543)] = 138;
fontCollection[StubStream.ResolveQueue(32241)] = 138;
fontCollection[StubStream.ResolveQueue(38554)] = 139;
fontCollection[StubStream.ResolveQueue(31662)] = 139;
fontCollection[StubStream.ResolveQueue(38573)] = 140;
fontCollection[StubStream.ResolveQueue(32417)] = 140;
fontCollection[StubStream.ResolveQueue(38592)] = 141;
fontCollection[StubStream.ResolveQueue(30957)] = 141;
fontCollection[StubStream.ResolveQueue(38607)] = 142;
fontCollection[StubStream.ResolveQueue(32641)] = 142;
fontCollection[StubStream.ResolveQueue(38628)] = 143;
fontCollection[StubStream.ResolveQueue(32090)] = 143;
// Codes 144 and 145 have one key each, breaking the pairing before it continues at 146.
fontCollection[StubStream.ResolveQueue(32567)] = 144;
fontCollection[StubStream.ResolveQueue(32484)] = 145;
fontCollection[StubStream.ResolveQueue(38647)] = 146;
fontCollection[StubStream.ResolveQueue(32618)] = 146;
fontCollection[StubStream.ResolveQueue(37442)] = 147;
fontCollection[StubStream.ResolveQueue(32697)] = 147;
fontCollection[StubStream.ResolveQueue(32680)] = 148;
fontCollection[StubStream.ResolveQueue(32047)] = 148;
fontCollection[StubStream.ResolveQueue(38660)] = 149;
fontCollection[StubStream.ResolveQueue(32438)] = 149;
fontCollection[StubStream.ResolveQueue(37467)] = 150;
fontCollection[StubStream.ResolveQueue(31829)] = 150;
// Both ids here, 31848 and 31800, are in the 31000s. This is one of the pairs that does not split
// into an id above 37000 and one below 34000.
fontCollection[StubStream.ResolveQueue(31848)] = 151;
fontCollection[StubStream.ResolveQueue(31800)] = 151;
fontCollection[StubStream.ResolveQueue(32535)] = 152;
fontCollection[StubStream.ResolveQueue(32159)] = 152;
fontCollection[StubStream.ResolveQueue(37389)] = 153;
fontCollection[StubStream.ResolveQueue(32394)] = 153;
fontCollection[StubStream.ResolveQueue(38685)] = 154;
fontCollection[StubStream.ResolveQueue(32295)] = 154;
fontCollection[StubStream.ResolveQueue(37572)] = 155;
fontCollection[StubStream.ResolveQueue(31942)] = 155;
fontCollection[StubStream.ResolveQueue(31971)] = 156;
fontCollection[StubStream.ResolveQueue(32514)] = 156;
fontCollection[StubStream.ResolveQueue(38708)] = 157;
fontCollection[StubStream.ResolveQueue(32469)] = 157;
fontCollection[StubStream.ResolveQueue(38731)] = 158;
fontCollection[StubStream.ResolveQueue(32591)] = 158;
fontCollection[StubStream.ResolveQueue(38756)] = 159;
fontCollection[StubStream.ResolveQueue(32011)] = 159;
fontCollection[StubStream.ResolveQueue(38785)] = 160;
fontCollection[StubStream.ResolveQueue(32798)] = 160;
fontCollection[StubStream.ResolveQueue(38796)] = 161;
fontCollection[StubStream.ResolveQueue(32743)] = 161;
fontCollection[StubStream.ResolveQueue(38813)] = 162;
fontCollection[StubStream.ResolveQueue(32756)] = 162;
fontCollection[StubStream.ResolveQueue(38830)] = 163;
fontCollection[StubStream.ResolveQueue(32822)] = 163;
fontCollection[StubStream.ResolveQueue(38853)] = 164;
fontCollection[StubStream.ResolveQueue(32779)] = 164;
fontCollection[StubStream.ResolveQueue(38882)] = 165;
fontCollection[StubStream.ResolveQueue(32811)] = 165;
fontCollection[StubStream.ResolveQueue(38903)] = 166;
fontCollection[StubStream.ResolveQueue(32236)] = 166;
fontCollection[StubStream.ResolveQueue(38920)] = 167;
fontCollection[StubStream.ResolveQueue(32835)] = 167;
fontCollection[StubStream.ResolveQueue(38945)] = 168;
fontCollection[StubStream.ResolveQueue(32907)] = 168;
fontCollection[StubStream.ResolveQueue(38956)] = 169;
fontCollection[StubStream.ResolveQueue(32852)] = 169;
fontCollection[StubStream.ResolveQueue(38985)] = 170;
fontCollection[StubStream.ResolveQueue(32865)] = 170;
fontCollection[StubStream.ResolveQueue(39014)] = 171;
fontCollection[StubStream.ResolveQueue(32888)] = 171;
fontCollection[StubStream.ResolveQueue(39033)] = 172;
fontCollection[StubStream.ResolveQueue(32975)] = 172;
// To add a key, write a line with its ResolveQueue id and code. If that line comes after an
// existing line whose key is equal, it changes that key's code, because the indexer keeps only the
// last value written.
fontCollection[StubStream.ResolveQueue(39058)] = 173;
fontCollection[StubStream.ResolveQueue(32920)] = 173;
fontCollection[StubStream.ResolveQueue(39083)] = 174;
fontCollection[StubStream.ResolveQueue(32933)] = 174;
fontCollection[StubStream.ResolveQueue(39098)] = 175;
fontCollection[StubStream.ResolveQueue(32956)] = 175;
fontCollection[StubStream.ResolveQueue(39119)] = 176;
fontCollection[StubStream.ResolveQueue(32462)] = 176;
fontCollection[StubStream.ResolveQueue(39130)] = 177;
fontCollection[StubStream.ResolveQueue(32988)] = 177;
fontCollection[StubStream.ResolveQueue(39147)] = 178;
fontCollection[StubStream.ResolveQueue(33056)] = 178;
fontCollection[StubStream.ResolveQueue(39174)] = 179;
fontCollection[StubStream.ResolveQueue(33001)] = 179;
fontCollection[StubStream.ResolveQueue(39203)] = 180;
fontCollection[StubStream.ResolveQueue(33014)] = 180;
fontCollection[StubStream.ResolveQueue(37509)] = 181;
fontCollection[StubStream.ResolveQueue(33069)] = 181;
fontCollection[StubStream.ResolveQueue(37557)] = 182;
fontCollection[StubStream.ResolveQueue(33037)] = 182;
fontCollection[StubStream.ResolveQueue(39232)] = 183;
fontCollection[StubStream.ResolveQueue(32680)] = 183;
fontCollection[StubStream.ResolveQueue(32417)] = 184;
fontCollection[StubStream.ResolveQueue(32277)] = 184;
fontCollection[StubStream.ResolveQueue(39247)] = 185;
fontCollection[StubStream.ResolveQueue(33150)] = 185;
fontCollection[StubStream.ResolveQueue(39268)] = 186;
fontCollection[StubStream.ResolveQueue(33095)] = 186;
fontCollection[StubStream.ResolveQueue(39287)] = 187;
fontCollection[StubStream.ResolveQueue(33108)] = 187;
fontCollection[StubStream.ResolveQueue(39312)] = 188;
fontCollection[StubStream.ResolveQueue(33131)] = 188;
fontCollection[StubStream.ResolveQueue(39337)] = 189;
fontCollection[StubStream.ResolveQueue(33163)] = 189;
fontCollection[StubStream.ResolveQueue(39358)] = 190;
fontCollection[StubStream.ResolveQueue(32503)] = 190;
fontCollection[StubStream.ResolveQueue(39385)] = 191;
fontCollection[StubStream.ResolveQueue(32373)] = 191;
fontCollection[StubStream.ResolveQueue(37639)] = 192;
fontCollection[StubStream.ResolveQueue(33263)] = 192;
fontCollection[StubStream.ResolveQueue(39410)] = 193;
fontCollection[StubStream.ResolveQueue(33208)] = 193;
fontCollection[StubStream.ResolveQueue(39429)] = 194;
fontCollection[StubStream.ResolveQueue(33221)] = 194;
fontCollection[StubStream.ResolveQueue(39454)] = 195;
fontCollection[StubStream.ResolveQueue(33287)] = 195;
fontCollection[StubStream.ResolveQueue(39481)] = 196;
fontCollection[StubStream.ResolveQueue(33244)] = 196;
fontCollection[StubStream.ResolveQueue(37490)] = 197;
fontCollection[StubStream.ResolveQueue(33276)] = 197;
fontCollection[StubStream.ResolveQueue(39508)] = 198;
fontCollection[StubStream.ResolveQueue(32320)] = 198;
fontCollection[StubStream.ResolveQueue(39531)] = 199;
fontCollection[StubStream.ResolveQueue(33300)] = 199;
fontCollection[StubStream.ResolveQueue(39554)] = 200;
fontCollection[StubStream.ResolveQueue(33372)] = 200;
fontCollection[StubStream.ResolveQueue(39577)] = 201;
fontCollection[StubStream.ResolveQueue(33317)] = 201;
fontCollection[StubStream.ResolveQueue(39604)] = 202;
fontCollection[StubStream.ResolveQueue(33330)] = 202;
fontCollection[StubStream.ResolveQueue(39631)] = 203;
fontCollection[StubStream.ResolveQueue(33353)] = 203;
fontCollection[StubStream.ResolveQueue(39658)] = 204;
fontCollection[StubStream.ResolveQueue(33440)] = 204;
fontCollection[StubStream.ResolveQueue(39681)] = 205;
fontCollection[StubStream.ResolveQueue(33385)] = 205;
fontCollection[StubStream.ResolveQueue(39706)] = 206;
fontCollection[StubStream.ResolveQueue(33398)] = 206;
fontCollection[StubStream.ResolveQueue(39729)] = 207;
fontCollection[StubStream.ResolveQueue(33421)] = 207;
// Code 208 is the only single-key code in the run from 146 to 222. Every other code in that run
// spans two lines.
fontCollection[StubStream.ResolveQueue(32673)] = 208;
fontCollection[StubStream.ResolveQueue(39744)] = 209;
fontCollection[StubStream.ResolveQueue(33453)] = 209;
fontCollection[StubStream.ResolveQueue(37529)] = 210;
fontCollection[StubStream.ResolveQueue(33521)] = 210;
fontCollection[StubStream.ResolveQueue(39765)] = 211;
fontCollection[StubStream.ResolveQueue(33466)] = 211;
fontCollection[StubStream.ResolveQueue(39786)] = 212;
fontCollection[StubStream.ResolveQueue(33479)] = 212;
fontCollection[StubStream.ResolveQueue(39807)] = 213;
fontCollection[StubStream.ResolveQueue(33534)] = 213;
fontCollection[StubStream.ResolveQueue(39828)] = 214;
fontCollection[StubStream.ResolveQueue(33502)] = 214;
fontCollection[StubStream.ResolveQueue(39853)] = 215;
fontCollection[StubStream.ResolveQueue(32535)] = 215;
fontCollection[StubStream.ResolveQueue(39878)] = 216;
fontCollection[StubStream.ResolveQueue(32355)] = 216;
fontCollection[StubStream.ResolveQueue(39903)] = 217;
fontCollection[StubStream.ResolveQueue(33615)] = 217;
fontCollection[StubStream.ResolveQueue(39932)] = 218;
fontCollection[StubStream.ResolveQueue(33560)] = 218;
fontCollection[StubStream.ResolveQueue(39961)] = 219;
fontCollection[StubStream.ResolveQueue(33573)] = 219;
fontCollection[StubStream.ResolveQueue(39990)] = 220;
fontCollection[StubStream.ResolveQueue(33596)] = 220;
fontCollection[StubStream.ResolveQueue(40015)] = 221;
fontCollection[StubStream.ResolveQueue(33628)] = 221;
// The last pair gives code 222, the highest value in the map. Nothing after this line changes
// fontCollection, so once the method returns the map holds, for each listed key, the last code
// written for it.
fontCollection[StubStream.ResolveQueue(40042)] = 222;
fontCollection[StubStream.ResolveQueue(32580)] = 222;
		}
	}
}
