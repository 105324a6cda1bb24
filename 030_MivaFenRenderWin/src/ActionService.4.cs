/*
 * Builds a static lookup table that maps strings to consecutive integer indices. PublishView
 * allocates a fresh Dictionary<string, int> and asks ProjectEventArgs.ConnectActivity for one
 * string per integer argument. It stores each string under the next index, counting from 0 up to
 * 222, so each value comes from the order of the assignments and not from the size of the
 * argument. The table sits in a single static field shared by every ActionService instance. Code
 * that reads it needs PublishView to have run first, because until then the field holds null.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	internal partial class ActionService : TreeNodeContext
	{
		/// <summary>
		/// Because the field is static, all instances see the same dictionary, and it stays null
		/// until PublishView assigns it. Keys use the default string equality of Dictionary, which
		/// is ordinal and case-sensitive, so a lookup must pass exactly the string ConnectActivity
		/// produced. Reading a missing key through the indexer throws KeyNotFoundException, whereas
		/// TryGetValue returns false.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, int> addressInstance;
		
		/// <summary>
		/// Fills addressInstance with 223 assignments, one for each index from 0 through 222. It
		/// takes no arguments and returns nothing, and its only effect is replacing the static
		/// field. Being private and static, it can be called only from within ActionService and
		/// needs no instance.
		/// </summary>
		private static void PublishView()
		{
				// A new dictionary is created on every call instead of clearing the old one. A
				// caller that kept a reference to the previous table therefore keeps the old
				// entries while the field points at the new one. The field is assigned before any
				// entry is added, so code that reads it during the fill, for example from inside
				// ConnectActivity, sees a partial table.
				addressInstance = new System.Collections.Generic.Dictionary<string, int>();
				// Each line turns an integer into a key string through ConnectActivity and stores
				// the line's position as the value. The indexer setter is used rather than Add, so
				// an equal key written twice does not throw. The later assignment simply replaces
				// the earlier value.
				addressInstance[ProjectEventArgs.ConnectActivity(30069)] = 0;
				addressInstance[ProjectEventArgs.ConnectActivity(30080)] = 1;
				addressInstance[ProjectEventArgs.ConnectActivity(30093)] = 2;
				addressInstance[ProjectEventArgs.ConnectActivity(30110)] = 3;
				addressInstance[ProjectEventArgs.ConnectActivity(30131)] = 4;
				addressInstance[ProjectEventArgs.ConnectActivity(30144)] = 5;
				addressInstance[ProjectEventArgs.ConnectActivity(30159)] = 6;
				// The values rise by one per line whatever argument is passed. Here 30954 sits
				// between 30159 and 30199, yet it still gets 7, the next index in sequence.
				// Reordering these lines changes which index each key maps to, so any code
				// comparing against a specific index would then match a different string.
				addressInstance[ProjectEventArgs.ConnectActivity(30954)] = 7;
				addressInstance[ProjectEventArgs.ConnectActivity(30199)] = 8;
				addressInstance[ProjectEventArgs.ConnectActivity(30218)] = 9;
				addressInstance[ProjectEventArgs.ConnectActivity(30239)] = 10;
				addressInstance[ProjectEventArgs.ConnectActivity(30256)] = 11;
				addressInstance[ProjectEventArgs.ConnectActivity(30265)] = 12;
				addressInstance[ProjectEventArgs.ConnectActivity(30276)] = 13;
				addressInstance[ProjectEventArgs.ConnectActivity(30289)] = 14;
				addressInstance[ProjectEventArgs.ConnectActivity(30302)] = 15;
				addressInstance[ProjectEventArgs.ConnectActivity(30313)] = 16;
				addressInstance[ProjectEventArgs.ConnectActivity(30322)] = 17;
				addressInstance[ProjectEventArgs.ConnectActivity(30329)] = 18;
				addressInstance[ProjectEventArgs.ConnectActivity(30336)] = 19;
				addressInstance[ProjectEventArgs.ConnectActivity(30347)] = 20;
				addressInstance[ProjectEventArgs.ConnectActivity(30356)] = 21;
				addressInstance[ProjectEventArgs.ConnectActivity(30365)] = 22;
				addressInstance[ProjectEventArgs.ConnectActivity(30372)] = 23;
				addressInstance[ProjectEventArgs.ConnectActivity(30383)] = 24;
				addressInstance[ProjectEventArgs.ConnectActivity(30394)] = 25;
				addressInstance[ProjectEventArgs.ConnectActivity(30403)] = 26;
				addressInstance[ProjectEventArgs.ConnectActivity(30414)] = 27;
				addressInstance[ProjectEventArgs.ConnectActivity(30433)] = 28;
				addressInstance[ProjectEventArgs.ConnectActivity(30442)] = 29;
				addressInstance[ProjectEventArgs.ConnectActivity(30453)] = 30;
				addressInstance[ProjectEventArgs.ConnectActivity(30468)] = 31;
				addressInstance[ProjectEventArgs.ConnectActivity(30485)] = 32;
				// From 30490 up to 30568 the arguments run in steps of three, while the values
				// keep rising by one. The spacing of the arguments has no effect on the stored
				// numbers.
				addressInstance[ProjectEventArgs.ConnectActivity(30490)] = 33;
				addressInstance[ProjectEventArgs.ConnectActivity(30493)] = 34;
				addressInstance[ProjectEventArgs.ConnectActivity(30496)] = 35;
				addressInstance[ProjectEventArgs.ConnectActivity(30499)] = 36;
				addressInstance[ProjectEventArgs.ConnectActivity(30502)] = 37;
				addressInstance[ProjectEventArgs.ConnectActivity(30505)] = 38;
				addressInstance[ProjectEventArgs.ConnectActivity(30508)] = 39;
				addressInstance[ProjectEventArgs.ConnectActivity(30511)] = 40;
				addressInstance[ProjectEventArgs.ConnectActivity(30514)] = 41;
				addressInstance[ProjectEventArgs.ConnectActivity(30517)] = 42;
				addressInstance[ProjectEventArgs.ConnectActivity(30520)] = 43;
				addressInstance[ProjectEventArgs.ConnectActivity(30523)] = 44;
				addressInstance[ProjectEventArgs.ConnectActivity(30526)] = 45;
				addressInstance[ProjectEventArgs.ConnectActivity(30529)] = 46;
				addressInstance[ProjectEventArgs.ConnectActivity(30532)] = 47;
				addressInstance[ProjectEventArgs.ConnectActivity(30535)] = 48;
				addressInstance[ProjectEventArgs.ConnectActivity(30538)] = 49;
				addressInstance[ProjectEventArgs.ConnectActivity(30541)] = 50;
				addressInstance[ProjectEventArgs.ConnectActivity(30544)] = 51;
				addressInstance[ProjectEventArgs.ConnectActivity(30547)] = 52;
				addressInstance[ProjectEventArgs.ConnectActivity(30550)] = 53;
				addressInstance[ProjectEventArgs.ConnectActivity(30553)] = 54;
				addressInstance[ProjectEventArgs.ConnectActivity(30556)] = 55;
				addressInstance[ProjectEventArgs.ConnectActivity(30559)] = 56;
				addressInstance[ProjectEventArgs.ConnectActivity(30562)] = 57;
				addressInstance[ProjectEventArgs.ConnectActivity(30565)] = 58;
				addressInstance[ProjectEventArgs.ConnectActivity(30568)] = 59;
				addressInstance[ProjectEventArgs.ConnectActivity(30591)] = 60;
				addressInstance[ProjectEventArgs.ConnectActivity(30610)] = 61;
				addressInstance[ProjectEventArgs.ConnectActivity(30635)] = 62;
				addressInstance[ProjectEventArgs.ConnectActivity(30658)] = 63;
				addressInstance[ProjectEventArgs.ConnectActivity(31376)] = 64;
				addressInstance[ProjectEventArgs.ConnectActivity(30698)] = 65;
				addressInstance[ProjectEventArgs.ConnectActivity(30701)] = 66;
				addressInstance[ProjectEventArgs.ConnectActivity(30704)] = 67;
				// 28812 lies well below the neighbouring arguments. The argument only decides
				// which string is fetched, and the index this line stores, 68, still follows from
				// its position.
				addressInstance[ProjectEventArgs.ConnectActivity(28812)] = 68;
				addressInstance[ProjectEventArgs.ConnectActivity(30707)] = 69;
				addressInstance[ProjectEventArgs.ConnectActivity(30710)] = 70;
				addressInstance[ProjectEventArgs.ConnectActivity(29210)] = 71;
				addressInstance[ProjectEventArgs.ConnectActivity(30713)] = 72;
				addressInstance[ProjectEventArgs.ConnectActivity(30716)] = 73;
				addressInstance[ProjectEventArgs.ConnectActivity(30719)] = 74;
				addressInstance[ProjectEventArgs.ConnectActivity(30722)] = 75;
				addressInstance[ProjectEventArgs.ConnectActivity(30725)] = 76;
				addressInstance[ProjectEventArgs.ConnectActivity(30728)] = 77;
				addressInstance[ProjectEventArgs.ConnectActivity(30731)] = 78;
				addressInstance[ProjectEventArgs.ConnectActivity(30734)] = 79;
				addressInstance[ProjectEventArgs.ConnectActivity(30737)] = 80;
				addressInstance[ProjectEventArgs.ConnectActivity(30740)] = 81;
				addressInstance[ProjectEventArgs.ConnectActivity(30743)] = 82;
				addressInstance[ProjectEventArgs.ConnectActivity(30746)] = 83;
				addressInstance[ProjectEventArgs.ConnectActivity(30749)] = 84;
				addressInstance[ProjectEventArgs.ConnectActivity(30752)] = 85;
				addressInstance[ProjectEventArgs.ConnectActivity(30755)] = 86;
				addressInstance[ProjectEventArgs.ConnectActivity(30758)] = 87;
				addressInstance[ProjectEventArgs.ConnectActivity(30761)] = 88;
				addressInstance[ProjectEventArgs.ConnectActivity(30764)] = 89;
				addressInstance[ProjectEventArgs.ConnectActivity(30767)] = 90;
				addressInstance[ProjectEventArgs.ConnectActivity(30770)] = 91;
				addressInstance[ProjectEventArgs.ConnectActivity(30789)] = 92;
				addressInstance[ProjectEventArgs.ConnectActivity(30796)] = 93;
				addressInstance[ProjectEventArgs.ConnectActivity(30817)] = 94;
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 95;
				addressInstance[ProjectEventArgs.ConnectActivity(37162)] = 96;
				// 31188 was already passed for 95. If ConnectActivity returns equal strings for
				// equal arguments, this line replaces 95 with 97 for that key. The later uses of
				// 31188 for 109, 111, 112, 117 and 125 replace it again, so a lookup of that
				// string returns 125. In that case 95, 97, 109, 111, 112 and 117 are not the value
				// of any key.
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 97;
				addressInstance[ProjectEventArgs.ConnectActivity(31201)] = 98;
				addressInstance[ProjectEventArgs.ConnectActivity(30909)] = 99;
				addressInstance[ProjectEventArgs.ConnectActivity(31230)] = 100;
				addressInstance[ProjectEventArgs.ConnectActivity(31311)] = 101;
				addressInstance[ProjectEventArgs.ConnectActivity(31108)] = 102;
				addressInstance[ProjectEventArgs.ConnectActivity(31121)] = 103;
				addressInstance[ProjectEventArgs.ConnectActivity(31398)] = 104;
				addressInstance[ProjectEventArgs.ConnectActivity(31328)] = 105;
				addressInstance[ProjectEventArgs.ConnectActivity(32422)] = 106;
				addressInstance[ProjectEventArgs.ConnectActivity(31029)] = 107;
				addressInstance[ProjectEventArgs.ConnectActivity(31630)] = 108;
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 109;
				addressInstance[ProjectEventArgs.ConnectActivity(32535)] = 110;
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 111;
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 112;
				addressInstance[ProjectEventArgs.ConnectActivity(30679)] = 113;
				addressInstance[ProjectEventArgs.ConnectActivity(30178)] = 114;
				addressInstance[ProjectEventArgs.ConnectActivity(30977)] = 115;
				addressInstance[ProjectEventArgs.ConnectActivity(31255)] = 116;
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 117;
				addressInstance[ProjectEventArgs.ConnectActivity(31095)] = 118;
				addressInstance[ProjectEventArgs.ConnectActivity(31563)] = 119;
				addressInstance[ProjectEventArgs.ConnectActivity(31419)] = 120;
				addressInstance[ProjectEventArgs.ConnectActivity(31783)] = 121;
				addressInstance[ProjectEventArgs.ConnectActivity(32887)] = 122;
				addressInstance[ProjectEventArgs.ConnectActivity(31056)] = 123;
				addressInstance[ProjectEventArgs.ConnectActivity(31708)] = 124;
				addressInstance[ProjectEventArgs.ConnectActivity(31188)] = 125;
				addressInstance[ProjectEventArgs.ConnectActivity(33000)] = 126;
				addressInstance[ProjectEventArgs.ConnectActivity(32516)] = 127;
				addressInstance[ProjectEventArgs.ConnectActivity(30838)] = 128;
				addressInstance[ProjectEventArgs.ConnectActivity(30859)] = 129;
				addressInstance[ProjectEventArgs.ConnectActivity(30868)] = 130;
				addressInstance[ProjectEventArgs.ConnectActivity(30937)] = 131;
				addressInstance[ProjectEventArgs.ConnectActivity(30902)] = 132;
				addressInstance[ProjectEventArgs.ConnectActivity(31888)] = 133;
				addressInstance[ProjectEventArgs.ConnectActivity(30922)] = 134;
				addressInstance[ProjectEventArgs.ConnectActivity(31473)] = 135;
				addressInstance[ProjectEventArgs.ConnectActivity(32064)] = 136;
				addressInstance[ProjectEventArgs.ConnectActivity(31581)] = 137;
				addressInstance[ProjectEventArgs.ConnectActivity(31002)] = 138;
				addressInstance[ProjectEventArgs.ConnectActivity(31757)] = 139;
				// 30276 was already passed for 13. Under the same condition, that key's value
				// moves from 13 to 140, because this assignment runs later.
				addressInstance[ProjectEventArgs.ConnectActivity(30276)] = 140;
				addressInstance[ProjectEventArgs.ConnectActivity(31981)] = 141;
				addressInstance[ProjectEventArgs.ConnectActivity(31430)] = 142;
				addressInstance[ProjectEventArgs.ConnectActivity(31907)] = 143;
				addressInstance[ProjectEventArgs.ConnectActivity(31824)] = 144;
				addressInstance[ProjectEventArgs.ConnectActivity(31958)] = 145;
				addressInstance[ProjectEventArgs.ConnectActivity(32037)] = 146;
				addressInstance[ProjectEventArgs.ConnectActivity(31387)] = 147;
				addressInstance[ProjectEventArgs.ConnectActivity(31778)] = 148;
				addressInstance[ProjectEventArgs.ConnectActivity(31169)] = 149;
				addressInstance[ProjectEventArgs.ConnectActivity(31140)] = 150;
				addressInstance[ProjectEventArgs.ConnectActivity(31499)] = 151;
				addressInstance[ProjectEventArgs.ConnectActivity(31734)] = 152;
				addressInstance[ProjectEventArgs.ConnectActivity(31635)] = 153;
				addressInstance[ProjectEventArgs.ConnectActivity(31282)] = 154;
				addressInstance[ProjectEventArgs.ConnectActivity(31854)] = 155;
				addressInstance[ProjectEventArgs.ConnectActivity(31809)] = 156;
				addressInstance[ProjectEventArgs.ConnectActivity(31931)] = 157;
				addressInstance[ProjectEventArgs.ConnectActivity(31351)] = 158;
				addressInstance[ProjectEventArgs.ConnectActivity(32138)] = 159;
				addressInstance[ProjectEventArgs.ConnectActivity(32083)] = 160;
				addressInstance[ProjectEventArgs.ConnectActivity(32096)] = 161;
				addressInstance[ProjectEventArgs.ConnectActivity(32162)] = 162;
				addressInstance[ProjectEventArgs.ConnectActivity(32119)] = 163;
				addressInstance[ProjectEventArgs.ConnectActivity(32151)] = 164;
				addressInstance[ProjectEventArgs.ConnectActivity(31576)] = 165;
				addressInstance[ProjectEventArgs.ConnectActivity(32175)] = 166;
				addressInstance[ProjectEventArgs.ConnectActivity(32247)] = 167;
				addressInstance[ProjectEventArgs.ConnectActivity(32192)] = 168;
				addressInstance[ProjectEventArgs.ConnectActivity(32205)] = 169;
				addressInstance[ProjectEventArgs.ConnectActivity(32228)] = 170;
				addressInstance[ProjectEventArgs.ConnectActivity(32315)] = 171;
				addressInstance[ProjectEventArgs.ConnectActivity(32260)] = 172;
				addressInstance[ProjectEventArgs.ConnectActivity(32273)] = 173;
				addressInstance[ProjectEventArgs.ConnectActivity(32296)] = 174;
				addressInstance[ProjectEventArgs.ConnectActivity(31802)] = 175;
				addressInstance[ProjectEventArgs.ConnectActivity(32328)] = 176;
				addressInstance[ProjectEventArgs.ConnectActivity(32396)] = 177;
				addressInstance[ProjectEventArgs.ConnectActivity(32341)] = 178;
				addressInstance[ProjectEventArgs.ConnectActivity(32354)] = 179;
				addressInstance[ProjectEventArgs.ConnectActivity(32409)] = 180;
				addressInstance[ProjectEventArgs.ConnectActivity(32377)] = 181;
				addressInstance[ProjectEventArgs.ConnectActivity(32020)] = 182;
				addressInstance[ProjectEventArgs.ConnectActivity(31617)] = 183;
				addressInstance[ProjectEventArgs.ConnectActivity(32490)] = 184;
				addressInstance[ProjectEventArgs.ConnectActivity(32435)] = 185;
				addressInstance[ProjectEventArgs.ConnectActivity(32448)] = 186;
				addressInstance[ProjectEventArgs.ConnectActivity(32471)] = 187;
				addressInstance[ProjectEventArgs.ConnectActivity(32503)] = 188;
				// Arguments fall in and out of ascending order here, as with 31843 followed by
				// 31713. The value each key keeps is set only by whichever line writes that key
				// last.
				addressInstance[ProjectEventArgs.ConnectActivity(31843)] = 189;
				addressInstance[ProjectEventArgs.ConnectActivity(31713)] = 190;
				addressInstance[ProjectEventArgs.ConnectActivity(32603)] = 191;
				addressInstance[ProjectEventArgs.ConnectActivity(32548)] = 192;
				addressInstance[ProjectEventArgs.ConnectActivity(32561)] = 193;
				addressInstance[ProjectEventArgs.ConnectActivity(32627)] = 194;
				addressInstance[ProjectEventArgs.ConnectActivity(32584)] = 195;
				addressInstance[ProjectEventArgs.ConnectActivity(32616)] = 196;
				addressInstance[ProjectEventArgs.ConnectActivity(31660)] = 197;
				addressInstance[ProjectEventArgs.ConnectActivity(32640)] = 198;
				addressInstance[ProjectEventArgs.ConnectActivity(32712)] = 199;
				addressInstance[ProjectEventArgs.ConnectActivity(32657)] = 200;
				addressInstance[ProjectEventArgs.ConnectActivity(32670)] = 201;
				addressInstance[ProjectEventArgs.ConnectActivity(32693)] = 202;
				addressInstance[ProjectEventArgs.ConnectActivity(32780)] = 203;
				addressInstance[ProjectEventArgs.ConnectActivity(32725)] = 204;
				addressInstance[ProjectEventArgs.ConnectActivity(32738)] = 205;
				addressInstance[ProjectEventArgs.ConnectActivity(32761)] = 206;
				addressInstance[ProjectEventArgs.ConnectActivity(32013)] = 207;
				addressInstance[ProjectEventArgs.ConnectActivity(32793)] = 208;
				addressInstance[ProjectEventArgs.ConnectActivity(32861)] = 209;
				addressInstance[ProjectEventArgs.ConnectActivity(32806)] = 210;
				addressInstance[ProjectEventArgs.ConnectActivity(32819)] = 211;
				addressInstance[ProjectEventArgs.ConnectActivity(32874)] = 212;
				addressInstance[ProjectEventArgs.ConnectActivity(32842)] = 213;
				addressInstance[ProjectEventArgs.ConnectActivity(31875)] = 214;
				addressInstance[ProjectEventArgs.ConnectActivity(31695)] = 215;
				addressInstance[ProjectEventArgs.ConnectActivity(32955)] = 216;
				addressInstance[ProjectEventArgs.ConnectActivity(32900)] = 217;
				addressInstance[ProjectEventArgs.ConnectActivity(32913)] = 218;
				addressInstance[ProjectEventArgs.ConnectActivity(32936)] = 219;
				addressInstance[ProjectEventArgs.ConnectActivity(32968)] = 220;
				addressInstance[ProjectEventArgs.ConnectActivity(31920)] = 221;
				// This last assignment stores 222, the largest value in the table. The dictionary
				// therefore holds at most 223 entries, and any repeated key lowers that count,
				// since each distinct string is stored once.
				addressInstance[ProjectEventArgs.ConnectActivity(32981)] = 222;
		}
	}
}
