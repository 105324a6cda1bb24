/*
 * Builds two static string-to-integer lookup tables and exposes one per-instance array through an
 * overridden property. RebuildQueue fills fontEnabled and BuildProject fills nextVariable. Both
 * use the same 223 pairs of Pane.SplitSolution argument and position 0 to 222, written in the same
 * order. So the two tables end up with the same contents whenever SplitSolution returns the same
 * string for the same argument. Each method first swaps in a fresh dictionary and then writes
 * every pair through the indexer, so a string that comes up more than once keeps the last position
 * written instead of raising an exception.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
	internal partial class MenuItemToken : BuilderDictionary
	{
	    /// <summary>
	    /// Produces the fontEnabled table from scratch. Every call discards the previous dictionary
	    /// and rebuilds all pairs, so calling it again gives the same contents rather than adding
	    /// to what was there. The value stored for a key is the literal on the line that last wrote
	    /// that key. For example, the string from SplitSolution(30069) maps to 0 and the one from
	    /// SplitSolution(32981) maps to 222. Because repeated keys overwrite, the table can hold
	    /// fewer than 223 entries, and some positions between 0 and 222 have no key pointing at
	    /// them.
	    /// </summary>
	    private static void RebuildQueue()
		{
			// The field points at the new, empty dictionary before any entry is written. Anything
			// that reads fontEnabled while this method is still running sees only the pairs added
			// so far. Anything that kept a reference to the previous dictionary keeps the old
			// contents, because that object is replaced, not cleared. The dictionary uses the
			// default string comparer, so keys match ordinally and case-sensitively.
			MenuItemToken.fontEnabled = new Dictionary<string, int>();
			// Keys are whatever string SplitSolution returns for the argument. A null return would
			// make the indexer throw ArgumentNullException and stop the build partway, leaving
			// fontEnabled with only the entries written before it. The indexer setter is used
			// rather than Add, which is what lets a repeated key replace its value instead of
			// throwing ArgumentException.
			MenuItemToken.fontEnabled[Pane.SplitSolution(30069)] = 0;
			// The string from SplitSolution(30276) is written here as 13 and written again much
			// later as 140. Only 140 survives, so a lookup of this string after the method returns
			// never yields 13.
			MenuItemToken.fontEnabled[Pane.SplitSolution(30080)] = 1;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30093)] = 2;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30110)] = 3;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30131)] = 4;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30144)] = 5;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30159)] = 6;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30954)] = 7;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30199)] = 8;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30218)] = 9;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30239)] = 10;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30256)] = 11;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30265)] = 12;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30276)] = 13;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30289)] = 14;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30302)] = 15;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30313)] = 16;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30322)] = 17;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30329)] = 18;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30336)] = 19;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30347)] = 20;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30356)] = 21;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30365)] = 22;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30372)] = 23;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30383)] = 24;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30394)] = 25;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30403)] = 26;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30414)] = 27;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30433)] = 28;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30442)] = 29;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30453)] = 30;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30468)] = 31;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30485)] = 32;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30490)] = 33;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30493)] = 34;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30496)] = 35;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30499)] = 36;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30502)] = 37;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30505)] = 38;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30508)] = 39;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30511)] = 40;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30514)] = 41;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30517)] = 42;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30520)] = 43;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30523)] = 44;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30526)] = 45;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30529)] = 46;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30532)] = 47;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30535)] = 48;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30538)] = 49;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30541)] = 50;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30544)] = 51;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30547)] = 52;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30550)] = 53;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30553)] = 54;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30556)] = 55;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30559)] = 56;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30562)] = 57;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30565)] = 58;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30568)] = 59;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30591)] = 60;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30610)] = 61;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30635)] = 62;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30658)] = 63;
			// The argument here jumps out of the rising run of its neighbours while the position
			// still goes up by one. The position is a literal tied to the line, not derived from
			// the argument. Moving a line keeps its value, except where a repeated key makes the
			// order of writes decide which value survives.
			MenuItemToken.fontEnabled[Pane.SplitSolution(31376)] = 64;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30698)] = 65;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30701)] = 66;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30704)] = 67;
			// The argument is again out of step with its neighbours, below the rest of the list,
			// yet position 68 is simply the next literal. Because each value is written out rather
			// than taken from a counter, deleting one line leaves a gap at its position instead of
			// renumbering the lines after it.
			MenuItemToken.fontEnabled[Pane.SplitSolution(28812)] = 68;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30707)] = 69;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30710)] = 70;
			MenuItemToken.fontEnabled[Pane.SplitSolution(29210)] = 71;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30713)] = 72;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30716)] = 73;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30719)] = 74;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30722)] = 75;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30725)] = 76;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30728)] = 77;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30731)] = 78;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30734)] = 79;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30737)] = 80;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30740)] = 81;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30743)] = 82;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30746)] = 83;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30749)] = 84;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30752)] = 85;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30755)] = 86;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30758)] = 87;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30761)] = 88;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30764)] = 89;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30767)] = 90;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30770)] = 91;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30789)] = 92;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30796)] = 93;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30817)] = 94;
			// This is the first of seven writes keyed by SplitSolution(31188). Positions 95, 97,
			// 109, 111, 112, 117 and 125 all go to the same string, and each later write replaces
			// the earlier one. Traced through the list, the key ends at 125, so a lookup of that
			// string returns 125. None of the other six positions can be reached through any key
			// unless another argument yields an identical string.
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 95;
			MenuItemToken.fontEnabled[Pane.SplitSolution(37162)] = 96;
			// This is the second write to the SplitSolution(31188) key. It replaces the 95 set two
			// lines earlier with 97, which lasts only until the write of 109 further down.
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 97;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31201)] = 98;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30909)] = 99;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31230)] = 100;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31311)] = 101;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31108)] = 102;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31121)] = 103;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31398)] = 104;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31328)] = 105;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32422)] = 106;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31029)] = 107;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31630)] = 108;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 109;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32535)] = 110;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 111;
			// Two writes in a row go to the SplitSolution(31188) key. The 111 set on the line
			// above is replaced at once by 112, so 111 is never left in the table.
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 112;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30679)] = 113;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30178)] = 114;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30977)] = 115;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31255)] = 116;
			// The sixth write to the SplitSolution(31188) key stores 117, which is replaced by 125
			// eight lines further down.
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 117;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31095)] = 118;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31563)] = 119;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31419)] = 120;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31783)] = 121;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32887)] = 122;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31056)] = 123;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31708)] = 124;
			// This is the last write to the SplitSolution(31188) key, so 125 is the value that
			// stays. Adding another line with this argument further down would move the key's
			// final value again.
			MenuItemToken.fontEnabled[Pane.SplitSolution(31188)] = 125;
			MenuItemToken.fontEnabled[Pane.SplitSolution(33000)] = 126;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32516)] = 127;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30838)] = 128;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30859)] = 129;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30868)] = 130;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30937)] = 131;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30902)] = 132;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31888)] = 133;
			MenuItemToken.fontEnabled[Pane.SplitSolution(30922)] = 134;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31473)] = 135;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32064)] = 136;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31581)] = 137;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31002)] = 138;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31757)] = 139;
			// This is the second write to the SplitSolution(30276) key, replacing the 13 set near
			// the top with 140. Position 13 is left with no key unless another argument gives the
			// same string.
			MenuItemToken.fontEnabled[Pane.SplitSolution(30276)] = 140;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31981)] = 141;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31430)] = 142;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31907)] = 143;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31824)] = 144;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31958)] = 145;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32037)] = 146;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31387)] = 147;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31778)] = 148;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31169)] = 149;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31140)] = 150;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31499)] = 151;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31734)] = 152;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31635)] = 153;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31282)] = 154;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31854)] = 155;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31809)] = 156;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31931)] = 157;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31351)] = 158;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32138)] = 159;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32083)] = 160;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32096)] = 161;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32162)] = 162;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32119)] = 163;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32151)] = 164;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31576)] = 165;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32175)] = 166;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32247)] = 167;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32192)] = 168;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32205)] = 169;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32228)] = 170;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32315)] = 171;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32260)] = 172;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32273)] = 173;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32296)] = 174;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31802)] = 175;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32328)] = 176;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32396)] = 177;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32341)] = 178;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32354)] = 179;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32409)] = 180;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32377)] = 181;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32020)] = 182;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31617)] = 183;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32490)] = 184;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32435)] = 185;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32448)] = 186;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32471)] = 187;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32503)] = 188;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31843)] = 189;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31713)] = 190;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32603)] = 191;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32548)] = 192;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32561)] = 193;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32627)] = 194;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32584)] = 195;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32616)] = 196;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31660)] = 197;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32640)] = 198;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32712)] = 199;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32657)] = 200;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32670)] = 201;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32693)] = 202;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32780)] = 203;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32725)] = 204;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32738)] = 205;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32761)] = 206;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32013)] = 207;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32793)] = 208;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32861)] = 209;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32806)] = 210;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32819)] = 211;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32874)] = 212;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32842)] = 213;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31875)] = 214;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31695)] = 215;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32955)] = 216;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32900)] = 217;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32913)] = 218;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32936)] = 219;
			MenuItemToken.fontEnabled[Pane.SplitSolution(32968)] = 220;
			MenuItemToken.fontEnabled[Pane.SplitSolution(31920)] = 221;
			// This is the final pair and the highest position. Counting the repeated keys, at most
			// 216 distinct keys remain: 223 writes minus six extra writes for 31188 and one for
			// 30276. A new pair needs its own literal position, since nothing in the method counts
			// entries.
			MenuItemToken.fontEnabled[Pane.SplitSolution(32981)] = 222;
		}

	    /// <summary>
	    /// Builds nextVariable from scratch the same way RebuildQueue builds fontEnabled, with the
	    /// same arguments in the same order and the same literal positions. For any string, both
	    /// tables return the same position. They are still separate dictionary objects: changing an
	    /// entry in one after the build leaves the other untouched. Changing the mapping for both
	    /// means editing both lists, line for line.
	    /// </summary>
	    private static void BuildProject()
		{
			// As with fontEnabled, the field is replaced before filling. Readers during the build
			// see a partial table, and holders of the old dictionary keep its previous contents.
			// Keys compare ordinally and case-sensitively under the default string comparer.
			MenuItemToken.nextVariable = new Dictionary<string, int>();
			// The string from SplitSolution(30069) takes position 0 here too. A null key from
			// SplitSolution would throw ArgumentNullException at whichever line produced it,
			// leaving nextVariable partly filled.
			MenuItemToken.nextVariable[Pane.SplitSolution(30069)] = 0;
			MenuItemToken.nextVariable[Pane.SplitSolution(30080)] = 1;
			MenuItemToken.nextVariable[Pane.SplitSolution(30093)] = 2;
			MenuItemToken.nextVariable[Pane.SplitSolution(30110)] = 3;
			MenuItemToken.nextVariable[Pane.SplitSolution(30131)] = 4;
			MenuItemToken.nextVariable[Pane.SplitSolution(30144)] = 5;
			MenuItemToken.nextVariable[Pane.SplitSolution(30159)] = 6;
			MenuItemToken.nextVariable[Pane.SplitSolution(30954)] = 7;
			MenuItemToken.nextVariable[Pane.SplitSolution(30199)] = 8;
			MenuItemToken.nextVariable[Pane.SplitSolution(30218)] = 9;
			MenuItemToken.nextVariable[Pane.SplitSolution(30239)] = 10;
			MenuItemToken.nextVariable[Pane.SplitSolution(30256)] = 11;
			MenuItemToken.nextVariable[Pane.SplitSolution(30265)] = 12;
			MenuItemToken.nextVariable[Pane.SplitSolution(30276)] = 13;
			MenuItemToken.nextVariable[Pane.SplitSolution(30289)] = 14;
			MenuItemToken.nextVariable[Pane.SplitSolution(30302)] = 15;
			MenuItemToken.nextVariable[Pane.SplitSolution(30313)] = 16;
			MenuItemToken.nextVariable[Pane.SplitSolution(30322)] = 17;
			MenuItemToken.nextVariable[Pane.SplitSolution(30329)] = 18;
			MenuItemToken.nextVariable[Pane.SplitSolution(30336)] = 19;
			MenuItemToken.nextVariable[Pane.SplitSolution(30347)] = 20;
			MenuItemToken.nextVariable[Pane.SplitSolution(30356)] = 21;
			MenuItemToken.nextVariable[Pane.SplitSolution(30365)] = 22;
			MenuItemToken.nextVariable[Pane.SplitSolution(30372)] = 23;
			MenuItemToken.nextVariable[Pane.SplitSolution(30383)] = 24;
			MenuItemToken.nextVariable[Pane.SplitSolution(30394)] = 25;
			MenuItemToken.nextVariable[Pane.SplitSolution(30403)] = 26;
			MenuItemToken.nextVariable[Pane.SplitSolution(30414)] = 27;
			MenuItemToken.nextVariable[Pane.SplitSolution(30433)] = 28;
			MenuItemToken.nextVariable[Pane.SplitSolution(30442)] = 29;
			MenuItemToken.nextVariable[Pane.SplitSolution(30453)] = 30;
			MenuItemToken.nextVariable[Pane.SplitSolution(30468)] = 31;
			MenuItemToken.nextVariable[Pane.SplitSolution(30485)] = 32;
			MenuItemToken.nextVariable[Pane.SplitSolution(30490)] = 33;
			MenuItemToken.nextVariable[Pane.SplitSolution(30493)] = 34;
			MenuItemToken.nextVariable[Pane.SplitSolution(30496)] = 35;
			MenuItemToken.nextVariable[Pane.SplitSolution(30499)] = 36;
			MenuItemToken.nextVariable[Pane.SplitSolution(30502)] = 37;
			MenuItemToken.nextVariable[Pane.SplitSolution(30505)] = 38;
			MenuItemToken.nextVariable[Pane.SplitSolution(30508)] = 39;
			MenuItemToken.nextVariable[Pane.SplitSolution(30511)] = 40;
			MenuItemToken.nextVariable[Pane.SplitSolution(30514)] = 41;
			MenuItemToken.nextVariable[Pane.SplitSolution(30517)] = 42;
			MenuItemToken.nextVariable[Pane.SplitSolution(30520)] = 43;
			MenuItemToken.nextVariable[Pane.SplitSolution(30523)] = 44;
			MenuItemToken.nextVariable[Pane.SplitSolution(30526)] = 45;
			MenuItemToken.nextVariable[Pane.SplitSolution(30529)] = 46;
			MenuItemToken.nextVariable[Pane.SplitSolution(30532)] = 47;
			MenuItemToken.nextVariable[Pane.SplitSolution(30535)] = 48;
			MenuItemToken.nextVariable[Pane.SplitSolution(30538)] = 49;
			MenuItemToken.nextVariable[Pane.SplitSolution(30541)] = 50;
			MenuItemToken.nextVariable[Pane.SplitSolution(30544)] = 51;
			MenuItemToken.nextVariable[Pane.SplitSolution(30547)] = 52;
			MenuItemToken.nextVariable[Pane.SplitSolution(30550)] = 53;
			MenuItemToken.nextVariable[Pane.SplitSolution(30553)] = 54;
			MenuItemToken.nextVariable[Pane.SplitSolution(30556)] = 55;
			MenuItemToken.nextVariable[Pane.SplitSolution(30559)] = 56;
			MenuItemToken.nextVariable[Pane.SplitSolution(30562)] = 57;
			MenuItemToken.nextVariable[Pane.SplitSolution(30565)] = 58;
			MenuItemToken.nextVariable[Pane.SplitSolution(30568)] = 59;
			MenuItemToken.nextVariable[Pane.SplitSolution(30591)] = 60;
			MenuItemToken.nextVariable[Pane.SplitSolution(30610)] = 61;
			MenuItemToken.nextVariable[Pane.SplitSolution(30635)] = 62;
			MenuItemToken.nextVariable[Pane.SplitSolution(30658)] = 63;
			MenuItemToken.nextVariable[Pane.SplitSolution(31376)] = 64;
			MenuItemToken.nextVariable[Pane.SplitSolution(30698)] = 65;
			MenuItemToken.nextVariable[Pane.SplitSolution(30701)] = 66;
			MenuItemToken.nextVariable[Pane.SplitSolution(30704)] = 67;
			MenuItemToken.nextVariable[Pane.SplitSolution(28812)] = 68;
			MenuItemToken.nextVariable[Pane.SplitSolution(30707)] = 69;
			MenuItemToken.nextVariable[Pane.SplitSolution(30710)] = 70;
			MenuItemToken.nextVariable[Pane.SplitSolution(29210)] = 71;
			MenuItemToken.nextVariable[Pane.SplitSolution(30713)] = 72;
			MenuItemToken.nextVariable[Pane.SplitSolution(30716)] = 73;
			MenuItemToken.nextVariable[Pane.SplitSolution(30719)] = 74;
			MenuItemToken.nextVariable[Pane.SplitSolution(30722)] = 75;
			MenuItemToken.nextVariable[Pane.SplitSolution(30725)] = 76;
			MenuItemToken.nextVariable[Pane.SplitSolution(30728)] = 77;
			MenuItemToken.nextVariable[Pane.SplitSolution(30731)] = 78;
			MenuItemToken.nextVariable[Pane.SplitSolution(30734)] = 79;
			MenuItemToken.nextVariable[Pane.SplitSolution(30737)] = 80;
			MenuItemToken.nextVariable[Pane.SplitSolution(30740)] = 81;
			MenuItemToken.nextVariable[Pane.SplitSolution(30743)] = 82;
			MenuItemToken.nextVariable[Pane.SplitSolution(30746)] = 83;
			MenuItemToken.nextVariable[Pane.SplitSolution(30749)] = 84;
			MenuItemToken.nextVariable[Pane.SplitSolution(30752)] = 85;
			MenuItemToken.nextVariable[Pane.SplitSolution(30755)] = 86;
			MenuItemToken.nextVariable[Pane.SplitSolution(30758)] = 87;
			MenuItemToken.nextVariable[Pane.SplitSolution(30761)] = 88;
			MenuItemToken.nextVariable[Pane.SplitSolution(30764)] = 89;
			MenuItemToken.nextVariable[Pane.SplitSolution(30767)] = 90;
			MenuItemToken.nextVariable[Pane.SplitSolution(30770)] = 91;
			MenuItemToken.nextVariable[Pane.SplitSolution(30789)] = 92;
			MenuItemToken.nextVariable[Pane.SplitSolution(30796)] = 93;
			MenuItemToken.nextVariable[Pane.SplitSolution(30817)] = 94;
			// This is the first write to the SplitSolution(31188) key in this table as well. The
			// writes of 97, 109, 111, 112, 117 and 125 follow, and 125 is what a lookup returns
			// once the method has finished.
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 95;
			MenuItemToken.nextVariable[Pane.SplitSolution(37162)] = 96;
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 97;
			MenuItemToken.nextVariable[Pane.SplitSolution(31201)] = 98;
			MenuItemToken.nextVariable[Pane.SplitSolution(30909)] = 99;
			MenuItemToken.nextVariable[Pane.SplitSolution(31230)] = 100;
			MenuItemToken.nextVariable[Pane.SplitSolution(31311)] = 101;
			MenuItemToken.nextVariable[Pane.SplitSolution(31108)] = 102;
			MenuItemToken.nextVariable[Pane.SplitSolution(31121)] = 103;
			MenuItemToken.nextVariable[Pane.SplitSolution(31398)] = 104;
			MenuItemToken.nextVariable[Pane.SplitSolution(31328)] = 105;
			MenuItemToken.nextVariable[Pane.SplitSolution(32422)] = 106;
			MenuItemToken.nextVariable[Pane.SplitSolution(31029)] = 107;
			MenuItemToken.nextVariable[Pane.SplitSolution(31630)] = 108;
			// This is the third write to the SplitSolution(31188) key. It replaces 97 with 109,
			// which lasts only two lines before 111 overwrites it.
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 109;
			MenuItemToken.nextVariable[Pane.SplitSolution(32535)] = 110;
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 111;
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 112;
			MenuItemToken.nextVariable[Pane.SplitSolution(30679)] = 113;
			MenuItemToken.nextVariable[Pane.SplitSolution(30178)] = 114;
			MenuItemToken.nextVariable[Pane.SplitSolution(30977)] = 115;
			MenuItemToken.nextVariable[Pane.SplitSolution(31255)] = 116;
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 117;
			MenuItemToken.nextVariable[Pane.SplitSolution(31095)] = 118;
			MenuItemToken.nextVariable[Pane.SplitSolution(31563)] = 119;
			MenuItemToken.nextVariable[Pane.SplitSolution(31419)] = 120;
			MenuItemToken.nextVariable[Pane.SplitSolution(31783)] = 121;
			MenuItemToken.nextVariable[Pane.SplitSolution(32887)] = 122;
			MenuItemToken.nextVariable[Pane.SplitSolution(31056)] = 123;
			MenuItemToken.nextVariable[Pane.SplitSolution(31708)] = 124;
			// This is the last write to the SplitSolution(31188) key, so 125 stays, matching
			// fontEnabled.
			MenuItemToken.nextVariable[Pane.SplitSolution(31188)] = 125;
			MenuItemToken.nextVariable[Pane.SplitSolution(33000)] = 126;
			MenuItemToken.nextVariable[Pane.SplitSolution(32516)] = 127;
			MenuItemToken.nextVariable[Pane.SplitSolution(30838)] = 128;
			MenuItemToken.nextVariable[Pane.SplitSolution(30859)] = 129;
			MenuItemToken.nextVariable[Pane.SplitSolution(30868)] = 130;
			MenuItemToken.nextVariable[Pane.SplitSolution(30937)] = 131;
			MenuItemToken.nextVariable[Pane.SplitSolution(30902)] = 132;
			MenuItemToken.nextVariable[Pane.SplitSolution(31888)] = 133;
			MenuItemToken.nextVariable[Pane.SplitSolution(30922)] = 134;
			MenuItemToken.nextVariable[Pane.SplitSolution(31473)] = 135;
			MenuItemToken.nextVariable[Pane.SplitSolution(32064)] = 136;
			MenuItemToken.nextVariable[Pane.SplitSolution(31581)] = 137;
			MenuItemToken.nextVariable[Pane.SplitSolution(31002)] = 138;
			MenuItemToken.nextVariable[Pane.SplitSolution(31757)] = 139;
			// The SplitSolution(30276) key is written a second time, so its earlier 13 becomes
			// 140, matching fontEnabled.
			MenuItemToken.nextVariable[Pane.SplitSolution(30276)] = 140;
			MenuItemToken.nextVariable[Pane.SplitSolution(31981)] = 141;
			MenuItemToken.nextVariable[Pane.SplitSolution(31430)] = 142;
			MenuItemToken.nextVariable[Pane.SplitSolution(31907)] = 143;
			MenuItemToken.nextVariable[Pane.SplitSolution(31824)] = 144;
			MenuItemToken.nextVariable[Pane.SplitSolution(31958)] = 145;
			MenuItemToken.nextVariable[Pane.SplitSolution(32037)] = 146;
			MenuItemToken.nextVariable[Pane.SplitSolution(31387)] = 147;
			MenuItemToken.nextVariable[Pane.SplitSolution(31778)] = 148;
			MenuItemToken.nextVariable[Pane.SplitSolution(31169)] = 149;
			MenuItemToken.nextVariable[Pane.SplitSolution(31140)] = 150;
			MenuItemToken.nextVariable[Pane.SplitSolution(31499)] = 151;
			MenuItemToken.nextVariable[Pane.SplitSolution(31734)] = 152;
			MenuItemToken.nextVariable[Pane.SplitSolution(31635)] = 153;
			MenuItemToken.nextVariable[Pane.SplitSolution(31282)] = 154;
			MenuItemToken.nextVariable[Pane.SplitSolution(31854)] = 155;
			MenuItemToken.nextVariable[Pane.SplitSolution(31809)] = 156;
			MenuItemToken.nextVariable[Pane.SplitSolution(31931)] = 157;
			MenuItemToken.nextVariable[Pane.SplitSolution(31351)] = 158;
			MenuItemToken.nextVariable[Pane.SplitSolution(32138)] = 159;
			MenuItemToken.nextVariable[Pane.SplitSolution(32083)] = 160;
			MenuItemToken.nextVariable[Pane.SplitSolution(32096)] = 161;
			MenuItemToken.nextVariable[Pane.SplitSolution(32162)] = 162;
			MenuItemToken.nextVariable[Pane.SplitSolution(32119)] = 163;
			MenuItemToken.nextVariable[Pane.SplitSolution(32151)] = 164;
			MenuItemToken.nextVariable[Pane.SplitSolution(31576)] = 165;
			MenuItemToken.nextVariable[Pane.SplitSolution(32175)] = 166;
			MenuItemToken.nextVariable[Pane.SplitSolution(32247)] = 167;
			MenuItemToken.nextVariable[Pane.SplitSolution(32192)] = 168;
			MenuItemToken.nextVariable[Pane.SplitSolution(32205)] = 169;
			MenuItemToken.nextVariable[Pane.SplitSolution(32228)] = 170;
			MenuItemToken.nextVariable[Pane.SplitSolution(32315)] = 171;
			MenuItemToken.nextVariable[Pane.SplitSolution(32260)] = 172;
			MenuItemToken.nextVariable[Pane.SplitSolution(32273)] = 173;
			MenuItemToken.nextVariable[Pane.SplitSolution(32296)] = 174;
			MenuItemToken.nextVariable[Pane.SplitSolution(31802)] = 175;
			MenuItemToken.nextVariable[Pane.SplitSolution(32328)] = 176;
			MenuItemToken.nextVariable[Pane.SplitSolution(32396)] = 177;
			MenuItemToken.nextVariable[Pane.SplitSolution(32341)] = 178;
			MenuItemToken.nextVariable[Pane.SplitSolution(32354)] = 179;
			MenuItemToken.nextVariable[Pane.SplitSolution(32409)] = 180;
			MenuItemToken.nextVariable[Pane.SplitSolution(32377)] = 181;
			MenuItemToken.nextVariable[Pane.SplitSolution(32020)] = 182;
			MenuItemToken.nextVariable[Pane.SplitSolution(31617)] = 183;
			MenuItemToken.nextVariable[Pane.SplitSolution(32490)] = 184;
			MenuItemToken.nextVariable[Pane.SplitSolution(32435)] = 185;
			MenuItemToken.nextVariable[Pane.SplitSolution(32448)] = 186;
			MenuItemToken.nextVariable[Pane.SplitSolution(32471)] = 187;
			MenuItemToken.nextVariable[Pane.SplitSolution(32503)] = 188;
			MenuItemToken.nextVariable[Pane.SplitSolution(31843)] = 189;
			MenuItemToken.nextVariable[Pane.SplitSolution(31713)] = 190;
			MenuItemToken.nextVariable[Pane.SplitSolution(32603)] = 191;
			MenuItemToken.nextVariable[Pane.SplitSolution(32548)] = 192;
			MenuItemToken.nextVariable[Pane.SplitSolution(32561)] = 193;
			MenuItemToken.nextVariable[Pane.SplitSolution(32627)] = 194;
			MenuItemToken.nextVariable[Pane.SplitSolution(32584)] = 195;
			MenuItemToken.nextVariable[Pane.SplitSolution(32616)] = 196;
			MenuItemToken.nextVariable[Pane.SplitSolution(31660)] = 197;
			MenuItemToken.nextVariable[Pane.SplitSolution(32640)] = 198;
			MenuItemToken.nextVariable[Pane.SplitSolution(32712)] = 199;
			MenuItemToken.nextVariable[Pane.SplitSolution(32657)] = 200;
			MenuItemToken.nextVariable[Pane.SplitSolution(32670)] = 201;
			MenuItemToken.nextVariable[Pane.SplitSolution(32693)] = 202;
			MenuItemToken.nextVariable[Pane.SplitSolution(32780)] = 203;
			MenuItemToken.nextVariable[Pane.SplitSolution(32725)] = 204;
			MenuItemToken.nextVariable[Pane.SplitSolution(32738)] = 205;
			MenuItemToken.nextVariable[Pane.SplitSolution(32761)] = 206;
			MenuItemToken.nextVariable[Pane.SplitSolution(32013)] = 207;
			MenuItemToken.nextVariable[Pane.SplitSolution(32793)] = 208;
			MenuItemToken.nextVariable[Pane.SplitSolution(32861)] = 209;
			MenuItemToken.nextVariable[Pane.SplitSolution(32806)] = 210;
			MenuItemToken.nextVariable[Pane.SplitSolution(32819)] = 211;
			MenuItemToken.nextVariable[Pane.SplitSolution(32874)] = 212;
			MenuItemToken.nextVariable[Pane.SplitSolution(32842)] = 213;
			MenuItemToken.nextVariable[Pane.SplitSolution(31875)] = 214;
			MenuItemToken.nextVariable[Pane.SplitSolution(31695)] = 215;
			MenuItemToken.nextVariable[Pane.SplitSolution(32955)] = 216;
			MenuItemToken.nextVariable[Pane.SplitSolution(32900)] = 217;
			MenuItemToken.nextVariable[Pane.SplitSolution(32913)] = 218;
			MenuItemToken.nextVariable[Pane.SplitSolution(32936)] = 219;
			MenuItemToken.nextVariable[Pane.SplitSolution(32968)] = 220;
			MenuItemToken.nextVariable[Pane.SplitSolution(31920)] = 221;
			// This is the last pair, at position 222. After this line, nextVariable holds the same
			// at most 216 keys as fontEnabled, each mapped to the same value.
			MenuItemToken.nextVariable[Pane.SplitSolution(32981)] = 222;
		}

		/// <summary>
		/// Overrides the base property to hand out this instance's lastManager array. Its value
		/// varies per instance, unlike the two static tables built above.
		/// </summary>
		internal override OtfEncodingRecordTable[] UncheckIcon
		{
			// The getter does no work of its own: no null check, no copy and no lazy creation. Its
			// result is exactly what lastManager holds at the moment of the call, including null
			// if the field has not been set.
			get
			{
				// Returns the array reference itself. Elements a caller assigns into the returned
				// array are seen by every later reader of UncheckIcon on this instance. A new
				// array assigned to lastManager is seen only by calls made after that assignment.
				return this.lastManager;
			}
		}
	}
}
