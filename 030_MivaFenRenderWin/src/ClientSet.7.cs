/*
 * Builds a string-to-index lookup for ClientSet. One static method replaces the categoryHeader
 * field with a new dictionary and fills it with 223 assignments, giving indices 0 through 222 in
 * order. Each key is whatever PartitionAttribute.ListMethod returns for an integer argument, so
 * the key text is decided by that method and not here. Every write goes through the dictionary
 * indexer, so a key that comes back more than once keeps only the index from its last assignment.
 * The finished dictionary can therefore hold fewer than 223 entries.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

using MivaFen;

namespace MivaFen.Render.Win
{
	internal partial class ClientSet : DomainManager
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its only effect is to rebuild categoryHeader
		/// from scratch, so calling it again throws away anything other code added to the previous
		/// dictionary. A second call yields the same mapping as long as ListMethod returns the same
		/// strings for the same arguments.
		/// </summary>
		static void RemoveFile()
		{
			// A new instance is assigned rather than the old one being cleared, so any caller
			// still holding the previous dictionary keeps its old contents while the field points
			// at the new one. The default comparer for string keys is ordinal and case-sensitive,
			// so a lookup must match the returned text exactly, including case.
			categoryHeader = new Dictionary<string, int>();
			// Writes use the indexer rather than Add. The indexer overwrites an existing key
			// instead of throwing, whereas Add would throw ArgumentException on the first repeated
			// key and leave the dictionary half filled. A null key from ListMethod would still
			// throw ArgumentNullException at this point. Each stored value is the line's position
			// in this sequence, starting at 0.
			categoryHeader[PartitionAttribute.ListMethod(30069)] = 0;
			categoryHeader[PartitionAttribute.ListMethod(30080)] = 1;
			categoryHeader[PartitionAttribute.ListMethod(30093)] = 2;
			categoryHeader[PartitionAttribute.ListMethod(30110)] = 3;
			categoryHeader[PartitionAttribute.ListMethod(30131)] = 4;
			categoryHeader[PartitionAttribute.ListMethod(30144)] = 5;
			categoryHeader[PartitionAttribute.ListMethod(30159)] = 6;
			// The arguments do not rise steadily: 30954 sits between 30159 and 30199 here. The
			// index comes from the position in this list, not from the size of the argument.
			// Moving a line up or down changes which index its key receives.
			categoryHeader[PartitionAttribute.ListMethod(30954)] = 7;
			categoryHeader[PartitionAttribute.ListMethod(30199)] = 8;
			categoryHeader[PartitionAttribute.ListMethod(30218)] = 9;
			categoryHeader[PartitionAttribute.ListMethod(30239)] = 10;
			categoryHeader[PartitionAttribute.ListMethod(30256)] = 11;
			categoryHeader[PartitionAttribute.ListMethod(30265)] = 12;
			categoryHeader[PartitionAttribute.ListMethod(30276)] = 13;
			categoryHeader[PartitionAttribute.ListMethod(30289)] = 14;
			categoryHeader[PartitionAttribute.ListMethod(30302)] = 15;
			categoryHeader[PartitionAttribute.ListMethod(30313)] = 16;
			categoryHeader[PartitionAttribute.ListMethod(30322)] = 17;
			categoryHeader[PartitionAttribute.ListMethod(30329)] = 18;
			categoryHeader[PartitionAttribute.ListMethod(30336)] = 19;
			categoryHeader[PartitionAttribute.ListMethod(30347)] = 20;
			categoryHeader[PartitionAttribute.ListMethod(30356)] = 21;
			categoryHeader[PartitionAttribute.ListMethod(30365)] = 22;
			categoryHeader[PartitionAttribute.ListMethod(30372)] = 23;
			categoryHeader[PartitionAttribute.ListMethod(30383)] = 24;
			categoryHeader[PartitionAttribute.ListMethod(30394)] = 25;
			categoryHeader[PartitionAttribute.ListMethod(30403)] = 26;
			categoryHeader[PartitionAttribute.ListMethod(30414)] = 27;
			categoryHeader[PartitionAttribute.ListMethod(30433)] = 28;
			categoryHeader[PartitionAttribute.ListMethod(30442)] = 29;
			categoryHeader[PartitionAttribute.ListMethod(30453)] = 30;
			categoryHeader[PartitionAttribute.ListMethod(30468)] = 31;
			categoryHeader[PartitionAttribute.ListMethod(30485)] = 32;
			categoryHeader[PartitionAttribute.ListMethod(30490)] = 33;
			// Up to index 59, the arguments go up in steps of three, from 30490 to 30568. This
			// pattern has no effect on the stored values, which still follow line order.
			categoryHeader[PartitionAttribute.ListMethod(30493)] = 34;
			categoryHeader[PartitionAttribute.ListMethod(30496)] = 35;
			categoryHeader[PartitionAttribute.ListMethod(30499)] = 36;
			categoryHeader[PartitionAttribute.ListMethod(30502)] = 37;
			categoryHeader[PartitionAttribute.ListMethod(30505)] = 38;
			categoryHeader[PartitionAttribute.ListMethod(30508)] = 39;
			categoryHeader[PartitionAttribute.ListMethod(30511)] = 40;
			categoryHeader[PartitionAttribute.ListMethod(30514)] = 41;
			categoryHeader[PartitionAttribute.ListMethod(30517)] = 42;
			categoryHeader[PartitionAttribute.ListMethod(30520)] = 43;
			categoryHeader[PartitionAttribute.ListMethod(30523)] = 44;
			categoryHeader[PartitionAttribute.ListMethod(30526)] = 45;
			categoryHeader[PartitionAttribute.ListMethod(30529)] = 46;
			categoryHeader[PartitionAttribute.ListMethod(30532)] = 47;
			categoryHeader[PartitionAttribute.ListMethod(30535)] = 48;
			categoryHeader[PartitionAttribute.ListMethod(30538)] = 49;
			categoryHeader[PartitionAttribute.ListMethod(30541)] = 50;
			categoryHeader[PartitionAttribute.ListMethod(30544)] = 51;
			categoryHeader[PartitionAttribute.ListMethod(30547)] = 52;
			categoryHeader[PartitionAttribute.ListMethod(30550)] = 53;
			categoryHeader[PartitionAttribute.ListMethod(30553)] = 54;
			categoryHeader[PartitionAttribute.ListMethod(30556)] = 55;
			categoryHeader[PartitionAttribute.ListMethod(30559)] = 56;
			categoryHeader[PartitionAttribute.ListMethod(30562)] = 57;
			categoryHeader[PartitionAttribute.ListMethod(30565)] = 58;
			categoryHeader[PartitionAttribute.ListMethod(30568)] = 59;
			categoryHeader[PartitionAttribute.ListMethod(30591)] = 60;
			categoryHeader[PartitionAttribute.ListMethod(30610)] = 61;
			categoryHeader[PartitionAttribute.ListMethod(30635)] = 62;
			categoryHeader[PartitionAttribute.ListMethod(30658)] = 63;
			// Out-of-run arguments such as 31376 here, and 28812 and 29210 a few lines below, are
			// handled the same way as the rest. Each gets whatever index its line position gives.
			categoryHeader[PartitionAttribute.ListMethod(31376)] = 64;
			categoryHeader[PartitionAttribute.ListMethod(30698)] = 65;
			categoryHeader[PartitionAttribute.ListMethod(30701)] = 66;
			categoryHeader[PartitionAttribute.ListMethod(30704)] = 67;
			categoryHeader[PartitionAttribute.ListMethod(28812)] = 68;
			categoryHeader[PartitionAttribute.ListMethod(30707)] = 69;
			categoryHeader[PartitionAttribute.ListMethod(30710)] = 70;
			categoryHeader[PartitionAttribute.ListMethod(29210)] = 71;
			categoryHeader[PartitionAttribute.ListMethod(30713)] = 72;
			categoryHeader[PartitionAttribute.ListMethod(30716)] = 73;
			categoryHeader[PartitionAttribute.ListMethod(30719)] = 74;
			categoryHeader[PartitionAttribute.ListMethod(30722)] = 75;
			categoryHeader[PartitionAttribute.ListMethod(30725)] = 76;
			categoryHeader[PartitionAttribute.ListMethod(30728)] = 77;
			categoryHeader[PartitionAttribute.ListMethod(30731)] = 78;
			categoryHeader[PartitionAttribute.ListMethod(30734)] = 79;
			categoryHeader[PartitionAttribute.ListMethod(30737)] = 80;
			categoryHeader[PartitionAttribute.ListMethod(30740)] = 81;
			categoryHeader[PartitionAttribute.ListMethod(30743)] = 82;
			categoryHeader[PartitionAttribute.ListMethod(30746)] = 83;
			categoryHeader[PartitionAttribute.ListMethod(30749)] = 84;
			categoryHeader[PartitionAttribute.ListMethod(30752)] = 85;
			categoryHeader[PartitionAttribute.ListMethod(30755)] = 86;
			categoryHeader[PartitionAttribute.ListMethod(30758)] = 87;
			categoryHeader[PartitionAttribute.ListMethod(30761)] = 88;
			categoryHeader[PartitionAttribute.ListMethod(30764)] = 89;
			categoryHeader[PartitionAttribute.ListMethod(30767)] = 90;
			categoryHeader[PartitionAttribute.ListMethod(30770)] = 91;
			categoryHeader[PartitionAttribute.ListMethod(30789)] = 92;
			categoryHeader[PartitionAttribute.ListMethod(30796)] = 93;
			categoryHeader[PartitionAttribute.ListMethod(30817)] = 94;
			// The argument 31188 is passed here for index 95, and again for indices 97, 109, 111,
			// 112, 117 and 125. If ListMethod returns the same string each time, every later write
			// replaces the earlier value, so that key ends up mapped to 125. Each index is
			// assigned exactly once in this method. As a result, no key is left mapped to 95, 97,
			// 109, 111, 112 or 117.
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 95;
			categoryHeader[PartitionAttribute.ListMethod(37162)] = 96;
			// This is the second of the seven writes with 31188, so the index 97 written here is
			// replaced by the later ones.
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 97;
			categoryHeader[PartitionAttribute.ListMethod(31201)] = 98;
			categoryHeader[PartitionAttribute.ListMethod(30909)] = 99;
			categoryHeader[PartitionAttribute.ListMethod(31230)] = 100;
			categoryHeader[PartitionAttribute.ListMethod(31311)] = 101;
			categoryHeader[PartitionAttribute.ListMethod(31108)] = 102;
			categoryHeader[PartitionAttribute.ListMethod(31121)] = 103;
			categoryHeader[PartitionAttribute.ListMethod(31398)] = 104;
			categoryHeader[PartitionAttribute.ListMethod(31328)] = 105;
			categoryHeader[PartitionAttribute.ListMethod(32422)] = 106;
			categoryHeader[PartitionAttribute.ListMethod(31029)] = 107;
			categoryHeader[PartitionAttribute.ListMethod(31630)] = 108;
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 109;
			categoryHeader[PartitionAttribute.ListMethod(32535)] = 110;
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 111;
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 112;
			categoryHeader[PartitionAttribute.ListMethod(30679)] = 113;
			categoryHeader[PartitionAttribute.ListMethod(30178)] = 114;
			categoryHeader[PartitionAttribute.ListMethod(30977)] = 115;
			categoryHeader[PartitionAttribute.ListMethod(31255)] = 116;
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 117;
			categoryHeader[PartitionAttribute.ListMethod(31095)] = 118;
			categoryHeader[PartitionAttribute.ListMethod(31563)] = 119;
			categoryHeader[PartitionAttribute.ListMethod(31419)] = 120;
			categoryHeader[PartitionAttribute.ListMethod(31783)] = 121;
			categoryHeader[PartitionAttribute.ListMethod(32887)] = 122;
			categoryHeader[PartitionAttribute.ListMethod(31056)] = 123;
			categoryHeader[PartitionAttribute.ListMethod(31708)] = 124;
			// This is the last write with 31188, so 125 is the value that key keeps once the
			// method returns.
			categoryHeader[PartitionAttribute.ListMethod(31188)] = 125;
			categoryHeader[PartitionAttribute.ListMethod(33000)] = 126;
			categoryHeader[PartitionAttribute.ListMethod(32516)] = 127;
			categoryHeader[PartitionAttribute.ListMethod(30838)] = 128;
			categoryHeader[PartitionAttribute.ListMethod(30859)] = 129;
			categoryHeader[PartitionAttribute.ListMethod(30868)] = 130;
			categoryHeader[PartitionAttribute.ListMethod(30937)] = 131;
			categoryHeader[PartitionAttribute.ListMethod(30902)] = 132;
			categoryHeader[PartitionAttribute.ListMethod(31888)] = 133;
			categoryHeader[PartitionAttribute.ListMethod(30922)] = 134;
			categoryHeader[PartitionAttribute.ListMethod(31473)] = 135;
			categoryHeader[PartitionAttribute.ListMethod(32064)] = 136;
			categoryHeader[PartitionAttribute.ListMethod(31581)] = 137;
			categoryHeader[PartitionAttribute.ListMethod(31002)] = 138;
			categoryHeader[PartitionAttribute.ListMethod(31757)] = 139;
			// The argument 30276 was already used for index 13. The same overwrite applies here:
			// that key keeps 140, and no entry is left with the value 13.
			categoryHeader[PartitionAttribute.ListMethod(30276)] = 140;
			categoryHeader[PartitionAttribute.ListMethod(31981)] = 141;
			categoryHeader[PartitionAttribute.ListMethod(31430)] = 142;
			categoryHeader[PartitionAttribute.ListMethod(31907)] = 143;
			categoryHeader[PartitionAttribute.ListMethod(31824)] = 144;
			categoryHeader[PartitionAttribute.ListMethod(31958)] = 145;
			categoryHeader[PartitionAttribute.ListMethod(32037)] = 146;
			categoryHeader[PartitionAttribute.ListMethod(31387)] = 147;
			categoryHeader[PartitionAttribute.ListMethod(31778)] = 148;
			categoryHeader[PartitionAttribute.ListMethod(31169)] = 149;
			categoryHeader[PartitionAttribute.ListMethod(31140)] = 150;
			categoryHeader[PartitionAttribute.ListMethod(31499)] = 151;
			categoryHeader[PartitionAttribute.ListMethod(31734)] = 152;
			categoryHeader[PartitionAttribute.ListMethod(31635)] = 153;
			categoryHeader[PartitionAttribute.ListMethod(31282)] = 154;
			categoryHeader[PartitionAttribute.ListMethod(31854)] = 155;
			categoryHeader[PartitionAttribute.ListMethod(31809)] = 156;
			categoryHeader[PartitionAttribute.ListMethod(31931)] = 157;
			categoryHeader[PartitionAttribute.ListMethod(31351)] = 158;
			// The later writes use arguments that do not appear anywhere else in the list. Given
			// the same strings from ListMethod, each of them adds a new key rather than replacing
			// an earlier one.
			categoryHeader[PartitionAttribute.ListMethod(32138)] = 159;
			categoryHeader[PartitionAttribute.ListMethod(32083)] = 160;
			categoryHeader[PartitionAttribute.ListMethod(32096)] = 161;
			categoryHeader[PartitionAttribute.ListMethod(32162)] = 162;
			categoryHeader[PartitionAttribute.ListMethod(32119)] = 163;
			categoryHeader[PartitionAttribute.ListMethod(32151)] = 164;
			categoryHeader[PartitionAttribute.ListMethod(31576)] = 165;
			categoryHeader[PartitionAttribute.ListMethod(32175)] = 166;
			categoryHeader[PartitionAttribute.ListMethod(32247)] = 167;
			categoryHeader[PartitionAttribute.ListMethod(32192)] = 168;
			categoryHeader[PartitionAttribute.ListMethod(32205)] = 169;
			categoryHeader[PartitionAttribute.ListMethod(32228)] = 170;
			categoryHeader[PartitionAttribute.ListMethod(32315)] = 171;
			categoryHeader[PartitionAttribute.ListMethod(32260)] = 172;
			categoryHeader[PartitionAttribute.ListMethod(32273)] = 173;
			categoryHeader[PartitionAttribute.ListMethod(32296)] = 174;
			categoryHeader[PartitionAttribute.ListMethod(31802)] = 175;
			categoryHeader[PartitionAttribute.ListMethod(32328)] = 176;
			categoryHeader[PartitionAttribute.ListMethod(32396)] = 177;
			categoryHeader[PartitionAttribute.ListMethod(32341)] = 178;
			categoryHeader[PartitionAttribute.ListMethod(32354)] = 179;
			categoryHeader[PartitionAttribute.ListMethod(32409)] = 180;
			categoryHeader[PartitionAttribute.ListMethod(32377)] = 181;
			categoryHeader[PartitionAttribute.ListMethod(32020)] = 182;
			categoryHeader[PartitionAttribute.ListMethod(31617)] = 183;
			categoryHeader[PartitionAttribute.ListMethod(32490)] = 184;
			categoryHeader[PartitionAttribute.ListMethod(32435)] = 185;
			categoryHeader[PartitionAttribute.ListMethod(32448)] = 186;
			categoryHeader[PartitionAttribute.ListMethod(32471)] = 187;
			categoryHeader[PartitionAttribute.ListMethod(32503)] = 188;
			categoryHeader[PartitionAttribute.ListMethod(31843)] = 189;
			categoryHeader[PartitionAttribute.ListMethod(31713)] = 190;
			categoryHeader[PartitionAttribute.ListMethod(32603)] = 191;
			categoryHeader[PartitionAttribute.ListMethod(32548)] = 192;
			categoryHeader[PartitionAttribute.ListMethod(32561)] = 193;
			categoryHeader[PartitionAttribute.ListMethod(32627)] = 194;
			categoryHeader[PartitionAttribute.ListMethod(32584)] = 195;
			categoryHeader[PartitionAttribute.ListMethod(32616)] = 196;
			categoryHeader[PartitionAttribute.ListMethod(31660)] = 197;
			categoryHeader[PartitionAttribute.ListMethod(32640)] = 198;
			categoryHeader[PartitionAttribute.ListMethod(32712)] = 199;
			categoryHeader[PartitionAttribute.ListMethod(32657)] = 200;
			categoryHeader[PartitionAttribute.ListMethod(32670)] = 201;
			categoryHeader[PartitionAttribute.ListMethod(32693)] = 202;
			categoryHeader[PartitionAttribute.ListMethod(32780)] = 203;
			categoryHeader[PartitionAttribute.ListMethod(32725)] = 204;
			categoryHeader[PartitionAttribute.ListMethod(32738)] = 205;
			categoryHeader[PartitionAttribute.ListMethod(32761)] = 206;
			categoryHeader[PartitionAttribute.ListMethod(32013)] = 207;
			categoryHeader[PartitionAttribute.ListMethod(32793)] = 208;
			categoryHeader[PartitionAttribute.ListMethod(32861)] = 209;
			categoryHeader[PartitionAttribute.ListMethod(32806)] = 210;
			categoryHeader[PartitionAttribute.ListMethod(32819)] = 211;
			categoryHeader[PartitionAttribute.ListMethod(32874)] = 212;
			categoryHeader[PartitionAttribute.ListMethod(32842)] = 213;
			categoryHeader[PartitionAttribute.ListMethod(31875)] = 214;
			categoryHeader[PartitionAttribute.ListMethod(31695)] = 215;
			categoryHeader[PartitionAttribute.ListMethod(32955)] = 216;
			categoryHeader[PartitionAttribute.ListMethod(32900)] = 217;
			categoryHeader[PartitionAttribute.ListMethod(32913)] = 218;
			categoryHeader[PartitionAttribute.ListMethod(32936)] = 219;
			categoryHeader[PartitionAttribute.ListMethod(32968)] = 220;
			categoryHeader[PartitionAttribute.ListMethod(31920)] = 221;
			// This is the final assignment, so 222 is the largest index stored. Code that reads
			// these values as positions has to allow for 0 through 222. Count reports distinct
			// keys only. If ListMethod is consistent, the six repeated 31188 writes and the one
			// repeated 30276 write leave at most 223 − 6 − 1 = 216 entries. If different arguments
			// happen to return the same string, there will be fewer.
			categoryHeader[PartitionAttribute.ListMethod(32981)] = 222;
		}
	}
}
