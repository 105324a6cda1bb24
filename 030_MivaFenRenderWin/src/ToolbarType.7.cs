/*
 * Builds two static lookup tables that map strings to integer positions, filling each from a long
 * run of Addin.NavigateActivity calls whose integer arguments are fixed in the code. OpenBitmap
 * fills previousUri and LoadCommand fills nextNode. Each method first replaces its field with a
 * fresh dictionary, then writes entries whose values climb from 0 to 222 in statement order. The
 * two argument sequences are the same except for the statement that assigns 140, so the tables
 * agree on nearly every key. Because entries are written through the indexer, a key produced more
 * than once keeps only the value from its last write.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	internal partial class ToolbarType : ProcessSet
	{
		/// <summary>
		/// Rebuilds previousUri from scratch each time it runs. The method is static, so the table
		/// belongs to the type rather than to any ToolbarType instance. Calling it twice throws
		/// nothing away that a second call would not rebuild identically, as long as
		/// NavigateActivity returns the same strings for the same arguments. Once filled, a caller
		/// can pass a string to the dictionary and get back its position in this list.
		/// </summary>
		static void OpenBitmap()
		{

			// A new dictionary is created instead of clearing the old one. Any code still holding
			// a reference to the previous table keeps seeing the old contents, while later reads
			// of the field see only the new entries. It uses the default string comparer, so
			// lookups are case-sensitive and ordinal, and a key must match the returned string
			// exactly.
			previousUri = new Dictionary<string, int>();
			// Every statement follows one pattern: call NavigateActivity with a fixed integer and
			// store the next position under the returned string. For example, a lookup with the
			// string produced by argument 30069 returns 0, and the one for 30080 returns 1. If the
			// call ever returned null, the indexer would throw ArgumentNullException and leave the
			// table partly filled.
			previousUri[Addin.NavigateActivity (30069)] = 0;
			previousUri[Addin.NavigateActivity (30080)] = 1;
			previousUri[Addin.NavigateActivity (30093)] = 2;
			previousUri[Addin.NavigateActivity (30110)] = 3;
			previousUri[Addin.NavigateActivity (30131)] = 4;
			previousUri[Addin.NavigateActivity (30144)] = 5;
			previousUri[Addin.NavigateActivity (30159)] = 6;
			previousUri[Addin.NavigateActivity (30954)] = 7;
			previousUri[Addin.NavigateActivity (30199)] = 8;
			previousUri[Addin.NavigateActivity (30218)] = 9;
			previousUri[Addin.NavigateActivity (30239)] = 10;
			previousUri[Addin.NavigateActivity (30256)] = 11;
			previousUri[Addin.NavigateActivity (30265)] = 12;
			previousUri[Addin.NavigateActivity (30276)] = 13;
			previousUri[Addin.NavigateActivity (30289)] = 14;
			previousUri[Addin.NavigateActivity (30302)] = 15;
			previousUri[Addin.NavigateActivity (30313)] = 16;
			previousUri[Addin.NavigateActivity (30322)] = 17;
			previousUri[Addin.NavigateActivity (30329)] = 18;
			previousUri[Addin.NavigateActivity (30336)] = 19;
			// From here through the entry for 59, most arguments rise in small, regular steps. The
			// stored value is the position in this list, not anything computed from the argument.
			// A lookup for the string from 30347 gives 20 only because it is the twenty-first
			// statement.
			previousUri[Addin.NavigateActivity (30347)] = 20;
			previousUri[Addin.NavigateActivity (30356)] = 21;
			previousUri[Addin.NavigateActivity (30365)] = 22;
			previousUri[Addin.NavigateActivity (30372)] = 23;
			previousUri[Addin.NavigateActivity (30383)] = 24;
			previousUri[Addin.NavigateActivity (30394)] = 25;
			previousUri[Addin.NavigateActivity (30403)] = 26;
			previousUri[Addin.NavigateActivity (30414)] = 27;
			previousUri[Addin.NavigateActivity (30433)] = 28;
			previousUri[Addin.NavigateActivity (30442)] = 29;
			previousUri[Addin.NavigateActivity (30453)] = 30;
			previousUri[Addin.NavigateActivity (30468)] = 31;
			previousUri[Addin.NavigateActivity (30485)] = 32;
			previousUri[Addin.NavigateActivity (30490)] = 33;
			previousUri[Addin.NavigateActivity (30493)] = 34;
			previousUri[Addin.NavigateActivity (30496)] = 35;
			previousUri[Addin.NavigateActivity (30499)] = 36;
			previousUri[Addin.NavigateActivity (30502)] = 37;
			previousUri[Addin.NavigateActivity (30505)] = 38;
			previousUri[Addin.NavigateActivity (30508)] = 39;
			previousUri[Addin.NavigateActivity (30511)] = 40;
			previousUri[Addin.NavigateActivity (30514)] = 41;
			previousUri[Addin.NavigateActivity (30517)] = 42;
			previousUri[Addin.NavigateActivity (30520)] = 43;
			previousUri[Addin.NavigateActivity (30523)] = 44;
			previousUri[Addin.NavigateActivity (30526)] = 45;
			previousUri[Addin.NavigateActivity (30529)] = 46;
			previousUri[Addin.NavigateActivity (30532)] = 47;
			previousUri[Addin.NavigateActivity (30535)] = 48;
			previousUri[Addin.NavigateActivity (30538)] = 49;
			previousUri[Addin.NavigateActivity (30541)] = 50;
			previousUri[Addin.NavigateActivity (30544)] = 51;
			previousUri[Addin.NavigateActivity (30547)] = 52;
			previousUri[Addin.NavigateActivity (30550)] = 53;
			previousUri[Addin.NavigateActivity (30553)] = 54;
			previousUri[Addin.NavigateActivity (30556)] = 55;
			previousUri[Addin.NavigateActivity (30559)] = 56;
			previousUri[Addin.NavigateActivity (30562)] = 57;
			previousUri[Addin.NavigateActivity (30565)] = 58;
			previousUri[Addin.NavigateActivity (30568)] = 59;
			previousUri[Addin.NavigateActivity (30591)] = 60;
			previousUri[Addin.NavigateActivity (30610)] = 61;
			previousUri[Addin.NavigateActivity (30635)] = 62;
			previousUri[Addin.NavigateActivity (30658)] = 63;
			// The argument for 64 breaks the rising run of its neighbours. That has no effect on
			// the value stored: position 64 is set by the statement's place in the list, not by
			// the size of its argument.
			previousUri[Addin.NavigateActivity (31376)] = 64;
			previousUri[Addin.NavigateActivity (30698)] = 65;
			previousUri[Addin.NavigateActivity (30701)] = 66;
			previousUri[Addin.NavigateActivity (30704)] = 67;
			// Arguments 28812 and, a few lines below, 29210 fall below the surrounding range. They
			// are still handled by the same indexer write, and their positions are 68 and 71.
			previousUri[Addin.NavigateActivity (28812)] = 68;
			previousUri[Addin.NavigateActivity (30707)] = 69;
			previousUri[Addin.NavigateActivity (30710)] = 70;
			previousUri[Addin.NavigateActivity (29210)] = 71;
			previousUri[Addin.NavigateActivity (30713)] = 72;
			previousUri[Addin.NavigateActivity (30716)] = 73;
			previousUri[Addin.NavigateActivity (30719)] = 74;
			previousUri[Addin.NavigateActivity (30722)] = 75;
			previousUri[Addin.NavigateActivity (30725)] = 76;
			previousUri[Addin.NavigateActivity (30728)] = 77;
			previousUri[Addin.NavigateActivity (30731)] = 78;
			previousUri[Addin.NavigateActivity (30734)] = 79;
			previousUri[Addin.NavigateActivity (30737)] = 80;
			previousUri[Addin.NavigateActivity (30740)] = 81;
			previousUri[Addin.NavigateActivity (30743)] = 82;
			previousUri[Addin.NavigateActivity (30746)] = 83;
			previousUri[Addin.NavigateActivity (30749)] = 84;
			previousUri[Addin.NavigateActivity (30752)] = 85;
			previousUri[Addin.NavigateActivity (30755)] = 86;
			previousUri[Addin.NavigateActivity (30758)] = 87;
			previousUri[Addin.NavigateActivity (30761)] = 88;
			previousUri[Addin.NavigateActivity (30764)] = 89;
			previousUri[Addin.NavigateActivity (30767)] = 90;
			previousUri[Addin.NavigateActivity (30770)] = 91;
			previousUri[Addin.NavigateActivity (30789)] = 92;
			previousUri[Addin.NavigateActivity (30796)] = 93;
			previousUri[Addin.NavigateActivity (30817)] = 94;
			// Argument 31188 first appears here with value 95. It appears again for 97, 109, 111,
			// 112, 117 and 125. The indexer replaces the stored value on each repeat, so after the
			// method finishes, the string for 31188 maps to 125, written at the last of these
			// statements. Positions 95, 97, 109, 111, 112 and 117 then have no key pointing at
			// them.
			previousUri[Addin.NavigateActivity (31188)] = 95;
			// Argument 37162 sits far above every other argument in both lists. It is stored like
			// the rest and gets position 96.
			previousUri[Addin.NavigateActivity (37162)] = 96;
			// This second write under the same key as position 95 overwrites 95 with 97. Later
			// writes continue the overwriting, so 97 does not survive either.
			previousUri[Addin.NavigateActivity (31188)] = 97;
			previousUri[Addin.NavigateActivity (31201)] = 98;
			previousUri[Addin.NavigateActivity (30909)] = 99;
			previousUri[Addin.NavigateActivity (31230)] = 100;
			previousUri[Addin.NavigateActivity (31311)] = 101;
			previousUri[Addin.NavigateActivity (31108)] = 102;
			previousUri[Addin.NavigateActivity (31121)] = 103;
			previousUri[Addin.NavigateActivity (31398)] = 104;
			previousUri[Addin.NavigateActivity (31328)] = 105;
			previousUri[Addin.NavigateActivity (32422)] = 106;
			previousUri[Addin.NavigateActivity (31029)] = 107;
			previousUri[Addin.NavigateActivity (31630)] = 108;
			// This is a further repeat of the key from 31188. Dictionary.Add would throw here on a
			// repeated key, but indexer assignment quietly replaces the value. This is what lets
			// the run of statements finish without an exception.
			previousUri[Addin.NavigateActivity (31188)] = 109;
			previousUri[Addin.NavigateActivity (32535)] = 110;
			previousUri[Addin.NavigateActivity (31188)] = 111;
			previousUri[Addin.NavigateActivity (31188)] = 112;
			previousUri[Addin.NavigateActivity (30679)] = 113;
			previousUri[Addin.NavigateActivity (30178)] = 114;
			previousUri[Addin.NavigateActivity (30977)] = 115;
			previousUri[Addin.NavigateActivity (31255)] = 116;
			previousUri[Addin.NavigateActivity (31188)] = 117;
			previousUri[Addin.NavigateActivity (31095)] = 118;
			previousUri[Addin.NavigateActivity (31563)] = 119;
			previousUri[Addin.NavigateActivity (31419)] = 120;
			previousUri[Addin.NavigateActivity (31783)] = 121;
			previousUri[Addin.NavigateActivity (32887)] = 122;
			previousUri[Addin.NavigateActivity (31056)] = 123;
			previousUri[Addin.NavigateActivity (31708)] = 124;
			// This is the final write for the key produced by 31188, so 125 is the value a lookup
			// of that string returns. Inserting a new statement with that argument further down
			// would change that result.
			previousUri[Addin.NavigateActivity (31188)] = 125;
			// After the repeats, positions continue without gaps up to 222. That gives 223
			// assignments, but at most 217 distinct keys, because six of the writes reuse the
			// 31188 key.
			previousUri[Addin.NavigateActivity (33000)] = 126;
			previousUri[Addin.NavigateActivity (32516)] = 127;
			previousUri[Addin.NavigateActivity (30838)] = 128;
			previousUri[Addin.NavigateActivity (30859)] = 129;
			previousUri[Addin.NavigateActivity (30868)] = 130;
			previousUri[Addin.NavigateActivity (30937)] = 131;
			previousUri[Addin.NavigateActivity (30902)] = 132;
			previousUri[Addin.NavigateActivity (31888)] = 133;
			previousUri[Addin.NavigateActivity (30922)] = 134;
			previousUri[Addin.NavigateActivity (31473)] = 135;
			previousUri[Addin.NavigateActivity (32064)] = 136;
			previousUri[Addin.NavigateActivity (31581)] = 137;
			previousUri[Addin.NavigateActivity (31002)] = 138;
			previousUri[Addin.NavigateActivity (31757)] = 139;
			// Argument 32002 takes position 140 in this table. The matching statement in
			// LoadCommand passes 30276 instead, which is the single point where the two argument
			// lists differ.
			previousUri[Addin.NavigateActivity (32002)] = 140;
			previousUri[Addin.NavigateActivity (31981)] = 141;
			previousUri[Addin.NavigateActivity (31430)] = 142;
			previousUri[Addin.NavigateActivity (31907)] = 143;
			previousUri[Addin.NavigateActivity (31824)] = 144;
			previousUri[Addin.NavigateActivity (31958)] = 145;
			previousUri[Addin.NavigateActivity (32037)] = 146;
			previousUri[Addin.NavigateActivity (31387)] = 147;
			previousUri[Addin.NavigateActivity (31778)] = 148;
			previousUri[Addin.NavigateActivity (31169)] = 149;
			previousUri[Addin.NavigateActivity (31140)] = 150;
			previousUri[Addin.NavigateActivity (31499)] = 151;
			previousUri[Addin.NavigateActivity (31734)] = 152;
			previousUri[Addin.NavigateActivity (31635)] = 153;
			previousUri[Addin.NavigateActivity (31282)] = 154;
			previousUri[Addin.NavigateActivity (31854)] = 155;
			previousUri[Addin.NavigateActivity (31809)] = 156;
			previousUri[Addin.NavigateActivity (31931)] = 157;
			previousUri[Addin.NavigateActivity (31351)] = 158;
			previousUri[Addin.NavigateActivity (32138)] = 159;
			previousUri[Addin.NavigateActivity (32083)] = 160;
			previousUri[Addin.NavigateActivity (32096)] = 161;
			previousUri[Addin.NavigateActivity (32162)] = 162;
			previousUri[Addin.NavigateActivity (32119)] = 163;
			previousUri[Addin.NavigateActivity (32151)] = 164;
			previousUri[Addin.NavigateActivity (31576)] = 165;
			previousUri[Addin.NavigateActivity (32175)] = 166;
			previousUri[Addin.NavigateActivity (32247)] = 167;
			previousUri[Addin.NavigateActivity (32192)] = 168;
			previousUri[Addin.NavigateActivity (32205)] = 169;
			previousUri[Addin.NavigateActivity (32228)] = 170;
			previousUri[Addin.NavigateActivity (32315)] = 171;
			previousUri[Addin.NavigateActivity (32260)] = 172;
			previousUri[Addin.NavigateActivity (32273)] = 173;
			previousUri[Addin.NavigateActivity (32296)] = 174;
			previousUri[Addin.NavigateActivity (31802)] = 175;
			previousUri[Addin.NavigateActivity (32328)] = 176;
			previousUri[Addin.NavigateActivity (32396)] = 177;
			previousUri[Addin.NavigateActivity (32341)] = 178;
			previousUri[Addin.NavigateActivity (32354)] = 179;
			previousUri[Addin.NavigateActivity (32409)] = 180;
			previousUri[Addin.NavigateActivity (32377)] = 181;
			previousUri[Addin.NavigateActivity (32020)] = 182;
			previousUri[Addin.NavigateActivity (31617)] = 183;
			previousUri[Addin.NavigateActivity (32490)] = 184;
			previousUri[Addin.NavigateActivity (32435)] = 185;
			previousUri[Addin.NavigateActivity (32448)] = 186;
			previousUri[Addin.NavigateActivity (32471)] = 187;
			previousUri[Addin.NavigateActivity (32503)] = 188;
			previousUri[Addin.NavigateActivity (31843)] = 189;
			previousUri[Addin.NavigateActivity (31713)] = 190;
			previousUri[Addin.NavigateActivity (32603)] = 191;
			previousUri[Addin.NavigateActivity (32548)] = 192;
			previousUri[Addin.NavigateActivity (32561)] = 193;
			previousUri[Addin.NavigateActivity (32627)] = 194;
			previousUri[Addin.NavigateActivity (32584)] = 195;
			previousUri[Addin.NavigateActivity (32616)] = 196;
			previousUri[Addin.NavigateActivity (31660)] = 197;
			previousUri[Addin.NavigateActivity (32640)] = 198;
			previousUri[Addin.NavigateActivity (32712)] = 199;
			previousUri[Addin.NavigateActivity (32657)] = 200;
			previousUri[Addin.NavigateActivity (32670)] = 201;
			previousUri[Addin.NavigateActivity (32693)] = 202;
			previousUri[Addin.NavigateActivity (32780)] = 203;
			previousUri[Addin.NavigateActivity (32725)] = 204;
			previousUri[Addin.NavigateActivity (32738)] = 205;
			previousUri[Addin.NavigateActivity (32761)] = 206;
			previousUri[Addin.NavigateActivity (32013)] = 207;
			previousUri[Addin.NavigateActivity (32793)] = 208;
			previousUri[Addin.NavigateActivity (32861)] = 209;
			previousUri[Addin.NavigateActivity (32806)] = 210;
			previousUri[Addin.NavigateActivity (32819)] = 211;
			previousUri[Addin.NavigateActivity (32874)] = 212;
			previousUri[Addin.NavigateActivity (32842)] = 213;
			previousUri[Addin.NavigateActivity (31875)] = 214;
			previousUri[Addin.NavigateActivity (31695)] = 215;
			previousUri[Addin.NavigateActivity (32955)] = 216;
			previousUri[Addin.NavigateActivity (32900)] = 217;
			previousUri[Addin.NavigateActivity (32913)] = 218;
			previousUri[Addin.NavigateActivity (32936)] = 219;
			previousUri[Addin.NavigateActivity (32968)] = 220;
			previousUri[Addin.NavigateActivity (31920)] = 221;
			// This is the last entry, position 222. A new key added after it would take 223.
			// Positions here mirror the last statement in LoadCommand, so extending only one table
			// would make the two tables differ in length.
			previousUri[Addin.NavigateActivity (32981)] = 222;
		}

		/// <summary>
		/// Rebuilds nextNode with the same pattern as OpenBitmap: a fresh dictionary, then one
		/// indexer write per fixed argument, with values 0 to 222 in statement order. The repeated
		/// 31188 key resolves to 125 here as well. The method shares no state with OpenBitmap, so
		/// the two can be called in either order.
		/// </summary>
		static void LoadCommand()
		{

			// Replacing the field rather than clearing it means earlier references to the table
			// are left unchanged. A reader that fetches nextNode after this line but before the
			// method ends can see a partly filled dictionary.
			nextNode = new Dictionary<string, int>();
			// Identical to the first entry in OpenBitmap: the string from 30069 maps to 0. The two
			// tables agree on each entry up to position 139.
			nextNode[Addin.NavigateActivity (30069)] = 0;
			nextNode[Addin.NavigateActivity (30080)] = 1;
			nextNode[Addin.NavigateActivity (30093)] = 2;
			nextNode[Addin.NavigateActivity (30110)] = 3;
			nextNode[Addin.NavigateActivity (30131)] = 4;
			nextNode[Addin.NavigateActivity (30144)] = 5;
			nextNode[Addin.NavigateActivity (30159)] = 6;
			nextNode[Addin.NavigateActivity (30954)] = 7;
			nextNode[Addin.NavigateActivity (30199)] = 8;
			nextNode[Addin.NavigateActivity (30218)] = 9;
			nextNode[Addin.NavigateActivity (30239)] = 10;
			nextNode[Addin.NavigateActivity (30256)] = 11;
			nextNode[Addin.NavigateActivity (30265)] = 12;
			// Argument 30276 is stored here with 13, just as in OpenBitmap. In this table,
			// however, it is written again further down with 140, and that later write wins.
			nextNode[Addin.NavigateActivity (30276)] = 13;
			nextNode[Addin.NavigateActivity (30289)] = 14;
			nextNode[Addin.NavigateActivity (30302)] = 15;
			nextNode[Addin.NavigateActivity (30313)] = 16;
			nextNode[Addin.NavigateActivity (30322)] = 17;
			nextNode[Addin.NavigateActivity (30329)] = 18;
			nextNode[Addin.NavigateActivity (30336)] = 19;
			nextNode[Addin.NavigateActivity (30347)] = 20;
			nextNode[Addin.NavigateActivity (30356)] = 21;
			nextNode[Addin.NavigateActivity (30365)] = 22;
			nextNode[Addin.NavigateActivity (30372)] = 23;
			nextNode[Addin.NavigateActivity (30383)] = 24;
			nextNode[Addin.NavigateActivity (30394)] = 25;
			nextNode[Addin.NavigateActivity (30403)] = 26;
			nextNode[Addin.NavigateActivity (30414)] = 27;
			nextNode[Addin.NavigateActivity (30433)] = 28;
			nextNode[Addin.NavigateActivity (30442)] = 29;
			nextNode[Addin.NavigateActivity (30453)] = 30;
			nextNode[Addin.NavigateActivity (30468)] = 31;
			nextNode[Addin.NavigateActivity (30485)] = 32;
			nextNode[Addin.NavigateActivity (30490)] = 33;
			nextNode[Addin.NavigateActivity (30493)] = 34;
			nextNode[Addin.NavigateActivity (30496)] = 35;
			nextNode[Addin.NavigateActivity (30499)] = 36;
			nextNode[Addin.NavigateActivity (30502)] = 37;
			nextNode[Addin.NavigateActivity (30505)] = 38;
			nextNode[Addin.NavigateActivity (30508)] = 39;
			nextNode[Addin.NavigateActivity (30511)] = 40;
			nextNode[Addin.NavigateActivity (30514)] = 41;
			nextNode[Addin.NavigateActivity (30517)] = 42;
			nextNode[Addin.NavigateActivity (30520)] = 43;
			nextNode[Addin.NavigateActivity (30523)] = 44;
			nextNode[Addin.NavigateActivity (30526)] = 45;
			nextNode[Addin.NavigateActivity (30529)] = 46;
			nextNode[Addin.NavigateActivity (30532)] = 47;
			nextNode[Addin.NavigateActivity (30535)] = 48;
			nextNode[Addin.NavigateActivity (30538)] = 49;
			nextNode[Addin.NavigateActivity (30541)] = 50;
			nextNode[Addin.NavigateActivity (30544)] = 51;
			nextNode[Addin.NavigateActivity (30547)] = 52;
			nextNode[Addin.NavigateActivity (30550)] = 53;
			nextNode[Addin.NavigateActivity (30553)] = 54;
			nextNode[Addin.NavigateActivity (30556)] = 55;
			nextNode[Addin.NavigateActivity (30559)] = 56;
			nextNode[Addin.NavigateActivity (30562)] = 57;
			nextNode[Addin.NavigateActivity (30565)] = 58;
			nextNode[Addin.NavigateActivity (30568)] = 59;
			nextNode[Addin.NavigateActivity (30591)] = 60;
			nextNode[Addin.NavigateActivity (30610)] = 61;
			nextNode[Addin.NavigateActivity (30635)] = 62;
			nextNode[Addin.NavigateActivity (30658)] = 63;
			nextNode[Addin.NavigateActivity (31376)] = 64;
			nextNode[Addin.NavigateActivity (30698)] = 65;
			nextNode[Addin.NavigateActivity (30701)] = 66;
			nextNode[Addin.NavigateActivity (30704)] = 67;
			// This mirrors OpenBitmap, where the low argument 28812 also gets position 68. The
			// position comes from the order of the statements, not from the size of the argument.
			nextNode[Addin.NavigateActivity (28812)] = 68;
			nextNode[Addin.NavigateActivity (30707)] = 69;
			nextNode[Addin.NavigateActivity (30710)] = 70;
			nextNode[Addin.NavigateActivity (29210)] = 71;
			nextNode[Addin.NavigateActivity (30713)] = 72;
			nextNode[Addin.NavigateActivity (30716)] = 73;
			nextNode[Addin.NavigateActivity (30719)] = 74;
			nextNode[Addin.NavigateActivity (30722)] = 75;
			nextNode[Addin.NavigateActivity (30725)] = 76;
			nextNode[Addin.NavigateActivity (30728)] = 77;
			nextNode[Addin.NavigateActivity (30731)] = 78;
			nextNode[Addin.NavigateActivity (30734)] = 79;
			nextNode[Addin.NavigateActivity (30737)] = 80;
			nextNode[Addin.NavigateActivity (30740)] = 81;
			nextNode[Addin.NavigateActivity (30743)] = 82;
			nextNode[Addin.NavigateActivity (30746)] = 83;
			nextNode[Addin.NavigateActivity (30749)] = 84;
			nextNode[Addin.NavigateActivity (30752)] = 85;
			nextNode[Addin.NavigateActivity (30755)] = 86;
			nextNode[Addin.NavigateActivity (30758)] = 87;
			nextNode[Addin.NavigateActivity (30761)] = 88;
			nextNode[Addin.NavigateActivity (30764)] = 89;
			nextNode[Addin.NavigateActivity (30767)] = 90;
			nextNode[Addin.NavigateActivity (30770)] = 91;
			nextNode[Addin.NavigateActivity (30789)] = 92;
			nextNode[Addin.NavigateActivity (30796)] = 93;
			nextNode[Addin.NavigateActivity (30817)] = 94;
			// The 31188 key starts at 95 here and is overwritten at 97, 109, 111, 112, 117 and
			// finally 125. This matches the sequence in OpenBitmap.
			nextNode[Addin.NavigateActivity (31188)] = 95;
			nextNode[Addin.NavigateActivity (37162)] = 96;
			nextNode[Addin.NavigateActivity (31188)] = 97;
			nextNode[Addin.NavigateActivity (31201)] = 98;
			nextNode[Addin.NavigateActivity (30909)] = 99;
			nextNode[Addin.NavigateActivity (31230)] = 100;
			nextNode[Addin.NavigateActivity (31311)] = 101;
			nextNode[Addin.NavigateActivity (31108)] = 102;
			nextNode[Addin.NavigateActivity (31121)] = 103;
			nextNode[Addin.NavigateActivity (31398)] = 104;
			nextNode[Addin.NavigateActivity (31328)] = 105;
			nextNode[Addin.NavigateActivity (32422)] = 106;
			nextNode[Addin.NavigateActivity (31029)] = 107;
			nextNode[Addin.NavigateActivity (31630)] = 108;
			nextNode[Addin.NavigateActivity (31188)] = 109;
			nextNode[Addin.NavigateActivity (32535)] = 110;
			nextNode[Addin.NavigateActivity (31188)] = 111;
			// This is one of two back-to-back writes to the same key. The first is replaced
			// immediately, so position 111 never remains as a value in the finished table.
			nextNode[Addin.NavigateActivity (31188)] = 112;
			nextNode[Addin.NavigateActivity (30679)] = 113;
			nextNode[Addin.NavigateActivity (30178)] = 114;
			nextNode[Addin.NavigateActivity (30977)] = 115;
			nextNode[Addin.NavigateActivity (31255)] = 116;
			nextNode[Addin.NavigateActivity (31188)] = 117;
			nextNode[Addin.NavigateActivity (31095)] = 118;
			nextNode[Addin.NavigateActivity (31563)] = 119;
			nextNode[Addin.NavigateActivity (31419)] = 120;
			nextNode[Addin.NavigateActivity (31783)] = 121;
			nextNode[Addin.NavigateActivity (32887)] = 122;
			nextNode[Addin.NavigateActivity (31056)] = 123;
			nextNode[Addin.NavigateActivity (31708)] = 124;
			nextNode[Addin.NavigateActivity (31188)] = 125;
			nextNode[Addin.NavigateActivity (33000)] = 126;
			nextNode[Addin.NavigateActivity (32516)] = 127;
			nextNode[Addin.NavigateActivity (30838)] = 128;
			nextNode[Addin.NavigateActivity (30859)] = 129;
			nextNode[Addin.NavigateActivity (30868)] = 130;
			nextNode[Addin.NavigateActivity (30937)] = 131;
			nextNode[Addin.NavigateActivity (30902)] = 132;
			nextNode[Addin.NavigateActivity (31888)] = 133;
			nextNode[Addin.NavigateActivity (30922)] = 134;
			nextNode[Addin.NavigateActivity (31473)] = 135;
			nextNode[Addin.NavigateActivity (32064)] = 136;
			nextNode[Addin.NavigateActivity (31581)] = 137;
			nextNode[Addin.NavigateActivity (31002)] = 138;
			nextNode[Addin.NavigateActivity (31757)] = 139;
			// Unlike OpenBitmap, which passes 32002 here, this statement reuses 30276. As a
			// result, the string from 30276 maps to 140 instead of 13. Assuming NavigateActivity
			// returns the same string for the same argument, no key keeps 13, and the string from
			// 32002 is not a key at all. That leaves at most 216 distinct keys in this table.
			nextNode[Addin.NavigateActivity (30276)] = 140;
			// From this point to the end, the arguments again match OpenBitmap one for one.
			// Positions 141 to 222 line up across both tables.
			nextNode[Addin.NavigateActivity (31981)] = 141;
			nextNode[Addin.NavigateActivity (31430)] = 142;
			nextNode[Addin.NavigateActivity (31907)] = 143;
			nextNode[Addin.NavigateActivity (31824)] = 144;
			nextNode[Addin.NavigateActivity (31958)] = 145;
			nextNode[Addin.NavigateActivity (32037)] = 146;
			nextNode[Addin.NavigateActivity (31387)] = 147;
			nextNode[Addin.NavigateActivity (31778)] = 148;
			nextNode[Addin.NavigateActivity (31169)] = 149;
			nextNode[Addin.NavigateActivity (31140)] = 150;
			nextNode[Addin.NavigateActivity (31499)] = 151;
			nextNode[Addin.NavigateActivity (31734)] = 152;
			nextNode[Addin.NavigateActivity (31635)] = 153;
			nextNode[Addin.NavigateActivity (31282)] = 154;
			nextNode[Addin.NavigateActivity (31854)] = 155;
			nextNode[Addin.NavigateActivity (31809)] = 156;
			nextNode[Addin.NavigateActivity (31931)] = 157;
			nextNode[Addin.NavigateActivity (31351)] = 158;
			nextNode[Addin.NavigateActivity (32138)] = 159;
			nextNode[Addin.NavigateActivity (32083)] = 160;
			nextNode[Addin.NavigateActivity (32096)] = 161;
			nextNode[Addin.NavigateActivity (32162)] = 162;
			nextNode[Addin.NavigateActivity (32119)] = 163;
			nextNode[Addin.NavigateActivity (32151)] = 164;
			nextNode[Addin.NavigateActivity (31576)] = 165;
			nextNode[Addin.NavigateActivity (32175)] = 166;
			nextNode[Addin.NavigateActivity (32247)] = 167;
			nextNode[Addin.NavigateActivity (32192)] = 168;
			nextNode[Addin.NavigateActivity (32205)] = 169;
			nextNode[Addin.NavigateActivity (32228)] = 170;
			nextNode[Addin.NavigateActivity (32315)] = 171;
			nextNode[Addin.NavigateActivity (32260)] = 172;
			nextNode[Addin.NavigateActivity (32273)] = 173;
			nextNode[Addin.NavigateActivity (32296)] = 174;
			nextNode[Addin.NavigateActivity (31802)] = 175;
			nextNode[Addin.NavigateActivity (32328)] = 176;
			nextNode[Addin.NavigateActivity (32396)] = 177;
			nextNode[Addin.NavigateActivity (32341)] = 178;
			nextNode[Addin.NavigateActivity (32354)] = 179;
			nextNode[Addin.NavigateActivity (32409)] = 180;
			nextNode[Addin.NavigateActivity (32377)] = 181;
			nextNode[Addin.NavigateActivity (32020)] = 182;
			nextNode[Addin.NavigateActivity (31617)] = 183;
			nextNode[Addin.NavigateActivity (32490)] = 184;
			nextNode[Addin.NavigateActivity (32435)] = 185;
			nextNode[Addin.NavigateActivity (32448)] = 186;
			nextNode[Addin.NavigateActivity (32471)] = 187;
			nextNode[Addin.NavigateActivity (32503)] = 188;
			nextNode[Addin.NavigateActivity (31843)] = 189;
			nextNode[Addin.NavigateActivity (31713)] = 190;
			nextNode[Addin.NavigateActivity (32603)] = 191;
			nextNode[Addin.NavigateActivity (32548)] = 192;
			nextNode[Addin.NavigateActivity (32561)] = 193;
			nextNode[Addin.NavigateActivity (32627)] = 194;
			nextNode[Addin.NavigateActivity (32584)] = 195;
			nextNode[Addin.NavigateActivity (32616)] = 196;
			nextNode[Addin.NavigateActivity (31660)] = 197;
			nextNode[Addin.NavigateActivity (32640)] = 198;
			nextNode[Addin.NavigateActivity (32712)] = 199;
			nextNode[Addin.NavigateActivity (32657)] = 200;
			nextNode[Addin.NavigateActivity (32670)] = 201;
			nextNode[Addin.NavigateActivity (32693)] = 202;
			nextNode[Addin.NavigateActivity (32780)] = 203;
			nextNode[Addin.NavigateActivity (32725)] = 204;
			nextNode[Addin.NavigateActivity (32738)] = 205;
			nextNode[Addin.NavigateActivity (32761)] = 206;
			nextNode[Addin.NavigateActivity (32013)] = 207;
			nextNode[Addin.NavigateActivity (32793)] = 208;
			nextNode[Addin.NavigateActivity (32861)] = 209;
			nextNode[Addin.NavigateActivity (32806)] = 210;
			nextNode[Addin.NavigateActivity (32819)] = 211;
			nextNode[Addin.NavigateActivity (32874)] = 212;
			nextNode[Addin.NavigateActivity (32842)] = 213;
			nextNode[Addin.NavigateActivity (31875)] = 214;
			nextNode[Addin.NavigateActivity (31695)] = 215;
			nextNode[Addin.NavigateActivity (32955)] = 216;
			nextNode[Addin.NavigateActivity (32900)] = 217;
			nextNode[Addin.NavigateActivity (32913)] = 218;
			nextNode[Addin.NavigateActivity (32936)] = 219;
			nextNode[Addin.NavigateActivity (32968)] = 220;
			nextNode[Addin.NavigateActivity (31920)] = 221;
			// This is the final entry, with position 222, the same as the last entry in
			// OpenBitmap. Any code that relies on the two tables having equal maximum positions
			// holds only while both lists keep the same number of statements.
			nextNode[Addin.NavigateActivity (32981)] = 222;
		}

	}
}
