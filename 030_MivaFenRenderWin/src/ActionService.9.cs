/*
 * Rebuilds a static lookup that maps each string returned by ProjectEventArgs.ConnectActivity for
 * a fixed integer argument to a small integer index, from 0 to 222 in the order of the
 * assignments. ExitAspect is the only member here: it replaces the shared containerToken field
 * with a new Dictionary<string, int> and fills it with 223 indexer assignments. Every entry is
 * written with the indexer rather than Add, so a repeated key overwrites the earlier index instead
 * of throwing, and the final map may hold fewer than 223 keys. Reads of containerToken see the
 * full map only once this method has returned.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Win
{
  internal partial class ActionService : TreeNodeContext
  {
    /// <summary>
    /// Takes no arguments and returns nothing. Its whole effect is the new value left in the static
    /// containerToken field, which every instance and caller of ActionService shares. Calling it
    /// again discards the previous map and builds a new one from the same calls. The result matches
    /// the previous map only if ConnectActivity returns the same strings for the same numbers.
    /// </summary>
    private static void ExitAspect()
    {
      // A new instance is assigned rather than the old one being cleared, so code that still holds
      // a reference to the previous dictionary keeps its old contents. No comparer is passed, so
      // keys are matched with the default string equality, which is ordinal and case-sensitive.
      // Two strings that differ only in letter case become two separate entries.
      containerToken = new Dictionary<string, int>();
      // Every line follows the same pattern: the integer argument selects a string, and the
      // right-hand side is that string's index. Indices rise by exactly one per line, so a line's
      // position in this list is its value. Inserting a line in the middle shifts nothing
      // automatically; every later index would have to be renumbered by hand to keep the indices
      // consecutive.
      containerToken[ProjectEventArgs.ConnectActivity(30069)] = 0;
      containerToken[ProjectEventArgs.ConnectActivity(30080)] = 1;
      containerToken[ProjectEventArgs.ConnectActivity(30093)] = 2;
      containerToken[ProjectEventArgs.ConnectActivity(30110)] = 3;
      containerToken[ProjectEventArgs.ConnectActivity(30131)] = 4;
      containerToken[ProjectEventArgs.ConnectActivity(30144)] = 5;
      containerToken[ProjectEventArgs.ConnectActivity(30159)] = 6;
      containerToken[ProjectEventArgs.ConnectActivity(30954)] = 7;
      containerToken[ProjectEventArgs.ConnectActivity(30199)] = 8;
      containerToken[ProjectEventArgs.ConnectActivity(30218)] = 9;
      containerToken[ProjectEventArgs.ConnectActivity(30239)] = 10;
      containerToken[ProjectEventArgs.ConnectActivity(30256)] = 11;
      containerToken[ProjectEventArgs.ConnectActivity(30265)] = 12;
      // The argument 30276 appears again further down with index 140. If ConnectActivity returns
      // equal strings for both calls, the later indexer assignment replaces this one and the key
      // ends up mapped to 140, not 13.
      containerToken[ProjectEventArgs.ConnectActivity(30276)] = 13;
      containerToken[ProjectEventArgs.ConnectActivity(30289)] = 14;
      containerToken[ProjectEventArgs.ConnectActivity(30302)] = 15;
      containerToken[ProjectEventArgs.ConnectActivity(30313)] = 16;
      containerToken[ProjectEventArgs.ConnectActivity(30322)] = 17;
      containerToken[ProjectEventArgs.ConnectActivity(30329)] = 18;
      containerToken[ProjectEventArgs.ConnectActivity(30336)] = 19;
      containerToken[ProjectEventArgs.ConnectActivity(30347)] = 20;
      containerToken[ProjectEventArgs.ConnectActivity(30356)] = 21;
      containerToken[ProjectEventArgs.ConnectActivity(30365)] = 22;
      containerToken[ProjectEventArgs.ConnectActivity(30372)] = 23;
      containerToken[ProjectEventArgs.ConnectActivity(30383)] = 24;
      containerToken[ProjectEventArgs.ConnectActivity(30394)] = 25;
      containerToken[ProjectEventArgs.ConnectActivity(30403)] = 26;
      containerToken[ProjectEventArgs.ConnectActivity(30414)] = 27;
      containerToken[ProjectEventArgs.ConnectActivity(30433)] = 28;
      containerToken[ProjectEventArgs.ConnectActivity(30442)] = 29;
      containerToken[ProjectEventArgs.ConnectActivity(30453)] = 30;
      containerToken[ProjectEventArgs.ConnectActivity(30468)] = 31;
      containerToken[ProjectEventArgs.ConnectActivity(30485)] = 32;
      // From index 33 to index 59 the arguments are spaced three apart, from 30490 up to 30568,
      // while the lines before and after use wider, uneven gaps. This method only passes each
      // number through, so the spacing has no effect here.
      containerToken[ProjectEventArgs.ConnectActivity(30490)] = 33;
      containerToken[ProjectEventArgs.ConnectActivity(30493)] = 34;
      containerToken[ProjectEventArgs.ConnectActivity(30496)] = 35;
      containerToken[ProjectEventArgs.ConnectActivity(30499)] = 36;
      containerToken[ProjectEventArgs.ConnectActivity(30502)] = 37;
      containerToken[ProjectEventArgs.ConnectActivity(30505)] = 38;
      containerToken[ProjectEventArgs.ConnectActivity(30508)] = 39;
      containerToken[ProjectEventArgs.ConnectActivity(30511)] = 40;
      containerToken[ProjectEventArgs.ConnectActivity(30514)] = 41;
      containerToken[ProjectEventArgs.ConnectActivity(30517)] = 42;
      containerToken[ProjectEventArgs.ConnectActivity(30520)] = 43;
      containerToken[ProjectEventArgs.ConnectActivity(30523)] = 44;
      containerToken[ProjectEventArgs.ConnectActivity(30526)] = 45;
      containerToken[ProjectEventArgs.ConnectActivity(30529)] = 46;
      containerToken[ProjectEventArgs.ConnectActivity(30532)] = 47;
      containerToken[ProjectEventArgs.ConnectActivity(30535)] = 48;
      containerToken[ProjectEventArgs.ConnectActivity(30538)] = 49;
      containerToken[ProjectEventArgs.ConnectActivity(30541)] = 50;
      containerToken[ProjectEventArgs.ConnectActivity(30544)] = 51;
      containerToken[ProjectEventArgs.ConnectActivity(30547)] = 52;
      containerToken[ProjectEventArgs.ConnectActivity(30550)] = 53;
      containerToken[ProjectEventArgs.ConnectActivity(30553)] = 54;
      containerToken[ProjectEventArgs.ConnectActivity(30556)] = 55;
      containerToken[ProjectEventArgs.ConnectActivity(30559)] = 56;
      containerToken[ProjectEventArgs.ConnectActivity(30562)] = 57;
      containerToken[ProjectEventArgs.ConnectActivity(30565)] = 58;
      containerToken[ProjectEventArgs.ConnectActivity(30568)] = 59;
      containerToken[ProjectEventArgs.ConnectActivity(30591)] = 60;
      containerToken[ProjectEventArgs.ConnectActivity(30610)] = 61;
      containerToken[ProjectEventArgs.ConnectActivity(30635)] = 62;
      containerToken[ProjectEventArgs.ConnectActivity(30658)] = 63;
      // Arguments do not have to rise with the index: 31376 here, and 28812 and 29210 a few lines
      // below, sit outside the surrounding run. The dictionary ignores argument order and depends
      // only on the string each call yields.
      containerToken[ProjectEventArgs.ConnectActivity(31376)] = 64;
      containerToken[ProjectEventArgs.ConnectActivity(30698)] = 65;
      containerToken[ProjectEventArgs.ConnectActivity(30701)] = 66;
      containerToken[ProjectEventArgs.ConnectActivity(30704)] = 67;
      containerToken[ProjectEventArgs.ConnectActivity(28812)] = 68;
      containerToken[ProjectEventArgs.ConnectActivity(30707)] = 69;
      containerToken[ProjectEventArgs.ConnectActivity(30710)] = 70;
      containerToken[ProjectEventArgs.ConnectActivity(29210)] = 71;
      containerToken[ProjectEventArgs.ConnectActivity(30713)] = 72;
      containerToken[ProjectEventArgs.ConnectActivity(30716)] = 73;
      containerToken[ProjectEventArgs.ConnectActivity(30719)] = 74;
      containerToken[ProjectEventArgs.ConnectActivity(30722)] = 75;
      containerToken[ProjectEventArgs.ConnectActivity(30725)] = 76;
      containerToken[ProjectEventArgs.ConnectActivity(30728)] = 77;
      containerToken[ProjectEventArgs.ConnectActivity(30731)] = 78;
      containerToken[ProjectEventArgs.ConnectActivity(30734)] = 79;
      containerToken[ProjectEventArgs.ConnectActivity(30737)] = 80;
      containerToken[ProjectEventArgs.ConnectActivity(30740)] = 81;
      containerToken[ProjectEventArgs.ConnectActivity(30743)] = 82;
      containerToken[ProjectEventArgs.ConnectActivity(30746)] = 83;
      containerToken[ProjectEventArgs.ConnectActivity(30749)] = 84;
      containerToken[ProjectEventArgs.ConnectActivity(30752)] = 85;
      containerToken[ProjectEventArgs.ConnectActivity(30755)] = 86;
      containerToken[ProjectEventArgs.ConnectActivity(30758)] = 87;
      containerToken[ProjectEventArgs.ConnectActivity(30761)] = 88;
      containerToken[ProjectEventArgs.ConnectActivity(30764)] = 89;
      containerToken[ProjectEventArgs.ConnectActivity(30767)] = 90;
      containerToken[ProjectEventArgs.ConnectActivity(30770)] = 91;
      containerToken[ProjectEventArgs.ConnectActivity(30789)] = 92;
      containerToken[ProjectEventArgs.ConnectActivity(30796)] = 93;
      containerToken[ProjectEventArgs.ConnectActivity(30817)] = 94;
      // The argument 31188 is used for index 95 and again for 97, 109, 111, 112, 117 and 125. If
      // those calls all return the same string, each later assignment overwrites the earlier one,
      // so only 125 survives for that key. Lookups would then never yield 95, 97, 109, 111, 112 or
      // 117 through it.
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 95;
      // 37162 is the largest argument in the list and 28812 the smallest. This method passes each
      // number to ConnectActivity unchanged and checks no range itself.
      containerToken[ProjectEventArgs.ConnectActivity(37162)] = 96;
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 97;
      containerToken[ProjectEventArgs.ConnectActivity(31201)] = 98;
      containerToken[ProjectEventArgs.ConnectActivity(30909)] = 99;
      containerToken[ProjectEventArgs.ConnectActivity(31230)] = 100;
      containerToken[ProjectEventArgs.ConnectActivity(31311)] = 101;
      containerToken[ProjectEventArgs.ConnectActivity(31108)] = 102;
      containerToken[ProjectEventArgs.ConnectActivity(31121)] = 103;
      containerToken[ProjectEventArgs.ConnectActivity(31398)] = 104;
      containerToken[ProjectEventArgs.ConnectActivity(31328)] = 105;
      containerToken[ProjectEventArgs.ConnectActivity(32422)] = 106;
      containerToken[ProjectEventArgs.ConnectActivity(31029)] = 107;
      containerToken[ProjectEventArgs.ConnectActivity(31630)] = 108;
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 109;
      containerToken[ProjectEventArgs.ConnectActivity(32535)] = 110;
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 111;
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 112;
      containerToken[ProjectEventArgs.ConnectActivity(30679)] = 113;
      containerToken[ProjectEventArgs.ConnectActivity(30178)] = 114;
      containerToken[ProjectEventArgs.ConnectActivity(30977)] = 115;
      containerToken[ProjectEventArgs.ConnectActivity(31255)] = 116;
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 117;
      containerToken[ProjectEventArgs.ConnectActivity(31095)] = 118;
      containerToken[ProjectEventArgs.ConnectActivity(31563)] = 119;
      containerToken[ProjectEventArgs.ConnectActivity(31419)] = 120;
      containerToken[ProjectEventArgs.ConnectActivity(31783)] = 121;
      containerToken[ProjectEventArgs.ConnectActivity(32887)] = 122;
      containerToken[ProjectEventArgs.ConnectActivity(31056)] = 123;
      containerToken[ProjectEventArgs.ConnectActivity(31708)] = 124;
      containerToken[ProjectEventArgs.ConnectActivity(31188)] = 125;
      containerToken[ProjectEventArgs.ConnectActivity(33000)] = 126;
      containerToken[ProjectEventArgs.ConnectActivity(32516)] = 127;
      // From here the arguments no longer follow the ascending run of the earlier lines. Each
      // index is still exactly one more than the line above, so the value side stays consecutive
      // however the arguments jump.
      containerToken[ProjectEventArgs.ConnectActivity(30838)] = 128;
      containerToken[ProjectEventArgs.ConnectActivity(30859)] = 129;
      containerToken[ProjectEventArgs.ConnectActivity(30868)] = 130;
      containerToken[ProjectEventArgs.ConnectActivity(30937)] = 131;
      containerToken[ProjectEventArgs.ConnectActivity(30902)] = 132;
      containerToken[ProjectEventArgs.ConnectActivity(31888)] = 133;
      containerToken[ProjectEventArgs.ConnectActivity(30922)] = 134;
      containerToken[ProjectEventArgs.ConnectActivity(31473)] = 135;
      containerToken[ProjectEventArgs.ConnectActivity(32064)] = 136;
      containerToken[ProjectEventArgs.ConnectActivity(31581)] = 137;
      containerToken[ProjectEventArgs.ConnectActivity(31002)] = 138;
      containerToken[ProjectEventArgs.ConnectActivity(31757)] = 139;
      // This line runs after the index-13 assignment, so if both calls yield the same key, this
      // later one wins. Moving it above that line would reverse which index the key keeps. Order
      // matters only between lines whose calls produce the same key; other lines could be
      // reordered without changing the final map.
      containerToken[ProjectEventArgs.ConnectActivity(30276)] = 140;
      containerToken[ProjectEventArgs.ConnectActivity(31981)] = 141;
      containerToken[ProjectEventArgs.ConnectActivity(31430)] = 142;
      containerToken[ProjectEventArgs.ConnectActivity(31907)] = 143;
      containerToken[ProjectEventArgs.ConnectActivity(31824)] = 144;
      containerToken[ProjectEventArgs.ConnectActivity(31958)] = 145;
      containerToken[ProjectEventArgs.ConnectActivity(32037)] = 146;
      containerToken[ProjectEventArgs.ConnectActivity(31387)] = 147;
      containerToken[ProjectEventArgs.ConnectActivity(31778)] = 148;
      containerToken[ProjectEventArgs.ConnectActivity(31169)] = 149;
      containerToken[ProjectEventArgs.ConnectActivity(31140)] = 150;
      containerToken[ProjectEventArgs.ConnectActivity(31499)] = 151;
      containerToken[ProjectEventArgs.ConnectActivity(31734)] = 152;
      containerToken[ProjectEventArgs.ConnectActivity(31635)] = 153;
      containerToken[ProjectEventArgs.ConnectActivity(31282)] = 154;
      containerToken[ProjectEventArgs.ConnectActivity(31854)] = 155;
      containerToken[ProjectEventArgs.ConnectActivity(31809)] = 156;
      containerToken[ProjectEventArgs.ConnectActivity(31931)] = 157;
      containerToken[ProjectEventArgs.ConnectActivity(31351)] = 158;
      // Keys are compared only as strings after the calls. If two different arguments happened to
      // produce equal strings, they would collide in the same way as the repeated arguments, and
      // only the later index would remain.
      containerToken[ProjectEventArgs.ConnectActivity(32138)] = 159;
      containerToken[ProjectEventArgs.ConnectActivity(32083)] = 160;
      containerToken[ProjectEventArgs.ConnectActivity(32096)] = 161;
      containerToken[ProjectEventArgs.ConnectActivity(32162)] = 162;
      containerToken[ProjectEventArgs.ConnectActivity(32119)] = 163;
      containerToken[ProjectEventArgs.ConnectActivity(32151)] = 164;
      containerToken[ProjectEventArgs.ConnectActivity(31576)] = 165;
      containerToken[ProjectEventArgs.ConnectActivity(32175)] = 166;
      containerToken[ProjectEventArgs.ConnectActivity(32247)] = 167;
      containerToken[ProjectEventArgs.ConnectActivity(32192)] = 168;
      containerToken[ProjectEventArgs.ConnectActivity(32205)] = 169;
      containerToken[ProjectEventArgs.ConnectActivity(32228)] = 170;
      containerToken[ProjectEventArgs.ConnectActivity(32315)] = 171;
      containerToken[ProjectEventArgs.ConnectActivity(32260)] = 172;
      containerToken[ProjectEventArgs.ConnectActivity(32273)] = 173;
      containerToken[ProjectEventArgs.ConnectActivity(32296)] = 174;
      containerToken[ProjectEventArgs.ConnectActivity(31802)] = 175;
      containerToken[ProjectEventArgs.ConnectActivity(32328)] = 176;
      containerToken[ProjectEventArgs.ConnectActivity(32396)] = 177;
      containerToken[ProjectEventArgs.ConnectActivity(32341)] = 178;
      containerToken[ProjectEventArgs.ConnectActivity(32354)] = 179;
      containerToken[ProjectEventArgs.ConnectActivity(32409)] = 180;
      containerToken[ProjectEventArgs.ConnectActivity(32377)] = 181;
      containerToken[ProjectEventArgs.ConnectActivity(32020)] = 182;
      containerToken[ProjectEventArgs.ConnectActivity(31617)] = 183;
      containerToken[ProjectEventArgs.ConnectActivity(32490)] = 184;
      containerToken[ProjectEventArgs.ConnectActivity(32435)] = 185;
      containerToken[ProjectEventArgs.ConnectActivity(32448)] = 186;
      containerToken[ProjectEventArgs.ConnectActivity(32471)] = 187;
      // For example, a lookup with the string that ConnectActivity returns for 32503 gives 188,
      // the index written on this line, provided no later line produces that same string.
      containerToken[ProjectEventArgs.ConnectActivity(32503)] = 188;
      containerToken[ProjectEventArgs.ConnectActivity(31843)] = 189;
      containerToken[ProjectEventArgs.ConnectActivity(31713)] = 190;
      containerToken[ProjectEventArgs.ConnectActivity(32603)] = 191;
      containerToken[ProjectEventArgs.ConnectActivity(32548)] = 192;
      containerToken[ProjectEventArgs.ConnectActivity(32561)] = 193;
      containerToken[ProjectEventArgs.ConnectActivity(32627)] = 194;
      containerToken[ProjectEventArgs.ConnectActivity(32584)] = 195;
      containerToken[ProjectEventArgs.ConnectActivity(32616)] = 196;
      containerToken[ProjectEventArgs.ConnectActivity(31660)] = 197;
      containerToken[ProjectEventArgs.ConnectActivity(32640)] = 198;
      containerToken[ProjectEventArgs.ConnectActivity(32712)] = 199;
      containerToken[ProjectEventArgs.ConnectActivity(32657)] = 200;
      containerToken[ProjectEventArgs.ConnectActivity(32670)] = 201;
      containerToken[ProjectEventArgs.ConnectActivity(32693)] = 202;
      containerToken[ProjectEventArgs.ConnectActivity(32780)] = 203;
      containerToken[ProjectEventArgs.ConnectActivity(32725)] = 204;
      containerToken[ProjectEventArgs.ConnectActivity(32738)] = 205;
      containerToken[ProjectEventArgs.ConnectActivity(32761)] = 206;
      containerToken[ProjectEventArgs.ConnectActivity(32013)] = 207;
      containerToken[ProjectEventArgs.ConnectActivity(32793)] = 208;
      containerToken[ProjectEventArgs.ConnectActivity(32861)] = 209;
      containerToken[ProjectEventArgs.ConnectActivity(32806)] = 210;
      containerToken[ProjectEventArgs.ConnectActivity(32819)] = 211;
      containerToken[ProjectEventArgs.ConnectActivity(32874)] = 212;
      containerToken[ProjectEventArgs.ConnectActivity(32842)] = 213;
      containerToken[ProjectEventArgs.ConnectActivity(31875)] = 214;
      containerToken[ProjectEventArgs.ConnectActivity(31695)] = 215;
      containerToken[ProjectEventArgs.ConnectActivity(32955)] = 216;
      containerToken[ProjectEventArgs.ConnectActivity(32900)] = 217;
      containerToken[ProjectEventArgs.ConnectActivity(32913)] = 218;
      containerToken[ProjectEventArgs.ConnectActivity(32936)] = 219;
      containerToken[ProjectEventArgs.ConnectActivity(32968)] = 220;
      containerToken[ProjectEventArgs.ConnectActivity(31920)] = 221;
      // This is the last entry, index 222, so the values run from 0 to 222 across 223 assignments.
      // Callers read the result through containerToken. A lookup with any string that none of
      // these calls produced finds no entry.
      containerToken[ProjectEventArgs.ConnectActivity(32981)] = 222;
    }
  }
}
