/*
 * Builds a lookup table that turns strings into small integer codes. AllocateContext creates a
 * fresh Dictionary<string, int> in the static field wrapper and fills it with 223 indexer
 * assignments. Each key is the string that ProjectEventArgs.ConnectActivity returns for an int
 * argument, and each value is the next integer from 0 to 222. The indexer overwrites instead of
 * throwing, so a repeated key keeps the value from its last assignment, and the table can hold
 * fewer entries than assignments. Each run replaces whatever dictionary wrapper held before.
 */
namespace MivaFen.Render.Win {
	internal partial class ActionService : TreeNodeContext {
		/// <summary>
		/// Takes no input and returns nothing; its whole effect lands on wrapper. Because the
		/// method is static and uses wrapper unqualified, that field is static too, so the table it
		/// builds is shared by the type rather than held per instance.
		/// </summary>
		private static void AllocateContext() {
			// A new dictionary is made before any key is added, so the table is always built from
			// empty and nothing from an earlier call survives into it. No comparer is passed, so
			// the default string equality applies and lookups are ordinal and case-sensitive.
			wrapper = new System.Collections.Generic.Dictionary<string, int>();
			// Each line stores the string for one argument under the next integer in sequence,
			// here 0. If ConnectActivity returned null, this indexer set would throw
			// ArgumentNullException. The method would then stop with wrapper only partly filled,
			// because the field already points at the new dictionary.
			wrapper[ProjectEventArgs.ConnectActivity(30069)] = 0;
			wrapper[ProjectEventArgs.ConnectActivity(30080)] = 1;
			wrapper[ProjectEventArgs.ConnectActivity(30093)] = 2;
			wrapper[ProjectEventArgs.ConnectActivity(30110)] = 3;
			wrapper[ProjectEventArgs.ConnectActivity(30131)] = 4;
			wrapper[ProjectEventArgs.ConnectActivity(30144)] = 5;
			wrapper[ProjectEventArgs.ConnectActivity(30159)] = 6;
			// The arguments mostly climb, but some, like 30954 here, break that order. The stored
			// values are written out literally as 0, 1, 2 and so on, so each code depends only on
			// the line's place in the list, never on the argument.
			wrapper[ProjectEventArgs.ConnectActivity(30954)] = 7;
			wrapper[ProjectEventArgs.ConnectActivity(30199)] = 8;
			wrapper[ProjectEventArgs.ConnectActivity(30218)] = 9;
			wrapper[ProjectEventArgs.ConnectActivity(30239)] = 10;
			wrapper[ProjectEventArgs.ConnectActivity(30256)] = 11;
			wrapper[ProjectEventArgs.ConnectActivity(30265)] = 12;
			wrapper[ProjectEventArgs.ConnectActivity(30276)] = 13;
			wrapper[ProjectEventArgs.ConnectActivity(30289)] = 14;
			wrapper[ProjectEventArgs.ConnectActivity(30302)] = 15;
			wrapper[ProjectEventArgs.ConnectActivity(30313)] = 16;
			wrapper[ProjectEventArgs.ConnectActivity(30322)] = 17;
			wrapper[ProjectEventArgs.ConnectActivity(30329)] = 18;
			wrapper[ProjectEventArgs.ConnectActivity(30336)] = 19;
			wrapper[ProjectEventArgs.ConnectActivity(30347)] = 20;
			wrapper[ProjectEventArgs.ConnectActivity(30356)] = 21;
			wrapper[ProjectEventArgs.ConnectActivity(30365)] = 22;
			wrapper[ProjectEventArgs.ConnectActivity(30372)] = 23;
			wrapper[ProjectEventArgs.ConnectActivity(30383)] = 24;
			wrapper[ProjectEventArgs.ConnectActivity(30394)] = 25;
			wrapper[ProjectEventArgs.ConnectActivity(30403)] = 26;
			wrapper[ProjectEventArgs.ConnectActivity(30414)] = 27;
			wrapper[ProjectEventArgs.ConnectActivity(30433)] = 28;
			wrapper[ProjectEventArgs.ConnectActivity(30442)] = 29;
			wrapper[ProjectEventArgs.ConnectActivity(30453)] = 30;
			wrapper[ProjectEventArgs.ConnectActivity(30468)] = 31;
			wrapper[ProjectEventArgs.ConnectActivity(30485)] = 32;
			wrapper[ProjectEventArgs.ConnectActivity(30490)] = 33;
			// From here the arguments rise by three at a time up to 30568. Nothing in this method
			// relies on that spacing, since each call and each assignment stands alone.
			wrapper[ProjectEventArgs.ConnectActivity(30493)] = 34;
			wrapper[ProjectEventArgs.ConnectActivity(30496)] = 35;
			wrapper[ProjectEventArgs.ConnectActivity(30499)] = 36;
			wrapper[ProjectEventArgs.ConnectActivity(30502)] = 37;
			wrapper[ProjectEventArgs.ConnectActivity(30505)] = 38;
			wrapper[ProjectEventArgs.ConnectActivity(30508)] = 39;
			wrapper[ProjectEventArgs.ConnectActivity(30511)] = 40;
			wrapper[ProjectEventArgs.ConnectActivity(30514)] = 41;
			wrapper[ProjectEventArgs.ConnectActivity(30517)] = 42;
			wrapper[ProjectEventArgs.ConnectActivity(30520)] = 43;
			wrapper[ProjectEventArgs.ConnectActivity(30523)] = 44;
			wrapper[ProjectEventArgs.ConnectActivity(30526)] = 45;
			wrapper[ProjectEventArgs.ConnectActivity(30529)] = 46;
			wrapper[ProjectEventArgs.ConnectActivity(30532)] = 47;
			wrapper[ProjectEventArgs.ConnectActivity(30535)] = 48;
			wrapper[ProjectEventArgs.ConnectActivity(30538)] = 49;
			wrapper[ProjectEventArgs.ConnectActivity(30541)] = 50;
			wrapper[ProjectEventArgs.ConnectActivity(30544)] = 51;
			wrapper[ProjectEventArgs.ConnectActivity(30547)] = 52;
			wrapper[ProjectEventArgs.ConnectActivity(30550)] = 53;
			wrapper[ProjectEventArgs.ConnectActivity(30553)] = 54;
			wrapper[ProjectEventArgs.ConnectActivity(30556)] = 55;
			wrapper[ProjectEventArgs.ConnectActivity(30559)] = 56;
			wrapper[ProjectEventArgs.ConnectActivity(30562)] = 57;
			wrapper[ProjectEventArgs.ConnectActivity(30565)] = 58;
			wrapper[ProjectEventArgs.ConnectActivity(30568)] = 59;
			wrapper[ProjectEventArgs.ConnectActivity(30591)] = 60;
			wrapper[ProjectEventArgs.ConnectActivity(30610)] = 61;
			wrapper[ProjectEventArgs.ConnectActivity(30635)] = 62;
			wrapper[ProjectEventArgs.ConnectActivity(30658)] = 63;
			wrapper[ProjectEventArgs.ConnectActivity(31376)] = 64;
			wrapper[ProjectEventArgs.ConnectActivity(30698)] = 65;
			wrapper[ProjectEventArgs.ConnectActivity(30701)] = 66;
			wrapper[ProjectEventArgs.ConnectActivity(30704)] = 67;
			// Arguments outside the main run, such as 28812 here and 29210 three lines down, go
			// through the same call and assignment as every other line.
			wrapper[ProjectEventArgs.ConnectActivity(28812)] = 68;
			wrapper[ProjectEventArgs.ConnectActivity(30707)] = 69;
			wrapper[ProjectEventArgs.ConnectActivity(30710)] = 70;
			wrapper[ProjectEventArgs.ConnectActivity(29210)] = 71;
			wrapper[ProjectEventArgs.ConnectActivity(30713)] = 72;
			wrapper[ProjectEventArgs.ConnectActivity(30716)] = 73;
			wrapper[ProjectEventArgs.ConnectActivity(30719)] = 74;
			wrapper[ProjectEventArgs.ConnectActivity(30722)] = 75;
			wrapper[ProjectEventArgs.ConnectActivity(30725)] = 76;
			wrapper[ProjectEventArgs.ConnectActivity(30728)] = 77;
			wrapper[ProjectEventArgs.ConnectActivity(30731)] = 78;
			wrapper[ProjectEventArgs.ConnectActivity(30734)] = 79;
			wrapper[ProjectEventArgs.ConnectActivity(30737)] = 80;
			wrapper[ProjectEventArgs.ConnectActivity(30740)] = 81;
			wrapper[ProjectEventArgs.ConnectActivity(30743)] = 82;
			wrapper[ProjectEventArgs.ConnectActivity(30746)] = 83;
			wrapper[ProjectEventArgs.ConnectActivity(30749)] = 84;
			wrapper[ProjectEventArgs.ConnectActivity(30752)] = 85;
			wrapper[ProjectEventArgs.ConnectActivity(30755)] = 86;
			wrapper[ProjectEventArgs.ConnectActivity(30758)] = 87;
			wrapper[ProjectEventArgs.ConnectActivity(30761)] = 88;
			wrapper[ProjectEventArgs.ConnectActivity(30764)] = 89;
			wrapper[ProjectEventArgs.ConnectActivity(30767)] = 90;
			wrapper[ProjectEventArgs.ConnectActivity(30770)] = 91;
			wrapper[ProjectEventArgs.ConnectActivity(30789)] = 92;
			wrapper[ProjectEventArgs.ConnectActivity(30796)] = 93;
			wrapper[ProjectEventArgs.ConnectActivity(30817)] = 94;
			// Argument 31188 first appears here with value 95 and is repeated at values 97, 109,
			// 111, 112, 117 and 125. When the same argument yields the same string, every repeat
			// overwrites this one key. That string then ends up mapped to 125, and values 95, 97,
			// 109, 111, 112 and 117 are left with no key.
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 95;
			wrapper[ProjectEventArgs.ConnectActivity(37162)] = 96;
			// Second use of 31188. Under the overwrite rule this line only changes that key's
			// value from 95 to 97; the entry count does not grow.
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 97;
			wrapper[ProjectEventArgs.ConnectActivity(31201)] = 98;
			wrapper[ProjectEventArgs.ConnectActivity(30909)] = 99;
			wrapper[ProjectEventArgs.ConnectActivity(31230)] = 100;
			wrapper[ProjectEventArgs.ConnectActivity(31311)] = 101;
			wrapper[ProjectEventArgs.ConnectActivity(31108)] = 102;
			wrapper[ProjectEventArgs.ConnectActivity(31121)] = 103;
			wrapper[ProjectEventArgs.ConnectActivity(31398)] = 104;
			wrapper[ProjectEventArgs.ConnectActivity(31328)] = 105;
			wrapper[ProjectEventArgs.ConnectActivity(32422)] = 106;
			wrapper[ProjectEventArgs.ConnectActivity(31029)] = 107;
			wrapper[ProjectEventArgs.ConnectActivity(31630)] = 108;
			// Third use of 31188: the key now holds 109, to be overwritten again at 111 and 112 on
			// the next lines down.
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 109;
			wrapper[ProjectEventArgs.ConnectActivity(32535)] = 110;
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 111;
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 112;
			wrapper[ProjectEventArgs.ConnectActivity(30679)] = 113;
			wrapper[ProjectEventArgs.ConnectActivity(30178)] = 114;
			wrapper[ProjectEventArgs.ConnectActivity(30977)] = 115;
			wrapper[ProjectEventArgs.ConnectActivity(31255)] = 116;
			// Another use of 31188, moving its value to 117 before the final overwrite further on.
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 117;
			wrapper[ProjectEventArgs.ConnectActivity(31095)] = 118;
			wrapper[ProjectEventArgs.ConnectActivity(31563)] = 119;
			wrapper[ProjectEventArgs.ConnectActivity(31419)] = 120;
			wrapper[ProjectEventArgs.ConnectActivity(31783)] = 121;
			wrapper[ProjectEventArgs.ConnectActivity(32887)] = 122;
			wrapper[ProjectEventArgs.ConnectActivity(31056)] = 123;
			wrapper[ProjectEventArgs.ConnectActivity(31708)] = 124;
			// Last assignment for 31188, so 125 is the value that key keeps. With its six earlier
			// uses absorbed, the table ends with at most 217 entries, even though 223 values from
			// 0 to 222 are assigned.
			wrapper[ProjectEventArgs.ConnectActivity(31188)] = 125;
			wrapper[ProjectEventArgs.ConnectActivity(33000)] = 126;
			wrapper[ProjectEventArgs.ConnectActivity(32516)] = 127;
			wrapper[ProjectEventArgs.ConnectActivity(30838)] = 128;
			wrapper[ProjectEventArgs.ConnectActivity(30859)] = 129;
			wrapper[ProjectEventArgs.ConnectActivity(30868)] = 130;
			wrapper[ProjectEventArgs.ConnectActivity(30937)] = 131;
			wrapper[ProjectEventArgs.ConnectActivity(30902)] = 132;
			wrapper[ProjectEventArgs.ConnectActivity(31888)] = 133;
			wrapper[ProjectEventArgs.ConnectActivity(30922)] = 134;
			wrapper[ProjectEventArgs.ConnectActivity(31473)] = 135;
			wrapper[ProjectEventArgs.ConnectActivity(32064)] = 136;
			wrapper[ProjectEventArgs.ConnectActivity(31581)] = 137;
			wrapper[ProjectEventArgs.ConnectActivity(31002)] = 138;
			wrapper[ProjectEventArgs.ConnectActivity(31757)] = 139;
			wrapper[ProjectEventArgs.ConnectActivity(32002)] = 140;
			wrapper[ProjectEventArgs.ConnectActivity(31981)] = 141;
			wrapper[ProjectEventArgs.ConnectActivity(31430)] = 142;
			wrapper[ProjectEventArgs.ConnectActivity(31907)] = 143;
			wrapper[ProjectEventArgs.ConnectActivity(31824)] = 144;
			wrapper[ProjectEventArgs.ConnectActivity(31958)] = 145;
			wrapper[ProjectEventArgs.ConnectActivity(32037)] = 146;
			wrapper[ProjectEventArgs.ConnectActivity(31387)] = 147;
			wrapper[ProjectEventArgs.ConnectActivity(31778)] = 148;
			wrapper[ProjectEventArgs.ConnectActivity(31169)] = 149;
			wrapper[ProjectEventArgs.ConnectActivity(31140)] = 150;
			wrapper[ProjectEventArgs.ConnectActivity(31499)] = 151;
			wrapper[ProjectEventArgs.ConnectActivity(31734)] = 152;
			wrapper[ProjectEventArgs.ConnectActivity(31635)] = 153;
			wrapper[ProjectEventArgs.ConnectActivity(31282)] = 154;
			wrapper[ProjectEventArgs.ConnectActivity(31854)] = 155;
			wrapper[ProjectEventArgs.ConnectActivity(31809)] = 156;
			wrapper[ProjectEventArgs.ConnectActivity(31931)] = 157;
			wrapper[ProjectEventArgs.ConnectActivity(31351)] = 158;
			// Values keep counting up by one per line whatever the argument. Inserting a line in
			// the middle therefore renumbers every code after it, while appending at the end keeps
			// existing codes as they are.
			wrapper[ProjectEventArgs.ConnectActivity(32138)] = 159;
			wrapper[ProjectEventArgs.ConnectActivity(32083)] = 160;
			wrapper[ProjectEventArgs.ConnectActivity(32096)] = 161;
			wrapper[ProjectEventArgs.ConnectActivity(32162)] = 162;
			wrapper[ProjectEventArgs.ConnectActivity(32119)] = 163;
			wrapper[ProjectEventArgs.ConnectActivity(32151)] = 164;
			wrapper[ProjectEventArgs.ConnectActivity(31576)] = 165;
			wrapper[ProjectEventArgs.ConnectActivity(32175)] = 166;
			wrapper[ProjectEventArgs.ConnectActivity(32247)] = 167;
			wrapper[ProjectEventArgs.ConnectActivity(32192)] = 168;
			wrapper[ProjectEventArgs.ConnectActivity(32205)] = 169;
			wrapper[ProjectEventArgs.ConnectActivity(32228)] = 170;
			wrapper[ProjectEventArgs.ConnectActivity(32315)] = 171;
			wrapper[ProjectEventArgs.ConnectActivity(32260)] = 172;
			wrapper[ProjectEventArgs.ConnectActivity(32273)] = 173;
			wrapper[ProjectEventArgs.ConnectActivity(32296)] = 174;
			wrapper[ProjectEventArgs.ConnectActivity(31802)] = 175;
			wrapper[ProjectEventArgs.ConnectActivity(32328)] = 176;
			wrapper[ProjectEventArgs.ConnectActivity(32396)] = 177;
			wrapper[ProjectEventArgs.ConnectActivity(32341)] = 178;
			wrapper[ProjectEventArgs.ConnectActivity(32354)] = 179;
			wrapper[ProjectEventArgs.ConnectActivity(32409)] = 180;
			wrapper[ProjectEventArgs.ConnectActivity(32377)] = 181;
			wrapper[ProjectEventArgs.ConnectActivity(32020)] = 182;
			wrapper[ProjectEventArgs.ConnectActivity(31617)] = 183;
			wrapper[ProjectEventArgs.ConnectActivity(32490)] = 184;
			wrapper[ProjectEventArgs.ConnectActivity(32435)] = 185;
			wrapper[ProjectEventArgs.ConnectActivity(32448)] = 186;
			wrapper[ProjectEventArgs.ConnectActivity(32471)] = 187;
			wrapper[ProjectEventArgs.ConnectActivity(32503)] = 188;
			wrapper[ProjectEventArgs.ConnectActivity(31843)] = 189;
			wrapper[ProjectEventArgs.ConnectActivity(31713)] = 190;
			wrapper[ProjectEventArgs.ConnectActivity(32603)] = 191;
			wrapper[ProjectEventArgs.ConnectActivity(32548)] = 192;
			wrapper[ProjectEventArgs.ConnectActivity(32561)] = 193;
			// Only repeated arguments are visible in this list. Two different arguments that
			// ConnectActivity turned into one string would collide the same way, with the later
			// line's value winning and the earlier value left with no key.
			wrapper[ProjectEventArgs.ConnectActivity(32627)] = 194;
			wrapper[ProjectEventArgs.ConnectActivity(32584)] = 195;
			wrapper[ProjectEventArgs.ConnectActivity(32616)] = 196;
			wrapper[ProjectEventArgs.ConnectActivity(31660)] = 197;
			wrapper[ProjectEventArgs.ConnectActivity(32640)] = 198;
			wrapper[ProjectEventArgs.ConnectActivity(32712)] = 199;
			wrapper[ProjectEventArgs.ConnectActivity(32657)] = 200;
			wrapper[ProjectEventArgs.ConnectActivity(32670)] = 201;
			wrapper[ProjectEventArgs.ConnectActivity(32693)] = 202;
			wrapper[ProjectEventArgs.ConnectActivity(32780)] = 203;
			wrapper[ProjectEventArgs.ConnectActivity(32725)] = 204;
			wrapper[ProjectEventArgs.ConnectActivity(32738)] = 205;
			wrapper[ProjectEventArgs.ConnectActivity(32761)] = 206;
			wrapper[ProjectEventArgs.ConnectActivity(32013)] = 207;
			wrapper[ProjectEventArgs.ConnectActivity(32793)] = 208;
			wrapper[ProjectEventArgs.ConnectActivity(32861)] = 209;
			wrapper[ProjectEventArgs.ConnectActivity(32806)] = 210;
			wrapper[ProjectEventArgs.ConnectActivity(32819)] = 211;
			wrapper[ProjectEventArgs.ConnectActivity(32874)] = 212;
			wrapper[ProjectEventArgs.ConnectActivity(32842)] = 213;
			wrapper[ProjectEventArgs.ConnectActivity(31875)] = 214;
			wrapper[ProjectEventArgs.ConnectActivity(31695)] = 215;
			wrapper[ProjectEventArgs.ConnectActivity(32955)] = 216;
			wrapper[ProjectEventArgs.ConnectActivity(32900)] = 217;
			wrapper[ProjectEventArgs.ConnectActivity(32913)] = 218;
			wrapper[ProjectEventArgs.ConnectActivity(32936)] = 219;
			wrapper[ProjectEventArgs.ConnectActivity(32968)] = 220;
			wrapper[ProjectEventArgs.ConnectActivity(31920)] = 221;
			// Final entry, value 222, which makes 223 assignments in all. The method returns with
			// wrapper holding the finished table and no other state changed.
			wrapper[ProjectEventArgs.ConnectActivity(32981)] = 222;
		}
	}
}
