/*
 * Builds a lookup from strings to small integers. EnableImage allocates a new Dictionary<string,
 * int> in the static field messageAvailable and fills it with 223 indexer assignments. Each key
 * comes from BuilderSettings.HideMenu with an integer argument, and the values run from 0 to 222
 * in the order the lines appear. The method is static and writes only that shared field, so every
 * call replaces the whole table with a freshly built one, and code elsewhere in the partial class
 * reads whichever instance was assigned last. Keys use the default ordinal, case-sensitive string
 * comparer, so a lookup must match a returned string exactly.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ProjectDictionary : ActivityType
    {
        /// <summary>
        /// Takes no input and returns nothing; its only result is the table left in
        /// messageAvailable. Entries are written straight into the dictionary held by the field,
        /// one at a time, so the table has all its entries only after the last assignment at the
        /// bottom has run.
        /// </summary>
        static void EnableImage()
        {
            // Assigning a new instance instead of clearing the old one means a reference taken
            // from an earlier call keeps its old contents. The parameterless constructor gives the
            // default comparer and a capacity that grows as the assignments land.
            messageAvailable = new Dictionary<string, int>();
            // Every entry uses the indexer setter, not Add. An unseen key is inserted, and a key
            // already present has its value overwritten instead of causing an ArgumentException. A
            // null returned by HideMenu would still throw ArgumentNullException here, because
            // Dictionary keys cannot be null.
            messageAvailable[BuilderSettings.HideMenu(30922)] = 0;
            messageAvailable[BuilderSettings.HideMenu(30933)] = 1;
            // Values rise by exactly one per line. The value stored for a key is therefore its
            // line's position in this list counting from zero, unless a later line reuses the same
            // key and replaces it.
            messageAvailable[BuilderSettings.HideMenu(30946)] = 2;
            messageAvailable[BuilderSettings.HideMenu(30963)] = 3;
            messageAvailable[BuilderSettings.HideMenu(30984)] = 4;
            messageAvailable[BuilderSettings.HideMenu(30997)] = 5;
            messageAvailable[BuilderSettings.HideMenu(31012)] = 6;
            messageAvailable[BuilderSettings.HideMenu(31807)] = 7;
            messageAvailable[BuilderSettings.HideMenu(31052)] = 8;
            messageAvailable[BuilderSettings.HideMenu(31071)] = 9;
            messageAvailable[BuilderSettings.HideMenu(31092)] = 10;
            messageAvailable[BuilderSettings.HideMenu(31109)] = 11;
            messageAvailable[BuilderSettings.HideMenu(31118)] = 12;
            messageAvailable[BuilderSettings.HideMenu(31129)] = 13;
            messageAvailable[BuilderSettings.HideMenu(31142)] = 14;
            messageAvailable[BuilderSettings.HideMenu(31155)] = 15;
            messageAvailable[BuilderSettings.HideMenu(31166)] = 16;
            messageAvailable[BuilderSettings.HideMenu(31175)] = 17;
            messageAvailable[BuilderSettings.HideMenu(31182)] = 18;
            messageAvailable[BuilderSettings.HideMenu(31189)] = 19;
            messageAvailable[BuilderSettings.HideMenu(31200)] = 20;
            messageAvailable[BuilderSettings.HideMenu(31209)] = 21;
            messageAvailable[BuilderSettings.HideMenu(31218)] = 22;
            messageAvailable[BuilderSettings.HideMenu(31225)] = 23;
            messageAvailable[BuilderSettings.HideMenu(31236)] = 24;
            messageAvailable[BuilderSettings.HideMenu(31247)] = 25;
            messageAvailable[BuilderSettings.HideMenu(31256)] = 26;
            messageAvailable[BuilderSettings.HideMenu(31267)] = 27;
            messageAvailable[BuilderSettings.HideMenu(31286)] = 28;
            messageAvailable[BuilderSettings.HideMenu(31295)] = 29;
            messageAvailable[BuilderSettings.HideMenu(31306)] = 30;
            messageAvailable[BuilderSettings.HideMenu(31321)] = 31;
            messageAvailable[BuilderSettings.HideMenu(31338)] = 32;
            // From here the HideMenu arguments step by three (31343, 31346, … 31361). The value
            // still goes up by one per line, so a value reflects list position and not the size of
            // the argument.
            messageAvailable[BuilderSettings.HideMenu(31343)] = 33;
            messageAvailable[BuilderSettings.HideMenu(31346)] = 34;
            messageAvailable[BuilderSettings.HideMenu(31349)] = 35;
            messageAvailable[BuilderSettings.HideMenu(31352)] = 36;
            messageAvailable[BuilderSettings.HideMenu(31355)] = 37;
            messageAvailable[BuilderSettings.HideMenu(31358)] = 38;
            messageAvailable[BuilderSettings.HideMenu(31361)] = 39;
            // A much smaller argument interrupts the run of arguments here, yet the value simply
            // continues at 40. Nothing in this method ties a value to its argument beyond where
            // the line sits in the sequence.
            messageAvailable[BuilderSettings.HideMenu(166)] = 40;
            messageAvailable[BuilderSettings.HideMenu(31364)] = 41;
            messageAvailable[BuilderSettings.HideMenu(31367)] = 42;
            messageAvailable[BuilderSettings.HideMenu(31370)] = 43;
            messageAvailable[BuilderSettings.HideMenu(31373)] = 44;
            messageAvailable[BuilderSettings.HideMenu(31376)] = 45;
            messageAvailable[BuilderSettings.HideMenu(31379)] = 46;
            messageAvailable[BuilderSettings.HideMenu(31382)] = 47;
            messageAvailable[BuilderSettings.HideMenu(31385)] = 48;
            messageAvailable[BuilderSettings.HideMenu(31388)] = 49;
            messageAvailable[BuilderSettings.HideMenu(31391)] = 50;
            messageAvailable[BuilderSettings.HideMenu(31394)] = 51;
            messageAvailable[BuilderSettings.HideMenu(31397)] = 52;
            messageAvailable[BuilderSettings.HideMenu(31400)] = 53;
            // Same shape as the break at value 40. The step-by-three run pauses for one smaller
            // argument at value 54, and the values carry on unbroken afterwards.
            messageAvailable[BuilderSettings.HideMenu(163)] = 54;
            messageAvailable[BuilderSettings.HideMenu(31403)] = 55;
            messageAvailable[BuilderSettings.HideMenu(31406)] = 56;
            messageAvailable[BuilderSettings.HideMenu(31409)] = 57;
            messageAvailable[BuilderSettings.HideMenu(31412)] = 58;
            messageAvailable[BuilderSettings.HideMenu(31415)] = 59;
            messageAvailable[BuilderSettings.HideMenu(31438)] = 60;
            messageAvailable[BuilderSettings.HideMenu(31457)] = 61;
            messageAvailable[BuilderSettings.HideMenu(31482)] = 62;
            messageAvailable[BuilderSettings.HideMenu(31505)] = 63;
            messageAvailable[BuilderSettings.HideMenu(32229)] = 64;
            // Another step-by-three run starts here, from 31545 to 31623 for values 65 through 91.
            // Inserting or removing a line anywhere above shifts the value of every later key
            // unless the literals are renumbered by hand.
            messageAvailable[BuilderSettings.HideMenu(31545)] = 65;
            messageAvailable[BuilderSettings.HideMenu(31548)] = 66;
            messageAvailable[BuilderSettings.HideMenu(31551)] = 67;
            messageAvailable[BuilderSettings.HideMenu(31554)] = 68;
            messageAvailable[BuilderSettings.HideMenu(31557)] = 69;
            messageAvailable[BuilderSettings.HideMenu(31560)] = 70;
            messageAvailable[BuilderSettings.HideMenu(31563)] = 71;
            messageAvailable[BuilderSettings.HideMenu(31566)] = 72;
            messageAvailable[BuilderSettings.HideMenu(31569)] = 73;
            messageAvailable[BuilderSettings.HideMenu(31572)] = 74;
            messageAvailable[BuilderSettings.HideMenu(31575)] = 75;
            messageAvailable[BuilderSettings.HideMenu(31578)] = 76;
            messageAvailable[BuilderSettings.HideMenu(31581)] = 77;
            messageAvailable[BuilderSettings.HideMenu(31584)] = 78;
            messageAvailable[BuilderSettings.HideMenu(31587)] = 79;
            messageAvailable[BuilderSettings.HideMenu(31590)] = 80;
            messageAvailable[BuilderSettings.HideMenu(31593)] = 81;
            messageAvailable[BuilderSettings.HideMenu(31596)] = 82;
            messageAvailable[BuilderSettings.HideMenu(31599)] = 83;
            messageAvailable[BuilderSettings.HideMenu(31602)] = 84;
            messageAvailable[BuilderSettings.HideMenu(31605)] = 85;
            messageAvailable[BuilderSettings.HideMenu(31608)] = 86;
            messageAvailable[BuilderSettings.HideMenu(31611)] = 87;
            messageAvailable[BuilderSettings.HideMenu(31614)] = 88;
            messageAvailable[BuilderSettings.HideMenu(31617)] = 89;
            messageAvailable[BuilderSettings.HideMenu(31620)] = 90;
            messageAvailable[BuilderSettings.HideMenu(31623)] = 91;
            messageAvailable[BuilderSettings.HideMenu(31642)] = 92;
            messageAvailable[BuilderSettings.HideMenu(31649)] = 93;
            messageAvailable[BuilderSettings.HideMenu(31670)] = 94;
            // The argument 32041 first appears here with value 95 and comes back at values 97,
            // 109, 111, 112, 117 and 125. Suppose HideMenu returns equal strings for equal
            // arguments. Then each later assignment overwrites this one, and the key ends up
            // mapped to 125.
            messageAvailable[BuilderSettings.HideMenu(32041)] = 95;
            messageAvailable[BuilderSettings.HideMenu(38015)] = 96;
            // Second use of 32041. Under the same condition as above, this replaces the 95 stored
            // two lines earlier with 97, and the dictionary's entry count does not grow.
            messageAvailable[BuilderSettings.HideMenu(32041)] = 97;
            messageAvailable[BuilderSettings.HideMenu(32054)] = 98;
            messageAvailable[BuilderSettings.HideMenu(31762)] = 99;
            messageAvailable[BuilderSettings.HideMenu(32083)] = 100;
            messageAvailable[BuilderSettings.HideMenu(32164)] = 101;
            messageAvailable[BuilderSettings.HideMenu(31961)] = 102;
            messageAvailable[BuilderSettings.HideMenu(31974)] = 103;
            messageAvailable[BuilderSettings.HideMenu(32251)] = 104;
            messageAvailable[BuilderSettings.HideMenu(32181)] = 105;
            messageAvailable[BuilderSettings.HideMenu(33275)] = 106;
            messageAvailable[BuilderSettings.HideMenu(31882)] = 107;
            messageAvailable[BuilderSettings.HideMenu(32483)] = 108;
            // From about this point the arguments no longer rise in order, so scanning by argument
            // will not show whether an argument has already been used. Repeats can only be found
            // by comparing against every earlier line.
            messageAvailable[BuilderSettings.HideMenu(32041)] = 109;
            messageAvailable[BuilderSettings.HideMenu(33388)] = 110;
            messageAvailable[BuilderSettings.HideMenu(32041)] = 111;
            messageAvailable[BuilderSettings.HideMenu(32041)] = 112;
            messageAvailable[BuilderSettings.HideMenu(31526)] = 113;
            messageAvailable[BuilderSettings.HideMenu(31031)] = 114;
            messageAvailable[BuilderSettings.HideMenu(31830)] = 115;
            messageAvailable[BuilderSettings.HideMenu(32108)] = 116;
            messageAvailable[BuilderSettings.HideMenu(32041)] = 117;
            messageAvailable[BuilderSettings.HideMenu(31948)] = 118;
            messageAvailable[BuilderSettings.HideMenu(32416)] = 119;
            messageAvailable[BuilderSettings.HideMenu(32272)] = 120;
            messageAvailable[BuilderSettings.HideMenu(32636)] = 121;
            messageAvailable[BuilderSettings.HideMenu(33740)] = 122;
            messageAvailable[BuilderSettings.HideMenu(31909)] = 123;
            messageAvailable[BuilderSettings.HideMenu(32561)] = 124;
            // Last line that passes 32041. Under the condition noted at its first use, it fixes
            // that key's final value at 125, and a lookup made after EnableImage returns yields
            // 125 rather than any earlier value.
            messageAvailable[BuilderSettings.HideMenu(32041)] = 125;
            messageAvailable[BuilderSettings.HideMenu(33853)] = 126;
            messageAvailable[BuilderSettings.HideMenu(33369)] = 127;
            messageAvailable[BuilderSettings.HideMenu(31691)] = 128;
            messageAvailable[BuilderSettings.HideMenu(31712)] = 129;
            messageAvailable[BuilderSettings.HideMenu(31721)] = 130;
            messageAvailable[BuilderSettings.HideMenu(31790)] = 131;
            messageAvailable[BuilderSettings.HideMenu(31755)] = 132;
            messageAvailable[BuilderSettings.HideMenu(32741)] = 133;
            messageAvailable[BuilderSettings.HideMenu(31775)] = 134;
            messageAvailable[BuilderSettings.HideMenu(32326)] = 135;
            messageAvailable[BuilderSettings.HideMenu(32917)] = 136;
            messageAvailable[BuilderSettings.HideMenu(32434)] = 137;
            messageAvailable[BuilderSettings.HideMenu(31855)] = 138;
            messageAvailable[BuilderSettings.HideMenu(32610)] = 139;
            // The argument 31129 was already passed for value 13. If HideMenu gives the same
            // string both times, this line changes that key's value from 13 to 140. No key then
            // maps to 13.
            messageAvailable[BuilderSettings.HideMenu(31129)] = 140;
            messageAvailable[BuilderSettings.HideMenu(32834)] = 141;
            messageAvailable[BuilderSettings.HideMenu(32283)] = 142;
            messageAvailable[BuilderSettings.HideMenu(32760)] = 143;
            messageAvailable[BuilderSettings.HideMenu(32677)] = 144;
            messageAvailable[BuilderSettings.HideMenu(32811)] = 145;
            messageAvailable[BuilderSettings.HideMenu(32890)] = 146;
            messageAvailable[BuilderSettings.HideMenu(32240)] = 147;
            messageAvailable[BuilderSettings.HideMenu(32631)] = 148;
            messageAvailable[BuilderSettings.HideMenu(32022)] = 149;
            messageAvailable[BuilderSettings.HideMenu(31993)] = 150;
            messageAvailable[BuilderSettings.HideMenu(32352)] = 151;
            messageAvailable[BuilderSettings.HideMenu(32587)] = 152;
            messageAvailable[BuilderSettings.HideMenu(32488)] = 153;
            messageAvailable[BuilderSettings.HideMenu(32135)] = 154;
            messageAvailable[BuilderSettings.HideMenu(32707)] = 155;
            messageAvailable[BuilderSettings.HideMenu(32662)] = 156;
            messageAvailable[BuilderSettings.HideMenu(32784)] = 157;
            messageAvailable[BuilderSettings.HideMenu(32204)] = 158;
            // The values keep counting up one per line into the 150s and 160s while the arguments
            // jump around between about 32400 and 33100. The pairing of argument and value rests
            // only on the two literals written on the same line.
            messageAvailable[BuilderSettings.HideMenu(32991)] = 159;
            messageAvailable[BuilderSettings.HideMenu(32936)] = 160;
            messageAvailable[BuilderSettings.HideMenu(32949)] = 161;
            messageAvailable[BuilderSettings.HideMenu(33015)] = 162;
            messageAvailable[BuilderSettings.HideMenu(32972)] = 163;
            messageAvailable[BuilderSettings.HideMenu(33004)] = 164;
            messageAvailable[BuilderSettings.HideMenu(32429)] = 165;
            messageAvailable[BuilderSettings.HideMenu(33028)] = 166;
            messageAvailable[BuilderSettings.HideMenu(33100)] = 167;
            messageAvailable[BuilderSettings.HideMenu(33045)] = 168;
            messageAvailable[BuilderSettings.HideMenu(33058)] = 169;
            messageAvailable[BuilderSettings.HideMenu(33081)] = 170;
            messageAvailable[BuilderSettings.HideMenu(33168)] = 171;
            messageAvailable[BuilderSettings.HideMenu(33113)] = 172;
            messageAvailable[BuilderSettings.HideMenu(33126)] = 173;
            messageAvailable[BuilderSettings.HideMenu(33149)] = 174;
            messageAvailable[BuilderSettings.HideMenu(32655)] = 175;
            messageAvailable[BuilderSettings.HideMenu(33181)] = 176;
            messageAvailable[BuilderSettings.HideMenu(33249)] = 177;
            messageAvailable[BuilderSettings.HideMenu(33194)] = 178;
            messageAvailable[BuilderSettings.HideMenu(33207)] = 179;
            messageAvailable[BuilderSettings.HideMenu(33262)] = 180;
            messageAvailable[BuilderSettings.HideMenu(33230)] = 181;
            messageAvailable[BuilderSettings.HideMenu(32873)] = 182;
            messageAvailable[BuilderSettings.HideMenu(32470)] = 183;
            messageAvailable[BuilderSettings.HideMenu(33343)] = 184;
            messageAvailable[BuilderSettings.HideMenu(33288)] = 185;
            messageAvailable[BuilderSettings.HideMenu(33301)] = 186;
            messageAvailable[BuilderSettings.HideMenu(33324)] = 187;
            messageAvailable[BuilderSettings.HideMenu(33356)] = 188;
            // Values near 190 still follow line order. Reordering any two of these lines swaps the
            // values their keys receive, even though neither literal changed.
            messageAvailable[BuilderSettings.HideMenu(32696)] = 189;
            messageAvailable[BuilderSettings.HideMenu(32566)] = 190;
            messageAvailable[BuilderSettings.HideMenu(33456)] = 191;
            messageAvailable[BuilderSettings.HideMenu(33401)] = 192;
            messageAvailable[BuilderSettings.HideMenu(33414)] = 193;
            messageAvailable[BuilderSettings.HideMenu(33480)] = 194;
            messageAvailable[BuilderSettings.HideMenu(33437)] = 195;
            messageAvailable[BuilderSettings.HideMenu(33469)] = 196;
            messageAvailable[BuilderSettings.HideMenu(32513)] = 197;
            messageAvailable[BuilderSettings.HideMenu(33493)] = 198;
            messageAvailable[BuilderSettings.HideMenu(33565)] = 199;
            messageAvailable[BuilderSettings.HideMenu(33510)] = 200;
            messageAvailable[BuilderSettings.HideMenu(33523)] = 201;
            messageAvailable[BuilderSettings.HideMenu(33546)] = 202;
            messageAvailable[BuilderSettings.HideMenu(33633)] = 203;
            messageAvailable[BuilderSettings.HideMenu(33578)] = 204;
            messageAvailable[BuilderSettings.HideMenu(33591)] = 205;
            messageAvailable[BuilderSettings.HideMenu(33614)] = 206;
            messageAvailable[BuilderSettings.HideMenu(32866)] = 207;
            messageAvailable[BuilderSettings.HideMenu(33646)] = 208;
            messageAvailable[BuilderSettings.HideMenu(33714)] = 209;
            messageAvailable[BuilderSettings.HideMenu(33659)] = 210;
            messageAvailable[BuilderSettings.HideMenu(33672)] = 211;
            messageAvailable[BuilderSettings.HideMenu(33727)] = 212;
            messageAvailable[BuilderSettings.HideMenu(33695)] = 213;
            messageAvailable[BuilderSettings.HideMenu(32728)] = 214;
            messageAvailable[BuilderSettings.HideMenu(32548)] = 215;
            messageAvailable[BuilderSettings.HideMenu(33808)] = 216;
            messageAvailable[BuilderSettings.HideMenu(33753)] = 217;
            messageAvailable[BuilderSettings.HideMenu(33766)] = 218;
            messageAvailable[BuilderSettings.HideMenu(33789)] = 219;
            messageAvailable[BuilderSettings.HideMenu(33821)] = 220;
            messageAvailable[BuilderSettings.HideMenu(32773)] = 221;
            // The final assignment stores 222, the highest value. Assume HideMenu returns equal
            // strings exactly for equal arguments. The seven calls with 32041 and the two with
            // 31129 then collapse into two keys, so Count ends at 223 − 7 = 216 rather than 223.
            messageAvailable[BuilderSettings.HideMenu(33834)] = 222;
        }
    }
}
