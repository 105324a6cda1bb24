/*
 * Builds a shared map from strings to small integer positions. ClosePane throws away the current
 * uriPosition map, creates an empty one and fills it with 223 assignments. Each key comes from
 * PartitionAttribute.ListMethod and each value is the next number from 0 to 222, in the order the
 * lines appear. The arguments given to ListMethod are in no sorted order; only the values on the
 * right form a sequence. ClosePane has to finish before any lookup can find these keys.
 */
namespace MivaFen.Render.Win {
        #region Using

        using MivaFen;
        using MivaFen.Graphics;
        using System.Collections.Generic;
using System.Security.Policy;
using System.Linq.Expressions;

        #endregion

        internal partial class ClientSet : DomainManager {
             /// <summary>
             /// A new Dictionary is assigned instead of clearing the old one. Any reference to the
             /// previous map held elsewhere keeps its old entries, while code reading uriPosition
             /// from here on sees the new map, which fills up one line at a time as the assignments
             /// below run.
             /// </summary>
             static private  void ClosePane() { uriPosition = new System.Collections.Generic.Dictionary<string, int>();
// Each line uses the indexer setter, not Add. A key that is already present is overwritten instead
// of raising ArgumentException, so when two calls yield the same string, the later position is the
// one kept. A null string from ListMethod would throw ArgumentNullException here, leaving the map
// with only the entries set before that line.
uriPosition[PartitionAttribute.ListMethod(30069)] = 0;
uriPosition[PartitionAttribute.ListMethod(30080)] = 1;
uriPosition[PartitionAttribute.ListMethod(30093)] = 2;
uriPosition[PartitionAttribute.ListMethod(30110)] = 3;
uriPosition[PartitionAttribute.ListMethod(30131)] = 4;
uriPosition[PartitionAttribute.ListMethod(30144)] = 5;
uriPosition[PartitionAttribute.ListMethod(30159)] = 6;
// The argument 30954 breaks the rising run of arguments around it, yet it still gets position 7.
// Positions follow line order, not argument value, so moving or inserting a line shifts the
// numbers that every later key receives.
uriPosition[PartitionAttribute.ListMethod(30954)] = 7;
uriPosition[PartitionAttribute.ListMethod(30199)] = 8;
uriPosition[PartitionAttribute.ListMethod(30218)] = 9;
uriPosition[PartitionAttribute.ListMethod(30239)] = 10;
uriPosition[PartitionAttribute.ListMethod(30256)] = 11;
uriPosition[PartitionAttribute.ListMethod(30265)] = 12;
uriPosition[PartitionAttribute.ListMethod(30276)] = 13;
uriPosition[PartitionAttribute.ListMethod(30289)] = 14;
uriPosition[PartitionAttribute.ListMethod(30302)] = 15;
uriPosition[PartitionAttribute.ListMethod(30313)] = 16;
uriPosition[PartitionAttribute.ListMethod(30322)] = 17;
uriPosition[PartitionAttribute.ListMethod(30329)] = 18;
uriPosition[PartitionAttribute.ListMethod(30336)] = 19;
uriPosition[PartitionAttribute.ListMethod(30347)] = 20;
uriPosition[PartitionAttribute.ListMethod(30356)] = 21;
uriPosition[PartitionAttribute.ListMethod(30365)] = 22;
uriPosition[PartitionAttribute.ListMethod(30372)] = 23;
uriPosition[PartitionAttribute.ListMethod(30383)] = 24;
uriPosition[PartitionAttribute.ListMethod(30394)] = 25;
uriPosition[PartitionAttribute.ListMethod(30403)] = 26;
uriPosition[PartitionAttribute.ListMethod(30414)] = 27;
uriPosition[PartitionAttribute.ListMethod(30433)] = 28;
uriPosition[PartitionAttribute.ListMethod(30442)] = 29;
uriPosition[PartitionAttribute.ListMethod(30453)] = 30;
uriPosition[PartitionAttribute.ListMethod(30468)] = 31;
uriPosition[PartitionAttribute.ListMethod(30485)] = 32;
// From here up to 30568, the arguments rise by 3 while positions still rise by one. For example,
// 30490 receives 33 and 30568 receives 59.
uriPosition[PartitionAttribute.ListMethod(30490)] = 33;
uriPosition[PartitionAttribute.ListMethod(30493)] = 34;
uriPosition[PartitionAttribute.ListMethod(30496)] = 35;
uriPosition[PartitionAttribute.ListMethod(30499)] = 36;
uriPosition[PartitionAttribute.ListMethod(30502)] = 37;
uriPosition[PartitionAttribute.ListMethod(30505)] = 38;
uriPosition[PartitionAttribute.ListMethod(30508)] = 39;
uriPosition[PartitionAttribute.ListMethod(30511)] = 40;
uriPosition[PartitionAttribute.ListMethod(30514)] = 41;
uriPosition[PartitionAttribute.ListMethod(30517)] = 42;
uriPosition[PartitionAttribute.ListMethod(30520)] = 43;
uriPosition[PartitionAttribute.ListMethod(30523)] = 44;
uriPosition[PartitionAttribute.ListMethod(30526)] = 45;
uriPosition[PartitionAttribute.ListMethod(30529)] = 46;
uriPosition[PartitionAttribute.ListMethod(30532)] = 47;
uriPosition[PartitionAttribute.ListMethod(30535)] = 48;
uriPosition[PartitionAttribute.ListMethod(30538)] = 49;
uriPosition[PartitionAttribute.ListMethod(30541)] = 50;
uriPosition[PartitionAttribute.ListMethod(30544)] = 51;
uriPosition[PartitionAttribute.ListMethod(30547)] = 52;
uriPosition[PartitionAttribute.ListMethod(30550)] = 53;
uriPosition[PartitionAttribute.ListMethod(30553)] = 54;
uriPosition[PartitionAttribute.ListMethod(30556)] = 55;
uriPosition[PartitionAttribute.ListMethod(30559)] = 56;
uriPosition[PartitionAttribute.ListMethod(30562)] = 57;
uriPosition[PartitionAttribute.ListMethod(30565)] = 58;
uriPosition[PartitionAttribute.ListMethod(30568)] = 59;
uriPosition[PartitionAttribute.ListMethod(30591)] = 60;
uriPosition[PartitionAttribute.ListMethod(30610)] = 61;
uriPosition[PartitionAttribute.ListMethod(30635)] = 62;
uriPosition[PartitionAttribute.ListMethod(30658)] = 63;
// Position 64 is keyed by 31376, out of step with its neighbours 30658 and 30698. The value
// depends only on where the line sits, not on the argument.
uriPosition[PartitionAttribute.ListMethod(31376)] = 64;
uriPosition[PartitionAttribute.ListMethod(30698)] = 65;
uriPosition[PartitionAttribute.ListMethod(30701)] = 66;
uriPosition[PartitionAttribute.ListMethod(30704)] = 67;
// 28812 and, three lines later, 29210 lie well below the surrounding arguments but are treated the
// same way, receiving 68 and 71.
uriPosition[PartitionAttribute.ListMethod(28812)] = 68;
uriPosition[PartitionAttribute.ListMethod(30707)] = 69;
uriPosition[PartitionAttribute.ListMethod(30710)] = 70;
uriPosition[PartitionAttribute.ListMethod(29210)] = 71;
uriPosition[PartitionAttribute.ListMethod(30713)] = 72;
uriPosition[PartitionAttribute.ListMethod(30716)] = 73;
uriPosition[PartitionAttribute.ListMethod(30719)] = 74;
uriPosition[PartitionAttribute.ListMethod(30722)] = 75;
uriPosition[PartitionAttribute.ListMethod(30725)] = 76;
uriPosition[PartitionAttribute.ListMethod(30728)] = 77;
uriPosition[PartitionAttribute.ListMethod(30731)] = 78;
uriPosition[PartitionAttribute.ListMethod(30734)] = 79;
uriPosition[PartitionAttribute.ListMethod(30737)] = 80;
uriPosition[PartitionAttribute.ListMethod(30740)] = 81;
uriPosition[PartitionAttribute.ListMethod(30743)] = 82;
uriPosition[PartitionAttribute.ListMethod(30746)] = 83;
uriPosition[PartitionAttribute.ListMethod(30749)] = 84;
uriPosition[PartitionAttribute.ListMethod(30752)] = 85;
uriPosition[PartitionAttribute.ListMethod(30755)] = 86;
uriPosition[PartitionAttribute.ListMethod(30758)] = 87;
uriPosition[PartitionAttribute.ListMethod(30761)] = 88;
uriPosition[PartitionAttribute.ListMethod(30764)] = 89;
uriPosition[PartitionAttribute.ListMethod(30767)] = 90;
uriPosition[PartitionAttribute.ListMethod(30770)] = 91;
uriPosition[PartitionAttribute.ListMethod(30789)] = 92;
uriPosition[PartitionAttribute.ListMethod(30796)] = 93;
uriPosition[PartitionAttribute.ListMethod(30817)] = 94;
// 31188 is passed here for position 95 and again for 97, 109, 111, 112, 117 and 125, seven times
// in all. If ListMethod returns the same string for the same number, each later line overwrites
// the earlier value. That key then ends at 125, and a lookup never yields 95, 97, 109, 111, 112 or
// 117 for it.
uriPosition[PartitionAttribute.ListMethod(31188)] = 95;
// 37162 is the largest argument in the list; its entry gets 96.
uriPosition[PartitionAttribute.ListMethod(37162)] = 96;
uriPosition[PartitionAttribute.ListMethod(31188)] = 97;
uriPosition[PartitionAttribute.ListMethod(31201)] = 98;
uriPosition[PartitionAttribute.ListMethod(30909)] = 99;
uriPosition[PartitionAttribute.ListMethod(31230)] = 100;
uriPosition[PartitionAttribute.ListMethod(31311)] = 101;
uriPosition[PartitionAttribute.ListMethod(31108)] = 102;
uriPosition[PartitionAttribute.ListMethod(31121)] = 103;
uriPosition[PartitionAttribute.ListMethod(31398)] = 104;
uriPosition[PartitionAttribute.ListMethod(31328)] = 105;
uriPosition[PartitionAttribute.ListMethod(32422)] = 106;
uriPosition[PartitionAttribute.ListMethod(31029)] = 107;
uriPosition[PartitionAttribute.ListMethod(31630)] = 108;
// Another assignment with 31188. Under the overwrite rule, the 109 written here lasts only until
// the later lines with the same argument.
uriPosition[PartitionAttribute.ListMethod(31188)] = 109;
uriPosition[PartitionAttribute.ListMethod(32535)] = 110;
uriPosition[PartitionAttribute.ListMethod(31188)] = 111;
uriPosition[PartitionAttribute.ListMethod(31188)] = 112;
uriPosition[PartitionAttribute.ListMethod(30679)] = 113;
uriPosition[PartitionAttribute.ListMethod(30178)] = 114;
uriPosition[PartitionAttribute.ListMethod(30977)] = 115;
uriPosition[PartitionAttribute.ListMethod(31255)] = 116;
uriPosition[PartitionAttribute.ListMethod(31188)] = 117;
uriPosition[PartitionAttribute.ListMethod(31095)] = 118;
uriPosition[PartitionAttribute.ListMethod(31563)] = 119;
uriPosition[PartitionAttribute.ListMethod(31419)] = 120;
uriPosition[PartitionAttribute.ListMethod(31783)] = 121;
uriPosition[PartitionAttribute.ListMethod(32887)] = 122;
uriPosition[PartitionAttribute.ListMethod(31056)] = 123;
uriPosition[PartitionAttribute.ListMethod(31708)] = 124;
// This is the last of the seven assignments with 31188. With the earlier ones overwritten, 125 is
// the value left for that key once ClosePane returns.
uriPosition[PartitionAttribute.ListMethod(31188)] = 125;
uriPosition[PartitionAttribute.ListMethod(33000)] = 126;
uriPosition[PartitionAttribute.ListMethod(32516)] = 127;
uriPosition[PartitionAttribute.ListMethod(30838)] = 128;
uriPosition[PartitionAttribute.ListMethod(30859)] = 129;
uriPosition[PartitionAttribute.ListMethod(30868)] = 130;
uriPosition[PartitionAttribute.ListMethod(30937)] = 131;
uriPosition[PartitionAttribute.ListMethod(30902)] = 132;
uriPosition[PartitionAttribute.ListMethod(31888)] = 133;
uriPosition[PartitionAttribute.ListMethod(30922)] = 134;
uriPosition[PartitionAttribute.ListMethod(31473)] = 135;
uriPosition[PartitionAttribute.ListMethod(32064)] = 136;
uriPosition[PartitionAttribute.ListMethod(31581)] = 137;
uriPosition[PartitionAttribute.ListMethod(31002)] = 138;
uriPosition[PartitionAttribute.ListMethod(31757)] = 139;
// 30276 was already used for position 13. If it yields the same string again, this line replaces
// 13 with 140, and 13 is no longer returned for that key.
uriPosition[PartitionAttribute.ListMethod(30276)] = 140;
uriPosition[PartitionAttribute.ListMethod(31981)] = 141;
uriPosition[PartitionAttribute.ListMethod(31430)] = 142;
uriPosition[PartitionAttribute.ListMethod(31907)] = 143;
uriPosition[PartitionAttribute.ListMethod(31824)] = 144;
uriPosition[PartitionAttribute.ListMethod(31958)] = 145;
uriPosition[PartitionAttribute.ListMethod(32037)] = 146;
uriPosition[PartitionAttribute.ListMethod(31387)] = 147;
uriPosition[PartitionAttribute.ListMethod(31778)] = 148;
uriPosition[PartitionAttribute.ListMethod(31169)] = 149;
uriPosition[PartitionAttribute.ListMethod(31140)] = 150;
uriPosition[PartitionAttribute.ListMethod(31499)] = 151;
uriPosition[PartitionAttribute.ListMethod(31734)] = 152;
uriPosition[PartitionAttribute.ListMethod(31635)] = 153;
uriPosition[PartitionAttribute.ListMethod(31282)] = 154;
uriPosition[PartitionAttribute.ListMethod(31854)] = 155;
uriPosition[PartitionAttribute.ListMethod(31809)] = 156;
uriPosition[PartitionAttribute.ListMethod(31931)] = 157;
uriPosition[PartitionAttribute.ListMethod(31351)] = 158;
uriPosition[PartitionAttribute.ListMethod(32138)] = 159;
uriPosition[PartitionAttribute.ListMethod(32083)] = 160;
uriPosition[PartitionAttribute.ListMethod(32096)] = 161;
uriPosition[PartitionAttribute.ListMethod(32162)] = 162;
uriPosition[PartitionAttribute.ListMethod(32119)] = 163;
uriPosition[PartitionAttribute.ListMethod(32151)] = 164;
// Positions keep rising by one per line regardless of argument order. For example, 31576 receives
// 165, between 32151 at 164 and 32175 at 166.
uriPosition[PartitionAttribute.ListMethod(31576)] = 165;
uriPosition[PartitionAttribute.ListMethod(32175)] = 166;
uriPosition[PartitionAttribute.ListMethod(32247)] = 167;
uriPosition[PartitionAttribute.ListMethod(32192)] = 168;
uriPosition[PartitionAttribute.ListMethod(32205)] = 169;
uriPosition[PartitionAttribute.ListMethod(32228)] = 170;
uriPosition[PartitionAttribute.ListMethod(32315)] = 171;
uriPosition[PartitionAttribute.ListMethod(32260)] = 172;
uriPosition[PartitionAttribute.ListMethod(32273)] = 173;
uriPosition[PartitionAttribute.ListMethod(32296)] = 174;
uriPosition[PartitionAttribute.ListMethod(31802)] = 175;
uriPosition[PartitionAttribute.ListMethod(32328)] = 176;
uriPosition[PartitionAttribute.ListMethod(32396)] = 177;
uriPosition[PartitionAttribute.ListMethod(32341)] = 178;
uriPosition[PartitionAttribute.ListMethod(32354)] = 179;
uriPosition[PartitionAttribute.ListMethod(32409)] = 180;
uriPosition[PartitionAttribute.ListMethod(32377)] = 181;
uriPosition[PartitionAttribute.ListMethod(32020)] = 182;
uriPosition[PartitionAttribute.ListMethod(31617)] = 183;
uriPosition[PartitionAttribute.ListMethod(32490)] = 184;
uriPosition[PartitionAttribute.ListMethod(32435)] = 185;
uriPosition[PartitionAttribute.ListMethod(32448)] = 186;
uriPosition[PartitionAttribute.ListMethod(32471)] = 187;
uriPosition[PartitionAttribute.ListMethod(32503)] = 188;
uriPosition[PartitionAttribute.ListMethod(31843)] = 189;
// A key not set by any of these lines has no entry. Reading it through the Dictionary indexer
// throws KeyNotFoundException, while TryGetValue returns false, so callers need one of these two
// paths for unknown strings.
uriPosition[PartitionAttribute.ListMethod(31713)] = 190;
uriPosition[PartitionAttribute.ListMethod(32603)] = 191;
uriPosition[PartitionAttribute.ListMethod(32548)] = 192;
uriPosition[PartitionAttribute.ListMethod(32561)] = 193;
uriPosition[PartitionAttribute.ListMethod(32627)] = 194;
uriPosition[PartitionAttribute.ListMethod(32584)] = 195;
uriPosition[PartitionAttribute.ListMethod(32616)] = 196;
uriPosition[PartitionAttribute.ListMethod(31660)] = 197;
uriPosition[PartitionAttribute.ListMethod(32640)] = 198;
uriPosition[PartitionAttribute.ListMethod(32712)] = 199;
uriPosition[PartitionAttribute.ListMethod(32657)] = 200;
uriPosition[PartitionAttribute.ListMethod(32670)] = 201;
uriPosition[PartitionAttribute.ListMethod(32693)] = 202;
uriPosition[PartitionAttribute.ListMethod(32780)] = 203;
uriPosition[PartitionAttribute.ListMethod(32725)] = 204;
uriPosition[PartitionAttribute.ListMethod(32738)] = 205;
uriPosition[PartitionAttribute.ListMethod(32761)] = 206;
// The final assignment gives 222, the highest value in the map. When repeated arguments produce
// repeated keys, the dictionary ends with fewer than 223 entries. Its Count then does not equal
// the number of positions handed out, nor the value one past the last.
uriPosition[PartitionAttribute.ListMethod(32013)] = 207;
uriPosition[PartitionAttribute.ListMethod(32793)] = 208;
uriPosition[PartitionAttribute.ListMethod(32861)] = 209;
uriPosition[PartitionAttribute.ListMethod(32806)] = 210;
uriPosition[PartitionAttribute.ListMethod(32819)] = 211;
uriPosition[PartitionAttribute.ListMethod(32874)] = 212;
uriPosition[PartitionAttribute.ListMethod(32842)] = 213;
uriPosition[PartitionAttribute.ListMethod(31875)] = 214;
uriPosition[PartitionAttribute.ListMethod(31695)] = 215;
uriPosition[PartitionAttribute.ListMethod(32955)] = 216;
uriPosition[PartitionAttribute.ListMethod(32900)] = 217;
uriPosition[PartitionAttribute.ListMethod(32913)] = 218;
uriPosition[PartitionAttribute.ListMethod(32936)] = 219;
uriPosition[PartitionAttribute.ListMethod(32968)] = 220;
uriPosition[PartitionAttribute.ListMethod(31920)] = 221;
uriPosition[PartitionAttribute.ListMethod(32981)] = 222;
}
        }
    }
