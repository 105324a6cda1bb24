/*
 * Builds a lookup from strings, each returned by AddinLayout.EditConnection for a fixed integer
 * argument, to the integers 0 through 222, and stores it in the static optionsInitialized field of
 * SelectionInvoker. SearchOutline replaces any earlier dictionary with a new one and fills it by
 * indexer assignment in statement order. The value tied to a string is therefore its position in
 * this sequence, not anything computed from the argument. Lookups through optionsInitialized can
 * see these entries only after this method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class SelectionInvoker : DialogManager
    {
        /// <summary>
        /// Rebuilds optionsInitialized on each call. A new Dictionary is created, so entries from
        /// an earlier call are not carried over, and code still holding the previous dictionary
        /// object keeps seeing its old contents. Each of the 223 assignments calls EditConnection
        /// once, so one call costs 223 calls to it plus hashing each returned string. Being static
        /// and parameterless, it reads no instance state and takes no input, so the mapping is
        /// fixed entirely by the argument list below.
        /// </summary>
        private static void SearchOutline()
        {
            // The field is assigned before any entry is added. A read of optionsInitialized made
            // while this method is still running therefore finds the new dictionary holding only
            // the entries stored so far. The dictionary uses the default string comparer, which is
            // ordinal and case-sensitive, so two strings that differ only in case become separate
            // keys.
            optionsInitialized = new Dictionary<string, int>();
            // Indexer assignment replaces the value of a key that is already present instead of
            // throwing as Add would. So if two arguments yield equal strings, the later statement
            // decides the stored value. A null key throws ArgumentNullException here, which stops
            // the fill and leaves only the entries set before it. Example: looking up the string
            // from EditConnection(30922) gives 0.
            optionsInitialized[   AddinLayout.EditConnection(30922)              ] = 0;
            optionsInitialized[   AddinLayout.EditConnection(30933)           ] = 1;
            optionsInitialized[   AddinLayout.EditConnection(30946)       ] = 2;
            optionsInitialized[     AddinLayout.EditConnection(30963)           ] = 3;
            optionsInitialized[                AddinLayout.EditConnection(30984)] = 4;
            optionsInitialized[                AddinLayout.EditConnection(30997)] = 5;
            optionsInitialized[               AddinLayout.EditConnection(31012)       ] = 6;
            optionsInitialized[                 AddinLayout.EditConnection(31807)] = 7;
            optionsInitialized[                 AddinLayout.EditConnection(31052)] = 8;
            optionsInitialized[                AddinLayout.EditConnection(31071)     ] = 9;
            optionsInitialized[                AddinLayout.EditConnection(31092)       ] = 10;
            optionsInitialized[ AddinLayout.EditConnection(31109)                     ] = 11;
            optionsInitialized[             AddinLayout.EditConnection(31118)     ] = 12;
            // Argument 31129 is passed again at position 140 further down. If EditConnection
            // returns equal strings for equal arguments, that later assignment replaces this
            // value, and a lookup of that string gives 140 rather than 13.
            optionsInitialized[               AddinLayout.EditConnection(31129)         ] = 13;
            optionsInitialized[               AddinLayout.EditConnection(31142)         ] = 14;
            optionsInitialized[             AddinLayout.EditConnection(31155)         ] = 15;
            optionsInitialized[              AddinLayout.EditConnection(31166)   ] = 16;
            optionsInitialized[             AddinLayout.EditConnection(31175)       ] = 17;
            optionsInitialized[               AddinLayout.EditConnection(31182)       ] = 18;
            optionsInitialized[                AddinLayout.EditConnection(31189)   ] = 19;
            optionsInitialized[                AddinLayout.EditConnection(31200)    ] = 20;
            optionsInitialized[ AddinLayout.EditConnection(31209)       ] = 21;
            optionsInitialized[           AddinLayout.EditConnection(31218)       ] = 22;
            optionsInitialized[    AddinLayout.EditConnection(31225)  ] = 23;
            optionsInitialized[   AddinLayout.EditConnection(31236)  ] = 24;
            optionsInitialized[    AddinLayout.EditConnection(31247)       ] = 25;
            optionsInitialized[     AddinLayout.EditConnection(31256)       ] = 26;
            optionsInitialized[AddinLayout.EditConnection(31267)       ] = 27;
            optionsInitialized[            AddinLayout.EditConnection(31286)       ] = 28;
            optionsInitialized[    AddinLayout.EditConnection(31295)       ] = 29;
            optionsInitialized[   AddinLayout.EditConnection(31306)       ] = 30;
            optionsInitialized[AddinLayout.EditConnection(31321)             ] = 31;
            optionsInitialized[               AddinLayout.EditConnection(31338)        ] = 32;
            // From here through position 59 the arguments mostly rise by 3 per statement. The
            // stored value still comes only from each statement's place in the sequence, so
            // reordering these statements changes the map even though every argument stays the
            // same.
            optionsInitialized[                       AddinLayout.EditConnection(31343)] = 33;
            optionsInitialized[                       AddinLayout.EditConnection(31346)] = 34;
            optionsInitialized[                       AddinLayout.EditConnection(31349)] = 35;
            optionsInitialized[                       AddinLayout.EditConnection(31352)] = 36;
            optionsInitialized[                       AddinLayout.EditConnection(31355)] = 37;
            optionsInitialized[                       AddinLayout.EditConnection(31358)] = 38;
            optionsInitialized[                       AddinLayout.EditConnection(31361)] = 39;
            // Argument 166 breaks the run of five-digit arguments around it. It still receives
            // position 40, because values follow statement order, not argument order.
            optionsInitialized[                         AddinLayout.EditConnection(166)] = 40;
            optionsInitialized[                       AddinLayout.EditConnection(31364)] = 41;
            optionsInitialized[                       AddinLayout.EditConnection(31367)] = 42;
            optionsInitialized[                  AddinLayout.EditConnection(31370)     ] = 43;
            optionsInitialized[                AddinLayout.EditConnection(31373)     ] = 44;
            optionsInitialized[                       AddinLayout.EditConnection(31376)] = 45;
            optionsInitialized[                       AddinLayout.EditConnection(31379)] = 46;
            optionsInitialized[                       AddinLayout.EditConnection(31382)] = 47;
            optionsInitialized[                       AddinLayout.EditConnection(31385)] = 48;
            optionsInitialized[                       AddinLayout.EditConnection(31388)] = 49;
            optionsInitialized[                       AddinLayout.EditConnection(31391)] = 50;
            optionsInitialized[                       AddinLayout.EditConnection(31394)] = 51;
            optionsInitialized[                       AddinLayout.EditConnection(31397)] = 52;
            optionsInitialized[                       AddinLayout.EditConnection(31400)] = 53;
            // Like 166 above, argument 163 sits outside the neighbouring range and gets position
            // 54 only from where this statement falls.
            optionsInitialized[                         AddinLayout.EditConnection(163)] = 54;
            optionsInitialized[                       AddinLayout.EditConnection(31403)] = 55;
            optionsInitialized[                       AddinLayout.EditConnection(31406)] = 56;
            optionsInitialized[                       AddinLayout.EditConnection(31409)] = 57;
            optionsInitialized[                       AddinLayout.EditConnection(31412)] = 58;
            optionsInitialized[                       AddinLayout.EditConnection(31415)] = 59;
            // From here the gaps between arguments are irregular again. Positions still count up
            // by exactly one per statement, however far apart the arguments are.
            optionsInitialized[      AddinLayout.EditConnection(31438)            ] = 60;
            optionsInitialized[ AddinLayout.EditConnection(31457)       ] = 61;
            optionsInitialized[           AddinLayout.EditConnection(31482)       ] = 62;
            optionsInitialized[      AddinLayout.EditConnection(31505)       ] = 63;
            optionsInitialized[          AddinLayout.EditConnection(32229)       ] = 64;
            optionsInitialized[    AddinLayout.EditConnection(31545)       ] = 65;
            optionsInitialized[           AddinLayout.EditConnection(31548)       ] = 66;
            optionsInitialized[      AddinLayout.EditConnection(31551)       ] = 67;
            optionsInitialized[AddinLayout.EditConnection(31554)           ] = 68;
            optionsInitialized[  AddinLayout.EditConnection(31557)       ] = 69;
            optionsInitialized[      AddinLayout.EditConnection(31560)       ] = 70;
            optionsInitialized[     AddinLayout.EditConnection(31563)       ] = 71;
            optionsInitialized[    AddinLayout.EditConnection(31566)       ] = 72;
            optionsInitialized[       AddinLayout.EditConnection(31569)       ] = 73;
            optionsInitialized[      AddinLayout.EditConnection(31572)       ] = 74;
            optionsInitialized[   AddinLayout.EditConnection(31575)       ] = 75;
            optionsInitialized[        AddinLayout.EditConnection(31578)       ] = 76;
            optionsInitialized[      AddinLayout.EditConnection(31581)       ] = 77;
            optionsInitialized[     AddinLayout.EditConnection(31584)       ] = 78;
            optionsInitialized[                  AddinLayout.EditConnection(31587)    ] = 79;
            optionsInitialized[                 AddinLayout.EditConnection(31590)      ] = 80;
            optionsInitialized[    AddinLayout.EditConnection(31593)        ] = 81;
            optionsInitialized[    AddinLayout.EditConnection(31596)  ] = 82;
            optionsInitialized[        AddinLayout.EditConnection(31599)   ] = 83;
            optionsInitialized[   AddinLayout.EditConnection(31602)    ] = 84;
            optionsInitialized[   AddinLayout.EditConnection(31605)    ] = 85;
            optionsInitialized[       AddinLayout.EditConnection(31608)    ] = 86;
            optionsInitialized[        AddinLayout.EditConnection(31611)   ] = 87;
            optionsInitialized[                     AddinLayout.EditConnection(31614)] = 88;
            optionsInitialized[                     AddinLayout.EditConnection(31617)] = 89;
            optionsInitialized[                    AddinLayout.EditConnection(31620) ] = 90;
            optionsInitialized[                    AddinLayout.EditConnection(31623) ] = 91;
            optionsInitialized[                AddinLayout.EditConnection(31642)     ] = 92;
            optionsInitialized[                AddinLayout.EditConnection(31649)     ] = 93;
            optionsInitialized[            AddinLayout.EditConnection(31670) ] = 94;
            // Argument 32041 first appears here with position 95. It is passed again at positions
            // 97, 109, 111, 112, 117 and 125. If every call with 32041 returns the same string,
            // each later statement overwrites the value and the final lookup gives 125.
            optionsInitialized[              AddinLayout.EditConnection(32041) ] = 95;
            // Argument 38015 lies well above every other argument in the list. Its entry still
            // gets position 96 purely from its place in the sequence.
            optionsInitialized[      AddinLayout.EditConnection(38015) ] = 96;
            // Second use of argument 32041. If the returned strings are equal, this replaces 95
            // with 97.
            optionsInitialized[            AddinLayout.EditConnection(32041) ] = 97;
            optionsInitialized[           AddinLayout.EditConnection(32054) ] = 98;
            optionsInitialized[AddinLayout.EditConnection(31762)  ] = 99;
            optionsInitialized[        AddinLayout.EditConnection(32083)] = 100;
            optionsInitialized[   AddinLayout.EditConnection(32164)   ] = 101;
            optionsInitialized[ AddinLayout.EditConnection(31961)   ] = 102;
            optionsInitialized[      AddinLayout.EditConnection(31974)   ] = 103;
            optionsInitialized[         AddinLayout.EditConnection(32251)   ] = 104;
            optionsInitialized[             AddinLayout.EditConnection(32181)   ] = 105;
            optionsInitialized[        AddinLayout.EditConnection(33275)        ] = 106;
            optionsInitialized[  AddinLayout.EditConnection(31882)  ] = 107;
            optionsInitialized[     AddinLayout.EditConnection(32483) ] = 108;
            // Another use of 32041. If the returned strings are equal, this moves the value to
            // 109, and later statements move it again.
            optionsInitialized[       AddinLayout.EditConnection(32041) ] = 109;
            optionsInitialized[        AddinLayout.EditConnection(33388) ] = 110;
            optionsInitialized[          AddinLayout.EditConnection(32041) ] = 111;
            optionsInitialized[           AddinLayout.EditConnection(32041) ] = 112;
            optionsInitialized[       AddinLayout.EditConnection(31526) ] = 113;
            // Argument 31031 lies below its neighbours. Its entry is position 114 only because of
            // where it sits in the sequence.
            optionsInitialized[                      AddinLayout.EditConnection(31031)] = 114;
            optionsInitialized[      AddinLayout.EditConnection(31830)  ] = 115;
            optionsInitialized[         AddinLayout.EditConnection(32108)   ] = 116;
            optionsInitialized[         AddinLayout.EditConnection(32041) ] = 117;
            optionsInitialized[      AddinLayout.EditConnection(31948) ] = 118;
            optionsInitialized[      AddinLayout.EditConnection(32416)     ] = 119;
            optionsInitialized[   AddinLayout.EditConnection(32272)    ] = 120;
            optionsInitialized[   AddinLayout.EditConnection(32636)    ] = 121;
            optionsInitialized[ AddinLayout.EditConnection(33740)  ] = 122;
            optionsInitialized[  AddinLayout.EditConnection(31909)  ] = 123;
            optionsInitialized[      AddinLayout.EditConnection(32561)   ] = 124;
            // Last assignment with argument 32041. If the returned strings are equal, 125 is the
            // value that remains for that key.
            optionsInitialized[       AddinLayout.EditConnection(32041) ] = 125;
            optionsInitialized[   AddinLayout.EditConnection(33853)  ] = 126;
            optionsInitialized[       AddinLayout.EditConnection(33369)        ] = 127;
            optionsInitialized[     AddinLayout.EditConnection(31691)        ] = 128;
            optionsInitialized[     AddinLayout.EditConnection(31712)        ] = 129;
            optionsInitialized[    AddinLayout.EditConnection(31721)        ] = 130;
            optionsInitialized[  AddinLayout.EditConnection(31790)      ] = 131;
            optionsInitialized[       AddinLayout.EditConnection(31755)           ] = 132;
            optionsInitialized[       AddinLayout.EditConnection(32741)           ] = 133;
            optionsInitialized[     AddinLayout.EditConnection(31775)         ] = 134;
            optionsInitialized[        AddinLayout.EditConnection(32326)          ] = 135;
            optionsInitialized[  AddinLayout.EditConnection(32917)        ] = 136;
            optionsInitialized[      AddinLayout.EditConnection(32434)          ] = 137;
            optionsInitialized[     AddinLayout.EditConnection(31855)            ] = 138;
            optionsInitialized[     AddinLayout.EditConnection(32610)              ] = 139;
            // Second use of argument 31129, first seen at position 13. If the returned strings are
            // equal, this statement wins and the lookup yields 140.
            optionsInitialized[        AddinLayout.EditConnection(31129)          ] = 140;
            // From position 141 to the end, no argument repeats one used earlier in the list. So
            // if equal arguments give equal strings, none of these positions is later overwritten
            // by a repeated argument.
            optionsInitialized[                        AddinLayout.EditConnection(32834)] = 141;
            optionsInitialized[                        AddinLayout.EditConnection(32283)] = 142;
            optionsInitialized[                        AddinLayout.EditConnection(32760)] = 143;
            optionsInitialized[                        AddinLayout.EditConnection(32677)] = 144;
            optionsInitialized[                        AddinLayout.EditConnection(32811)] = 145;
            optionsInitialized[                        AddinLayout.EditConnection(32890)] = 146;
            optionsInitialized[                        AddinLayout.EditConnection(32240)] = 147;
            optionsInitialized[                        AddinLayout.EditConnection(32631)] = 148;
            optionsInitialized[                        AddinLayout.EditConnection(32022)] = 149;
            optionsInitialized[                        AddinLayout.EditConnection(31993)] = 150;
            optionsInitialized[                        AddinLayout.EditConnection(32352)] = 151;
            optionsInitialized[                        AddinLayout.EditConnection(32587)] = 152;
            optionsInitialized[                        AddinLayout.EditConnection(32488)] = 153;
            optionsInitialized[                        AddinLayout.EditConnection(32135)] = 154;
            optionsInitialized[                        AddinLayout.EditConnection(32707)] = 155;
            optionsInitialized[                        AddinLayout.EditConnection(32662)] = 156;
            optionsInitialized[                        AddinLayout.EditConnection(32784)] = 157;
            optionsInitialized[                        AddinLayout.EditConnection(32204)] = 158;
            // The arguments in this tail are not in ascending order either. To find the value for
            // a given argument, count its statement's position from 0 at the first assignment.
            // Here, EditConnection(32991) maps to 159.
            optionsInitialized[                        AddinLayout.EditConnection(32991)] = 159;
            optionsInitialized[                        AddinLayout.EditConnection(32936)] = 160;
            optionsInitialized[                        AddinLayout.EditConnection(32949)] = 161;
            optionsInitialized[                        AddinLayout.EditConnection(33015)] = 162;
            optionsInitialized[                        AddinLayout.EditConnection(32972)] = 163;
            optionsInitialized[                        AddinLayout.EditConnection(33004)] = 164;
            optionsInitialized[                        AddinLayout.EditConnection(32429)] = 165;
            optionsInitialized[                        AddinLayout.EditConnection(33028)] = 166;
            optionsInitialized[                        AddinLayout.EditConnection(33100)] = 167;
            optionsInitialized[                        AddinLayout.EditConnection(33045)] = 168;
            optionsInitialized[                        AddinLayout.EditConnection(33058)] = 169;
            optionsInitialized[                        AddinLayout.EditConnection(33081)] = 170;
            optionsInitialized[                        AddinLayout.EditConnection(33168)] = 171;
            optionsInitialized[                        AddinLayout.EditConnection(33113)] = 172;
            optionsInitialized[                        AddinLayout.EditConnection(33126)] = 173;
            optionsInitialized[                        AddinLayout.EditConnection(33149)] = 174;
            optionsInitialized[                        AddinLayout.EditConnection(32655)] = 175;
            optionsInitialized[                        AddinLayout.EditConnection(33181)] = 176;
            optionsInitialized[                        AddinLayout.EditConnection(33249)] = 177;
            optionsInitialized[                        AddinLayout.EditConnection(33194)] = 178;
            optionsInitialized[                        AddinLayout.EditConnection(33207)] = 179;
            optionsInitialized[                        AddinLayout.EditConnection(33262)] = 180;
            optionsInitialized[                        AddinLayout.EditConnection(33230)] = 181;
            optionsInitialized[                        AddinLayout.EditConnection(32873)] = 182;
            optionsInitialized[                        AddinLayout.EditConnection(32470)] = 183;
            optionsInitialized[                        AddinLayout.EditConnection(33343)] = 184;
            optionsInitialized[                        AddinLayout.EditConnection(33288)] = 185;
            optionsInitialized[                        AddinLayout.EditConnection(33301)] = 186;
            optionsInitialized[                        AddinLayout.EditConnection(33324)] = 187;
            optionsInitialized[                        AddinLayout.EditConnection(33356)] = 188;
            // Position 189 comes from argument 32696, which is lower than the arguments just
            // before and after it. The stored value again depends only on statement order.
            optionsInitialized[                        AddinLayout.EditConnection(32696)] = 189;
            optionsInitialized[                        AddinLayout.EditConnection(32566)] = 190;
            optionsInitialized[                        AddinLayout.EditConnection(33456)] = 191;
            optionsInitialized[                        AddinLayout.EditConnection(33401)] = 192;
            optionsInitialized[                        AddinLayout.EditConnection(33414)] = 193;
            optionsInitialized[                        AddinLayout.EditConnection(33480)] = 194;
            optionsInitialized[                        AddinLayout.EditConnection(33437)] = 195;
            optionsInitialized[                        AddinLayout.EditConnection(33469)] = 196;
            optionsInitialized[                        AddinLayout.EditConnection(32513)] = 197;
            optionsInitialized[                        AddinLayout.EditConnection(33493)] = 198;
            optionsInitialized[                        AddinLayout.EditConnection(33565)] = 199;
            optionsInitialized[                        AddinLayout.EditConnection(33510)] = 200;
            optionsInitialized[                        AddinLayout.EditConnection(33523)] = 201;
            optionsInitialized[                        AddinLayout.EditConnection(33546)] = 202;
            optionsInitialized[                        AddinLayout.EditConnection(33633)] = 203;
            optionsInitialized[                        AddinLayout.EditConnection(33578)] = 204;
            optionsInitialized[                        AddinLayout.EditConnection(33591)] = 205;
            optionsInitialized[                        AddinLayout.EditConnection(33614)] = 206;
            optionsInitialized[                        AddinLayout.EditConnection(32866)] = 207;
            optionsInitialized[                        AddinLayout.EditConnection(33646)] = 208;
            optionsInitialized[                        AddinLayout.EditConnection(33714)] = 209;
            optionsInitialized[                        AddinLayout.EditConnection(33659)] = 210;
            optionsInitialized[                        AddinLayout.EditConnection(33672)] = 211;
            optionsInitialized[                        AddinLayout.EditConnection(33727)] = 212;
            optionsInitialized[                        AddinLayout.EditConnection(33695)] = 213;
            optionsInitialized[                        AddinLayout.EditConnection(32728)] = 214;
            optionsInitialized[                        AddinLayout.EditConnection(32548)] = 215;
            optionsInitialized[                        AddinLayout.EditConnection(33808)] = 216;
            optionsInitialized[                        AddinLayout.EditConnection(33753)] = 217;
            optionsInitialized[                        AddinLayout.EditConnection(33766)] = 218;
            optionsInitialized[                        AddinLayout.EditConnection(33789)] = 219;
            optionsInitialized[                        AddinLayout.EditConnection(33821)] = 220;
            optionsInitialized[                        AddinLayout.EditConnection(32773)] = 221;
            // Final entry, so the largest value stored is 222. With 223 assignments and arguments
            // 32041 and 31129 repeated, the map holds at most 216 keys if equal arguments yield
            // equal strings. In that case, no lookup returns 13, 95, 97, 109, 111, 112 or 117.
            optionsInitialized[                        AddinLayout.EditConnection(33834)] = 222;
        }
    }
}
