/*
 * Builds two lookup tables that map strings to small integer indexes and stores each in a static
 * field of the class instead of returning it. Both methods start from a new Dictionary<string,
 * int>, get each key by passing an integer to ProjectList.DeployAspect, and assign the values 0
 * through 222 in the order the statements appear. Entries are written with the indexer rather than
 * Add, so a key that comes back more than once does not throw, and its last assignment wins. The
 * two argument sequences match except at value 140, so the two maps agree on nearly every key.
 * Neither method reads the other's field, so they can run in either order, but each must have run
 * before its field holds a map.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class LineInvoker : DatabaseSerializer
	{
		#region Methods

		/// <summary>
		/// Fills nextCaption with 223 assignments, keyed by the strings DeployAspect returns and
		/// valued by statement position from 0 to 222. Calling it again drops the earlier
		/// dictionary and builds a new one, and any reference taken to the old instance keeps the
		/// old contents. The entry count can end below 223. If each argument always yields the same
		/// string, the seven statements passing 31188 collapse into one key, which leaves at most
		/// 217 entries.
		/// </summary>
		private static void DeployControl()
		{
			// No comparer is given, so keys match by ordinal, case-sensitive string equality, and
			// a string that differs from a stored key only in case is not found. If DeployAspect
			// returned null, the indexer would throw ArgumentNullException. The field would then
			// hold only the entries added before that point.
			nextCaption = new Dictionary<string, int>();
			// Values follow statement order, not argument size: 30069 gives 0, 30080 gives 1, and
			// so on. Inserting or removing a statement shifts every later value by one, which
			// changes the number each later key maps to.
			nextCaption[ProjectList.DeployAspect(30069)] = 0;
			nextCaption[ProjectList.DeployAspect(30080)] = 1;
			nextCaption[ProjectList.DeployAspect(30093)] = 2;
			nextCaption[ProjectList.DeployAspect(30110)] = 3;
			nextCaption[ProjectList.DeployAspect(30131)] = 4;
			nextCaption[ProjectList.DeployAspect(30144)] = 5;
			nextCaption[ProjectList.DeployAspect(30159)] = 6;
			// Argument 30954 breaks the rising run of arguments here, but the value is still 7
			// because values come only from position. Sorting the arguments would change which
			// string gets which index.
			nextCaption[ProjectList.DeployAspect(30954)] = 7;
			nextCaption[ProjectList.DeployAspect(30199)] = 8;
			nextCaption[ProjectList.DeployAspect(30218)] = 9;
			nextCaption[ProjectList.DeployAspect(30239)] = 10;
			nextCaption[ProjectList.DeployAspect(30256)] = 11;
			nextCaption[ProjectList.DeployAspect(30265)] = 12;
			nextCaption[ProjectList.DeployAspect(30276)] = 13;
			nextCaption[ProjectList.DeployAspect(30289)] = 14;
			nextCaption[ProjectList.DeployAspect(30302)] = 15;
			nextCaption[ProjectList.DeployAspect(30313)] = 16;
			nextCaption[ProjectList.DeployAspect(30322)] = 17;
			nextCaption[ProjectList.DeployAspect(30329)] = 18;
			nextCaption[ProjectList.DeployAspect(30336)] = 19;
			nextCaption[ProjectList.DeployAspect(30347)] = 20;
			nextCaption[ProjectList.DeployAspect(30356)] = 21;
			nextCaption[ProjectList.DeployAspect(30365)] = 22;
			nextCaption[ProjectList.DeployAspect(30372)] = 23;
			nextCaption[ProjectList.DeployAspect(30383)] = 24;
			nextCaption[ProjectList.DeployAspect(30394)] = 25;
			nextCaption[ProjectList.DeployAspect(30403)] = 26;
			nextCaption[ProjectList.DeployAspect(30414)] = 27;
			nextCaption[ProjectList.DeployAspect(30433)] = 28;
			nextCaption[ProjectList.DeployAspect(30442)] = 29;
			nextCaption[ProjectList.DeployAspect(30453)] = 30;
			nextCaption[ProjectList.DeployAspect(30468)] = 31;
			nextCaption[ProjectList.DeployAspect(30485)] = 32;
			// From here up to value 59 the arguments rise in steps of three. Nothing in this
			// method depends on that spacing, only on the string each call returns.
			nextCaption[ProjectList.DeployAspect(30490)] = 33;
			nextCaption[ProjectList.DeployAspect(30493)] = 34;
			nextCaption[ProjectList.DeployAspect(30496)] = 35;
			nextCaption[ProjectList.DeployAspect(30499)] = 36;
			nextCaption[ProjectList.DeployAspect(30502)] = 37;
			nextCaption[ProjectList.DeployAspect(30505)] = 38;
			nextCaption[ProjectList.DeployAspect(30508)] = 39;
			nextCaption[ProjectList.DeployAspect(30511)] = 40;
			nextCaption[ProjectList.DeployAspect(30514)] = 41;
			nextCaption[ProjectList.DeployAspect(30517)] = 42;
			nextCaption[ProjectList.DeployAspect(30520)] = 43;
			nextCaption[ProjectList.DeployAspect(30523)] = 44;
			nextCaption[ProjectList.DeployAspect(30526)] = 45;
			nextCaption[ProjectList.DeployAspect(30529)] = 46;
			nextCaption[ProjectList.DeployAspect(30532)] = 47;
			nextCaption[ProjectList.DeployAspect(30535)] = 48;
			nextCaption[ProjectList.DeployAspect(30538)] = 49;
			nextCaption[ProjectList.DeployAspect(30541)] = 50;
			nextCaption[ProjectList.DeployAspect(30544)] = 51;
			nextCaption[ProjectList.DeployAspect(30547)] = 52;
			nextCaption[ProjectList.DeployAspect(30550)] = 53;
			nextCaption[ProjectList.DeployAspect(30553)] = 54;
			nextCaption[ProjectList.DeployAspect(30556)] = 55;
			nextCaption[ProjectList.DeployAspect(30559)] = 56;
			nextCaption[ProjectList.DeployAspect(30562)] = 57;
			nextCaption[ProjectList.DeployAspect(30565)] = 58;
			nextCaption[ProjectList.DeployAspect(30568)] = 59;
			// Past this point the gaps between arguments widen and 31376, at value 64, is out of
			// order. The assigned values still count up by one regardless.
			nextCaption[ProjectList.DeployAspect(30591)] = 60;
			nextCaption[ProjectList.DeployAspect(30610)] = 61;
			nextCaption[ProjectList.DeployAspect(30635)] = 62;
			nextCaption[ProjectList.DeployAspect(30658)] = 63;
			nextCaption[ProjectList.DeployAspect(31376)] = 64;
			nextCaption[ProjectList.DeployAspect(30698)] = 65;
			nextCaption[ProjectList.DeployAspect(30701)] = 66;
			nextCaption[ProjectList.DeployAspect(30704)] = 67;
			// 28812 here and 29210 at value 71 lie well below the neighbouring arguments. As on
			// every other line, the returned string simply gets its position, here 68.
			nextCaption[ProjectList.DeployAspect(28812)] = 68;
			nextCaption[ProjectList.DeployAspect(30707)] = 69;
			nextCaption[ProjectList.DeployAspect(30710)] = 70;
			nextCaption[ProjectList.DeployAspect(29210)] = 71;
			nextCaption[ProjectList.DeployAspect(30713)] = 72;
			nextCaption[ProjectList.DeployAspect(30716)] = 73;
			nextCaption[ProjectList.DeployAspect(30719)] = 74;
			nextCaption[ProjectList.DeployAspect(30722)] = 75;
			nextCaption[ProjectList.DeployAspect(30725)] = 76;
			nextCaption[ProjectList.DeployAspect(30728)] = 77;
			nextCaption[ProjectList.DeployAspect(30731)] = 78;
			nextCaption[ProjectList.DeployAspect(30734)] = 79;
			nextCaption[ProjectList.DeployAspect(30737)] = 80;
			nextCaption[ProjectList.DeployAspect(30740)] = 81;
			nextCaption[ProjectList.DeployAspect(30743)] = 82;
			nextCaption[ProjectList.DeployAspect(30746)] = 83;
			nextCaption[ProjectList.DeployAspect(30749)] = 84;
			nextCaption[ProjectList.DeployAspect(30752)] = 85;
			nextCaption[ProjectList.DeployAspect(30755)] = 86;
			nextCaption[ProjectList.DeployAspect(30758)] = 87;
			nextCaption[ProjectList.DeployAspect(30761)] = 88;
			nextCaption[ProjectList.DeployAspect(30764)] = 89;
			nextCaption[ProjectList.DeployAspect(30767)] = 90;
			nextCaption[ProjectList.DeployAspect(30770)] = 91;
			nextCaption[ProjectList.DeployAspect(30789)] = 92;
			nextCaption[ProjectList.DeployAspect(30796)] = 93;
			nextCaption[ProjectList.DeployAspect(30817)] = 94;
			// First of seven statements that pass 31188, with values 95, 97, 109, 111, 112, 117
			// and 125. If DeployAspect returns the same string each time, each statement
			// overwrites the previous value, so that key ends at 125. The values 95, 97, 109, 111,
			// 112 and 117 then belong to no key.
			nextCaption[ProjectList.DeployAspect(31188)] = 95;
			// 37162 sits far above the nearby arguments; only its position gives it the value 96.
			nextCaption[ProjectList.DeployAspect(37162)] = 96;
			// Second use of 31188. Because this uses the indexer, 95 is replaced by 97 rather than
			// raising the duplicate-key exception Add would throw.
			nextCaption[ProjectList.DeployAspect(31188)] = 97;
			nextCaption[ProjectList.DeployAspect(31201)] = 98;
			nextCaption[ProjectList.DeployAspect(30909)] = 99;
			nextCaption[ProjectList.DeployAspect(31230)] = 100;
			nextCaption[ProjectList.DeployAspect(31311)] = 101;
			nextCaption[ProjectList.DeployAspect(31108)] = 102;
			nextCaption[ProjectList.DeployAspect(31121)] = 103;
			nextCaption[ProjectList.DeployAspect(31398)] = 104;
			nextCaption[ProjectList.DeployAspect(31328)] = 105;
			nextCaption[ProjectList.DeployAspect(32422)] = 106;
			nextCaption[ProjectList.DeployAspect(31029)] = 107;
			nextCaption[ProjectList.DeployAspect(31630)] = 108;
			nextCaption[ProjectList.DeployAspect(31188)] = 109;
			nextCaption[ProjectList.DeployAspect(32535)] = 110;
			nextCaption[ProjectList.DeployAspect(31188)] = 111;
			nextCaption[ProjectList.DeployAspect(31188)] = 112;
			// 30679 and the following 30178 fall below the values around them. Each still takes
			// its slot, 113 and 114, from position alone.
			nextCaption[ProjectList.DeployAspect(30679)] = 113;
			nextCaption[ProjectList.DeployAspect(30178)] = 114;
			nextCaption[ProjectList.DeployAspect(30977)] = 115;
			nextCaption[ProjectList.DeployAspect(31255)] = 116;
			nextCaption[ProjectList.DeployAspect(31188)] = 117;
			nextCaption[ProjectList.DeployAspect(31095)] = 118;
			nextCaption[ProjectList.DeployAspect(31563)] = 119;
			nextCaption[ProjectList.DeployAspect(31419)] = 120;
			nextCaption[ProjectList.DeployAspect(31783)] = 121;
			nextCaption[ProjectList.DeployAspect(32887)] = 122;
			nextCaption[ProjectList.DeployAspect(31056)] = 123;
			nextCaption[ProjectList.DeployAspect(31708)] = 124;
			// Last of the seven 31188 statements, so this 125 is the value that key keeps when the
			// method returns. Moving any earlier duplicate below this line would change the
			// surviving value.
			nextCaption[ProjectList.DeployAspect(31188)] = 125;
			nextCaption[ProjectList.DeployAspect(33000)] = 126;
			nextCaption[ProjectList.DeployAspect(32516)] = 127;
			nextCaption[ProjectList.DeployAspect(30838)] = 128;
			nextCaption[ProjectList.DeployAspect(30859)] = 129;
			nextCaption[ProjectList.DeployAspect(30868)] = 130;
			nextCaption[ProjectList.DeployAspect(30937)] = 131;
			nextCaption[ProjectList.DeployAspect(30902)] = 132;
			nextCaption[ProjectList.DeployAspect(31888)] = 133;
			nextCaption[ProjectList.DeployAspect(30922)] = 134;
			nextCaption[ProjectList.DeployAspect(31473)] = 135;
			nextCaption[ProjectList.DeployAspect(32064)] = 136;
			nextCaption[ProjectList.DeployAspect(31581)] = 137;
			nextCaption[ProjectList.DeployAspect(31002)] = 138;
			nextCaption[ProjectList.DeployAspect(31757)] = 139;
			// ChangeImage passes 30276 at this position instead of 32002. This is the one place
			// where the two tables are built from different arguments, so the string from 32002 is
			// given 140 only in nextCaption.
			nextCaption[ProjectList.DeployAspect(32002)] = 140;
			nextCaption[ProjectList.DeployAspect(31981)] = 141;
			nextCaption[ProjectList.DeployAspect(31430)] = 142;
			nextCaption[ProjectList.DeployAspect(31907)] = 143;
			nextCaption[ProjectList.DeployAspect(31824)] = 144;
			nextCaption[ProjectList.DeployAspect(31958)] = 145;
			nextCaption[ProjectList.DeployAspect(32037)] = 146;
			nextCaption[ProjectList.DeployAspect(31387)] = 147;
			nextCaption[ProjectList.DeployAspect(31778)] = 148;
			nextCaption[ProjectList.DeployAspect(31169)] = 149;
			nextCaption[ProjectList.DeployAspect(31140)] = 150;
			nextCaption[ProjectList.DeployAspect(31499)] = 151;
			nextCaption[ProjectList.DeployAspect(31734)] = 152;
			nextCaption[ProjectList.DeployAspect(31635)] = 153;
			nextCaption[ProjectList.DeployAspect(31282)] = 154;
			nextCaption[ProjectList.DeployAspect(31854)] = 155;
			nextCaption[ProjectList.DeployAspect(31809)] = 156;
			nextCaption[ProjectList.DeployAspect(31931)] = 157;
			nextCaption[ProjectList.DeployAspect(31351)] = 158;
			nextCaption[ProjectList.DeployAspect(32138)] = 159;
			nextCaption[ProjectList.DeployAspect(32083)] = 160;
			nextCaption[ProjectList.DeployAspect(32096)] = 161;
			nextCaption[ProjectList.DeployAspect(32162)] = 162;
			nextCaption[ProjectList.DeployAspect(32119)] = 163;
			nextCaption[ProjectList.DeployAspect(32151)] = 164;
			nextCaption[ProjectList.DeployAspect(31576)] = 165;
			nextCaption[ProjectList.DeployAspect(32175)] = 166;
			nextCaption[ProjectList.DeployAspect(32247)] = 167;
			nextCaption[ProjectList.DeployAspect(32192)] = 168;
			nextCaption[ProjectList.DeployAspect(32205)] = 169;
			nextCaption[ProjectList.DeployAspect(32228)] = 170;
			nextCaption[ProjectList.DeployAspect(32315)] = 171;
			nextCaption[ProjectList.DeployAspect(32260)] = 172;
			nextCaption[ProjectList.DeployAspect(32273)] = 173;
			nextCaption[ProjectList.DeployAspect(32296)] = 174;
			nextCaption[ProjectList.DeployAspect(31802)] = 175;
			nextCaption[ProjectList.DeployAspect(32328)] = 176;
			nextCaption[ProjectList.DeployAspect(32396)] = 177;
			nextCaption[ProjectList.DeployAspect(32341)] = 178;
			nextCaption[ProjectList.DeployAspect(32354)] = 179;
			nextCaption[ProjectList.DeployAspect(32409)] = 180;
			nextCaption[ProjectList.DeployAspect(32377)] = 181;
			nextCaption[ProjectList.DeployAspect(32020)] = 182;
			nextCaption[ProjectList.DeployAspect(31617)] = 183;
			nextCaption[ProjectList.DeployAspect(32490)] = 184;
			nextCaption[ProjectList.DeployAspect(32435)] = 185;
			nextCaption[ProjectList.DeployAspect(32448)] = 186;
			nextCaption[ProjectList.DeployAspect(32471)] = 187;
			nextCaption[ProjectList.DeployAspect(32503)] = 188;
			nextCaption[ProjectList.DeployAspect(31843)] = 189;
			nextCaption[ProjectList.DeployAspect(31713)] = 190;
			nextCaption[ProjectList.DeployAspect(32603)] = 191;
			nextCaption[ProjectList.DeployAspect(32548)] = 192;
			nextCaption[ProjectList.DeployAspect(32561)] = 193;
			nextCaption[ProjectList.DeployAspect(32627)] = 194;
			nextCaption[ProjectList.DeployAspect(32584)] = 195;
			nextCaption[ProjectList.DeployAspect(32616)] = 196;
			nextCaption[ProjectList.DeployAspect(31660)] = 197;
			nextCaption[ProjectList.DeployAspect(32640)] = 198;
			nextCaption[ProjectList.DeployAspect(32712)] = 199;
			nextCaption[ProjectList.DeployAspect(32657)] = 200;
			nextCaption[ProjectList.DeployAspect(32670)] = 201;
			nextCaption[ProjectList.DeployAspect(32693)] = 202;
			nextCaption[ProjectList.DeployAspect(32780)] = 203;
			nextCaption[ProjectList.DeployAspect(32725)] = 204;
			nextCaption[ProjectList.DeployAspect(32738)] = 205;
			nextCaption[ProjectList.DeployAspect(32761)] = 206;
			nextCaption[ProjectList.DeployAspect(32013)] = 207;
			nextCaption[ProjectList.DeployAspect(32793)] = 208;
			nextCaption[ProjectList.DeployAspect(32861)] = 209;
			nextCaption[ProjectList.DeployAspect(32806)] = 210;
			nextCaption[ProjectList.DeployAspect(32819)] = 211;
			nextCaption[ProjectList.DeployAspect(32874)] = 212;
			nextCaption[ProjectList.DeployAspect(32842)] = 213;
			nextCaption[ProjectList.DeployAspect(31875)] = 214;
			nextCaption[ProjectList.DeployAspect(31695)] = 215;
			nextCaption[ProjectList.DeployAspect(32955)] = 216;
			nextCaption[ProjectList.DeployAspect(32900)] = 217;
			nextCaption[ProjectList.DeployAspect(32913)] = 218;
			nextCaption[ProjectList.DeployAspect(32936)] = 219;
			nextCaption[ProjectList.DeployAspect(32968)] = 220;
			nextCaption[ProjectList.DeployAspect(31920)] = 221;
			// Last and highest value, 222. The statements use every value from 0 to 222 with no
			// gaps, though values lost to overwritten duplicates cannot be reached by any lookup.
			nextCaption[ProjectList.DeployAspect(32981)] = 222;

		}

		/// <summary>
		/// Builds timerPosition with the same steps as DeployControl and the same arguments at 222
		/// of the 223 positions, replacing the field with a new dictionary on each call. The two
		/// dictionaries are separate instances, so changing one after both are built leaves the
		/// other as it was.
		/// </summary>
		private static void ChangeImage()
		{
			// Default comparer again, so lookups in this table are ordinal and case-sensitive,
			// just as in nextCaption.
			timerPosition = new Dictionary<string, int>();
			// Same start as the other table: 30069 maps to 0. For keys built from the same
			// argument, both tables report the same value, apart from the cases traced at values
			// 13 and 140.
			timerPosition[ProjectList.DeployAspect(30069)] = 0;
			timerPosition[ProjectList.DeployAspect(30080)] = 1;
			timerPosition[ProjectList.DeployAspect(30093)] = 2;
			timerPosition[ProjectList.DeployAspect(30110)] = 3;
			timerPosition[ProjectList.DeployAspect(30131)] = 4;
			timerPosition[ProjectList.DeployAspect(30144)] = 5;
			timerPosition[ProjectList.DeployAspect(30159)] = 6;
			timerPosition[ProjectList.DeployAspect(30954)] = 7;
			timerPosition[ProjectList.DeployAspect(30199)] = 8;
			timerPosition[ProjectList.DeployAspect(30218)] = 9;
			timerPosition[ProjectList.DeployAspect(30239)] = 10;
			timerPosition[ProjectList.DeployAspect(30256)] = 11;
			// The string from 30276 is given 13 here, but the statement at value 140 passes 30276
			// again. If both calls return the same string, the later write wins. This key then
			// ends at 140 in timerPosition while staying 13 in nextCaption.
			timerPosition[ProjectList.DeployAspect(30265)] = 12;
			timerPosition[ProjectList.DeployAspect(30276)] = 13;
			timerPosition[ProjectList.DeployAspect(30289)] = 14;
			timerPosition[ProjectList.DeployAspect(30302)] = 15;
			timerPosition[ProjectList.DeployAspect(30313)] = 16;
			timerPosition[ProjectList.DeployAspect(30322)] = 17;
			timerPosition[ProjectList.DeployAspect(30329)] = 18;
			timerPosition[ProjectList.DeployAspect(30336)] = 19;
			timerPosition[ProjectList.DeployAspect(30347)] = 20;
			timerPosition[ProjectList.DeployAspect(30356)] = 21;
			timerPosition[ProjectList.DeployAspect(30365)] = 22;
			timerPosition[ProjectList.DeployAspect(30372)] = 23;
			timerPosition[ProjectList.DeployAspect(30383)] = 24;
			timerPosition[ProjectList.DeployAspect(30394)] = 25;
			timerPosition[ProjectList.DeployAspect(30403)] = 26;
			timerPosition[ProjectList.DeployAspect(30414)] = 27;
			timerPosition[ProjectList.DeployAspect(30433)] = 28;
			timerPosition[ProjectList.DeployAspect(30442)] = 29;
			timerPosition[ProjectList.DeployAspect(30453)] = 30;
			timerPosition[ProjectList.DeployAspect(30468)] = 31;
			timerPosition[ProjectList.DeployAspect(30485)] = 32;
			timerPosition[ProjectList.DeployAspect(30490)] = 33;
			timerPosition[ProjectList.DeployAspect(30493)] = 34;
			timerPosition[ProjectList.DeployAspect(30496)] = 35;
			timerPosition[ProjectList.DeployAspect(30499)] = 36;
			timerPosition[ProjectList.DeployAspect(30502)] = 37;
			timerPosition[ProjectList.DeployAspect(30505)] = 38;
			timerPosition[ProjectList.DeployAspect(30508)] = 39;
			timerPosition[ProjectList.DeployAspect(30511)] = 40;
			timerPosition[ProjectList.DeployAspect(30514)] = 41;
			timerPosition[ProjectList.DeployAspect(30517)] = 42;
			timerPosition[ProjectList.DeployAspect(30520)] = 43;
			timerPosition[ProjectList.DeployAspect(30523)] = 44;
			timerPosition[ProjectList.DeployAspect(30526)] = 45;
			timerPosition[ProjectList.DeployAspect(30529)] = 46;
			timerPosition[ProjectList.DeployAspect(30532)] = 47;
			timerPosition[ProjectList.DeployAspect(30535)] = 48;
			timerPosition[ProjectList.DeployAspect(30538)] = 49;
			timerPosition[ProjectList.DeployAspect(30541)] = 50;
			timerPosition[ProjectList.DeployAspect(30544)] = 51;
			timerPosition[ProjectList.DeployAspect(30547)] = 52;
			timerPosition[ProjectList.DeployAspect(30550)] = 53;
			timerPosition[ProjectList.DeployAspect(30553)] = 54;
			timerPosition[ProjectList.DeployAspect(30556)] = 55;
			timerPosition[ProjectList.DeployAspect(30559)] = 56;
			timerPosition[ProjectList.DeployAspect(30562)] = 57;
			timerPosition[ProjectList.DeployAspect(30565)] = 58;
			timerPosition[ProjectList.DeployAspect(30568)] = 59;
			timerPosition[ProjectList.DeployAspect(30591)] = 60;
			timerPosition[ProjectList.DeployAspect(30610)] = 61;
			timerPosition[ProjectList.DeployAspect(30635)] = 62;
			timerPosition[ProjectList.DeployAspect(30658)] = 63;
			// Same out-of-order 31376 as in the other table, again valued 64 by position.
			timerPosition[ProjectList.DeployAspect(31376)] = 64;
			timerPosition[ProjectList.DeployAspect(30698)] = 65;
			timerPosition[ProjectList.DeployAspect(30701)] = 66;
			timerPosition[ProjectList.DeployAspect(30704)] = 67;
			timerPosition[ProjectList.DeployAspect(28812)] = 68;
			timerPosition[ProjectList.DeployAspect(30707)] = 69;
			timerPosition[ProjectList.DeployAspect(30710)] = 70;
			timerPosition[ProjectList.DeployAspect(29210)] = 71;
			timerPosition[ProjectList.DeployAspect(30713)] = 72;
			timerPosition[ProjectList.DeployAspect(30716)] = 73;
			timerPosition[ProjectList.DeployAspect(30719)] = 74;
			timerPosition[ProjectList.DeployAspect(30722)] = 75;
			timerPosition[ProjectList.DeployAspect(30725)] = 76;
			timerPosition[ProjectList.DeployAspect(30728)] = 77;
			timerPosition[ProjectList.DeployAspect(30731)] = 78;
			timerPosition[ProjectList.DeployAspect(30734)] = 79;
			timerPosition[ProjectList.DeployAspect(30737)] = 80;
			timerPosition[ProjectList.DeployAspect(30740)] = 81;
			timerPosition[ProjectList.DeployAspect(30743)] = 82;
			timerPosition[ProjectList.DeployAspect(30746)] = 83;
			timerPosition[ProjectList.DeployAspect(30749)] = 84;
			timerPosition[ProjectList.DeployAspect(30752)] = 85;
			timerPosition[ProjectList.DeployAspect(30755)] = 86;
			timerPosition[ProjectList.DeployAspect(30758)] = 87;
			timerPosition[ProjectList.DeployAspect(30761)] = 88;
			timerPosition[ProjectList.DeployAspect(30764)] = 89;
			timerPosition[ProjectList.DeployAspect(30767)] = 90;
			timerPosition[ProjectList.DeployAspect(30770)] = 91;
			timerPosition[ProjectList.DeployAspect(30789)] = 92;
			timerPosition[ProjectList.DeployAspect(30796)] = 93;
			timerPosition[ProjectList.DeployAspect(30817)] = 94;
			// Same seven 31188 statements as in DeployControl, so only the final write of 125
			// survives for that key. The values 95, 97, 109, 111, 112 and 117 are unreachable here
			// as well.
			timerPosition[ProjectList.DeployAspect(31188)] = 95;
			timerPosition[ProjectList.DeployAspect(37162)] = 96;
			timerPosition[ProjectList.DeployAspect(31188)] = 97;
			timerPosition[ProjectList.DeployAspect(31201)] = 98;
			timerPosition[ProjectList.DeployAspect(30909)] = 99;
			timerPosition[ProjectList.DeployAspect(31230)] = 100;
			timerPosition[ProjectList.DeployAspect(31311)] = 101;
			timerPosition[ProjectList.DeployAspect(31108)] = 102;
			timerPosition[ProjectList.DeployAspect(31121)] = 103;
			timerPosition[ProjectList.DeployAspect(31398)] = 104;
			timerPosition[ProjectList.DeployAspect(31328)] = 105;
			timerPosition[ProjectList.DeployAspect(32422)] = 106;
			timerPosition[ProjectList.DeployAspect(31029)] = 107;
			timerPosition[ProjectList.DeployAspect(31630)] = 108;
			timerPosition[ProjectList.DeployAspect(31188)] = 109;
			timerPosition[ProjectList.DeployAspect(32535)] = 110;
			timerPosition[ProjectList.DeployAspect(31188)] = 111;
			timerPosition[ProjectList.DeployAspect(31188)] = 112;
			timerPosition[ProjectList.DeployAspect(30679)] = 113;
			timerPosition[ProjectList.DeployAspect(30178)] = 114;
			timerPosition[ProjectList.DeployAspect(30977)] = 115;
			timerPosition[ProjectList.DeployAspect(31255)] = 116;
			timerPosition[ProjectList.DeployAspect(31188)] = 117;
			timerPosition[ProjectList.DeployAspect(31095)] = 118;
			timerPosition[ProjectList.DeployAspect(31563)] = 119;
			timerPosition[ProjectList.DeployAspect(31419)] = 120;
			timerPosition[ProjectList.DeployAspect(31783)] = 121;
			timerPosition[ProjectList.DeployAspect(32887)] = 122;
			timerPosition[ProjectList.DeployAspect(31056)] = 123;
			timerPosition[ProjectList.DeployAspect(31708)] = 124;
			// Last 31188 write; its 125 is the value the key holds when the method returns.
			timerPosition[ProjectList.DeployAspect(31188)] = 125;
			timerPosition[ProjectList.DeployAspect(33000)] = 126;
			timerPosition[ProjectList.DeployAspect(32516)] = 127;
			timerPosition[ProjectList.DeployAspect(30838)] = 128;
			timerPosition[ProjectList.DeployAspect(30859)] = 129;
			timerPosition[ProjectList.DeployAspect(30868)] = 130;
			timerPosition[ProjectList.DeployAspect(30937)] = 131;
			timerPosition[ProjectList.DeployAspect(30902)] = 132;
			timerPosition[ProjectList.DeployAspect(31888)] = 133;
			timerPosition[ProjectList.DeployAspect(30922)] = 134;
			timerPosition[ProjectList.DeployAspect(31473)] = 135;
			timerPosition[ProjectList.DeployAspect(32064)] = 136;
			timerPosition[ProjectList.DeployAspect(31581)] = 137;
			timerPosition[ProjectList.DeployAspect(31002)] = 138;
			timerPosition[ProjectList.DeployAspect(31757)] = 139;
			// Passing 30276 here repeats the argument from value 13, and the indexer replaces that
			// 13 with 140 rather than raising an error. No statement in this method passes 32002,
			// so the string nextCaption stores at 140 has no entry here. With this collapse and
			// the 31188 ones, this table holds at most 216 entries if each argument always yields
			// the same string.
			timerPosition[ProjectList.DeployAspect(30276)] = 140;
			timerPosition[ProjectList.DeployAspect(31981)] = 141;
			timerPosition[ProjectList.DeployAspect(31430)] = 142;
			timerPosition[ProjectList.DeployAspect(31907)] = 143;
			timerPosition[ProjectList.DeployAspect(31824)] = 144;
			timerPosition[ProjectList.DeployAspect(31958)] = 145;
			timerPosition[ProjectList.DeployAspect(32037)] = 146;
			timerPosition[ProjectList.DeployAspect(31387)] = 147;
			timerPosition[ProjectList.DeployAspect(31778)] = 148;
			timerPosition[ProjectList.DeployAspect(31169)] = 149;
			timerPosition[ProjectList.DeployAspect(31140)] = 150;
			timerPosition[ProjectList.DeployAspect(31499)] = 151;
			timerPosition[ProjectList.DeployAspect(31734)] = 152;
			timerPosition[ProjectList.DeployAspect(31635)] = 153;
			timerPosition[ProjectList.DeployAspect(31282)] = 154;
			timerPosition[ProjectList.DeployAspect(31854)] = 155;
			timerPosition[ProjectList.DeployAspect(31809)] = 156;
			timerPosition[ProjectList.DeployAspect(31931)] = 157;
			timerPosition[ProjectList.DeployAspect(31351)] = 158;
			timerPosition[ProjectList.DeployAspect(32138)] = 159;
			timerPosition[ProjectList.DeployAspect(32083)] = 160;
			timerPosition[ProjectList.DeployAspect(32096)] = 161;
			timerPosition[ProjectList.DeployAspect(32162)] = 162;
			timerPosition[ProjectList.DeployAspect(32119)] = 163;
			timerPosition[ProjectList.DeployAspect(32151)] = 164;
			timerPosition[ProjectList.DeployAspect(31576)] = 165;
			timerPosition[ProjectList.DeployAspect(32175)] = 166;
			timerPosition[ProjectList.DeployAspect(32247)] = 167;
			timerPosition[ProjectList.DeployAspect(32192)] = 168;
			timerPosition[ProjectList.DeployAspect(32205)] = 169;
			timerPosition[ProjectList.DeployAspect(32228)] = 170;
			timerPosition[ProjectList.DeployAspect(32315)] = 171;
			timerPosition[ProjectList.DeployAspect(32260)] = 172;
			timerPosition[ProjectList.DeployAspect(32273)] = 173;
			timerPosition[ProjectList.DeployAspect(32296)] = 174;
			timerPosition[ProjectList.DeployAspect(31802)] = 175;
			timerPosition[ProjectList.DeployAspect(32328)] = 176;
			timerPosition[ProjectList.DeployAspect(32396)] = 177;
			timerPosition[ProjectList.DeployAspect(32341)] = 178;
			timerPosition[ProjectList.DeployAspect(32354)] = 179;
			timerPosition[ProjectList.DeployAspect(32409)] = 180;
			timerPosition[ProjectList.DeployAspect(32377)] = 181;
			timerPosition[ProjectList.DeployAspect(32020)] = 182;
			timerPosition[ProjectList.DeployAspect(31617)] = 183;
			timerPosition[ProjectList.DeployAspect(32490)] = 184;
			timerPosition[ProjectList.DeployAspect(32435)] = 185;
			timerPosition[ProjectList.DeployAspect(32448)] = 186;
			timerPosition[ProjectList.DeployAspect(32471)] = 187;
			timerPosition[ProjectList.DeployAspect(32503)] = 188;
			timerPosition[ProjectList.DeployAspect(31843)] = 189;
			timerPosition[ProjectList.DeployAspect(31713)] = 190;
			timerPosition[ProjectList.DeployAspect(32603)] = 191;
			timerPosition[ProjectList.DeployAspect(32548)] = 192;
			timerPosition[ProjectList.DeployAspect(32561)] = 193;
			timerPosition[ProjectList.DeployAspect(32627)] = 194;
			timerPosition[ProjectList.DeployAspect(32584)] = 195;
			timerPosition[ProjectList.DeployAspect(32616)] = 196;
			timerPosition[ProjectList.DeployAspect(31660)] = 197;
			timerPosition[ProjectList.DeployAspect(32640)] = 198;
			timerPosition[ProjectList.DeployAspect(32712)] = 199;
			timerPosition[ProjectList.DeployAspect(32657)] = 200;
			timerPosition[ProjectList.DeployAspect(32670)] = 201;
			timerPosition[ProjectList.DeployAspect(32693)] = 202;
			timerPosition[ProjectList.DeployAspect(32780)] = 203;
			timerPosition[ProjectList.DeployAspect(32725)] = 204;
			timerPosition[ProjectList.DeployAspect(32738)] = 205;
			timerPosition[ProjectList.DeployAspect(32761)] = 206;
			timerPosition[ProjectList.DeployAspect(32013)] = 207;
			timerPosition[ProjectList.DeployAspect(32793)] = 208;
			timerPosition[ProjectList.DeployAspect(32861)] = 209;
			timerPosition[ProjectList.DeployAspect(32806)] = 210;
			timerPosition[ProjectList.DeployAspect(32819)] = 211;
			timerPosition[ProjectList.DeployAspect(32874)] = 212;
			timerPosition[ProjectList.DeployAspect(32842)] = 213;
			timerPosition[ProjectList.DeployAspect(31875)] = 214;
			timerPosition[ProjectList.DeployAspect(31695)] = 215;
			timerPosition[ProjectList.DeployAspect(32955)] = 216;
			timerPosition[ProjectList.DeployAspect(32900)] = 217;
			timerPosition[ProjectList.DeployAspect(32913)] = 218;
			timerPosition[ProjectList.DeployAspect(32936)] = 219;
			timerPosition[ProjectList.DeployAspect(32968)] = 220;
			timerPosition[ProjectList.DeployAspect(31920)] = 221;
			// Final write, 222. The map is complete only after this line, because the field
			// already refers to the new dictionary from the first statement of the method.
			timerPosition[ProjectList.DeployAspect(32981)] = 222;
		}

		#endregion Methods
	}
}
