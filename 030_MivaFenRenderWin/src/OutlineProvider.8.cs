/*
 * Builds a static lookup table that maps strings to integers. JoinProject replaces userDataSet
 * with a new Dictionary and then makes 342 indexer assignments. Each key is the string
 * ProjectOptions.HideConnection returns for an integer argument, and each value is an integer from
 * 0 to 94 or from 129 to 222. Most values are assigned under two different arguments, and some
 * under one, so several keys can lead to the same integer. Any code that reads userDataSet depends
 * on this method having run first, because the table exists only after the assignment at its top.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class OutlineProvider : DiskFactory
	{
		/// <summary>
		/// Takes no input and returns nothing: its whole effect is on the static userDataSet field.
		/// Each call throws away the current table and rebuilds it from scratch, calling
		/// HideConnection once per assignment. Calling it again produces a new instance, not an
		/// update of the existing one. Being private and static, it can only be invoked from within
		/// OutlineProvider, with no instance needed.
		/// </summary>
		private static void JoinProject()
		{
			// No comparer is passed, so keys use the default string equality: ordinal and
			// case-sensitive. Two strings that differ only in letter case count as different keys.
			// The field points to the new, empty dictionary before any entry is added. So if
			// HideConnection throws partway through, userDataSet is left holding only the entries
			// assigned up to that point. Any reference taken to the previous dictionary still sees
			// the old contents.
			userDataSet = new Dictionary<string, int>();
			// The key is not a literal: it is computed at run time from the argument, in
			// top-to-bottom order. Assigning through the indexer adds a missing key or replaces
			// the value of an existing one, and it never throws on a repeated key, as Add would.
			// So if two arguments produce equal strings, the later assignment decides the stored
			// value.
			userDataSet[ProjectOptions.HideConnection(30069)] = 0;
			userDataSet[ProjectOptions.HideConnection(30080)] = 1;
			// First value reached by two arguments: 37171 and 30093 both store 2. The same pairing
			// runs through most of the table. A value cannot be turned back into one unique key,
			// and code that maps values back to strings must expect more than one match.
			userDataSet[ProjectOptions.HideConnection(37171)] = 2;
			userDataSet[ProjectOptions.HideConnection(30093)] = 2;
			// Values 0, 1, 3, 5, 6, 8, 9, 11 and 12 each come from a single argument in this
			// opening stretch.
			userDataSet[ProjectOptions.HideConnection(30110)] = 3;
			userDataSet[ProjectOptions.HideConnection(37190)] = 4;
			userDataSet[ProjectOptions.HideConnection(30131)] = 4;
			userDataSet[ProjectOptions.HideConnection(30144)] = 5;
			userDataSet[ProjectOptions.HideConnection(30159)] = 6;
			// Value 7 comes from 37213 and from 30954. Looking up the string for either argument
			// returns 7.
			userDataSet[ProjectOptions.HideConnection(37213)] = 7;
			userDataSet[ProjectOptions.HideConnection(30954)] = 7;
			userDataSet[ProjectOptions.HideConnection(30199)] = 8;
			userDataSet[ProjectOptions.HideConnection(30218)] = 9;
			userDataSet[ProjectOptions.HideConnection(37230)] = 10;
			userDataSet[ProjectOptions.HideConnection(30239)] = 10;
			userDataSet[ProjectOptions.HideConnection(30256)] = 11;
			userDataSet[ProjectOptions.HideConnection(30265)] = 12;
			// Value 13 starts out with two arguments, 32002 and 30276. The argument 30276 is
			// assigned again much further down, which decides its final value.
			userDataSet[ProjectOptions.HideConnection(32002)] = 13;
			userDataSet[ProjectOptions.HideConnection(30276)] = 13;
			// From 14 through 31, each value comes from exactly one argument and the values rise
			// by one per line. For example, the string from 30313 maps to 16 and the one from
			// 30468 maps to 31.
			userDataSet[ProjectOptions.HideConnection(30289)] = 14;
			userDataSet[ProjectOptions.HideConnection(30302)] = 15;
			userDataSet[ProjectOptions.HideConnection(30313)] = 16;
			userDataSet[ProjectOptions.HideConnection(30322)] = 17;
			userDataSet[ProjectOptions.HideConnection(30329)] = 18;
			userDataSet[ProjectOptions.HideConnection(30336)] = 19;
			userDataSet[ProjectOptions.HideConnection(30347)] = 20;
			userDataSet[ProjectOptions.HideConnection(30356)] = 21;
			userDataSet[ProjectOptions.HideConnection(30365)] = 22;
			userDataSet[ProjectOptions.HideConnection(30372)] = 23;
			userDataSet[ProjectOptions.HideConnection(30383)] = 24;
			userDataSet[ProjectOptions.HideConnection(30394)] = 25;
			userDataSet[ProjectOptions.HideConnection(30403)] = 26;
			userDataSet[ProjectOptions.HideConnection(30414)] = 27;
			userDataSet[ProjectOptions.HideConnection(30433)] = 28;
			userDataSet[ProjectOptions.HideConnection(30442)] = 29;
			userDataSet[ProjectOptions.HideConnection(30453)] = 30;
			userDataSet[ProjectOptions.HideConnection(30468)] = 31;
			// From 32 on, values again come in pairs, with both arguments of a pair on adjacent
			// lines. For example, the string from 30490 maps to 33, the same as the one from
			// 37274.
			userDataSet[ProjectOptions.HideConnection(37255)] = 32;
			userDataSet[ProjectOptions.HideConnection(30485)] = 32;
			userDataSet[ProjectOptions.HideConnection(37274)] = 33;
			userDataSet[ProjectOptions.HideConnection(30490)] = 33;
			userDataSet[ProjectOptions.HideConnection(37285)] = 34;
			userDataSet[ProjectOptions.HideConnection(30493)] = 34;
			userDataSet[ProjectOptions.HideConnection(37294)] = 35;
			userDataSet[ProjectOptions.HideConnection(30496)] = 35;
			userDataSet[ProjectOptions.HideConnection(36935)] = 36;
			userDataSet[ProjectOptions.HideConnection(30499)] = 36;
			userDataSet[ProjectOptions.HideConnection(37301)] = 37;
			userDataSet[ProjectOptions.HideConnection(30502)] = 37;
			userDataSet[ProjectOptions.HideConnection(37316)] = 38;
			userDataSet[ProjectOptions.HideConnection(30505)] = 38;
			userDataSet[ProjectOptions.HideConnection(37323)] = 39;
			userDataSet[ProjectOptions.HideConnection(30508)] = 39;
			userDataSet[ProjectOptions.HideConnection(37334)] = 40;
			userDataSet[ProjectOptions.HideConnection(30511)] = 40;
			userDataSet[ProjectOptions.HideConnection(37341)] = 41;
			userDataSet[ProjectOptions.HideConnection(30514)] = 41;
			userDataSet[ProjectOptions.HideConnection(37350)] = 42;
			userDataSet[ProjectOptions.HideConnection(30517)] = 42;
			userDataSet[ProjectOptions.HideConnection(37363)] = 43;
			userDataSet[ProjectOptions.HideConnection(30520)] = 43;
			userDataSet[ProjectOptions.HideConnection(37374)] = 44;
			userDataSet[ProjectOptions.HideConnection(30523)] = 44;
			userDataSet[ProjectOptions.HideConnection(37387)] = 45;
			userDataSet[ProjectOptions.HideConnection(30526)] = 45;
			userDataSet[ProjectOptions.HideConnection(37392)] = 46;
			userDataSet[ProjectOptions.HideConnection(30529)] = 46;
			userDataSet[ProjectOptions.HideConnection(37397)] = 47;
			userDataSet[ProjectOptions.HideConnection(30532)] = 47;
			userDataSet[ProjectOptions.HideConnection(37412)] = 48;
			userDataSet[ProjectOptions.HideConnection(30535)] = 48;
			userDataSet[ProjectOptions.HideConnection(37417)] = 49;
			userDataSet[ProjectOptions.HideConnection(30538)] = 49;
			userDataSet[ProjectOptions.HideConnection(37428)] = 50;
			userDataSet[ProjectOptions.HideConnection(30541)] = 50;
			userDataSet[ProjectOptions.HideConnection(37435)] = 51;
			userDataSet[ProjectOptions.HideConnection(30544)] = 51;
			userDataSet[ProjectOptions.HideConnection(37446)] = 52;
			userDataSet[ProjectOptions.HideConnection(30547)] = 52;
			userDataSet[ProjectOptions.HideConnection(37453)] = 53;
			userDataSet[ProjectOptions.HideConnection(30550)] = 53;
			userDataSet[ProjectOptions.HideConnection(37468)] = 54;
			userDataSet[ProjectOptions.HideConnection(30553)] = 54;
			userDataSet[ProjectOptions.HideConnection(36886)] = 55;
			userDataSet[ProjectOptions.HideConnection(30556)] = 55;
			userDataSet[ProjectOptions.HideConnection(37481)] = 56;
			userDataSet[ProjectOptions.HideConnection(30559)] = 56;
			userDataSet[ProjectOptions.HideConnection(37486)] = 57;
			userDataSet[ProjectOptions.HideConnection(30562)] = 57;
			userDataSet[ProjectOptions.HideConnection(37493)] = 58;
			userDataSet[ProjectOptions.HideConnection(30565)] = 58;
			// Value 59 has only the argument 30568. In this region, 61 and 63 are the other values
			// that are likewise single.
			userDataSet[ProjectOptions.HideConnection(30568)] = 59;
			userDataSet[ProjectOptions.HideConnection(37502)] = 60;
			userDataSet[ProjectOptions.HideConnection(30591)] = 60;
			userDataSet[ProjectOptions.HideConnection(30610)] = 61;
			userDataSet[ProjectOptions.HideConnection(37521)] = 62;
			userDataSet[ProjectOptions.HideConnection(30635)] = 62;
			userDataSet[ProjectOptions.HideConnection(30658)] = 63;
			userDataSet[ProjectOptions.HideConnection(37548)] = 64;
			userDataSet[ProjectOptions.HideConnection(31376)] = 64;
			userDataSet[ProjectOptions.HideConnection(37567)] = 65;
			userDataSet[ProjectOptions.HideConnection(30698)] = 65;
			userDataSet[ProjectOptions.HideConnection(37578)] = 66;
			userDataSet[ProjectOptions.HideConnection(30701)] = 66;
			userDataSet[ProjectOptions.HideConnection(37587)] = 67;
			userDataSet[ProjectOptions.HideConnection(30704)] = 67;
			userDataSet[ProjectOptions.HideConnection(37594)] = 68;
			userDataSet[ProjectOptions.HideConnection(28812)] = 68;
			userDataSet[ProjectOptions.HideConnection(37605)] = 69;
			userDataSet[ProjectOptions.HideConnection(30707)] = 69;
			userDataSet[ProjectOptions.HideConnection(37620)] = 70;
			userDataSet[ProjectOptions.HideConnection(30710)] = 70;
			userDataSet[ProjectOptions.HideConnection(37627)] = 71;
			userDataSet[ProjectOptions.HideConnection(29210)] = 71;
			userDataSet[ProjectOptions.HideConnection(37638)] = 72;
			userDataSet[ProjectOptions.HideConnection(30713)] = 72;
			userDataSet[ProjectOptions.HideConnection(37645)] = 73;
			userDataSet[ProjectOptions.HideConnection(30716)] = 73;
			userDataSet[ProjectOptions.HideConnection(37654)] = 74;
			userDataSet[ProjectOptions.HideConnection(30719)] = 74;
			userDataSet[ProjectOptions.HideConnection(37663)] = 75;
			userDataSet[ProjectOptions.HideConnection(30722)] = 75;
			userDataSet[ProjectOptions.HideConnection(37674)] = 76;
			userDataSet[ProjectOptions.HideConnection(30725)] = 76;
			// The argument 31778 is first given 77 here, then assigned 149 later in this method.
			// If HideConnection returns equal strings for equal arguments, the later write
			// replaces this one. The key then ends at 149, and 77 keeps only the string from
			// 30728.
			userDataSet[ProjectOptions.HideConnection(31778)] = 77;
			userDataSet[ProjectOptions.HideConnection(30728)] = 77;
			userDataSet[ProjectOptions.HideConnection(37687)] = 78;
			userDataSet[ProjectOptions.HideConnection(30731)] = 78;
			userDataSet[ProjectOptions.HideConnection(37692)] = 79;
			userDataSet[ProjectOptions.HideConnection(30734)] = 79;
			userDataSet[ProjectOptions.HideConnection(36864)] = 80;
			userDataSet[ProjectOptions.HideConnection(30737)] = 80;
			userDataSet[ProjectOptions.HideConnection(37707)] = 81;
			userDataSet[ProjectOptions.HideConnection(30740)] = 81;
			userDataSet[ProjectOptions.HideConnection(37718)] = 82;
			userDataSet[ProjectOptions.HideConnection(30743)] = 82;
			userDataSet[ProjectOptions.HideConnection(37725)] = 83;
			userDataSet[ProjectOptions.HideConnection(30746)] = 83;
			userDataSet[ProjectOptions.HideConnection(37736)] = 84;
			userDataSet[ProjectOptions.HideConnection(30749)] = 84;
			userDataSet[ProjectOptions.HideConnection(37743)] = 85;
			userDataSet[ProjectOptions.HideConnection(30752)] = 85;
			userDataSet[ProjectOptions.HideConnection(37758)] = 86;
			userDataSet[ProjectOptions.HideConnection(30755)] = 86;
			userDataSet[ProjectOptions.HideConnection(37771)] = 87;
			userDataSet[ProjectOptions.HideConnection(30758)] = 87;
			userDataSet[ProjectOptions.HideConnection(37782)] = 88;
			userDataSet[ProjectOptions.HideConnection(30761)] = 88;
			userDataSet[ProjectOptions.HideConnection(37787)] = 89;
			userDataSet[ProjectOptions.HideConnection(30764)] = 89;
			userDataSet[ProjectOptions.HideConnection(37794)] = 90;
			userDataSet[ProjectOptions.HideConnection(30767)] = 90;
			// Values 91, 92 and 93 come from single arguments: 30770, 30789 and 30796.
			userDataSet[ProjectOptions.HideConnection(30770)] = 91;
			userDataSet[ProjectOptions.HideConnection(30789)] = 92;
			userDataSet[ProjectOptions.HideConnection(30796)] = 93;
			userDataSet[ProjectOptions.HideConnection(37803)] = 94;
			userDataSet[ProjectOptions.HideConnection(30817)] = 94;
			// The values jump from 94 to 129 here. No assignment stores 95 through 128, so no key
			// in the table yields them, and a reverse search for one of those values finds
			// nothing.
			userDataSet[ProjectOptions.HideConnection(37818)] = 129;
			userDataSet[ProjectOptions.HideConnection(30838)] = 129;
			userDataSet[ProjectOptions.HideConnection(37835)] = 130;
			userDataSet[ProjectOptions.HideConnection(30859)] = 130;
			userDataSet[ProjectOptions.HideConnection(36763)] = 131;
			userDataSet[ProjectOptions.HideConnection(30868)] = 131;
			userDataSet[ProjectOptions.HideConnection(30885)] = 132;
			userDataSet[ProjectOptions.HideConnection(30937)] = 132;
			userDataSet[ProjectOptions.HideConnection(36746)] = 133;
			userDataSet[ProjectOptions.HideConnection(30902)] = 133;
			userDataSet[ProjectOptions.HideConnection(30909)] = 134;
			userDataSet[ProjectOptions.HideConnection(31888)] = 134;
			userDataSet[ProjectOptions.HideConnection(37848)] = 135;
			userDataSet[ProjectOptions.HideConnection(30922)] = 135;
			userDataSet[ProjectOptions.HideConnection(37857)] = 136;
			userDataSet[ProjectOptions.HideConnection(31473)] = 136;
			userDataSet[ProjectOptions.HideConnection(37872)] = 137;
			userDataSet[ProjectOptions.HideConnection(32064)] = 137;
			userDataSet[ProjectOptions.HideConnection(37883)] = 138;
			userDataSet[ProjectOptions.HideConnection(31581)] = 138;
			userDataSet[ProjectOptions.HideConnection(37894)] = 139;
			userDataSet[ProjectOptions.HideConnection(31002)] = 139;
			userDataSet[ProjectOptions.HideConnection(37913)] = 140;
			userDataSet[ProjectOptions.HideConnection(31757)] = 140;
			userDataSet[ProjectOptions.HideConnection(37932)] = 141;
			// The argument 30276 was given 13 earlier in this method. If it yields the same string
			// both times, this assignment replaces that value, and the key ends at 141. Value 13
			// is then reached only through 32002.
			userDataSet[ProjectOptions.HideConnection(30276)] = 141;
			userDataSet[ProjectOptions.HideConnection(37947)] = 142;
			userDataSet[ProjectOptions.HideConnection(31981)] = 142;
			userDataSet[ProjectOptions.HideConnection(37968)] = 143;
			userDataSet[ProjectOptions.HideConnection(31430)] = 143;
			// Values 144 and 145 each come from a single argument, 31907 and 31824, unlike their
			// paired neighbours.
			userDataSet[ProjectOptions.HideConnection(31907)] = 144;
			userDataSet[ProjectOptions.HideConnection(31824)] = 145;
			userDataSet[ProjectOptions.HideConnection(37987)] = 146;
			userDataSet[ProjectOptions.HideConnection(31958)] = 146;
			userDataSet[ProjectOptions.HideConnection(36782)] = 147;
			userDataSet[ProjectOptions.HideConnection(32037)] = 147;
			// The argument 32020 stores 148 here and is assigned 183 further on. With equal
			// strings, the final value is 183, and 148 stays reachable only through 31387.
			userDataSet[ProjectOptions.HideConnection(32020)] = 148;
			userDataSet[ProjectOptions.HideConnection(31387)] = 148;
			userDataSet[ProjectOptions.HideConnection(38000)] = 149;
			// The argument 31778 reappears with 149. Under the rule that the last write wins, this
			// is the value its string holds once the method returns.
			userDataSet[ProjectOptions.HideConnection(31778)] = 149;
			userDataSet[ProjectOptions.HideConnection(36807)] = 150;
			userDataSet[ProjectOptions.HideConnection(31169)] = 150;
			userDataSet[ProjectOptions.HideConnection(31188)] = 151;
			userDataSet[ProjectOptions.HideConnection(31140)] = 151;
			// The argument 31875 stores 152 here, and again 215 later. If both calls give the same
			// string, that key ends at 215, and 152 keeps only the string from 31499.
			userDataSet[ProjectOptions.HideConnection(31875)] = 152;
			userDataSet[ProjectOptions.HideConnection(31499)] = 152;
			userDataSet[ProjectOptions.HideConnection(36729)] = 153;
			userDataSet[ProjectOptions.HideConnection(31734)] = 153;
			userDataSet[ProjectOptions.HideConnection(38025)] = 154;
			userDataSet[ProjectOptions.HideConnection(31635)] = 154;
			userDataSet[ProjectOptions.HideConnection(36912)] = 155;
			userDataSet[ProjectOptions.HideConnection(31282)] = 155;
			userDataSet[ProjectOptions.HideConnection(31311)] = 156;
			userDataSet[ProjectOptions.HideConnection(31854)] = 156;
			userDataSet[ProjectOptions.HideConnection(38048)] = 157;
			userDataSet[ProjectOptions.HideConnection(31809)] = 157;
			userDataSet[ProjectOptions.HideConnection(38071)] = 158;
			userDataSet[ProjectOptions.HideConnection(31931)] = 158;
			userDataSet[ProjectOptions.HideConnection(38096)] = 159;
			userDataSet[ProjectOptions.HideConnection(31351)] = 159;
			userDataSet[ProjectOptions.HideConnection(38125)] = 160;
			userDataSet[ProjectOptions.HideConnection(32138)] = 160;
			userDataSet[ProjectOptions.HideConnection(38136)] = 161;
			userDataSet[ProjectOptions.HideConnection(32083)] = 161;
			userDataSet[ProjectOptions.HideConnection(38153)] = 162;
			userDataSet[ProjectOptions.HideConnection(32096)] = 162;
			userDataSet[ProjectOptions.HideConnection(38170)] = 163;
			userDataSet[ProjectOptions.HideConnection(32162)] = 163;
			userDataSet[ProjectOptions.HideConnection(38193)] = 164;
			userDataSet[ProjectOptions.HideConnection(32119)] = 164;
			userDataSet[ProjectOptions.HideConnection(38222)] = 165;
			userDataSet[ProjectOptions.HideConnection(32151)] = 165;
			userDataSet[ProjectOptions.HideConnection(38243)] = 166;
			userDataSet[ProjectOptions.HideConnection(31576)] = 166;
			userDataSet[ProjectOptions.HideConnection(38260)] = 167;
			userDataSet[ProjectOptions.HideConnection(32175)] = 167;
			userDataSet[ProjectOptions.HideConnection(38285)] = 168;
			userDataSet[ProjectOptions.HideConnection(32247)] = 168;
			userDataSet[ProjectOptions.HideConnection(38296)] = 169;
			userDataSet[ProjectOptions.HideConnection(32192)] = 169;
			userDataSet[ProjectOptions.HideConnection(38325)] = 170;
			userDataSet[ProjectOptions.HideConnection(32205)] = 170;
			userDataSet[ProjectOptions.HideConnection(38354)] = 171;
			userDataSet[ProjectOptions.HideConnection(32228)] = 171;
			userDataSet[ProjectOptions.HideConnection(38373)] = 172;
			userDataSet[ProjectOptions.HideConnection(32315)] = 172;
			userDataSet[ProjectOptions.HideConnection(38398)] = 173;
			userDataSet[ProjectOptions.HideConnection(32260)] = 173;
			userDataSet[ProjectOptions.HideConnection(38423)] = 174;
			userDataSet[ProjectOptions.HideConnection(32273)] = 174;
			userDataSet[ProjectOptions.HideConnection(38438)] = 175;
			userDataSet[ProjectOptions.HideConnection(32296)] = 175;
			userDataSet[ProjectOptions.HideConnection(38459)] = 176;
			userDataSet[ProjectOptions.HideConnection(31802)] = 176;
			userDataSet[ProjectOptions.HideConnection(38470)] = 177;
			userDataSet[ProjectOptions.HideConnection(32328)] = 177;
			userDataSet[ProjectOptions.HideConnection(38487)] = 178;
			userDataSet[ProjectOptions.HideConnection(32396)] = 178;
			userDataSet[ProjectOptions.HideConnection(38514)] = 179;
			userDataSet[ProjectOptions.HideConnection(32341)] = 179;
			userDataSet[ProjectOptions.HideConnection(38543)] = 180;
			userDataSet[ProjectOptions.HideConnection(32354)] = 180;
			userDataSet[ProjectOptions.HideConnection(36849)] = 181;
			userDataSet[ProjectOptions.HideConnection(32409)] = 181;
			userDataSet[ProjectOptions.HideConnection(36897)] = 182;
			userDataSet[ProjectOptions.HideConnection(32377)] = 182;
			userDataSet[ProjectOptions.HideConnection(38572)] = 183;
			// Second assignment for 32020. Together with 38572, it leaves 183 as the final value
			// for its string when both calls return equal strings.
			userDataSet[ProjectOptions.HideConnection(32020)] = 183;
			// The argument 31757 was given 140 earlier and is given 184 here. The later value
			// stands for that key, and 140 then remains reachable through 37913 only.
			userDataSet[ProjectOptions.HideConnection(31757)] = 184;
			userDataSet[ProjectOptions.HideConnection(31617)] = 184;
			userDataSet[ProjectOptions.HideConnection(38587)] = 185;
			userDataSet[ProjectOptions.HideConnection(32490)] = 185;
			userDataSet[ProjectOptions.HideConnection(38608)] = 186;
			userDataSet[ProjectOptions.HideConnection(32435)] = 186;
			userDataSet[ProjectOptions.HideConnection(38627)] = 187;
			userDataSet[ProjectOptions.HideConnection(32448)] = 187;
			userDataSet[ProjectOptions.HideConnection(38652)] = 188;
			userDataSet[ProjectOptions.HideConnection(32471)] = 188;
			userDataSet[ProjectOptions.HideConnection(38677)] = 189;
			userDataSet[ProjectOptions.HideConnection(32503)] = 189;
			userDataSet[ProjectOptions.HideConnection(38698)] = 190;
			userDataSet[ProjectOptions.HideConnection(31843)] = 190;
			userDataSet[ProjectOptions.HideConnection(38725)] = 191;
			userDataSet[ProjectOptions.HideConnection(31713)] = 191;
			userDataSet[ProjectOptions.HideConnection(36979)] = 192;
			userDataSet[ProjectOptions.HideConnection(32603)] = 192;
			userDataSet[ProjectOptions.HideConnection(38750)] = 193;
			userDataSet[ProjectOptions.HideConnection(32548)] = 193;
			userDataSet[ProjectOptions.HideConnection(38769)] = 194;
			userDataSet[ProjectOptions.HideConnection(32561)] = 194;
			userDataSet[ProjectOptions.HideConnection(38794)] = 195;
			userDataSet[ProjectOptions.HideConnection(32627)] = 195;
			userDataSet[ProjectOptions.HideConnection(38821)] = 196;
			userDataSet[ProjectOptions.HideConnection(32584)] = 196;
			userDataSet[ProjectOptions.HideConnection(36830)] = 197;
			userDataSet[ProjectOptions.HideConnection(32616)] = 197;
			userDataSet[ProjectOptions.HideConnection(38848)] = 198;
			userDataSet[ProjectOptions.HideConnection(31660)] = 198;
			userDataSet[ProjectOptions.HideConnection(38871)] = 199;
			userDataSet[ProjectOptions.HideConnection(32640)] = 199;
			userDataSet[ProjectOptions.HideConnection(38894)] = 200;
			userDataSet[ProjectOptions.HideConnection(32712)] = 200;
			userDataSet[ProjectOptions.HideConnection(38917)] = 201;
			userDataSet[ProjectOptions.HideConnection(32657)] = 201;
			userDataSet[ProjectOptions.HideConnection(38944)] = 202;
			userDataSet[ProjectOptions.HideConnection(32670)] = 202;
			userDataSet[ProjectOptions.HideConnection(38971)] = 203;
			userDataSet[ProjectOptions.HideConnection(32693)] = 203;
			userDataSet[ProjectOptions.HideConnection(38998)] = 204;
			userDataSet[ProjectOptions.HideConnection(32780)] = 204;
			userDataSet[ProjectOptions.HideConnection(39021)] = 205;
			userDataSet[ProjectOptions.HideConnection(32725)] = 205;
			userDataSet[ProjectOptions.HideConnection(39046)] = 206;
			userDataSet[ProjectOptions.HideConnection(32738)] = 206;
			userDataSet[ProjectOptions.HideConnection(39069)] = 207;
			userDataSet[ProjectOptions.HideConnection(32761)] = 207;
			// Value 208 has a single argument, 32013. It is the only unpaired value in the 146 to
			// 222 range.
			userDataSet[ProjectOptions.HideConnection(32013)] = 208;
			userDataSet[ProjectOptions.HideConnection(39084)] = 209;
			userDataSet[ProjectOptions.HideConnection(32793)] = 209;
			userDataSet[ProjectOptions.HideConnection(36869)] = 210;
			userDataSet[ProjectOptions.HideConnection(32861)] = 210;
			userDataSet[ProjectOptions.HideConnection(39105)] = 211;
			userDataSet[ProjectOptions.HideConnection(32806)] = 211;
			userDataSet[ProjectOptions.HideConnection(39126)] = 212;
			userDataSet[ProjectOptions.HideConnection(32819)] = 212;
			userDataSet[ProjectOptions.HideConnection(39147)] = 213;
			userDataSet[ProjectOptions.HideConnection(32874)] = 213;
			userDataSet[ProjectOptions.HideConnection(39168)] = 214;
			userDataSet[ProjectOptions.HideConnection(32842)] = 214;
			userDataSet[ProjectOptions.HideConnection(39193)] = 215;
			// Second assignment for 31875. It moves that key from 152 to 215 when HideConnection
			// gives equal strings for equal arguments.
			userDataSet[ProjectOptions.HideConnection(31875)] = 215;
			userDataSet[ProjectOptions.HideConnection(39218)] = 216;
			userDataSet[ProjectOptions.HideConnection(31695)] = 216;
			userDataSet[ProjectOptions.HideConnection(39243)] = 217;
			userDataSet[ProjectOptions.HideConnection(32955)] = 217;
			userDataSet[ProjectOptions.HideConnection(39272)] = 218;
			userDataSet[ProjectOptions.HideConnection(32900)] = 218;
			userDataSet[ProjectOptions.HideConnection(39301)] = 219;
			userDataSet[ProjectOptions.HideConnection(32913)] = 219;
			userDataSet[ProjectOptions.HideConnection(39330)] = 220;
			userDataSet[ProjectOptions.HideConnection(32936)] = 220;
			userDataSet[ProjectOptions.HideConnection(39355)] = 221;
			userDataSet[ProjectOptions.HideConnection(32968)] = 221;
			// The last pair stores 222, the largest value in the table. The values present are
			// therefore 0 through 94 and 129 through 222. Code reading the table should look up
			// keys with TryGetValue or ContainsKey, because the Dictionary indexer throws
			// KeyNotFoundException for a key that was never added.
			userDataSet[ProjectOptions.HideConnection(39382)] = 222;
			userDataSet[ProjectOptions.HideConnection(31920)] = 222;
		}
	}
}
