/*
 * Builds a lookup table that maps strings, each produced by ToolboxTable.ConnectConfig from an
 * integer argument, to small integer codes, and stores it in the static field currentManager.
 * JoinTemplate is the only method: it replaces whatever table the field held with a new
 * Dictionary<string, int>, then fills it with one indexer assignment per line, the values running
 * from 0 to 222 in line order. The indexer overwrites rather than rejecting a duplicate, so a key
 * produced more than once keeps the value of its last assignment. The table is complete only once
 * JoinTemplate returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    partial class EmulatorDictionary: StubResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of
        /// currentManager. Each call builds a fresh table from scratch rather than adding to the
        /// old one, using whatever ConnectConfig returns at the time of the call.
        /// </summary>
        static void JoinTemplate()
        {
            // A new instance is assigned rather than the old one being cleared, so any reference
            // to the previous dictionary held elsewhere keeps its old contents. No comparer is
            // given, so string keys use the default ordinal, case-sensitive equality, and a lookup
            // must match a stored string character for character.
            currentManager = new Dictionary<string, int>();

                                             // Each line uses the indexer setter instead of Add,
                                             // so an existing key is overwritten without an
                                             // exception. A null key would still raise
                                             // ArgumentNullException and end the fill early,
                                             // leaving only the entries added before it.
                                             currentManager[ToolboxTable.ConnectConfig(30069)] = 0;
                                              currentManager[ToolboxTable.ConnectConfig(30080)] = 1;
                                              currentManager[ToolboxTable.ConnectConfig(30093)] = 2;
currentManager[ToolboxTable.ConnectConfig(30110)] = 3;
                          currentManager[ToolboxTable.ConnectConfig(30131)] = 4;
                                        currentManager[ToolboxTable.ConnectConfig(30144)] = 5;
                                    currentManager[ToolboxTable.ConnectConfig(30159)] = 6;
                                                       // The stored value comes from the line's position,
                                                       // not from its argument: 30954 sits between 30159
                                                       // and 30199 and receives 7, the number after 6, even
                                                       // though its argument is far larger than its
                                                       // neighbours'.
                                                       currentManager[ToolboxTable.ConnectConfig(30954)] = 7;
currentManager[ToolboxTable.ConnectConfig(30199)] = 8;
currentManager[ToolboxTable.ConnectConfig(30218)] = 9;
currentManager[ToolboxTable.ConnectConfig(30239)] = 10;
           currentManager[ToolboxTable.ConnectConfig(30256)] = 11;
                            currentManager[ToolboxTable.ConnectConfig(30265)] = 12;
                                           currentManager[ToolboxTable.ConnectConfig(30276)] = 13;
                                         currentManager[ToolboxTable.ConnectConfig(30289)] = 14;
                                        currentManager[ToolboxTable.ConnectConfig(30302)] = 15;
                                     currentManager[ToolboxTable.ConnectConfig(30313)] = 16;
                                                  currentManager[ToolboxTable.ConnectConfig(30322)] = 17;
                                                   currentManager[ToolboxTable.ConnectConfig(30329)] = 18;
                                              currentManager[ToolboxTable.ConnectConfig(30336)] = 19;
                            currentManager[ToolboxTable.ConnectConfig(30347)] = 20;
                             currentManager[ToolboxTable.ConnectConfig(30356)] = 21;
                                   currentManager[ToolboxTable.ConnectConfig(30365)] = 22;
currentManager[ToolboxTable.ConnectConfig(30372)] = 23;
                             currentManager[ToolboxTable.ConnectConfig(30383)] = 24;
                                              currentManager[ToolboxTable.ConnectConfig(30394)] = 25;
                                         currentManager[ToolboxTable.ConnectConfig(30403)] = 26;
                                               currentManager[ToolboxTable.ConnectConfig(30414)] = 27;
                               currentManager[ToolboxTable.ConnectConfig(30433)] = 28;
                                currentManager[ToolboxTable.ConnectConfig(30442)] = 29;
currentManager[ToolboxTable.ConnectConfig(30453)] = 30;
                          currentManager[ToolboxTable.ConnectConfig(30468)] = 31;
                          currentManager[ToolboxTable.ConnectConfig(30485)] = 32;
                           // From here the arguments advance by 3 per line while the values
                           // advance by 1, for example 30490 gives 33 and 30493 gives 34. Neither
                           // number can be computed from the other, so a lookup can only return
                           // what was stored.
                           currentManager[ToolboxTable.ConnectConfig(30490)] = 33;
                            currentManager[ToolboxTable.ConnectConfig(30493)] = 34;
                        currentManager[ToolboxTable.ConnectConfig(30496)] = 35;
                        currentManager[ToolboxTable.ConnectConfig(30499)] = 36;
                            currentManager[ToolboxTable.ConnectConfig(30502)] = 37;
                        currentManager[ToolboxTable.ConnectConfig(30505)] = 38;
                        currentManager[ToolboxTable.ConnectConfig(30508)] = 39;
                        currentManager[ToolboxTable.ConnectConfig(30511)] = 40;
                            currentManager[ToolboxTable.ConnectConfig(30514)] = 41;
                            currentManager[ToolboxTable.ConnectConfig(30517)] = 42;
                            currentManager[ToolboxTable.ConnectConfig(30520)] = 43;
                           currentManager[ToolboxTable.ConnectConfig(30523)] = 44;
                            currentManager[ToolboxTable.ConnectConfig(30526)] = 45;
                            currentManager[ToolboxTable.ConnectConfig(30529)] = 46;
                           currentManager[ToolboxTable.ConnectConfig(30532)] = 47;
currentManager[ToolboxTable.ConnectConfig(30535)] = 48;
                        currentManager[ToolboxTable.ConnectConfig(30538)] = 49;
                        currentManager[ToolboxTable.ConnectConfig(30541)] = 50;
                            currentManager[ToolboxTable.ConnectConfig(30544)] = 51;
                            currentManager[ToolboxTable.ConnectConfig(30547)] = 52;
                            currentManager[ToolboxTable.ConnectConfig(30550)] = 53;
                    currentManager[ToolboxTable.ConnectConfig(30553)] = 54;
currentManager[ToolboxTable.ConnectConfig(30556)] = 55;
                           currentManager[ToolboxTable.ConnectConfig(30559)] = 56;
                            currentManager[ToolboxTable.ConnectConfig(30562)] = 57;
                            currentManager[ToolboxTable.ConnectConfig(30565)] = 58;
                           currentManager[ToolboxTable.ConnectConfig(30568)] = 59;
                             currentManager[ToolboxTable.ConnectConfig(30591)] = 60;
                              currentManager[ToolboxTable.ConnectConfig(30610)] = 61;
                           // The argument stride widens here, 30568 to 30591 to 30610 to 30635,
                           // while the values still count up by exactly one per line, 59 to 60 to
                           // 61 to 62.
                           currentManager[ToolboxTable.ConnectConfig(30635)] = 62;
                             currentManager[ToolboxTable.ConnectConfig(30658)] = 63;
currentManager[ToolboxTable.ConnectConfig(31376)] = 64;
                      currentManager[ToolboxTable.ConnectConfig(30698)] = 65;
                      currentManager[ToolboxTable.ConnectConfig(30701)] = 66;
                      currentManager[ToolboxTable.ConnectConfig(30704)] = 67;
                      // 28812 here, and 29210 three lines below, lie well outside the surrounding
                      // run of arguments, yet they take 68 and 71 purely by their place in the
                      // sequence.
                      currentManager[ToolboxTable.ConnectConfig(28812)] = 68;
currentManager[ToolboxTable.ConnectConfig(30707)] = 69;
currentManager[ToolboxTable.ConnectConfig(30710)] = 70;
currentManager[ToolboxTable.ConnectConfig(29210)] = 71;
currentManager[ToolboxTable.ConnectConfig(30713)] = 72;
currentManager[ToolboxTable.ConnectConfig(30716)] = 73;
currentManager[ToolboxTable.ConnectConfig(30719)] = 74;
currentManager[ToolboxTable.ConnectConfig(30722)] = 75;
currentManager[ToolboxTable.ConnectConfig(30725)] = 76;
currentManager[ToolboxTable.ConnectConfig(30728)] = 77;
currentManager[ToolboxTable.ConnectConfig(30731)] = 78;
currentManager[ToolboxTable.ConnectConfig(30734)] = 79;
currentManager[ToolboxTable.ConnectConfig(30737)] = 80;
currentManager[ToolboxTable.ConnectConfig(30740)] = 81;
currentManager[ToolboxTable.ConnectConfig(30743)] = 82;
currentManager[ToolboxTable.ConnectConfig(30746)] = 83;
currentManager[ToolboxTable.ConnectConfig(30749)] = 84;
currentManager[ToolboxTable.ConnectConfig(30752)] = 85;
currentManager[ToolboxTable.ConnectConfig(30755)] = 86;
currentManager[ToolboxTable.ConnectConfig(30758)] = 87;
currentManager[ToolboxTable.ConnectConfig(30761)] = 88;
currentManager[ToolboxTable.ConnectConfig(30764)] = 89;
currentManager[ToolboxTable.ConnectConfig(30767)] = 90;
currentManager[ToolboxTable.ConnectConfig(30770)] = 91;
                                            currentManager[ToolboxTable.ConnectConfig(30789)] = 92;
currentManager[ToolboxTable.ConnectConfig(30796)] = 93;
currentManager[ToolboxTable.ConnectConfig(30817)] = 94;
// 31188 is first assigned here, with 95. The same argument recurs with 97, 109, 111, 112, 117 and
// 125. If ConnectConfig returns equal strings for equal arguments, each later line overwrites the
// earlier value, so the key ends at 125 and values 95, 97, 109, 111, 112 and 117 are held by no
// key once the method returns.
currentManager[ToolboxTable.ConnectConfig(31188)] = 95;
currentManager[ToolboxTable.ConnectConfig(37162)] = 96;
              // This is the second write for argument 31188. Under the same equal-string
              // condition, the 95 stored two lines above becomes 97 here, and it is replaced again
              // further down.
              currentManager[ToolboxTable.ConnectConfig(31188)] = 97;
            currentManager[ToolboxTable.ConnectConfig(31201)] = 98;
            currentManager[ToolboxTable.ConnectConfig(30909)] = 99;
currentManager[ToolboxTable.ConnectConfig(31230)] = 100;
currentManager[ToolboxTable.ConnectConfig(31311)] = 101;
currentManager[ToolboxTable.ConnectConfig(31108)] = 102;
currentManager[ToolboxTable.ConnectConfig(31121)] = 103;
currentManager[ToolboxTable.ConnectConfig(31398)] = 104;
currentManager[ToolboxTable.ConnectConfig(31328)] = 105;
                                                     currentManager[ToolboxTable.ConnectConfig(32422)] = 106;
currentManager[ToolboxTable.ConnectConfig(31029)] = 107;
                                                     currentManager[ToolboxTable.ConnectConfig(31630)] = 108;
currentManager[ToolboxTable.ConnectConfig(31188)] = 109;
                                                     currentManager[ToolboxTable.ConnectConfig(32535)] = 110;
currentManager[ToolboxTable.ConnectConfig(31188)] = 111;
currentManager[ToolboxTable.ConnectConfig(31188)] = 112;
                                                     currentManager[ToolboxTable.ConnectConfig(30679)] = 113;
// 30178 falls back into the range of the first lines, but it occurs on no other line, so it simply
// takes the next value, 114.
currentManager[ToolboxTable.ConnectConfig(30178)] = 114;
                                                     currentManager[ToolboxTable.ConnectConfig(30977)] = 115;
currentManager[ToolboxTable.ConnectConfig(31255)] = 116;
              currentManager[ToolboxTable.ConnectConfig(31188)] = 117;
            currentManager[ToolboxTable.ConnectConfig(31095)] = 118;
            currentManager[ToolboxTable.ConnectConfig(31563)] = 119;
currentManager[ToolboxTable.ConnectConfig(31419)] = 120;
currentManager[ToolboxTable.ConnectConfig(31783)] = 121;
                                                     currentManager[ToolboxTable.ConnectConfig(32887)] = 122;
currentManager[ToolboxTable.ConnectConfig(31056)] = 123;
currentManager[ToolboxTable.ConnectConfig(31708)] = 124;
// This is the final write for argument 31188, so 125 is the value that remains for that key.
// Moving this line above another 31188 line would change which value survives.
currentManager[ToolboxTable.ConnectConfig(31188)] = 125;
                                                     currentManager[ToolboxTable.ConnectConfig(33000)] = 126;
currentManager[ToolboxTable.ConnectConfig(32516)] = 127;
currentManager[ToolboxTable.ConnectConfig(30838)] = 128;
currentManager[ToolboxTable.ConnectConfig(30859)] = 129;
currentManager[ToolboxTable.ConnectConfig(30868)] = 130;
currentManager[ToolboxTable.ConnectConfig(30937)] = 131;
currentManager[ToolboxTable.ConnectConfig(30902)] = 132;
                                                     currentManager[ToolboxTable.ConnectConfig(31888)] = 133;
currentManager[ToolboxTable.ConnectConfig(30922)] = 134;
                                                     currentManager[ToolboxTable.ConnectConfig(31473)] = 135;
currentManager[ToolboxTable.ConnectConfig(32064)] = 136;
                                                     currentManager[ToolboxTable.ConnectConfig(31581)] = 137;
currentManager[ToolboxTable.ConnectConfig(31002)] = 138;
                                                     currentManager[ToolboxTable.ConnectConfig(31757)] = 139;
// 30276 was already assigned 13 near the top. If equal arguments give equal strings, this later
// write replaces that value with 140, and no key is left holding 13.
currentManager[ToolboxTable.ConnectConfig(30276)] = 140;
                                                     currentManager[ToolboxTable.ConnectConfig(31981)] = 141;
currentManager[ToolboxTable.ConnectConfig(31430)] = 142;
                                                     currentManager[ToolboxTable.ConnectConfig(31907)] = 143;
                                                     currentManager[ToolboxTable.ConnectConfig(31824)] = 144;
currentManager[ToolboxTable.ConnectConfig(31958)] = 145;
currentManager[ToolboxTable.ConnectConfig(32037)] = 146;
currentManager[ToolboxTable.ConnectConfig(31387)] = 147;
                                                     currentManager[ToolboxTable.ConnectConfig(31778)] = 148;
                                                     currentManager[ToolboxTable.ConnectConfig(31169)] = 149;
currentManager[ToolboxTable.ConnectConfig(31140)] = 150;
                                                     currentManager[ToolboxTable.ConnectConfig(31499)] = 151;
                                                     currentManager[ToolboxTable.ConnectConfig(31734)] = 152;
                                                     currentManager[ToolboxTable.ConnectConfig(31635)] = 153;
currentManager[ToolboxTable.ConnectConfig(31282)] = 154;
                                                     currentManager[ToolboxTable.ConnectConfig(31854)] = 155;
                                                     currentManager[ToolboxTable.ConnectConfig(31809)] = 156;
                                                     currentManager[ToolboxTable.ConnectConfig(31931)] = 157;
currentManager[ToolboxTable.ConnectConfig(31351)] = 158;
                                                     currentManager[ToolboxTable.ConnectConfig(32138)] = 159;
                                                     currentManager[ToolboxTable.ConnectConfig(32083)] = 160;
                                                     currentManager[ToolboxTable.ConnectConfig(32096)] = 161;
currentManager[ToolboxTable.ConnectConfig(32162)] = 162;
                                                     currentManager[ToolboxTable.ConnectConfig(32119)] = 163;
currentManager[ToolboxTable.ConnectConfig(32151)] = 164;
                                                     currentManager[ToolboxTable.ConnectConfig(31576)] = 165;
currentManager[ToolboxTable.ConnectConfig(32175)] = 166;
                                                     currentManager[ToolboxTable.ConnectConfig(32247)] = 167;
currentManager[ToolboxTable.ConnectConfig(32192)] = 168;
                                                     currentManager[ToolboxTable.ConnectConfig(32205)] = 169;
currentManager[ToolboxTable.ConnectConfig(32228)] = 170;
                                                     currentManager[ToolboxTable.ConnectConfig(32315)] = 171;
currentManager[ToolboxTable.ConnectConfig(32260)] = 172;
                                                     currentManager[ToolboxTable.ConnectConfig(32273)] = 173;
                                                     currentManager[ToolboxTable.ConnectConfig(32296)] = 174;
currentManager[ToolboxTable.ConnectConfig(31802)] = 175;
                                                     currentManager[ToolboxTable.ConnectConfig(32328)] = 176;
currentManager[ToolboxTable.ConnectConfig(32396)] = 177;
currentManager[ToolboxTable.ConnectConfig(32341)] = 178;
currentManager[ToolboxTable.ConnectConfig(32354)] = 179;
currentManager[ToolboxTable.ConnectConfig(32409)] = 180;
currentManager[ToolboxTable.ConnectConfig(32377)] = 181;
currentManager[ToolboxTable.ConnectConfig(32020)] = 182;
currentManager[ToolboxTable.ConnectConfig(31617)] = 183;
currentManager[ToolboxTable.ConnectConfig(32490)] = 184;
currentManager[ToolboxTable.ConnectConfig(32435)] = 185;
currentManager[ToolboxTable.ConnectConfig(32448)] = 186;
                                                     currentManager[ToolboxTable.ConnectConfig(32471)] = 187;
                                                     currentManager[ToolboxTable.ConnectConfig(32503)] = 188;
                                                     // Argument order and value order keep diverging in
                                                     // this block: 32471 gets 187 and 32503 gets 188, but
                                                     // 31843 then gets 189 and 31713 gets 190. Only the
                                                     // order of the lines decides the values.
                                                     currentManager[ToolboxTable.ConnectConfig(31843)] = 189;
                                                     currentManager[ToolboxTable.ConnectConfig(31713)] = 190;
                                                     currentManager[ToolboxTable.ConnectConfig(32603)] = 191;
currentManager[ToolboxTable.ConnectConfig(32548)] = 192;
currentManager[ToolboxTable.ConnectConfig(32561)] = 193;
currentManager[ToolboxTable.ConnectConfig(32627)] = 194;
currentManager[ToolboxTable.ConnectConfig(32584)] = 195;
currentManager[ToolboxTable.ConnectConfig(32616)] = 196;
currentManager[ToolboxTable.ConnectConfig(31660)] = 197;
currentManager[ToolboxTable.ConnectConfig(32640)] = 198;
currentManager[ToolboxTable.ConnectConfig(32712)] = 199;
currentManager[ToolboxTable.ConnectConfig(32657)] = 200;
currentManager[ToolboxTable.ConnectConfig(32670)] = 201;
currentManager[ToolboxTable.ConnectConfig(32693)] = 202;
                                  currentManager[ToolboxTable.ConnectConfig(32780)] = 203;
currentManager[ToolboxTable.ConnectConfig(32725)] = 204;
currentManager[ToolboxTable.ConnectConfig(32738)] = 205;
currentManager[ToolboxTable.ConnectConfig(32761)] = 206;
// Every value is written as a literal, so deleting or reordering a line leaves every other value
// unchanged. Only lines whose keys collide depend on their order, because the last write wins.
currentManager[ToolboxTable.ConnectConfig(32013)] = 207;
currentManager[ToolboxTable.ConnectConfig(32793)] = 208;
currentManager[ToolboxTable.ConnectConfig(32861)] = 209;
currentManager[ToolboxTable.ConnectConfig(32806)] = 210;
                                                     currentManager[ToolboxTable.ConnectConfig(32819)] = 211;
                                                     currentManager[ToolboxTable.ConnectConfig(32874)] = 212;
                                                     currentManager[ToolboxTable.ConnectConfig(32842)] = 213;
currentManager[ToolboxTable.ConnectConfig(31875)] = 214;
currentManager[ToolboxTable.ConnectConfig(31695)] = 215;
                                                     currentManager[ToolboxTable.ConnectConfig(32955)] = 216;
currentManager[ToolboxTable.ConnectConfig(32900)] = 217;
currentManager[ToolboxTable.ConnectConfig(32913)] = 218;
currentManager[ToolboxTable.ConnectConfig(32936)] = 219;
currentManager[ToolboxTable.ConnectConfig(32968)] = 220;
currentManager[ToolboxTable.ConnectConfig(31920)] = 221;
// The last entry, 222, is the highest value written. The table holds at most 223 keys, and fewer
// where arguments repeat, as 31188 and 30276 do. A string not returned by one of these calls has
// no entry.
currentManager[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
