/*
 * Builds two lookup tables that turn strings returned by FormInvoker.ViewDomain into small integer
 * indices. HideResource fills previousCancel and DetachConfig fills parentLock. Each creates a
 * fresh Dictionary<string, int> and then makes 223 writes whose values run from 0 to 222 in the
 * order written. Both methods pass ViewDomain the same arguments in the same order with the same
 * values. If ViewDomain returns equal strings for equal arguments, the two dictionaries end with
 * identical contents, yet they stay separate instances. Each method replaces its field outright,
 * so whatever dictionary the field held before is dropped.
 */
using System.Collections.Generic;
using System.Windows;
using MivaFen;
using Point = System.Windows.Point;

namespace SeldaZo
{
    internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Makes one ViewDomain call per line and stores that line's literal as the value for the
        /// returned string. A repeat call does not update the existing map. It allocates a new
        /// dictionary and calls ViewDomain all 223 times again. Code that kept a reference to the
        /// earlier dictionary goes on seeing the earlier instance.
        /// </summary>
        private static void HideResource()
        {
            // The field points at the new, empty dictionary before any entry is added. If a later
            // ViewDomain call throws, the method stops at that line. The same happens if the call
            // returns null, because Dictionary's indexer rejects a null key with
            // ArgumentNullException. In either case previousCancel keeps only the entries written
            // before the failure, not the old map.
            previousCancel = new Dictionary<string, int>();
            // Each line uses the indexer setter rather than Add, so a key that is already present
            // is overwritten instead of raising an exception. Example: after this line, looking up
            // the string that ViewDomain returned for 31891 yields 0, unless a later line produces
            // the same string.
            previousCancel[FormInvoker.ViewDomain(31891)] = 0;
            previousCancel[FormInvoker.ViewDomain(31902)] = 1;
            previousCancel[FormInvoker.ViewDomain(31915)] = 2;
            previousCancel[FormInvoker.ViewDomain(31932)] = 3;
            previousCancel[FormInvoker.ViewDomain(31953)] = 4;
            previousCancel[FormInvoker.ViewDomain(31966)] = 5;
            previousCancel[FormInvoker.ViewDomain(31981)] = 6;
            // Values follow write order, not the numeric order of the arguments. Index 7 takes
            // 32770, while the lines around it pass 31981 and 32021. Each value is a literal, so
            // moving a line renumbers nothing. The value a key ends with depends only on the last
            // line that writes that key.
            previousCancel[FormInvoker.ViewDomain(32770)] = 7;
            previousCancel[FormInvoker.ViewDomain(32021)] = 8;
            previousCancel[FormInvoker.ViewDomain(32040)] = 9;
            previousCancel[FormInvoker.ViewDomain(32061)] = 10;
            previousCancel[FormInvoker.ViewDomain(32078)] = 11;
            previousCancel[FormInvoker.ViewDomain(32087)] = 12;
            previousCancel[FormInvoker.ViewDomain(32098)] = 13;
            previousCancel[FormInvoker.ViewDomain(32111)] = 14;
            previousCancel[FormInvoker.ViewDomain(32124)] = 15;
            previousCancel[FormInvoker.ViewDomain(32135)] = 16;
            previousCancel[FormInvoker.ViewDomain(32144)] = 17;
            previousCancel[FormInvoker.ViewDomain(32151)] = 18;
            previousCancel[FormInvoker.ViewDomain(32158)] = 19;
            previousCancel[FormInvoker.ViewDomain(32169)] = 20;
            previousCancel[FormInvoker.ViewDomain(32178)] = 21;
            previousCancel[FormInvoker.ViewDomain(32187)] = 22;
            previousCancel[FormInvoker.ViewDomain(32194)] = 23;
            previousCancel[FormInvoker.ViewDomain(32205)] = 24;
            previousCancel[FormInvoker.ViewDomain(32216)] = 25;
            previousCancel[FormInvoker.ViewDomain(32225)] = 26;
            previousCancel[FormInvoker.ViewDomain(32236)] = 27;
            previousCancel[FormInvoker.ViewDomain(32255)] = 28;
            previousCancel[FormInvoker.ViewDomain(32264)] = 29;
            previousCancel[FormInvoker.ViewDomain(32275)] = 30;
            previousCancel[FormInvoker.ViewDomain(32290)] = 31;
            previousCancel[FormInvoker.ViewDomain(32307)] = 32;
            // From here the arguments mostly climb by 3 (32312, 32315, 32318 and so on), and the
            // values still rise by exactly one per line. The values are a position count, not
            // something worked out from the argument.
            previousCancel[FormInvoker.ViewDomain(32312)] = 33;
            previousCancel[FormInvoker.ViewDomain(32315)] = 34;
            previousCancel[FormInvoker.ViewDomain(32318)] = 35;
            previousCancel[FormInvoker.ViewDomain(32321)] = 36;
            previousCancel[FormInvoker.ViewDomain(32324)] = 37;
            previousCancel[FormInvoker.ViewDomain(32327)] = 38;
            previousCancel[FormInvoker.ViewDomain(32330)] = 39;
            // The dictionary only ever sees the string ViewDomain returns, never the number passed
            // in. So an argument far outside its neighbours' band, such as 166 here or 163 at
            // index 54, is stored the same way as any other.
            previousCancel[FormInvoker.ViewDomain(166)] = 40;
            previousCancel[FormInvoker.ViewDomain(32333)] = 41;
            previousCancel[FormInvoker.ViewDomain(32336)] = 42;
            previousCancel[FormInvoker.ViewDomain(32339)] = 43;
            previousCancel[FormInvoker.ViewDomain(32342)] = 44;
            previousCancel[FormInvoker.ViewDomain(32345)] = 45;
            previousCancel[FormInvoker.ViewDomain(32348)] = 46;
            previousCancel[FormInvoker.ViewDomain(32351)] = 47;
            previousCancel[FormInvoker.ViewDomain(32354)] = 48;
            previousCancel[FormInvoker.ViewDomain(32357)] = 49;
            previousCancel[FormInvoker.ViewDomain(32360)] = 50;
            previousCancel[FormInvoker.ViewDomain(32363)] = 51;
            previousCancel[FormInvoker.ViewDomain(32366)] = 52;
            previousCancel[FormInvoker.ViewDomain(32369)] = 53;
            previousCancel[FormInvoker.ViewDomain(163)] = 54;
            previousCancel[FormInvoker.ViewDomain(32372)] = 55;
            previousCancel[FormInvoker.ViewDomain(32375)] = 56;
            previousCancel[FormInvoker.ViewDomain(32378)] = 57;
            previousCancel[FormInvoker.ViewDomain(32381)] = 58;
            previousCancel[FormInvoker.ViewDomain(32384)] = 59;
            previousCancel[FormInvoker.ViewDomain(32407)] = 60;
            previousCancel[FormInvoker.ViewDomain(32426)] = 61;
            previousCancel[FormInvoker.ViewDomain(32451)] = 62;
            previousCancel[FormInvoker.ViewDomain(32474)] = 63;
            previousCancel[FormInvoker.ViewDomain(33192)] = 64;
            previousCancel[FormInvoker.ViewDomain(32514)] = 65;
            previousCancel[FormInvoker.ViewDomain(32517)] = 66;
            previousCancel[FormInvoker.ViewDomain(32520)] = 67;
            // Another out-of-sequence argument: 30634 sits between 32520 and 32523 and gets value
            // 68. Likewise, 31032 a few lines later gets 71.
            previousCancel[FormInvoker.ViewDomain(30634)] = 68;
            previousCancel[FormInvoker.ViewDomain(32523)] = 69;
            previousCancel[FormInvoker.ViewDomain(32526)] = 70;
            previousCancel[FormInvoker.ViewDomain(31032)] = 71;
            previousCancel[FormInvoker.ViewDomain(32529)] = 72;
            previousCancel[FormInvoker.ViewDomain(32532)] = 73;
            previousCancel[FormInvoker.ViewDomain(32535)] = 74;
            previousCancel[FormInvoker.ViewDomain(32538)] = 75;
            previousCancel[FormInvoker.ViewDomain(32541)] = 76;
            previousCancel[FormInvoker.ViewDomain(32544)] = 77;
            previousCancel[FormInvoker.ViewDomain(32547)] = 78;
            previousCancel[FormInvoker.ViewDomain(32550)] = 79;
            previousCancel[FormInvoker.ViewDomain(32553)] = 80;
            previousCancel[FormInvoker.ViewDomain(32556)] = 81;
            previousCancel[FormInvoker.ViewDomain(32559)] = 82;
            previousCancel[FormInvoker.ViewDomain(32562)] = 83;
            previousCancel[FormInvoker.ViewDomain(32565)] = 84;
            previousCancel[FormInvoker.ViewDomain(32568)] = 85;
            previousCancel[FormInvoker.ViewDomain(32571)] = 86;
            previousCancel[FormInvoker.ViewDomain(32574)] = 87;
            previousCancel[FormInvoker.ViewDomain(32577)] = 88;
            previousCancel[FormInvoker.ViewDomain(32580)] = 89;
            previousCancel[FormInvoker.ViewDomain(32583)] = 90;
            previousCancel[FormInvoker.ViewDomain(32586)] = 91;
            previousCancel[FormInvoker.ViewDomain(32605)] = 92;
            previousCancel[FormInvoker.ViewDomain(32612)] = 93;
            previousCancel[FormInvoker.ViewDomain(32633)] = 94;
            // First of seven writes that pass 33004. The same argument comes back for values 97,
            // 109, 111, 112, 117 and 125, and each of those writes replaces the one before it. If
            // ViewDomain yields the same string every time, this key finally maps to 125. None of
            // 95, 97, 109, 111, 112 or 117 then remains as a value anywhere in previousCancel.
            previousCancel[FormInvoker.ViewDomain(33004)] = 95;
            // 38978 is the largest argument in the table, and its entry is written once, with
            // value 96. It is not overwritten by any later line.
            previousCancel[FormInvoker.ViewDomain(38978)] = 96;
            previousCancel[FormInvoker.ViewDomain(33004)] = 97;
            previousCancel[FormInvoker.ViewDomain(33017)] = 98;
            previousCancel[FormInvoker.ViewDomain(32725)] = 99;
            previousCancel[FormInvoker.ViewDomain(33046)] = 100;
            previousCancel[FormInvoker.ViewDomain(33127)] = 101;
            previousCancel[FormInvoker.ViewDomain(32924)] = 102;
            previousCancel[FormInvoker.ViewDomain(32937)] = 103;
            previousCancel[FormInvoker.ViewDomain(33214)] = 104;
            previousCancel[FormInvoker.ViewDomain(33144)] = 105;
            previousCancel[FormInvoker.ViewDomain(34238)] = 106;
            previousCancel[FormInvoker.ViewDomain(32845)] = 107;
            previousCancel[FormInvoker.ViewDomain(33446)] = 108;
            previousCancel[FormInvoker.ViewDomain(33004)] = 109;
            previousCancel[FormInvoker.ViewDomain(34351)] = 110;
            previousCancel[FormInvoker.ViewDomain(33004)] = 111;
            // Two consecutive writes for the same 33004 argument. Trace: the key holds 109 after
            // the earlier line, 111 after the line before this one and 112 after this one. Later
            // lines for this argument still change it.
            previousCancel[FormInvoker.ViewDomain(33004)] = 112;
            previousCancel[FormInvoker.ViewDomain(32495)] = 113;
            previousCancel[FormInvoker.ViewDomain(32000)] = 114;
            previousCancel[FormInvoker.ViewDomain(32793)] = 115;
            previousCancel[FormInvoker.ViewDomain(33071)] = 116;
            previousCancel[FormInvoker.ViewDomain(33004)] = 117;
            previousCancel[FormInvoker.ViewDomain(32911)] = 118;
            previousCancel[FormInvoker.ViewDomain(33379)] = 119;
            previousCancel[FormInvoker.ViewDomain(33235)] = 120;
            previousCancel[FormInvoker.ViewDomain(33599)] = 121;
            previousCancel[FormInvoker.ViewDomain(34703)] = 122;
            previousCancel[FormInvoker.ViewDomain(32872)] = 123;
            previousCancel[FormInvoker.ViewDomain(33524)] = 124;
            // Last write for the 33004 argument, so with repeatable ViewDomain output the key's
            // stored value is 125. Lookups made after the method returns never see 95 for that
            // string.
            previousCancel[FormInvoker.ViewDomain(33004)] = 125;
            previousCancel[FormInvoker.ViewDomain(34816)] = 126;
            previousCancel[FormInvoker.ViewDomain(34332)] = 127;
            previousCancel[FormInvoker.ViewDomain(32654)] = 128;
            previousCancel[FormInvoker.ViewDomain(32675)] = 129;
            previousCancel[FormInvoker.ViewDomain(32684)] = 130;
            previousCancel[FormInvoker.ViewDomain(32753)] = 131;
            previousCancel[FormInvoker.ViewDomain(32718)] = 132;
            previousCancel[FormInvoker.ViewDomain(33704)] = 133;
            previousCancel[FormInvoker.ViewDomain(32738)] = 134;
            previousCancel[FormInvoker.ViewDomain(33289)] = 135;
            previousCancel[FormInvoker.ViewDomain(33880)] = 136;
            previousCancel[FormInvoker.ViewDomain(33397)] = 137;
            previousCancel[FormInvoker.ViewDomain(32818)] = 138;
            previousCancel[FormInvoker.ViewDomain(33573)] = 139;
            // Second write for 32098, which first appeared with value 13. Trace: the key maps to
            // 13 from that earlier line until this one, then to 140. Once the method finishes, a
            // lookup returns 140, and 13 is not stored under any key.
            previousCancel[FormInvoker.ViewDomain(32098)] = 140;
            previousCancel[FormInvoker.ViewDomain(33797)] = 141;
            previousCancel[FormInvoker.ViewDomain(33246)] = 142;
            previousCancel[FormInvoker.ViewDomain(33723)] = 143;
            previousCancel[FormInvoker.ViewDomain(33640)] = 144;
            previousCancel[FormInvoker.ViewDomain(33774)] = 145;
            previousCancel[FormInvoker.ViewDomain(33853)] = 146;
            previousCancel[FormInvoker.ViewDomain(33203)] = 147;
            previousCancel[FormInvoker.ViewDomain(33594)] = 148;
            previousCancel[FormInvoker.ViewDomain(32985)] = 149;
            previousCancel[FormInvoker.ViewDomain(32956)] = 150;
            previousCancel[FormInvoker.ViewDomain(33315)] = 151;
            previousCancel[FormInvoker.ViewDomain(33550)] = 152;
            previousCancel[FormInvoker.ViewDomain(33451)] = 153;
            previousCancel[FormInvoker.ViewDomain(33098)] = 154;
            previousCancel[FormInvoker.ViewDomain(33670)] = 155;
            previousCancel[FormInvoker.ViewDomain(33625)] = 156;
            previousCancel[FormInvoker.ViewDomain(33747)] = 157;
            // The writes from value 128 onward keep the same rule: one literal per line, rising by
            // one. The dictionary does not need its keys sorted, so the scattered order of the
            // arguments here has no effect on lookups.
            previousCancel[FormInvoker.ViewDomain(33167)] = 158;
            previousCancel[FormInvoker.ViewDomain(33954)] = 159;
            previousCancel[FormInvoker.ViewDomain(33899)] = 160;
            previousCancel[FormInvoker.ViewDomain(33912)] = 161;
            previousCancel[FormInvoker.ViewDomain(33978)] = 162;
            previousCancel[FormInvoker.ViewDomain(33935)] = 163;
            previousCancel[FormInvoker.ViewDomain(33967)] = 164;
            previousCancel[FormInvoker.ViewDomain(33392)] = 165;
            previousCancel[FormInvoker.ViewDomain(33991)] = 166;
            previousCancel[FormInvoker.ViewDomain(34063)] = 167;
            previousCancel[FormInvoker.ViewDomain(34008)] = 168;
            previousCancel[FormInvoker.ViewDomain(34021)] = 169;
            previousCancel[FormInvoker.ViewDomain(34044)] = 170;
            previousCancel[FormInvoker.ViewDomain(34131)] = 171;
            previousCancel[FormInvoker.ViewDomain(34076)] = 172;
            previousCancel[FormInvoker.ViewDomain(34089)] = 173;
            previousCancel[FormInvoker.ViewDomain(34112)] = 174;
            previousCancel[FormInvoker.ViewDomain(33618)] = 175;
            previousCancel[FormInvoker.ViewDomain(34144)] = 176;
            previousCancel[FormInvoker.ViewDomain(34212)] = 177;
            previousCancel[FormInvoker.ViewDomain(34157)] = 178;
            previousCancel[FormInvoker.ViewDomain(34170)] = 179;
            previousCancel[FormInvoker.ViewDomain(34225)] = 180;
            previousCancel[FormInvoker.ViewDomain(34193)] = 181;
            previousCancel[FormInvoker.ViewDomain(33836)] = 182;
            previousCancel[FormInvoker.ViewDomain(33433)] = 183;
            previousCancel[FormInvoker.ViewDomain(34306)] = 184;
            previousCancel[FormInvoker.ViewDomain(34251)] = 185;
            previousCancel[FormInvoker.ViewDomain(34264)] = 186;
            previousCancel[FormInvoker.ViewDomain(34287)] = 187;
            previousCancel[FormInvoker.ViewDomain(34319)] = 188;
            previousCancel[FormInvoker.ViewDomain(33659)] = 189;
            previousCancel[FormInvoker.ViewDomain(33529)] = 190;
            previousCancel[FormInvoker.ViewDomain(34419)] = 191;
            previousCancel[FormInvoker.ViewDomain(34364)] = 192;
            previousCancel[FormInvoker.ViewDomain(34377)] = 193;
            previousCancel[FormInvoker.ViewDomain(34443)] = 194;
            previousCancel[FormInvoker.ViewDomain(34400)] = 195;
            previousCancel[FormInvoker.ViewDomain(34432)] = 196;
            previousCancel[FormInvoker.ViewDomain(33476)] = 197;
            previousCancel[FormInvoker.ViewDomain(34456)] = 198;
            previousCancel[FormInvoker.ViewDomain(34528)] = 199;
            previousCancel[FormInvoker.ViewDomain(34473)] = 200;
            previousCancel[FormInvoker.ViewDomain(34486)] = 201;
            previousCancel[FormInvoker.ViewDomain(34509)] = 202;
            previousCancel[FormInvoker.ViewDomain(34596)] = 203;
            previousCancel[FormInvoker.ViewDomain(34541)] = 204;
            previousCancel[FormInvoker.ViewDomain(34554)] = 205;
            previousCancel[FormInvoker.ViewDomain(34577)] = 206;
            previousCancel[FormInvoker.ViewDomain(33829)] = 207;
            previousCancel[FormInvoker.ViewDomain(34609)] = 208;
            previousCancel[FormInvoker.ViewDomain(34677)] = 209;
            previousCancel[FormInvoker.ViewDomain(34622)] = 210;
            previousCancel[FormInvoker.ViewDomain(34635)] = 211;
            previousCancel[FormInvoker.ViewDomain(34690)] = 212;
            previousCancel[FormInvoker.ViewDomain(34658)] = 213;
            previousCancel[FormInvoker.ViewDomain(33691)] = 214;
            previousCancel[FormInvoker.ViewDomain(33511)] = 215;
            previousCancel[FormInvoker.ViewDomain(34771)] = 216;
            previousCancel[FormInvoker.ViewDomain(34716)] = 217;
            previousCancel[FormInvoker.ViewDomain(34729)] = 218;
            previousCancel[FormInvoker.ViewDomain(34752)] = 219;
            previousCancel[FormInvoker.ViewDomain(34784)] = 220;
            previousCancel[FormInvoker.ViewDomain(33736)] = 221;
            // This final write stores 222, the largest value either table holds. The method
            // returns nothing and does not check the count. Because of the repeated arguments
            // above, Count ends below 223 even though 223 writes take place.
            previousCancel[FormInvoker.ViewDomain(34797)] = 222;
        }

        /// <summary>
        /// Builds parentLock from the same argument list and the same values, line for line, that
        /// HideResource uses for previousCancel. Because it allocates its own dictionary, entries
        /// added to or removed from one table later do not show up in the other. Running only one
        /// of the two methods leaves the other field untouched.
        /// </summary>
        private static void DetachConfig()
        {
            // The new dictionary is assigned to parentLock before it is filled. A ViewDomain call
            // that throws, or a null key rejected by the indexer, leaves parentLock as a partly
            // filled map. It is neither the previous dictionary nor null.
            parentLock = new Dictionary<string, int>();
            // Worked example: once this line runs, the string ViewDomain returns for 31891 maps to
            // 0 here, just as it does in previousCancel. Later lines overwrite it only if one of
            // them produces that same string.
            parentLock[FormInvoker.ViewDomain(31891)] = 0;
            parentLock[FormInvoker.ViewDomain(31902)] = 1;
            parentLock[FormInvoker.ViewDomain(31915)] = 2;
            parentLock[FormInvoker.ViewDomain(31932)] = 3;
            parentLock[FormInvoker.ViewDomain(31953)] = 4;
            parentLock[FormInvoker.ViewDomain(31966)] = 5;
            parentLock[FormInvoker.ViewDomain(31981)] = 6;
            // As in the other table, 32770 gets value 7 even though the surrounding arguments are
            // near 32000. The value is the literal on the line, not a rank of the argument.
            parentLock[FormInvoker.ViewDomain(32770)] = 7;
            parentLock[FormInvoker.ViewDomain(32021)] = 8;
            parentLock[FormInvoker.ViewDomain(32040)] = 9;
            parentLock[FormInvoker.ViewDomain(32061)] = 10;
            parentLock[FormInvoker.ViewDomain(32078)] = 11;
            parentLock[FormInvoker.ViewDomain(32087)] = 12;
            parentLock[FormInvoker.ViewDomain(32098)] = 13;
            parentLock[FormInvoker.ViewDomain(32111)] = 14;
            parentLock[FormInvoker.ViewDomain(32124)] = 15;
            parentLock[FormInvoker.ViewDomain(32135)] = 16;
            parentLock[FormInvoker.ViewDomain(32144)] = 17;
            parentLock[FormInvoker.ViewDomain(32151)] = 18;
            parentLock[FormInvoker.ViewDomain(32158)] = 19;
            parentLock[FormInvoker.ViewDomain(32169)] = 20;
            parentLock[FormInvoker.ViewDomain(32178)] = 21;
            parentLock[FormInvoker.ViewDomain(32187)] = 22;
            parentLock[FormInvoker.ViewDomain(32194)] = 23;
            parentLock[FormInvoker.ViewDomain(32205)] = 24;
            parentLock[FormInvoker.ViewDomain(32216)] = 25;
            parentLock[FormInvoker.ViewDomain(32225)] = 26;
            parentLock[FormInvoker.ViewDomain(32236)] = 27;
            parentLock[FormInvoker.ViewDomain(32255)] = 28;
            parentLock[FormInvoker.ViewDomain(32264)] = 29;
            parentLock[FormInvoker.ViewDomain(32275)] = 30;
            parentLock[FormInvoker.ViewDomain(32290)] = 31;
            parentLock[FormInvoker.ViewDomain(32307)] = 32;
            parentLock[FormInvoker.ViewDomain(32312)] = 33;
            parentLock[FormInvoker.ViewDomain(32315)] = 34;
            parentLock[FormInvoker.ViewDomain(32318)] = 35;
            parentLock[FormInvoker.ViewDomain(32321)] = 36;
            parentLock[FormInvoker.ViewDomain(32324)] = 37;
            parentLock[FormInvoker.ViewDomain(32327)] = 38;
            parentLock[FormInvoker.ViewDomain(32330)] = 39;
            // The small arguments 166 (value 40) and 163 (value 54, a few lines down) are handled
            // no differently from the five-digit ones. Only the returned strings become keys.
            parentLock[FormInvoker.ViewDomain(166)] = 40;
            parentLock[FormInvoker.ViewDomain(32333)] = 41;
            parentLock[FormInvoker.ViewDomain(32336)] = 42;
            parentLock[FormInvoker.ViewDomain(32339)] = 43;
            parentLock[FormInvoker.ViewDomain(32342)] = 44;
            parentLock[FormInvoker.ViewDomain(32345)] = 45;
            parentLock[FormInvoker.ViewDomain(32348)] = 46;
            parentLock[FormInvoker.ViewDomain(32351)] = 47;
            parentLock[FormInvoker.ViewDomain(32354)] = 48;
            parentLock[FormInvoker.ViewDomain(32357)] = 49;
            parentLock[FormInvoker.ViewDomain(32360)] = 50;
            parentLock[FormInvoker.ViewDomain(32363)] = 51;
            parentLock[FormInvoker.ViewDomain(32366)] = 52;
            parentLock[FormInvoker.ViewDomain(32369)] = 53;
            parentLock[FormInvoker.ViewDomain(163)] = 54;
            parentLock[FormInvoker.ViewDomain(32372)] = 55;
            parentLock[FormInvoker.ViewDomain(32375)] = 56;
            parentLock[FormInvoker.ViewDomain(32378)] = 57;
            parentLock[FormInvoker.ViewDomain(32381)] = 58;
            parentLock[FormInvoker.ViewDomain(32384)] = 59;
            parentLock[FormInvoker.ViewDomain(32407)] = 60;
            parentLock[FormInvoker.ViewDomain(32426)] = 61;
            parentLock[FormInvoker.ViewDomain(32451)] = 62;
            parentLock[FormInvoker.ViewDomain(32474)] = 63;
            parentLock[FormInvoker.ViewDomain(33192)] = 64;
            parentLock[FormInvoker.ViewDomain(32514)] = 65;
            parentLock[FormInvoker.ViewDomain(32517)] = 66;
            parentLock[FormInvoker.ViewDomain(32520)] = 67;
            parentLock[FormInvoker.ViewDomain(30634)] = 68;
            parentLock[FormInvoker.ViewDomain(32523)] = 69;
            parentLock[FormInvoker.ViewDomain(32526)] = 70;
            parentLock[FormInvoker.ViewDomain(31032)] = 71;
            parentLock[FormInvoker.ViewDomain(32529)] = 72;
            parentLock[FormInvoker.ViewDomain(32532)] = 73;
            parentLock[FormInvoker.ViewDomain(32535)] = 74;
            parentLock[FormInvoker.ViewDomain(32538)] = 75;
            parentLock[FormInvoker.ViewDomain(32541)] = 76;
            parentLock[FormInvoker.ViewDomain(32544)] = 77;
            parentLock[FormInvoker.ViewDomain(32547)] = 78;
            parentLock[FormInvoker.ViewDomain(32550)] = 79;
            parentLock[FormInvoker.ViewDomain(32553)] = 80;
            parentLock[FormInvoker.ViewDomain(32556)] = 81;
            parentLock[FormInvoker.ViewDomain(32559)] = 82;
            parentLock[FormInvoker.ViewDomain(32562)] = 83;
            parentLock[FormInvoker.ViewDomain(32565)] = 84;
            parentLock[FormInvoker.ViewDomain(32568)] = 85;
            parentLock[FormInvoker.ViewDomain(32571)] = 86;
            parentLock[FormInvoker.ViewDomain(32574)] = 87;
            parentLock[FormInvoker.ViewDomain(32577)] = 88;
            parentLock[FormInvoker.ViewDomain(32580)] = 89;
            parentLock[FormInvoker.ViewDomain(32583)] = 90;
            parentLock[FormInvoker.ViewDomain(32586)] = 91;
            parentLock[FormInvoker.ViewDomain(32605)] = 92;
            parentLock[FormInvoker.ViewDomain(32612)] = 93;
            parentLock[FormInvoker.ViewDomain(32633)] = 94;
            // First of seven writes that pass 33004, at values 95, 97, 109, 111, 112, 117 and 125.
            // Each write replaces the previous value, so with repeatable ViewDomain output
            // parentLock ends with that key at 125.
            parentLock[FormInvoker.ViewDomain(33004)] = 95;
            parentLock[FormInvoker.ViewDomain(38978)] = 96;
            parentLock[FormInvoker.ViewDomain(33004)] = 97;
            parentLock[FormInvoker.ViewDomain(33017)] = 98;
            parentLock[FormInvoker.ViewDomain(32725)] = 99;
            parentLock[FormInvoker.ViewDomain(33046)] = 100;
            parentLock[FormInvoker.ViewDomain(33127)] = 101;
            parentLock[FormInvoker.ViewDomain(32924)] = 102;
            parentLock[FormInvoker.ViewDomain(32937)] = 103;
            parentLock[FormInvoker.ViewDomain(33214)] = 104;
            parentLock[FormInvoker.ViewDomain(33144)] = 105;
            parentLock[FormInvoker.ViewDomain(34238)] = 106;
            parentLock[FormInvoker.ViewDomain(32845)] = 107;
            parentLock[FormInvoker.ViewDomain(33446)] = 108;
            parentLock[FormInvoker.ViewDomain(33004)] = 109;
            parentLock[FormInvoker.ViewDomain(34351)] = 110;
            parentLock[FormInvoker.ViewDomain(33004)] = 111;
            parentLock[FormInvoker.ViewDomain(33004)] = 112;
            parentLock[FormInvoker.ViewDomain(32495)] = 113;
            parentLock[FormInvoker.ViewDomain(32000)] = 114;
            parentLock[FormInvoker.ViewDomain(32793)] = 115;
            parentLock[FormInvoker.ViewDomain(33071)] = 116;
            parentLock[FormInvoker.ViewDomain(33004)] = 117;
            parentLock[FormInvoker.ViewDomain(32911)] = 118;
            parentLock[FormInvoker.ViewDomain(33379)] = 119;
            parentLock[FormInvoker.ViewDomain(33235)] = 120;
            parentLock[FormInvoker.ViewDomain(33599)] = 121;
            parentLock[FormInvoker.ViewDomain(34703)] = 122;
            parentLock[FormInvoker.ViewDomain(32872)] = 123;
            parentLock[FormInvoker.ViewDomain(33524)] = 124;
            parentLock[FormInvoker.ViewDomain(33004)] = 125;
            parentLock[FormInvoker.ViewDomain(34816)] = 126;
            parentLock[FormInvoker.ViewDomain(34332)] = 127;
            parentLock[FormInvoker.ViewDomain(32654)] = 128;
            parentLock[FormInvoker.ViewDomain(32675)] = 129;
            parentLock[FormInvoker.ViewDomain(32684)] = 130;
            parentLock[FormInvoker.ViewDomain(32753)] = 131;
            parentLock[FormInvoker.ViewDomain(32718)] = 132;
            parentLock[FormInvoker.ViewDomain(33704)] = 133;
            parentLock[FormInvoker.ViewDomain(32738)] = 134;
            parentLock[FormInvoker.ViewDomain(33289)] = 135;
            parentLock[FormInvoker.ViewDomain(33880)] = 136;
            parentLock[FormInvoker.ViewDomain(33397)] = 137;
            parentLock[FormInvoker.ViewDomain(32818)] = 138;
            parentLock[FormInvoker.ViewDomain(33573)] = 139;
            // Repeat of the 32098 argument, first written with value 13. This write moves the key
            // to 140, and that is what lookups return once the method has finished.
            parentLock[FormInvoker.ViewDomain(32098)] = 140;
            parentLock[FormInvoker.ViewDomain(33797)] = 141;
            parentLock[FormInvoker.ViewDomain(33246)] = 142;
            parentLock[FormInvoker.ViewDomain(33723)] = 143;
            parentLock[FormInvoker.ViewDomain(33640)] = 144;
            parentLock[FormInvoker.ViewDomain(33774)] = 145;
            parentLock[FormInvoker.ViewDomain(33853)] = 146;
            parentLock[FormInvoker.ViewDomain(33203)] = 147;
            parentLock[FormInvoker.ViewDomain(33594)] = 148;
            parentLock[FormInvoker.ViewDomain(32985)] = 149;
            parentLock[FormInvoker.ViewDomain(32956)] = 150;
            parentLock[FormInvoker.ViewDomain(33315)] = 151;
            parentLock[FormInvoker.ViewDomain(33550)] = 152;
            parentLock[FormInvoker.ViewDomain(33451)] = 153;
            parentLock[FormInvoker.ViewDomain(33098)] = 154;
            parentLock[FormInvoker.ViewDomain(33670)] = 155;
            parentLock[FormInvoker.ViewDomain(33625)] = 156;
            parentLock[FormInvoker.ViewDomain(33747)] = 157;
            parentLock[FormInvoker.ViewDomain(33167)] = 158;
            parentLock[FormInvoker.ViewDomain(33954)] = 159;
            parentLock[FormInvoker.ViewDomain(33899)] = 160;
            parentLock[FormInvoker.ViewDomain(33912)] = 161;
            parentLock[FormInvoker.ViewDomain(33978)] = 162;
            parentLock[FormInvoker.ViewDomain(33935)] = 163;
            parentLock[FormInvoker.ViewDomain(33967)] = 164;
            parentLock[FormInvoker.ViewDomain(33392)] = 165;
            parentLock[FormInvoker.ViewDomain(33991)] = 166;
            parentLock[FormInvoker.ViewDomain(34063)] = 167;
            parentLock[FormInvoker.ViewDomain(34008)] = 168;
            parentLock[FormInvoker.ViewDomain(34021)] = 169;
            parentLock[FormInvoker.ViewDomain(34044)] = 170;
            parentLock[FormInvoker.ViewDomain(34131)] = 171;
            parentLock[FormInvoker.ViewDomain(34076)] = 172;
            parentLock[FormInvoker.ViewDomain(34089)] = 173;
            parentLock[FormInvoker.ViewDomain(34112)] = 174;
            parentLock[FormInvoker.ViewDomain(33618)] = 175;
            parentLock[FormInvoker.ViewDomain(34144)] = 176;
            parentLock[FormInvoker.ViewDomain(34212)] = 177;
            parentLock[FormInvoker.ViewDomain(34157)] = 178;
            parentLock[FormInvoker.ViewDomain(34170)] = 179;
            parentLock[FormInvoker.ViewDomain(34225)] = 180;
            parentLock[FormInvoker.ViewDomain(34193)] = 181;
            parentLock[FormInvoker.ViewDomain(33836)] = 182;
            parentLock[FormInvoker.ViewDomain(33433)] = 183;
            parentLock[FormInvoker.ViewDomain(34306)] = 184;
            parentLock[FormInvoker.ViewDomain(34251)] = 185;
            parentLock[FormInvoker.ViewDomain(34264)] = 186;
            parentLock[FormInvoker.ViewDomain(34287)] = 187;
            parentLock[FormInvoker.ViewDomain(34319)] = 188;
            parentLock[FormInvoker.ViewDomain(33659)] = 189;
            parentLock[FormInvoker.ViewDomain(33529)] = 190;
            parentLock[FormInvoker.ViewDomain(34419)] = 191;
            parentLock[FormInvoker.ViewDomain(34364)] = 192;
            parentLock[FormInvoker.ViewDomain(34377)] = 193;
            parentLock[FormInvoker.ViewDomain(34443)] = 194;
            parentLock[FormInvoker.ViewDomain(34400)] = 195;
            parentLock[FormInvoker.ViewDomain(34432)] = 196;
            parentLock[FormInvoker.ViewDomain(33476)] = 197;
            parentLock[FormInvoker.ViewDomain(34456)] = 198;
            parentLock[FormInvoker.ViewDomain(34528)] = 199;
            parentLock[FormInvoker.ViewDomain(34473)] = 200;
            parentLock[FormInvoker.ViewDomain(34486)] = 201;
            parentLock[FormInvoker.ViewDomain(34509)] = 202;
            parentLock[FormInvoker.ViewDomain(34596)] = 203;
            parentLock[FormInvoker.ViewDomain(34541)] = 204;
            parentLock[FormInvoker.ViewDomain(34554)] = 205;
            parentLock[FormInvoker.ViewDomain(34577)] = 206;
            parentLock[FormInvoker.ViewDomain(33829)] = 207;
            parentLock[FormInvoker.ViewDomain(34609)] = 208;
            parentLock[FormInvoker.ViewDomain(34677)] = 209;
            parentLock[FormInvoker.ViewDomain(34622)] = 210;
            parentLock[FormInvoker.ViewDomain(34635)] = 211;
            parentLock[FormInvoker.ViewDomain(34690)] = 212;
            parentLock[FormInvoker.ViewDomain(34658)] = 213;
            parentLock[FormInvoker.ViewDomain(33691)] = 214;
            parentLock[FormInvoker.ViewDomain(33511)] = 215;
            parentLock[FormInvoker.ViewDomain(34771)] = 216;
            parentLock[FormInvoker.ViewDomain(34716)] = 217;
            parentLock[FormInvoker.ViewDomain(34729)] = 218;
            parentLock[FormInvoker.ViewDomain(34752)] = 219;
            parentLock[FormInvoker.ViewDomain(34784)] = 220;
            parentLock[FormInvoker.ViewDomain(33736)] = 221;
            // Last write, value 222. After it, parentLock holds the same pairs as previousCancel
            // would after HideResource, including the overwritten entries and the reduced Count.
            parentLock[FormInvoker.ViewDomain(34797)] = 222;
        }
    }
}
