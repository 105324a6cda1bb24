/*
 * Builds two static lookup tables that map strings returned by ViewEditor.EditServer to
 * consecutive integer indices from 0 to 222, and exposes an array of OtfEncodingRecordTable
 * entries through an overridden property. EnableNode fills versionHeader and ChangeNetwork fills
 * rootNode, each with a fresh Dictionary<string, int> assigned to the field before any entry is
 * added. The two methods pass the same sequence of EditServer arguments and indices, but each
 * builds its own dictionary instance, so changing one table leaves the other untouched. Lookups
 * against either field give the right answers only after the matching method has run to
 * completion.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ConditionInfo : ToolboxLoader
	{
		/// <summary>
		/// Replaces versionHeader with a new table on every call, so code still holding the
		/// previous dictionary keeps reading the old table. Indices are handed out in call order:
		/// the first key gets 0 and the last gets 222. The Dictionary indexer overwrites on
		/// assignment and never throws on a repeated key. Whenever two calls return equal strings,
		/// the later index is the one that remains, and the table ends up with fewer than 223
		/// entries.
		/// </summary>
		private static void EnableNode()
		{
				// The field points at the new, empty dictionary before any key is added, so a read
				// during the fill sees only the entries written so far. No comparer is passed, so
				// keys are matched with the default string equality, which is ordinal and
				// case-sensitive.
				versionHeader = new Dictionary<string, int>();
				// Worked example: after the method returns, looking up the string from
				// EditServer(30673) yields 0, and the string from EditServer(33585) at the end
				// yields 222. A string that none of these calls produced is absent: the indexer
				// getter throws KeyNotFoundException for it, and TryGetValue returns false.
				versionHeader[ViewEditor.EditServer(30673)] = 0;
				versionHeader[ViewEditor.EditServer(30684)] = 1;
				versionHeader[ViewEditor.EditServer(30697)] = 2;
				versionHeader[ViewEditor.EditServer(30714)] = 3;
				versionHeader[ViewEditor.EditServer(30735)] = 4;
				versionHeader[ViewEditor.EditServer(30748)] = 5;
				versionHeader[ViewEditor.EditServer(30763)] = 6;
				versionHeader[ViewEditor.EditServer(31558)] = 7;
				versionHeader[ViewEditor.EditServer(30803)] = 8;
				versionHeader[ViewEditor.EditServer(30822)] = 9;
				versionHeader[ViewEditor.EditServer(30843)] = 10;
				versionHeader[ViewEditor.EditServer(30860)] = 11;
				versionHeader[ViewEditor.EditServer(30869)] = 12;
				versionHeader[ViewEditor.EditServer(30880)] = 13;
				versionHeader[ViewEditor.EditServer(30893)] = 14;
				versionHeader[ViewEditor.EditServer(30906)] = 15;
				versionHeader[ViewEditor.EditServer(30917)] = 16;
				versionHeader[ViewEditor.EditServer(30926)] = 17;
				versionHeader[ViewEditor.EditServer(30933)] = 18;
				versionHeader[ViewEditor.EditServer(30940)] = 19;
				versionHeader[ViewEditor.EditServer(30951)] = 20;
				versionHeader[ViewEditor.EditServer(30960)] = 21;
				versionHeader[ViewEditor.EditServer(30969)] = 22;
				versionHeader[ViewEditor.EditServer(30976)] = 23;
				versionHeader[ViewEditor.EditServer(30987)] = 24;
				versionHeader[ViewEditor.EditServer(30998)] = 25;
				versionHeader[ViewEditor.EditServer(31007)] = 26;
				versionHeader[ViewEditor.EditServer(31018)] = 27;
				versionHeader[ViewEditor.EditServer(31037)] = 28;
				versionHeader[ViewEditor.EditServer(31046)] = 29;
				versionHeader[ViewEditor.EditServer(31057)] = 30;
				versionHeader[ViewEditor.EditServer(31072)] = 31;
				versionHeader[ViewEditor.EditServer(31089)] = 32;
				versionHeader[ViewEditor.EditServer(31094)] = 33;
				versionHeader[ViewEditor.EditServer(31097)] = 34;
				versionHeader[ViewEditor.EditServer(31100)] = 35;
				versionHeader[ViewEditor.EditServer(31103)] = 36;
				versionHeader[ViewEditor.EditServer(31106)] = 37;
				versionHeader[ViewEditor.EditServer(31109)] = 38;
				versionHeader[ViewEditor.EditServer(31112)] = 39;
				// The arguments do not rise steadily with the index. This entry and the one at
				// index 54 use much smaller arguments, so the index a key receives depends only on
				// its position in this sequence.
				versionHeader[ViewEditor.EditServer(166)] = 40;
				versionHeader[ViewEditor.EditServer(31115)] = 41;
				versionHeader[ViewEditor.EditServer(31118)] = 42;
				versionHeader[ViewEditor.EditServer(31121)] = 43;
				versionHeader[ViewEditor.EditServer(31124)] = 44;
				versionHeader[ViewEditor.EditServer(31127)] = 45;
				versionHeader[ViewEditor.EditServer(31130)] = 46;
				versionHeader[ViewEditor.EditServer(31133)] = 47;
				versionHeader[ViewEditor.EditServer(31136)] = 48;
				versionHeader[ViewEditor.EditServer(31139)] = 49;
				versionHeader[ViewEditor.EditServer(31142)] = 50;
				versionHeader[ViewEditor.EditServer(31145)] = 51;
				versionHeader[ViewEditor.EditServer(31148)] = 52;
				versionHeader[ViewEditor.EditServer(31151)] = 53;
				versionHeader[ViewEditor.EditServer(163)] = 54;
				versionHeader[ViewEditor.EditServer(31154)] = 55;
				versionHeader[ViewEditor.EditServer(31157)] = 56;
				versionHeader[ViewEditor.EditServer(31160)] = 57;
				versionHeader[ViewEditor.EditServer(31163)] = 58;
				versionHeader[ViewEditor.EditServer(31166)] = 59;
				versionHeader[ViewEditor.EditServer(31189)] = 60;
				versionHeader[ViewEditor.EditServer(31208)] = 61;
				versionHeader[ViewEditor.EditServer(31233)] = 62;
				versionHeader[ViewEditor.EditServer(31256)] = 63;
				versionHeader[ViewEditor.EditServer(31980)] = 64;
				versionHeader[ViewEditor.EditServer(31296)] = 65;
				versionHeader[ViewEditor.EditServer(31299)] = 66;
				versionHeader[ViewEditor.EditServer(31302)] = 67;
				versionHeader[ViewEditor.EditServer(31305)] = 68;
				versionHeader[ViewEditor.EditServer(31308)] = 69;
				versionHeader[ViewEditor.EditServer(31311)] = 70;
				versionHeader[ViewEditor.EditServer(31314)] = 71;
				versionHeader[ViewEditor.EditServer(31317)] = 72;
				versionHeader[ViewEditor.EditServer(31320)] = 73;
				versionHeader[ViewEditor.EditServer(31323)] = 74;
				versionHeader[ViewEditor.EditServer(31326)] = 75;
				versionHeader[ViewEditor.EditServer(31329)] = 76;
				versionHeader[ViewEditor.EditServer(31332)] = 77;
				versionHeader[ViewEditor.EditServer(31335)] = 78;
				versionHeader[ViewEditor.EditServer(31338)] = 79;
				versionHeader[ViewEditor.EditServer(31341)] = 80;
				versionHeader[ViewEditor.EditServer(31344)] = 81;
				versionHeader[ViewEditor.EditServer(31347)] = 82;
				versionHeader[ViewEditor.EditServer(31350)] = 83;
				versionHeader[ViewEditor.EditServer(31353)] = 84;
				versionHeader[ViewEditor.EditServer(31356)] = 85;
				versionHeader[ViewEditor.EditServer(31359)] = 86;
				versionHeader[ViewEditor.EditServer(31362)] = 87;
				versionHeader[ViewEditor.EditServer(31365)] = 88;
				versionHeader[ViewEditor.EditServer(31368)] = 89;
				versionHeader[ViewEditor.EditServer(31371)] = 90;
				versionHeader[ViewEditor.EditServer(31374)] = 91;
				versionHeader[ViewEditor.EditServer(31393)] = 92;
				versionHeader[ViewEditor.EditServer(31400)] = 93;
				versionHeader[ViewEditor.EditServer(31421)] = 94;
				// EditServer(31792) is passed here for index 95 and again for 97, 109, 111, 112,
				// 117 and 125. If EditServer returns the same string for the same argument, that
				// key finally holds 125, and indices 95, 97, 109, 111, 112 and 117 are not stored
				// as values at all.
				versionHeader[ViewEditor.EditServer(31792)] = 95;
				versionHeader[ViewEditor.EditServer(37766)] = 96;
				versionHeader[ViewEditor.EditServer(31792)] = 97;
				versionHeader[ViewEditor.EditServer(31805)] = 98;
				versionHeader[ViewEditor.EditServer(31513)] = 99;
				versionHeader[ViewEditor.EditServer(31834)] = 100;
				versionHeader[ViewEditor.EditServer(31915)] = 101;
				versionHeader[ViewEditor.EditServer(31712)] = 102;
				versionHeader[ViewEditor.EditServer(31725)] = 103;
				versionHeader[ViewEditor.EditServer(32002)] = 104;
				versionHeader[ViewEditor.EditServer(31932)] = 105;
				versionHeader[ViewEditor.EditServer(33026)] = 106;
				versionHeader[ViewEditor.EditServer(31633)] = 107;
				versionHeader[ViewEditor.EditServer(32234)] = 108;
				versionHeader[ViewEditor.EditServer(31792)] = 109;
				versionHeader[ViewEditor.EditServer(33139)] = 110;
				versionHeader[ViewEditor.EditServer(31792)] = 111;
				versionHeader[ViewEditor.EditServer(31792)] = 112;
				versionHeader[ViewEditor.EditServer(31277)] = 113;
				// The argument 30782 appears only here, out of its numeric order, so this key
				// takes 114 from its position in the sequence.
				versionHeader[ViewEditor.EditServer(30782)] = 114;
				versionHeader[ViewEditor.EditServer(31581)] = 115;
				versionHeader[ViewEditor.EditServer(31859)] = 116;
				versionHeader[ViewEditor.EditServer(31792)] = 117;
				versionHeader[ViewEditor.EditServer(31699)] = 118;
				versionHeader[ViewEditor.EditServer(32167)] = 119;
				versionHeader[ViewEditor.EditServer(32023)] = 120;
				versionHeader[ViewEditor.EditServer(32387)] = 121;
				versionHeader[ViewEditor.EditServer(33491)] = 122;
				versionHeader[ViewEditor.EditServer(31660)] = 123;
				versionHeader[ViewEditor.EditServer(32312)] = 124;
				versionHeader[ViewEditor.EditServer(31792)] = 125;
				versionHeader[ViewEditor.EditServer(33604)] = 126;
				versionHeader[ViewEditor.EditServer(33120)] = 127;
				versionHeader[ViewEditor.EditServer(31442)] = 128;
				versionHeader[ViewEditor.EditServer(31463)] = 129;
				versionHeader[ViewEditor.EditServer(31472)] = 130;
				versionHeader[ViewEditor.EditServer(31541)] = 131;
				versionHeader[ViewEditor.EditServer(31506)] = 132;
				versionHeader[ViewEditor.EditServer(32492)] = 133;
				versionHeader[ViewEditor.EditServer(31526)] = 134;
				versionHeader[ViewEditor.EditServer(32077)] = 135;
				versionHeader[ViewEditor.EditServer(32668)] = 136;
				versionHeader[ViewEditor.EditServer(32185)] = 137;
				versionHeader[ViewEditor.EditServer(31606)] = 138;
				versionHeader[ViewEditor.EditServer(32361)] = 139;
				// EditServer(30880) was already passed for index 13. Under the same assumption
				// about repeated arguments, this write changes that key's value to 140, and a
				// lookup returns 140 rather than 13.
				versionHeader[ViewEditor.EditServer(30880)] = 140;
				versionHeader[ViewEditor.EditServer(32585)] = 141;
				versionHeader[ViewEditor.EditServer(32034)] = 142;
				versionHeader[ViewEditor.EditServer(32511)] = 143;
				versionHeader[ViewEditor.EditServer(32428)] = 144;
				versionHeader[ViewEditor.EditServer(32562)] = 145;
				versionHeader[ViewEditor.EditServer(32641)] = 146;
				versionHeader[ViewEditor.EditServer(31991)] = 147;
				versionHeader[ViewEditor.EditServer(32382)] = 148;
				versionHeader[ViewEditor.EditServer(31773)] = 149;
				versionHeader[ViewEditor.EditServer(31744)] = 150;
				versionHeader[ViewEditor.EditServer(32103)] = 151;
				versionHeader[ViewEditor.EditServer(32338)] = 152;
				versionHeader[ViewEditor.EditServer(32239)] = 153;
				versionHeader[ViewEditor.EditServer(31886)] = 154;
				versionHeader[ViewEditor.EditServer(32458)] = 155;
				versionHeader[ViewEditor.EditServer(32413)] = 156;
				versionHeader[ViewEditor.EditServer(32535)] = 157;
				versionHeader[ViewEditor.EditServer(31955)] = 158;
				versionHeader[ViewEditor.EditServer(32742)] = 159;
				versionHeader[ViewEditor.EditServer(32687)] = 160;
				versionHeader[ViewEditor.EditServer(32700)] = 161;
				versionHeader[ViewEditor.EditServer(32766)] = 162;
				versionHeader[ViewEditor.EditServer(32723)] = 163;
				versionHeader[ViewEditor.EditServer(32755)] = 164;
				versionHeader[ViewEditor.EditServer(32180)] = 165;
				versionHeader[ViewEditor.EditServer(32779)] = 166;
				versionHeader[ViewEditor.EditServer(32851)] = 167;
				versionHeader[ViewEditor.EditServer(32796)] = 168;
				versionHeader[ViewEditor.EditServer(32809)] = 169;
				versionHeader[ViewEditor.EditServer(32832)] = 170;
				versionHeader[ViewEditor.EditServer(32919)] = 171;
				versionHeader[ViewEditor.EditServer(32864)] = 172;
				versionHeader[ViewEditor.EditServer(32877)] = 173;
				versionHeader[ViewEditor.EditServer(32900)] = 174;
				versionHeader[ViewEditor.EditServer(32406)] = 175;
				versionHeader[ViewEditor.EditServer(32932)] = 176;
				versionHeader[ViewEditor.EditServer(33000)] = 177;
				versionHeader[ViewEditor.EditServer(32945)] = 178;
				versionHeader[ViewEditor.EditServer(32958)] = 179;
				versionHeader[ViewEditor.EditServer(33013)] = 180;
				versionHeader[ViewEditor.EditServer(32981)] = 181;
				versionHeader[ViewEditor.EditServer(32624)] = 182;
				versionHeader[ViewEditor.EditServer(32221)] = 183;
				versionHeader[ViewEditor.EditServer(33094)] = 184;
				versionHeader[ViewEditor.EditServer(33039)] = 185;
				versionHeader[ViewEditor.EditServer(33052)] = 186;
				versionHeader[ViewEditor.EditServer(33075)] = 187;
				versionHeader[ViewEditor.EditServer(33107)] = 188;
				versionHeader[ViewEditor.EditServer(32447)] = 189;
				versionHeader[ViewEditor.EditServer(32317)] = 190;
				versionHeader[ViewEditor.EditServer(33207)] = 191;
				versionHeader[ViewEditor.EditServer(33152)] = 192;
				versionHeader[ViewEditor.EditServer(33165)] = 193;
				versionHeader[ViewEditor.EditServer(33231)] = 194;
				versionHeader[ViewEditor.EditServer(33188)] = 195;
				versionHeader[ViewEditor.EditServer(33220)] = 196;
				versionHeader[ViewEditor.EditServer(32264)] = 197;
				versionHeader[ViewEditor.EditServer(33244)] = 198;
				versionHeader[ViewEditor.EditServer(33316)] = 199;
				versionHeader[ViewEditor.EditServer(33261)] = 200;
				versionHeader[ViewEditor.EditServer(33274)] = 201;
				versionHeader[ViewEditor.EditServer(33297)] = 202;
				versionHeader[ViewEditor.EditServer(33384)] = 203;
				versionHeader[ViewEditor.EditServer(33329)] = 204;
				versionHeader[ViewEditor.EditServer(33342)] = 205;
				versionHeader[ViewEditor.EditServer(33365)] = 206;
				versionHeader[ViewEditor.EditServer(32617)] = 207;
				versionHeader[ViewEditor.EditServer(33397)] = 208;
				versionHeader[ViewEditor.EditServer(33465)] = 209;
				versionHeader[ViewEditor.EditServer(33410)] = 210;
				versionHeader[ViewEditor.EditServer(33423)] = 211;
				versionHeader[ViewEditor.EditServer(33478)] = 212;
				versionHeader[ViewEditor.EditServer(33446)] = 213;
				versionHeader[ViewEditor.EditServer(32479)] = 214;
				versionHeader[ViewEditor.EditServer(32299)] = 215;
				versionHeader[ViewEditor.EditServer(33559)] = 216;
				versionHeader[ViewEditor.EditServer(33504)] = 217;
				versionHeader[ViewEditor.EditServer(33517)] = 218;
				versionHeader[ViewEditor.EditServer(33540)] = 219;
				versionHeader[ViewEditor.EditServer(33572)] = 220;
				versionHeader[ViewEditor.EditServer(32524)] = 221;
				// This is the last entry, so the largest index any key can hold is 222. A new key
				// added after this line would naturally take 223 so that earlier indices stay
				// unchanged.
				versionHeader[ViewEditor.EditServer(33585)] = 222;
		}

		/// <summary>
		/// Rebuilds rootNode the same way EnableNode rebuilds versionHeader, using the same
		/// EditServer arguments in the same order with the same indices. Because the two tables are
		/// separate objects, keeping them in step is a matter of editing both argument lists
		/// together. Each call discards the previous rootNode reference and starts from an empty
		/// table.
		/// </summary>
		private static void ChangeNetwork()
		{
				// As in EnableNode, the field is published before it is filled, so this method
				// must return before rootNode is read.
				rootNode = new Dictionary<string, int>();
				// Worked example: the string from EditServer(30673) maps to 0 here just as it does
				// in versionHeader, so one key gives the same index from either table as long as
				// both lists match.
				rootNode[ViewEditor.EditServer(30673)] = 0;
				rootNode[ViewEditor.EditServer(30684)] = 1;
				rootNode[ViewEditor.EditServer(30697)] = 2;
				rootNode[ViewEditor.EditServer(30714)] = 3;
				rootNode[ViewEditor.EditServer(30735)] = 4;
				rootNode[ViewEditor.EditServer(30748)] = 5;
				rootNode[ViewEditor.EditServer(30763)] = 6;
				rootNode[ViewEditor.EditServer(31558)] = 7;
				rootNode[ViewEditor.EditServer(30803)] = 8;
				rootNode[ViewEditor.EditServer(30822)] = 9;
				rootNode[ViewEditor.EditServer(30843)] = 10;
				rootNode[ViewEditor.EditServer(30860)] = 11;
				rootNode[ViewEditor.EditServer(30869)] = 12;
				rootNode[ViewEditor.EditServer(30880)] = 13;
				rootNode[ViewEditor.EditServer(30893)] = 14;
				rootNode[ViewEditor.EditServer(30906)] = 15;
				rootNode[ViewEditor.EditServer(30917)] = 16;
				rootNode[ViewEditor.EditServer(30926)] = 17;
				rootNode[ViewEditor.EditServer(30933)] = 18;
				rootNode[ViewEditor.EditServer(30940)] = 19;
				rootNode[ViewEditor.EditServer(30951)] = 20;
				rootNode[ViewEditor.EditServer(30960)] = 21;
				rootNode[ViewEditor.EditServer(30969)] = 22;
				rootNode[ViewEditor.EditServer(30976)] = 23;
				rootNode[ViewEditor.EditServer(30987)] = 24;
				rootNode[ViewEditor.EditServer(30998)] = 25;
				rootNode[ViewEditor.EditServer(31007)] = 26;
				rootNode[ViewEditor.EditServer(31018)] = 27;
				rootNode[ViewEditor.EditServer(31037)] = 28;
				rootNode[ViewEditor.EditServer(31046)] = 29;
				rootNode[ViewEditor.EditServer(31057)] = 30;
				rootNode[ViewEditor.EditServer(31072)] = 31;
				rootNode[ViewEditor.EditServer(31089)] = 32;
				rootNode[ViewEditor.EditServer(31094)] = 33;
				rootNode[ViewEditor.EditServer(31097)] = 34;
				rootNode[ViewEditor.EditServer(31100)] = 35;
				rootNode[ViewEditor.EditServer(31103)] = 36;
				rootNode[ViewEditor.EditServer(31106)] = 37;
				rootNode[ViewEditor.EditServer(31109)] = 38;
				rootNode[ViewEditor.EditServer(31112)] = 39;
				rootNode[ViewEditor.EditServer(166)] = 40;
				rootNode[ViewEditor.EditServer(31115)] = 41;
				rootNode[ViewEditor.EditServer(31118)] = 42;
				rootNode[ViewEditor.EditServer(31121)] = 43;
				rootNode[ViewEditor.EditServer(31124)] = 44;
				rootNode[ViewEditor.EditServer(31127)] = 45;
				rootNode[ViewEditor.EditServer(31130)] = 46;
				rootNode[ViewEditor.EditServer(31133)] = 47;
				rootNode[ViewEditor.EditServer(31136)] = 48;
				rootNode[ViewEditor.EditServer(31139)] = 49;
				rootNode[ViewEditor.EditServer(31142)] = 50;
				rootNode[ViewEditor.EditServer(31145)] = 51;
				rootNode[ViewEditor.EditServer(31148)] = 52;
				rootNode[ViewEditor.EditServer(31151)] = 53;
				rootNode[ViewEditor.EditServer(163)] = 54;
				rootNode[ViewEditor.EditServer(31154)] = 55;
				rootNode[ViewEditor.EditServer(31157)] = 56;
				rootNode[ViewEditor.EditServer(31160)] = 57;
				rootNode[ViewEditor.EditServer(31163)] = 58;
				rootNode[ViewEditor.EditServer(31166)] = 59;
				rootNode[ViewEditor.EditServer(31189)] = 60;
				rootNode[ViewEditor.EditServer(31208)] = 61;
				rootNode[ViewEditor.EditServer(31233)] = 62;
				rootNode[ViewEditor.EditServer(31256)] = 63;
				rootNode[ViewEditor.EditServer(31980)] = 64;
				rootNode[ViewEditor.EditServer(31296)] = 65;
				rootNode[ViewEditor.EditServer(31299)] = 66;
				rootNode[ViewEditor.EditServer(31302)] = 67;
				rootNode[ViewEditor.EditServer(31305)] = 68;
				rootNode[ViewEditor.EditServer(31308)] = 69;
				rootNode[ViewEditor.EditServer(31311)] = 70;
				rootNode[ViewEditor.EditServer(31314)] = 71;
				rootNode[ViewEditor.EditServer(31317)] = 72;
				rootNode[ViewEditor.EditServer(31320)] = 73;
				rootNode[ViewEditor.EditServer(31323)] = 74;
				rootNode[ViewEditor.EditServer(31326)] = 75;
				rootNode[ViewEditor.EditServer(31329)] = 76;
				rootNode[ViewEditor.EditServer(31332)] = 77;
				rootNode[ViewEditor.EditServer(31335)] = 78;
				rootNode[ViewEditor.EditServer(31338)] = 79;
				rootNode[ViewEditor.EditServer(31341)] = 80;
				rootNode[ViewEditor.EditServer(31344)] = 81;
				rootNode[ViewEditor.EditServer(31347)] = 82;
				rootNode[ViewEditor.EditServer(31350)] = 83;
				rootNode[ViewEditor.EditServer(31353)] = 84;
				rootNode[ViewEditor.EditServer(31356)] = 85;
				rootNode[ViewEditor.EditServer(31359)] = 86;
				rootNode[ViewEditor.EditServer(31362)] = 87;
				rootNode[ViewEditor.EditServer(31365)] = 88;
				rootNode[ViewEditor.EditServer(31368)] = 89;
				rootNode[ViewEditor.EditServer(31371)] = 90;
				rootNode[ViewEditor.EditServer(31374)] = 91;
				rootNode[ViewEditor.EditServer(31393)] = 92;
				rootNode[ViewEditor.EditServer(31400)] = 93;
				rootNode[ViewEditor.EditServer(31421)] = 94;
				// The repeated EditServer(31792) entries follow the same pattern as in
				// versionHeader. Its final value is decided by the last write, at index 125, if
				// equal arguments give equal strings.
				rootNode[ViewEditor.EditServer(31792)] = 95;
				rootNode[ViewEditor.EditServer(37766)] = 96;
				rootNode[ViewEditor.EditServer(31792)] = 97;
				rootNode[ViewEditor.EditServer(31805)] = 98;
				rootNode[ViewEditor.EditServer(31513)] = 99;
				rootNode[ViewEditor.EditServer(31834)] = 100;
				rootNode[ViewEditor.EditServer(31915)] = 101;
				rootNode[ViewEditor.EditServer(31712)] = 102;
				rootNode[ViewEditor.EditServer(31725)] = 103;
				rootNode[ViewEditor.EditServer(32002)] = 104;
				rootNode[ViewEditor.EditServer(31932)] = 105;
				rootNode[ViewEditor.EditServer(33026)] = 106;
				rootNode[ViewEditor.EditServer(31633)] = 107;
				rootNode[ViewEditor.EditServer(32234)] = 108;
				rootNode[ViewEditor.EditServer(31792)] = 109;
				rootNode[ViewEditor.EditServer(33139)] = 110;
				rootNode[ViewEditor.EditServer(31792)] = 111;
				rootNode[ViewEditor.EditServer(31792)] = 112;
				rootNode[ViewEditor.EditServer(31277)] = 113;
				rootNode[ViewEditor.EditServer(30782)] = 114;
				rootNode[ViewEditor.EditServer(31581)] = 115;
				rootNode[ViewEditor.EditServer(31859)] = 116;
				rootNode[ViewEditor.EditServer(31792)] = 117;
				rootNode[ViewEditor.EditServer(31699)] = 118;
				rootNode[ViewEditor.EditServer(32167)] = 119;
				rootNode[ViewEditor.EditServer(32023)] = 120;
				rootNode[ViewEditor.EditServer(32387)] = 121;
				rootNode[ViewEditor.EditServer(33491)] = 122;
				rootNode[ViewEditor.EditServer(31660)] = 123;
				rootNode[ViewEditor.EditServer(32312)] = 124;
				rootNode[ViewEditor.EditServer(31792)] = 125;
				rootNode[ViewEditor.EditServer(33604)] = 126;
				rootNode[ViewEditor.EditServer(33120)] = 127;
				rootNode[ViewEditor.EditServer(31442)] = 128;
				rootNode[ViewEditor.EditServer(31463)] = 129;
				rootNode[ViewEditor.EditServer(31472)] = 130;
				rootNode[ViewEditor.EditServer(31541)] = 131;
				rootNode[ViewEditor.EditServer(31506)] = 132;
				rootNode[ViewEditor.EditServer(32492)] = 133;
				rootNode[ViewEditor.EditServer(31526)] = 134;
				rootNode[ViewEditor.EditServer(32077)] = 135;
				rootNode[ViewEditor.EditServer(32668)] = 136;
				rootNode[ViewEditor.EditServer(32185)] = 137;
				rootNode[ViewEditor.EditServer(31606)] = 138;
				rootNode[ViewEditor.EditServer(32361)] = 139;
				// This second write for EditServer(30880) replaces the 13 stored earlier in this
				// table, mirroring what happens in versionHeader.
				rootNode[ViewEditor.EditServer(30880)] = 140;
				rootNode[ViewEditor.EditServer(32585)] = 141;
				rootNode[ViewEditor.EditServer(32034)] = 142;
				rootNode[ViewEditor.EditServer(32511)] = 143;
				rootNode[ViewEditor.EditServer(32428)] = 144;
				rootNode[ViewEditor.EditServer(32562)] = 145;
				rootNode[ViewEditor.EditServer(32641)] = 146;
				rootNode[ViewEditor.EditServer(31991)] = 147;
				rootNode[ViewEditor.EditServer(32382)] = 148;
				rootNode[ViewEditor.EditServer(31773)] = 149;
				rootNode[ViewEditor.EditServer(31744)] = 150;
				rootNode[ViewEditor.EditServer(32103)] = 151;
				rootNode[ViewEditor.EditServer(32338)] = 152;
				rootNode[ViewEditor.EditServer(32239)] = 153;
				rootNode[ViewEditor.EditServer(31886)] = 154;
				rootNode[ViewEditor.EditServer(32458)] = 155;
				rootNode[ViewEditor.EditServer(32413)] = 156;
				rootNode[ViewEditor.EditServer(32535)] = 157;
				rootNode[ViewEditor.EditServer(31955)] = 158;
				rootNode[ViewEditor.EditServer(32742)] = 159;
				rootNode[ViewEditor.EditServer(32687)] = 160;
				rootNode[ViewEditor.EditServer(32700)] = 161;
				rootNode[ViewEditor.EditServer(32766)] = 162;
				rootNode[ViewEditor.EditServer(32723)] = 163;
				rootNode[ViewEditor.EditServer(32755)] = 164;
				rootNode[ViewEditor.EditServer(32180)] = 165;
				rootNode[ViewEditor.EditServer(32779)] = 166;
				rootNode[ViewEditor.EditServer(32851)] = 167;
				rootNode[ViewEditor.EditServer(32796)] = 168;
				rootNode[ViewEditor.EditServer(32809)] = 169;
				rootNode[ViewEditor.EditServer(32832)] = 170;
				rootNode[ViewEditor.EditServer(32919)] = 171;
				rootNode[ViewEditor.EditServer(32864)] = 172;
				rootNode[ViewEditor.EditServer(32877)] = 173;
				rootNode[ViewEditor.EditServer(32900)] = 174;
				rootNode[ViewEditor.EditServer(32406)] = 175;
				rootNode[ViewEditor.EditServer(32932)] = 176;
				rootNode[ViewEditor.EditServer(33000)] = 177;
				rootNode[ViewEditor.EditServer(32945)] = 178;
				rootNode[ViewEditor.EditServer(32958)] = 179;
				rootNode[ViewEditor.EditServer(33013)] = 180;
				rootNode[ViewEditor.EditServer(32981)] = 181;
				rootNode[ViewEditor.EditServer(32624)] = 182;
				rootNode[ViewEditor.EditServer(32221)] = 183;
				rootNode[ViewEditor.EditServer(33094)] = 184;
				rootNode[ViewEditor.EditServer(33039)] = 185;
				rootNode[ViewEditor.EditServer(33052)] = 186;
				rootNode[ViewEditor.EditServer(33075)] = 187;
				rootNode[ViewEditor.EditServer(33107)] = 188;
				rootNode[ViewEditor.EditServer(32447)] = 189;
				rootNode[ViewEditor.EditServer(32317)] = 190;
				rootNode[ViewEditor.EditServer(33207)] = 191;
				rootNode[ViewEditor.EditServer(33152)] = 192;
				rootNode[ViewEditor.EditServer(33165)] = 193;
				rootNode[ViewEditor.EditServer(33231)] = 194;
				rootNode[ViewEditor.EditServer(33188)] = 195;
				rootNode[ViewEditor.EditServer(33220)] = 196;
				rootNode[ViewEditor.EditServer(32264)] = 197;
				rootNode[ViewEditor.EditServer(33244)] = 198;
				rootNode[ViewEditor.EditServer(33316)] = 199;
				rootNode[ViewEditor.EditServer(33261)] = 200;
				rootNode[ViewEditor.EditServer(33274)] = 201;
				rootNode[ViewEditor.EditServer(33297)] = 202;
				rootNode[ViewEditor.EditServer(33384)] = 203;
				rootNode[ViewEditor.EditServer(33329)] = 204;
				rootNode[ViewEditor.EditServer(33342)] = 205;
				rootNode[ViewEditor.EditServer(33365)] = 206;
				rootNode[ViewEditor.EditServer(32617)] = 207;
				rootNode[ViewEditor.EditServer(33397)] = 208;
				rootNode[ViewEditor.EditServer(33465)] = 209;
				rootNode[ViewEditor.EditServer(33410)] = 210;
				rootNode[ViewEditor.EditServer(33423)] = 211;
				rootNode[ViewEditor.EditServer(33478)] = 212;
				rootNode[ViewEditor.EditServer(33446)] = 213;
				rootNode[ViewEditor.EditServer(32479)] = 214;
				rootNode[ViewEditor.EditServer(32299)] = 215;
				rootNode[ViewEditor.EditServer(33559)] = 216;
				rootNode[ViewEditor.EditServer(33504)] = 217;
				rootNode[ViewEditor.EditServer(33517)] = 218;
				rootNode[ViewEditor.EditServer(33540)] = 219;
				rootNode[ViewEditor.EditServer(33572)] = 220;
				rootNode[ViewEditor.EditServer(32524)] = 221;
				// The final write gives this key index 222, which closes the sequence that started
				// at 0.
				rootNode[ViewEditor.EditServer(33585)] = 222;
		}

		/// <summary>
		/// Returns the colorHandle array reference itself, not a new array. Callers therefore share
		/// the field's instance, and writing to an element through this property changes what every
		/// other reader of colorHandle sees. Replacing colorHandle with another array changes what
		/// later reads of this property return.
		/// </summary>
		internal override OtfEncodingRecordTable[] DisposeConnection { get { return colorHandle; } }
	}
}
