/*
 * Builds a static lookup from strings to small integer codes, where each key string comes from
 * passing a numeric id to GroupTable.IncreaseToolbox. The method swaps a new dictionary into the
 * currentColor field and then fills it one entry at a time through the indexer. Many codes are
 * written twice in a row with two different ids, so two strings resolve to the same code. Codes
 * run from 0 to 94 and then from 129 to 222. Because the indexer overwrites instead of throwing,
 * an id that is listed twice keeps the code from its last write, so the order of the lines
 * matters.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ControlDesigner : BitmapHelper
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the new contents of the static
		/// currentColor field. Each call builds the whole table again from scratch. Work grows with
		/// the number of lines here, since every entry costs one IncreaseToolbox call and one hash
		/// insert. Any code that reads currentColor should run after this method, or its lookups
		/// will not find these keys.
		/// </summary>
		static void IncreaseDirectory()
		{
			// A new instance is assigned here rather than clearing the old one. Entries added
			// before this call are dropped. Any code still holding a reference to the previous
			// dictionary keeps seeing the old contents, while new reads of the field see only what
			// the lines below write.
			currentColor = new Dictionary<string, int>();
			// Entries are set through the indexer, not Dictionary.Add. An existing key therefore
			// has its value replaced without an exception. If IncreaseToolbox returned null for an
			// id, the indexer would throw ArgumentNullException and leave the table partly filled,
			// with only the entries written before that line.
			currentColor[GroupTable.IncreaseToolbox(4041)] = 0;
			currentColor[GroupTable.IncreaseToolbox(4052)] = 1;
			// This is the first case of two ids in a row sharing one code. After these two lines,
			// a lookup of the string for 11158 and a lookup of the string for 4065 both return 2.
			// Most later codes repeat this two-key pattern, but some codes have only one key.
			currentColor[GroupTable.IncreaseToolbox(11158)] = 2;
			currentColor[GroupTable.IncreaseToolbox(4065)] = 2;
			currentColor[GroupTable.IncreaseToolbox(4082)] = 3;
			currentColor[GroupTable.IncreaseToolbox(11177)] = 4;
			currentColor[GroupTable.IncreaseToolbox(4103)] = 4;
			// Codes 5 and 6 each get a single id. A code's number of keys is set only by how many
			// lines here write it, so adding a key means adding a line with the same code.
			currentColor[GroupTable.IncreaseToolbox(4116)] = 5;
			currentColor[GroupTable.IncreaseToolbox(4131)] = 6;
			currentColor[GroupTable.IncreaseToolbox(11200)] = 7;
			currentColor[GroupTable.IncreaseToolbox(4926)] = 7;
			currentColor[GroupTable.IncreaseToolbox(4171)] = 8;
			currentColor[GroupTable.IncreaseToolbox(4190)] = 9;
			currentColor[GroupTable.IncreaseToolbox(11217)] = 10;
			currentColor[GroupTable.IncreaseToolbox(4211)] = 10;
			currentColor[GroupTable.IncreaseToolbox(4228)] = 11;
			currentColor[GroupTable.IncreaseToolbox(4237)] = 12;
			// The id passed on the next line, 4248, is written again further down with code 141.
			// Because that later write wins, the string for 4248 does not keep code 13 once the
			// method returns. Only the string for 5974 still maps to 13.
			currentColor[GroupTable.IncreaseToolbox(5974)] = 13;
			currentColor[GroupTable.IncreaseToolbox(4248)] = 13;
			currentColor[GroupTable.IncreaseToolbox(4261)] = 14;
			// From code 14 up to code 31, each code is written by exactly one line, each with its
			// own id. A lookup in this range finds only one key string for a given code.
			currentColor[GroupTable.IncreaseToolbox(4274)] = 15;
			currentColor[GroupTable.IncreaseToolbox(4285)] = 16;
			currentColor[GroupTable.IncreaseToolbox(4294)] = 17;
			currentColor[GroupTable.IncreaseToolbox(4301)] = 18;
			currentColor[GroupTable.IncreaseToolbox(4308)] = 19;
			currentColor[GroupTable.IncreaseToolbox(4319)] = 20;
			currentColor[GroupTable.IncreaseToolbox(4328)] = 21;
			currentColor[GroupTable.IncreaseToolbox(4337)] = 22;
			currentColor[GroupTable.IncreaseToolbox(4344)] = 23;
			currentColor[GroupTable.IncreaseToolbox(4355)] = 24;
			currentColor[GroupTable.IncreaseToolbox(4366)] = 25;
			currentColor[GroupTable.IncreaseToolbox(4375)] = 26;
			currentColor[GroupTable.IncreaseToolbox(4386)] = 27;
			currentColor[GroupTable.IncreaseToolbox(4405)] = 28;
			currentColor[GroupTable.IncreaseToolbox(4414)] = 29;
			currentColor[GroupTable.IncreaseToolbox(4425)] = 30;
			currentColor[GroupTable.IncreaseToolbox(4440)] = 31;
			// From here to code 58, every code is set by a pair of lines. In each pair the first
			// id is in the ten-thousands and the second is smaller, and both strings get the same
			// code.
			currentColor[GroupTable.IncreaseToolbox(11242)] = 32;
			currentColor[GroupTable.IncreaseToolbox(4457)] = 32;
			currentColor[GroupTable.IncreaseToolbox(11261)] = 33;
			currentColor[GroupTable.IncreaseToolbox(4462)] = 33;
			currentColor[GroupTable.IncreaseToolbox(11272)] = 34;
			currentColor[GroupTable.IncreaseToolbox(4465)] = 34;
			currentColor[GroupTable.IncreaseToolbox(11281)] = 35;
			currentColor[GroupTable.IncreaseToolbox(4468)] = 35;
			currentColor[GroupTable.IncreaseToolbox(10922)] = 36;
			currentColor[GroupTable.IncreaseToolbox(4471)] = 36;
			currentColor[GroupTable.IncreaseToolbox(11288)] = 37;
			currentColor[GroupTable.IncreaseToolbox(4474)] = 37;
			currentColor[GroupTable.IncreaseToolbox(11303)] = 38;
			currentColor[GroupTable.IncreaseToolbox(4477)] = 38;
			currentColor[GroupTable.IncreaseToolbox(11310)] = 39;
			currentColor[GroupTable.IncreaseToolbox(4480)] = 39;
			currentColor[GroupTable.IncreaseToolbox(11321)] = 40;
			// The second id of this pair, 166, is much smaller than its neighbours, and the same
			// happens with 163 for code 54 further on. The code is still 40 for both strings,
			// because only the value on the right of the assignment decides the code.
			currentColor[GroupTable.IncreaseToolbox(166)] = 40;
			currentColor[GroupTable.IncreaseToolbox(11328)] = 41;
			currentColor[GroupTable.IncreaseToolbox(4483)] = 41;
			currentColor[GroupTable.IncreaseToolbox(11337)] = 42;
			currentColor[GroupTable.IncreaseToolbox(4486)] = 42;
			currentColor[GroupTable.IncreaseToolbox(11350)] = 43;
			currentColor[GroupTable.IncreaseToolbox(4489)] = 43;
			currentColor[GroupTable.IncreaseToolbox(11361)] = 44;
			currentColor[GroupTable.IncreaseToolbox(4492)] = 44;
			currentColor[GroupTable.IncreaseToolbox(11374)] = 45;
			currentColor[GroupTable.IncreaseToolbox(4495)] = 45;
			currentColor[GroupTable.IncreaseToolbox(11379)] = 46;
			currentColor[GroupTable.IncreaseToolbox(4498)] = 46;
			currentColor[GroupTable.IncreaseToolbox(11384)] = 47;
			currentColor[GroupTable.IncreaseToolbox(4501)] = 47;
			currentColor[GroupTable.IncreaseToolbox(11399)] = 48;
			currentColor[GroupTable.IncreaseToolbox(4504)] = 48;
			currentColor[GroupTable.IncreaseToolbox(11404)] = 49;
			currentColor[GroupTable.IncreaseToolbox(4507)] = 49;
			currentColor[GroupTable.IncreaseToolbox(11415)] = 50;
			currentColor[GroupTable.IncreaseToolbox(4510)] = 50;
			currentColor[GroupTable.IncreaseToolbox(11422)] = 51;
			currentColor[GroupTable.IncreaseToolbox(4513)] = 51;
			currentColor[GroupTable.IncreaseToolbox(11433)] = 52;
			currentColor[GroupTable.IncreaseToolbox(4516)] = 52;
			currentColor[GroupTable.IncreaseToolbox(11440)] = 53;
			currentColor[GroupTable.IncreaseToolbox(4519)] = 53;
			currentColor[GroupTable.IncreaseToolbox(11455)] = 54;
			currentColor[GroupTable.IncreaseToolbox(163)] = 54;
			currentColor[GroupTable.IncreaseToolbox(10873)] = 55;
			currentColor[GroupTable.IncreaseToolbox(4522)] = 55;
			currentColor[GroupTable.IncreaseToolbox(11468)] = 56;
			currentColor[GroupTable.IncreaseToolbox(4525)] = 56;
			currentColor[GroupTable.IncreaseToolbox(11473)] = 57;
			currentColor[GroupTable.IncreaseToolbox(4528)] = 57;
			currentColor[GroupTable.IncreaseToolbox(11480)] = 58;
			currentColor[GroupTable.IncreaseToolbox(4531)] = 58;
			// Codes 59, 61 and 63 each have one key, while 60, 62 and 64 have two. So a code's
			// number of strings cannot be worked out from whether the code is odd or even.
			currentColor[GroupTable.IncreaseToolbox(4534)] = 59;
			currentColor[GroupTable.IncreaseToolbox(11489)] = 60;
			currentColor[GroupTable.IncreaseToolbox(4557)] = 60;
			currentColor[GroupTable.IncreaseToolbox(4576)] = 61;
			currentColor[GroupTable.IncreaseToolbox(11508)] = 62;
			currentColor[GroupTable.IncreaseToolbox(4601)] = 62;
			currentColor[GroupTable.IncreaseToolbox(4624)] = 63;
			currentColor[GroupTable.IncreaseToolbox(11535)] = 64;
			currentColor[GroupTable.IncreaseToolbox(5348)] = 64;
			currentColor[GroupTable.IncreaseToolbox(11554)] = 65;
			currentColor[GroupTable.IncreaseToolbox(4664)] = 65;
			currentColor[GroupTable.IncreaseToolbox(11565)] = 66;
			currentColor[GroupTable.IncreaseToolbox(4667)] = 66;
			currentColor[GroupTable.IncreaseToolbox(11574)] = 67;
			currentColor[GroupTable.IncreaseToolbox(4670)] = 67;
			currentColor[GroupTable.IncreaseToolbox(11581)] = 68;
			currentColor[GroupTable.IncreaseToolbox(4673)] = 68;
			currentColor[GroupTable.IncreaseToolbox(11592)] = 69;
			currentColor[GroupTable.IncreaseToolbox(4676)] = 69;
			currentColor[GroupTable.IncreaseToolbox(11607)] = 70;
			currentColor[GroupTable.IncreaseToolbox(4679)] = 70;
			currentColor[GroupTable.IncreaseToolbox(11614)] = 71;
			currentColor[GroupTable.IncreaseToolbox(4682)] = 71;
			currentColor[GroupTable.IncreaseToolbox(11625)] = 72;
			currentColor[GroupTable.IncreaseToolbox(4685)] = 72;
			currentColor[GroupTable.IncreaseToolbox(11632)] = 73;
			currentColor[GroupTable.IncreaseToolbox(4688)] = 73;
			currentColor[GroupTable.IncreaseToolbox(11641)] = 74;
			currentColor[GroupTable.IncreaseToolbox(4691)] = 74;
			currentColor[GroupTable.IncreaseToolbox(11650)] = 75;
			currentColor[GroupTable.IncreaseToolbox(4694)] = 75;
			currentColor[GroupTable.IncreaseToolbox(11661)] = 76;
			currentColor[GroupTable.IncreaseToolbox(4697)] = 76;
			// The id 5750 gets code 77 here, but a later line writes it again with code 149. After
			// the method finishes, a lookup of the string for 5750 returns 149, and code 77 is
			// left with only the string for 4700.
			currentColor[GroupTable.IncreaseToolbox(5750)] = 77;
			currentColor[GroupTable.IncreaseToolbox(4700)] = 77;
			currentColor[GroupTable.IncreaseToolbox(11674)] = 78;
			currentColor[GroupTable.IncreaseToolbox(4703)] = 78;
			currentColor[GroupTable.IncreaseToolbox(11679)] = 79;
			currentColor[GroupTable.IncreaseToolbox(4706)] = 79;
			currentColor[GroupTable.IncreaseToolbox(10851)] = 80;
			currentColor[GroupTable.IncreaseToolbox(4709)] = 80;
			currentColor[GroupTable.IncreaseToolbox(11694)] = 81;
			currentColor[GroupTable.IncreaseToolbox(4712)] = 81;
			currentColor[GroupTable.IncreaseToolbox(11705)] = 82;
			currentColor[GroupTable.IncreaseToolbox(4715)] = 82;
			currentColor[GroupTable.IncreaseToolbox(11712)] = 83;
			currentColor[GroupTable.IncreaseToolbox(4718)] = 83;
			currentColor[GroupTable.IncreaseToolbox(11723)] = 84;
			currentColor[GroupTable.IncreaseToolbox(4721)] = 84;
			currentColor[GroupTable.IncreaseToolbox(11730)] = 85;
			currentColor[GroupTable.IncreaseToolbox(4724)] = 85;
			currentColor[GroupTable.IncreaseToolbox(11745)] = 86;
			currentColor[GroupTable.IncreaseToolbox(4727)] = 86;
			currentColor[GroupTable.IncreaseToolbox(11758)] = 87;
			currentColor[GroupTable.IncreaseToolbox(4730)] = 87;
			currentColor[GroupTable.IncreaseToolbox(11769)] = 88;
			currentColor[GroupTable.IncreaseToolbox(4733)] = 88;
			currentColor[GroupTable.IncreaseToolbox(11774)] = 89;
			currentColor[GroupTable.IncreaseToolbox(4736)] = 89;
			currentColor[GroupTable.IncreaseToolbox(11781)] = 90;
			currentColor[GroupTable.IncreaseToolbox(4739)] = 90;
			// Codes 91, 92 and 93 each get a single id, and code 94 is then given a pair. These
			// are the last codes below the gap.
			currentColor[GroupTable.IncreaseToolbox(4742)] = 91;
			currentColor[GroupTable.IncreaseToolbox(4761)] = 92;
			currentColor[GroupTable.IncreaseToolbox(4768)] = 93;
			currentColor[GroupTable.IncreaseToolbox(11790)] = 94;
			currentColor[GroupTable.IncreaseToolbox(4789)] = 94;
			// The codes jump from 94 to 129, so no key is ever given a code from 95 through 128.
			// Any code that scans or indexes by these values should not expect entries in that
			// range from this table.
			currentColor[GroupTable.IncreaseToolbox(11805)] = 129;
			currentColor[GroupTable.IncreaseToolbox(4810)] = 129;
			currentColor[GroupTable.IncreaseToolbox(11822)] = 130;
			currentColor[GroupTable.IncreaseToolbox(4831)] = 130;
			currentColor[GroupTable.IncreaseToolbox(10750)] = 131;
			currentColor[GroupTable.IncreaseToolbox(4840)] = 131;
			// Neither id in this pair is in the ten-thousands; both 4857 and 4909 map to 132. The
			// same happens for 134, 148, 151, 152, 156 and 184, so the pattern seen in the lower
			// block is not a rule that holds for every pair.
			currentColor[GroupTable.IncreaseToolbox(4857)] = 132;
			currentColor[GroupTable.IncreaseToolbox(4909)] = 132;
			currentColor[GroupTable.IncreaseToolbox(10733)] = 133;
			currentColor[GroupTable.IncreaseToolbox(4874)] = 133;
			currentColor[GroupTable.IncreaseToolbox(4881)] = 134;
			currentColor[GroupTable.IncreaseToolbox(5860)] = 134;
			currentColor[GroupTable.IncreaseToolbox(11835)] = 135;
			currentColor[GroupTable.IncreaseToolbox(4894)] = 135;
			currentColor[GroupTable.IncreaseToolbox(11844)] = 136;
			currentColor[GroupTable.IncreaseToolbox(5445)] = 136;
			currentColor[GroupTable.IncreaseToolbox(11859)] = 137;
			currentColor[GroupTable.IncreaseToolbox(6036)] = 137;
			currentColor[GroupTable.IncreaseToolbox(11870)] = 138;
			currentColor[GroupTable.IncreaseToolbox(5553)] = 138;
			currentColor[GroupTable.IncreaseToolbox(11881)] = 139;
			currentColor[GroupTable.IncreaseToolbox(4974)] = 139;
			currentColor[GroupTable.IncreaseToolbox(11900)] = 140;
			currentColor[GroupTable.IncreaseToolbox(5729)] = 140;
			currentColor[GroupTable.IncreaseToolbox(11919)] = 141;
			// This second write of 4248 replaces the code 13 set near the top, so that string ends
			// up with 141. If these lines were moved or reordered, the string would map back to
			// 13, and both codes would change which keys they hold.
			currentColor[GroupTable.IncreaseToolbox(4248)] = 141;
			currentColor[GroupTable.IncreaseToolbox(11934)] = 142;
			currentColor[GroupTable.IncreaseToolbox(5953)] = 142;
			currentColor[GroupTable.IncreaseToolbox(11955)] = 143;
			currentColor[GroupTable.IncreaseToolbox(5402)] = 143;
			// Codes 144 and 145 each have one key, with ids 5879 and 5796. This breaks the run of
			// paired codes above and below.
			currentColor[GroupTable.IncreaseToolbox(5879)] = 144;
			currentColor[GroupTable.IncreaseToolbox(5796)] = 145;
			currentColor[GroupTable.IncreaseToolbox(11974)] = 146;
			currentColor[GroupTable.IncreaseToolbox(5930)] = 146;
			currentColor[GroupTable.IncreaseToolbox(10769)] = 147;
			currentColor[GroupTable.IncreaseToolbox(6009)] = 147;
			// The id 5992 is set to 148 here and then set again to 183 further down. The final
			// code for its string is 183, so code 148 keeps only the string for 5359.
			currentColor[GroupTable.IncreaseToolbox(5992)] = 148;
			currentColor[GroupTable.IncreaseToolbox(5359)] = 148;
			currentColor[GroupTable.IncreaseToolbox(11987)] = 149;
			// This is the later write of 5750, so its string now holds 149 instead of the 77 given
			// above. Code 149 ends up with two strings, from 11987 and 5750.
			currentColor[GroupTable.IncreaseToolbox(5750)] = 149;
			currentColor[GroupTable.IncreaseToolbox(10794)] = 150;
			currentColor[GroupTable.IncreaseToolbox(5141)] = 150;
			// Both ids here are small, 5160 and 5112, and both map to 151. The following pair,
			// 5847 and 5471, maps to 152. However, 5847 is written again with code 215 near the
			// end.
			currentColor[GroupTable.IncreaseToolbox(5160)] = 151;
			currentColor[GroupTable.IncreaseToolbox(5112)] = 151;
			currentColor[GroupTable.IncreaseToolbox(5847)] = 152;
			currentColor[GroupTable.IncreaseToolbox(5471)] = 152;
			currentColor[GroupTable.IncreaseToolbox(10716)] = 153;
			currentColor[GroupTable.IncreaseToolbox(5706)] = 153;
			currentColor[GroupTable.IncreaseToolbox(12012)] = 154;
			currentColor[GroupTable.IncreaseToolbox(5607)] = 154;
			currentColor[GroupTable.IncreaseToolbox(10899)] = 155;
			currentColor[GroupTable.IncreaseToolbox(5254)] = 155;
			currentColor[GroupTable.IncreaseToolbox(5283)] = 156;
			currentColor[GroupTable.IncreaseToolbox(5826)] = 156;
			currentColor[GroupTable.IncreaseToolbox(12035)] = 157;
			currentColor[GroupTable.IncreaseToolbox(5781)] = 157;
			currentColor[GroupTable.IncreaseToolbox(12058)] = 158;
			currentColor[GroupTable.IncreaseToolbox(5903)] = 158;
			currentColor[GroupTable.IncreaseToolbox(12083)] = 159;
			currentColor[GroupTable.IncreaseToolbox(5323)] = 159;
			currentColor[GroupTable.IncreaseToolbox(12112)] = 160;
			currentColor[GroupTable.IncreaseToolbox(6110)] = 160;
			currentColor[GroupTable.IncreaseToolbox(12123)] = 161;
			currentColor[GroupTable.IncreaseToolbox(6055)] = 161;
			currentColor[GroupTable.IncreaseToolbox(12140)] = 162;
			currentColor[GroupTable.IncreaseToolbox(6068)] = 162;
			currentColor[GroupTable.IncreaseToolbox(12157)] = 163;
			currentColor[GroupTable.IncreaseToolbox(6134)] = 163;
			currentColor[GroupTable.IncreaseToolbox(12180)] = 164;
			currentColor[GroupTable.IncreaseToolbox(6091)] = 164;
			currentColor[GroupTable.IncreaseToolbox(12209)] = 165;
			currentColor[GroupTable.IncreaseToolbox(6123)] = 165;
			currentColor[GroupTable.IncreaseToolbox(12230)] = 166;
			currentColor[GroupTable.IncreaseToolbox(5548)] = 166;
			currentColor[GroupTable.IncreaseToolbox(12247)] = 167;
			currentColor[GroupTable.IncreaseToolbox(6147)] = 167;
			currentColor[GroupTable.IncreaseToolbox(12272)] = 168;
			currentColor[GroupTable.IncreaseToolbox(6219)] = 168;
			currentColor[GroupTable.IncreaseToolbox(12283)] = 169;
			currentColor[GroupTable.IncreaseToolbox(6164)] = 169;
			currentColor[GroupTable.IncreaseToolbox(12312)] = 170;
			currentColor[GroupTable.IncreaseToolbox(6177)] = 170;
			currentColor[GroupTable.IncreaseToolbox(12341)] = 171;
			currentColor[GroupTable.IncreaseToolbox(6200)] = 171;
			currentColor[GroupTable.IncreaseToolbox(12360)] = 172;
			currentColor[GroupTable.IncreaseToolbox(6287)] = 172;
			currentColor[GroupTable.IncreaseToolbox(12385)] = 173;
			currentColor[GroupTable.IncreaseToolbox(6232)] = 173;
			currentColor[GroupTable.IncreaseToolbox(12410)] = 174;
			currentColor[GroupTable.IncreaseToolbox(6245)] = 174;
			currentColor[GroupTable.IncreaseToolbox(12425)] = 175;
			currentColor[GroupTable.IncreaseToolbox(6268)] = 175;
			currentColor[GroupTable.IncreaseToolbox(12446)] = 176;
			currentColor[GroupTable.IncreaseToolbox(5774)] = 176;
			currentColor[GroupTable.IncreaseToolbox(12457)] = 177;
			currentColor[GroupTable.IncreaseToolbox(6300)] = 177;
			currentColor[GroupTable.IncreaseToolbox(12474)] = 178;
			currentColor[GroupTable.IncreaseToolbox(6368)] = 178;
			currentColor[GroupTable.IncreaseToolbox(12501)] = 179;
			currentColor[GroupTable.IncreaseToolbox(6313)] = 179;
			currentColor[GroupTable.IncreaseToolbox(12530)] = 180;
			currentColor[GroupTable.IncreaseToolbox(6326)] = 180;
			currentColor[GroupTable.IncreaseToolbox(10836)] = 181;
			currentColor[GroupTable.IncreaseToolbox(6381)] = 181;
			currentColor[GroupTable.IncreaseToolbox(10884)] = 182;
			currentColor[GroupTable.IncreaseToolbox(6349)] = 182;
			currentColor[GroupTable.IncreaseToolbox(12559)] = 183;
			// This is the second write of 5992, so its string ends with code 183. The earlier code
			// 148 is lost for that key.
			currentColor[GroupTable.IncreaseToolbox(5992)] = 183;
			// The id 5729 was first given 140 and is now given 184, so its final code is 184. Code
			// 140 keeps only the string for 11900.
			currentColor[GroupTable.IncreaseToolbox(5729)] = 184;
			currentColor[GroupTable.IncreaseToolbox(5589)] = 184;
			currentColor[GroupTable.IncreaseToolbox(12574)] = 185;
			currentColor[GroupTable.IncreaseToolbox(6462)] = 185;
			currentColor[GroupTable.IncreaseToolbox(12595)] = 186;
			currentColor[GroupTable.IncreaseToolbox(6407)] = 186;
			currentColor[GroupTable.IncreaseToolbox(12614)] = 187;
			currentColor[GroupTable.IncreaseToolbox(6420)] = 187;
			currentColor[GroupTable.IncreaseToolbox(12639)] = 188;
			currentColor[GroupTable.IncreaseToolbox(6443)] = 188;
			currentColor[GroupTable.IncreaseToolbox(12664)] = 189;
			currentColor[GroupTable.IncreaseToolbox(6475)] = 189;
			currentColor[GroupTable.IncreaseToolbox(12685)] = 190;
			currentColor[GroupTable.IncreaseToolbox(5815)] = 190;
			currentColor[GroupTable.IncreaseToolbox(12712)] = 191;
			currentColor[GroupTable.IncreaseToolbox(5685)] = 191;
			currentColor[GroupTable.IncreaseToolbox(10966)] = 192;
			currentColor[GroupTable.IncreaseToolbox(6575)] = 192;
			currentColor[GroupTable.IncreaseToolbox(12737)] = 193;
			currentColor[GroupTable.IncreaseToolbox(6520)] = 193;
			currentColor[GroupTable.IncreaseToolbox(12756)] = 194;
			currentColor[GroupTable.IncreaseToolbox(6533)] = 194;
			currentColor[GroupTable.IncreaseToolbox(12781)] = 195;
			currentColor[GroupTable.IncreaseToolbox(6599)] = 195;
			currentColor[GroupTable.IncreaseToolbox(12808)] = 196;
			currentColor[GroupTable.IncreaseToolbox(6556)] = 196;
			currentColor[GroupTable.IncreaseToolbox(10817)] = 197;
			currentColor[GroupTable.IncreaseToolbox(6588)] = 197;
			currentColor[GroupTable.IncreaseToolbox(12835)] = 198;
			currentColor[GroupTable.IncreaseToolbox(5632)] = 198;
			currentColor[GroupTable.IncreaseToolbox(12858)] = 199;
			currentColor[GroupTable.IncreaseToolbox(6612)] = 199;
			currentColor[GroupTable.IncreaseToolbox(12881)] = 200;
			currentColor[GroupTable.IncreaseToolbox(6684)] = 200;
			currentColor[GroupTable.IncreaseToolbox(12904)] = 201;
			currentColor[GroupTable.IncreaseToolbox(6629)] = 201;
			currentColor[GroupTable.IncreaseToolbox(12931)] = 202;
			currentColor[GroupTable.IncreaseToolbox(6642)] = 202;
			currentColor[GroupTable.IncreaseToolbox(12958)] = 203;
			currentColor[GroupTable.IncreaseToolbox(6665)] = 203;
			currentColor[GroupTable.IncreaseToolbox(12985)] = 204;
			currentColor[GroupTable.IncreaseToolbox(6752)] = 204;
			currentColor[GroupTable.IncreaseToolbox(13008)] = 205;
			currentColor[GroupTable.IncreaseToolbox(6697)] = 205;
			currentColor[GroupTable.IncreaseToolbox(13033)] = 206;
			currentColor[GroupTable.IncreaseToolbox(6710)] = 206;
			currentColor[GroupTable.IncreaseToolbox(13056)] = 207;
			currentColor[GroupTable.IncreaseToolbox(6733)] = 207;
			// Code 208 is set by this single line. The codes on either side of it each have two
			// keys.
			currentColor[GroupTable.IncreaseToolbox(5985)] = 208;
			currentColor[GroupTable.IncreaseToolbox(13071)] = 209;
			currentColor[GroupTable.IncreaseToolbox(6765)] = 209;
			currentColor[GroupTable.IncreaseToolbox(10856)] = 210;
			currentColor[GroupTable.IncreaseToolbox(6833)] = 210;
			currentColor[GroupTable.IncreaseToolbox(13092)] = 211;
			currentColor[GroupTable.IncreaseToolbox(6778)] = 211;
			currentColor[GroupTable.IncreaseToolbox(13113)] = 212;
			currentColor[GroupTable.IncreaseToolbox(6791)] = 212;
			currentColor[GroupTable.IncreaseToolbox(13134)] = 213;
			currentColor[GroupTable.IncreaseToolbox(6846)] = 213;
			currentColor[GroupTable.IncreaseToolbox(13155)] = 214;
			currentColor[GroupTable.IncreaseToolbox(6814)] = 214;
			currentColor[GroupTable.IncreaseToolbox(13180)] = 215;
			// This is the later write for 5847, so its string ends with code 215 instead of 152.
			// Code 152 keeps only the string for 5471, and code 215 ends up with two strings, from
			// 13180 and 5847.
			currentColor[GroupTable.IncreaseToolbox(5847)] = 215;
			currentColor[GroupTable.IncreaseToolbox(13205)] = 216;
			currentColor[GroupTable.IncreaseToolbox(5667)] = 216;
			currentColor[GroupTable.IncreaseToolbox(13230)] = 217;
			currentColor[GroupTable.IncreaseToolbox(6927)] = 217;
			currentColor[GroupTable.IncreaseToolbox(13259)] = 218;
			currentColor[GroupTable.IncreaseToolbox(6872)] = 218;
			currentColor[GroupTable.IncreaseToolbox(13288)] = 219;
			currentColor[GroupTable.IncreaseToolbox(6885)] = 219;
			currentColor[GroupTable.IncreaseToolbox(13317)] = 220;
			currentColor[GroupTable.IncreaseToolbox(6908)] = 220;
			currentColor[GroupTable.IncreaseToolbox(13342)] = 221;
			currentColor[GroupTable.IncreaseToolbox(6940)] = 221;
			// The highest code, 222, is written last with ids 13369 and 5892. The method has no
			// other exit and returns after this pair, so once it completes, currentColor holds
			// every entry set above.
			currentColor[GroupTable.IncreaseToolbox(13369)] = 222;
			currentColor[GroupTable.IncreaseToolbox(5892)] = 222;
		}
	}
}
