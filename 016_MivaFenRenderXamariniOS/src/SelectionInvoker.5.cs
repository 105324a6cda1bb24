/*
 * Builds two static lookup tables, each a Dictionary<string, int> that maps strings returned by
 * AddinLayout.EditConnection to small integers. PublishStub fills captionCollection and CheckDisk
 * fills dataInstance. Both methods pass EditConnection the same argument sequence and assign the
 * same values, 0 through 222, in statement order. Each method first puts a fresh empty dictionary
 * in its field and then adds entries one at a time with the indexer, so running it again throws
 * away the earlier table instead of merging into it. The two tables are separate Dictionary
 * instances, so an entry changed in one after it is built does not appear in the other.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    internal partial class SelectionInvoker : DialogManager
    {
        /// <summary>
        /// Rebuilds captionCollection from scratch. Each statement fetches a string from
        /// AddinLayout.EditConnection and stores it as a key whose value is that statement's
        /// position in the list, counting from 0. The method returns nothing and reads nothing
        /// back; its only effect is on the static field. Because the method is static it works on
        /// shared class state: every instance of SelectionInvoker sees the same table once this
        /// runs. Each call also calls EditConnection once per statement, 223 calls in all, whether
        /// or not the table was already filled.
        /// </summary>
        private static void PublishStub()
        {
            // The field is pointed at the new dictionary before any entry is added. If
            // EditConnection throws partway through, the field is left holding a partly filled
            // table, and the entries that came after the failing statement are missing. No
            // comparer is passed, so string keys use the default equality for string: ordinal and
            // case-sensitive. Two keys that differ only in letter case are therefore stored as
            // separate entries.
            captionCollection = new Dictionary<string, int>();
            // Uses the indexer setter, not Add. On a new key it inserts. On an existing key it
            // replaces the stored value instead of throwing. A null key throws
            // ArgumentNullException, so every string returned here must be non-null for the method
            // to finish.
            captionCollection[AddinLayout.EditConnection(30922)] = 0;
            captionCollection[AddinLayout.EditConnection(30933)] = 1;
            captionCollection[AddinLayout.EditConnection(30946)] = 2;
            captionCollection[AddinLayout.EditConnection(30963)] = 3;
            captionCollection[AddinLayout.EditConnection(30984)] = 4;
            captionCollection[AddinLayout.EditConnection(30997)] = 5;
            captionCollection[AddinLayout.EditConnection(31012)] = 6;
            captionCollection[AddinLayout.EditConnection(31807)] = 7;
            captionCollection[AddinLayout.EditConnection(31052)] = 8;
            captionCollection[AddinLayout.EditConnection(31071)] = 9;
            captionCollection[AddinLayout.EditConnection(31092)] = 10;
            captionCollection[AddinLayout.EditConnection(31109)] = 11;
            captionCollection[AddinLayout.EditConnection(31118)] = 12;
            // Argument 31129 is used again further down, where it is given value 140. If
            // EditConnection returns an equal string both times, the later statement overwrites
            // this one, and the key ends up mapped to 140, not 13.
            captionCollection[AddinLayout.EditConnection(31129)] = 13;
            captionCollection[AddinLayout.EditConnection(31142)] = 14;
            captionCollection[AddinLayout.EditConnection(31155)] = 15;
            captionCollection[AddinLayout.EditConnection(31166)] = 16;
            captionCollection[AddinLayout.EditConnection(31175)] = 17;
            captionCollection[AddinLayout.EditConnection(31182)] = 18;
            captionCollection[AddinLayout.EditConnection(31189)] = 19;
            captionCollection[AddinLayout.EditConnection(31200)] = 20;
            captionCollection[AddinLayout.EditConnection(31209)] = 21;
            captionCollection[AddinLayout.EditConnection(31218)] = 22;
            captionCollection[AddinLayout.EditConnection(31225)] = 23;
            captionCollection[AddinLayout.EditConnection(31236)] = 24;
            captionCollection[AddinLayout.EditConnection(31247)] = 25;
            captionCollection[AddinLayout.EditConnection(31256)] = 26;
            captionCollection[AddinLayout.EditConnection(31267)] = 27;
            captionCollection[AddinLayout.EditConnection(31286)] = 28;
            captionCollection[AddinLayout.EditConnection(31295)] = 29;
            captionCollection[AddinLayout.EditConnection(31306)] = 30;
            captionCollection[AddinLayout.EditConnection(31321)] = 31;
            captionCollection[AddinLayout.EditConnection(31338)] = 32;
            captionCollection[AddinLayout.EditConnection(31343)] = 33;
            captionCollection[AddinLayout.EditConnection(31346)] = 34;
            captionCollection[AddinLayout.EditConnection(31349)] = 35;
            captionCollection[AddinLayout.EditConnection(31352)] = 36;
            captionCollection[AddinLayout.EditConnection(31355)] = 37;
            captionCollection[AddinLayout.EditConnection(31358)] = 38;
            captionCollection[AddinLayout.EditConnection(31361)] = 39;
            // The value comes from the statement's place in the sequence, not from the size of the
            // argument. Here the argument 166 is far below the arguments around it, yet it still
            // gets 40, one more than the entry before it.
            captionCollection[AddinLayout.EditConnection(166)] = 40;
            captionCollection[AddinLayout.EditConnection(31364)] = 41;
            captionCollection[AddinLayout.EditConnection(31367)] = 42;
            captionCollection[AddinLayout.EditConnection(31370)] = 43;
            captionCollection[AddinLayout.EditConnection(31373)] = 44;
            captionCollection[AddinLayout.EditConnection(31376)] = 45;
            captionCollection[AddinLayout.EditConnection(31379)] = 46;
            captionCollection[AddinLayout.EditConnection(31382)] = 47;
            captionCollection[AddinLayout.EditConnection(31385)] = 48;
            captionCollection[AddinLayout.EditConnection(31388)] = 49;
            captionCollection[AddinLayout.EditConnection(31391)] = 50;
            captionCollection[AddinLayout.EditConnection(31394)] = 51;
            captionCollection[AddinLayout.EditConnection(31397)] = 52;
            captionCollection[AddinLayout.EditConnection(31400)] = 53;
            // Same rule as above. Argument 163 falls outside the run of the arguments near it but
            // still takes the next value in order, 54.
            captionCollection[AddinLayout.EditConnection(163)] = 54;
            captionCollection[AddinLayout.EditConnection(31403)] = 55;
            captionCollection[AddinLayout.EditConnection(31406)] = 56;
            captionCollection[AddinLayout.EditConnection(31409)] = 57;
            captionCollection[AddinLayout.EditConnection(31412)] = 58;
            captionCollection[AddinLayout.EditConnection(31415)] = 59;
            captionCollection[AddinLayout.EditConnection(31438)] = 60;
            captionCollection[AddinLayout.EditConnection(31457)] = 61;
            captionCollection[AddinLayout.EditConnection(31482)] = 62;
            captionCollection[AddinLayout.EditConnection(31505)] = 63;
            // The arguments in this stretch do not rise in order. For example, 32229 sits between
            // 31505 and 31545. When an entry is added or moved, its value has to be set by its
            // position in this list; sorting by argument would not give the right value.
            captionCollection[AddinLayout.EditConnection(32229)] = 64;
            captionCollection[AddinLayout.EditConnection(31545)] = 65;
            captionCollection[AddinLayout.EditConnection(31548)] = 66;
            captionCollection[AddinLayout.EditConnection(31551)] = 67;
            captionCollection[AddinLayout.EditConnection(31554)] = 68;
            captionCollection[AddinLayout.EditConnection(31557)] = 69;
            captionCollection[AddinLayout.EditConnection(31560)] = 70;
            captionCollection[AddinLayout.EditConnection(31563)] = 71;
            captionCollection[AddinLayout.EditConnection(31566)] = 72;
            captionCollection[AddinLayout.EditConnection(31569)] = 73;
            captionCollection[AddinLayout.EditConnection(31572)] = 74;
            captionCollection[AddinLayout.EditConnection(31575)] = 75;
            captionCollection[AddinLayout.EditConnection(31578)] = 76;
            captionCollection[AddinLayout.EditConnection(31581)] = 77;
            captionCollection[AddinLayout.EditConnection(31584)] = 78;
            captionCollection[AddinLayout.EditConnection(31587)] = 79;
            captionCollection[AddinLayout.EditConnection(31590)] = 80;
            captionCollection[AddinLayout.EditConnection(31593)] = 81;
            captionCollection[AddinLayout.EditConnection(31596)] = 82;
            captionCollection[AddinLayout.EditConnection(31599)] = 83;
            captionCollection[AddinLayout.EditConnection(31602)] = 84;
            captionCollection[AddinLayout.EditConnection(31605)] = 85;
            captionCollection[AddinLayout.EditConnection(31608)] = 86;
            captionCollection[AddinLayout.EditConnection(31611)] = 87;
            captionCollection[AddinLayout.EditConnection(31614)] = 88;
            captionCollection[AddinLayout.EditConnection(31617)] = 89;
            captionCollection[AddinLayout.EditConnection(31620)] = 90;
            captionCollection[AddinLayout.EditConnection(31623)] = 91;
            captionCollection[AddinLayout.EditConnection(31642)] = 92;
            captionCollection[AddinLayout.EditConnection(31649)] = 93;
            captionCollection[AddinLayout.EditConnection(31670)] = 94;
            // First of several statements that pass 32041. The same argument appears again with
            // values 97, 109, 111, 112, 117 and 125. If EditConnection returns an equal string
            // each time, each later statement overwrites the one before it. This statement's value
            // of 95 does not survive, and the key ends up holding 125.
            captionCollection[AddinLayout.EditConnection(32041)] = 95;
            captionCollection[AddinLayout.EditConnection(38015)] = 96;
            // Second use of 32041. Worked case: after this statement, the key from 32041 holds 97
            // instead of 95. The 96 stored one line above is under a different key (argument
            // 38015), so it is not affected.
            captionCollection[AddinLayout.EditConnection(32041)] = 97;
            captionCollection[AddinLayout.EditConnection(32054)] = 98;
            captionCollection[AddinLayout.EditConnection(31762)] = 99;
            captionCollection[AddinLayout.EditConnection(32083)] = 100;
            captionCollection[AddinLayout.EditConnection(32164)] = 101;
            captionCollection[AddinLayout.EditConnection(31961)] = 102;
            captionCollection[AddinLayout.EditConnection(31974)] = 103;
            captionCollection[AddinLayout.EditConnection(32251)] = 104;
            captionCollection[AddinLayout.EditConnection(32181)] = 105;
            captionCollection[AddinLayout.EditConnection(33275)] = 106;
            captionCollection[AddinLayout.EditConnection(31882)] = 107;
            captionCollection[AddinLayout.EditConnection(32483)] = 108;
            // Third use of 32041, here with 109. By the end of the method this value has been
            // replaced as well, because more statements with the same argument follow.
            captionCollection[AddinLayout.EditConnection(32041)] = 109;
            captionCollection[AddinLayout.EditConnection(33388)] = 110;
            // Fourth use of 32041, with 110 stored one line above under argument 33388. Only the
            // 32041 key is touched here; 110 stays in place.
            captionCollection[AddinLayout.EditConnection(32041)] = 111;
            // Fifth use of 32041 in a row with the line above. The value goes from 111 to 112
            // under the same key, so the statement at 111 has no lasting effect of its own.
            captionCollection[AddinLayout.EditConnection(32041)] = 112;
            captionCollection[AddinLayout.EditConnection(31526)] = 113;
            captionCollection[AddinLayout.EditConnection(31031)] = 114;
            captionCollection[AddinLayout.EditConnection(31830)] = 115;
            captionCollection[AddinLayout.EditConnection(32108)] = 116;
            // Sixth use of 32041, assigning 117. One more statement with this argument follows
            // before the method ends.
            captionCollection[AddinLayout.EditConnection(32041)] = 117;
            captionCollection[AddinLayout.EditConnection(31948)] = 118;
            captionCollection[AddinLayout.EditConnection(32416)] = 119;
            captionCollection[AddinLayout.EditConnection(32272)] = 120;
            captionCollection[AddinLayout.EditConnection(32636)] = 121;
            captionCollection[AddinLayout.EditConnection(33740)] = 122;
            captionCollection[AddinLayout.EditConnection(31909)] = 123;
            captionCollection[AddinLayout.EditConnection(32561)] = 124;
            // Last statement in this method that passes 32041, so its 125 is the value that key
            // keeps. If the table is looked up with that string, the answer is 125, never 95, 97,
            // 109, 111, 112 or 117.
            captionCollection[AddinLayout.EditConnection(32041)] = 125;
            captionCollection[AddinLayout.EditConnection(33853)] = 126;
            captionCollection[AddinLayout.EditConnection(33369)] = 127;
            captionCollection[AddinLayout.EditConnection(31691)] = 128;
            captionCollection[AddinLayout.EditConnection(31712)] = 129;
            captionCollection[AddinLayout.EditConnection(31721)] = 130;
            captionCollection[AddinLayout.EditConnection(31790)] = 131;
            captionCollection[AddinLayout.EditConnection(31755)] = 132;
            captionCollection[AddinLayout.EditConnection(32741)] = 133;
            captionCollection[AddinLayout.EditConnection(31775)] = 134;
            captionCollection[AddinLayout.EditConnection(32326)] = 135;
            captionCollection[AddinLayout.EditConnection(32917)] = 136;
            captionCollection[AddinLayout.EditConnection(32434)] = 137;
            captionCollection[AddinLayout.EditConnection(31855)] = 138;
            captionCollection[AddinLayout.EditConnection(32610)] = 139;
            // Argument 31129 was already used with value 13. Because this statement runs later,
            // its 140 is the value left for that key once the method finishes.
            captionCollection[AddinLayout.EditConnection(31129)] = 140;
            captionCollection[AddinLayout.EditConnection(32834)] = 141;
            captionCollection[AddinLayout.EditConnection(32283)] = 142;
            captionCollection[AddinLayout.EditConnection(32760)] = 143;
            captionCollection[AddinLayout.EditConnection(32677)] = 144;
            captionCollection[AddinLayout.EditConnection(32811)] = 145;
            captionCollection[AddinLayout.EditConnection(32890)] = 146;
            captionCollection[AddinLayout.EditConnection(32240)] = 147;
            captionCollection[AddinLayout.EditConnection(32631)] = 148;
            captionCollection[AddinLayout.EditConnection(32022)] = 149;
            captionCollection[AddinLayout.EditConnection(31993)] = 150;
            captionCollection[AddinLayout.EditConnection(32352)] = 151;
            captionCollection[AddinLayout.EditConnection(32587)] = 152;
            captionCollection[AddinLayout.EditConnection(32488)] = 153;
            captionCollection[AddinLayout.EditConnection(32135)] = 154;
            captionCollection[AddinLayout.EditConnection(32707)] = 155;
            captionCollection[AddinLayout.EditConnection(32662)] = 156;
            captionCollection[AddinLayout.EditConnection(32784)] = 157;
            captionCollection[AddinLayout.EditConnection(32204)] = 158;
            captionCollection[AddinLayout.EditConnection(32991)] = 159;
            captionCollection[AddinLayout.EditConnection(32936)] = 160;
            captionCollection[AddinLayout.EditConnection(32949)] = 161;
            captionCollection[AddinLayout.EditConnection(33015)] = 162;
            captionCollection[AddinLayout.EditConnection(32972)] = 163;
            captionCollection[AddinLayout.EditConnection(33004)] = 164;
            captionCollection[AddinLayout.EditConnection(32429)] = 165;
            captionCollection[AddinLayout.EditConnection(33028)] = 166;
            captionCollection[AddinLayout.EditConnection(33100)] = 167;
            captionCollection[AddinLayout.EditConnection(33045)] = 168;
            captionCollection[AddinLayout.EditConnection(33058)] = 169;
            captionCollection[AddinLayout.EditConnection(33081)] = 170;
            captionCollection[AddinLayout.EditConnection(33168)] = 171;
            captionCollection[AddinLayout.EditConnection(33113)] = 172;
            captionCollection[AddinLayout.EditConnection(33126)] = 173;
            captionCollection[AddinLayout.EditConnection(33149)] = 174;
            captionCollection[AddinLayout.EditConnection(32655)] = 175;
            captionCollection[AddinLayout.EditConnection(33181)] = 176;
            captionCollection[AddinLayout.EditConnection(33249)] = 177;
            captionCollection[AddinLayout.EditConnection(33194)] = 178;
            captionCollection[AddinLayout.EditConnection(33207)] = 179;
            captionCollection[AddinLayout.EditConnection(33262)] = 180;
            captionCollection[AddinLayout.EditConnection(33230)] = 181;
            captionCollection[AddinLayout.EditConnection(32873)] = 182;
            captionCollection[AddinLayout.EditConnection(32470)] = 183;
            captionCollection[AddinLayout.EditConnection(33343)] = 184;
            captionCollection[AddinLayout.EditConnection(33288)] = 185;
            captionCollection[AddinLayout.EditConnection(33301)] = 186;
            captionCollection[AddinLayout.EditConnection(33324)] = 187;
            captionCollection[AddinLayout.EditConnection(33356)] = 188;
            captionCollection[AddinLayout.EditConnection(32696)] = 189;
            captionCollection[AddinLayout.EditConnection(32566)] = 190;
            captionCollection[AddinLayout.EditConnection(33456)] = 191;
            captionCollection[AddinLayout.EditConnection(33401)] = 192;
            captionCollection[AddinLayout.EditConnection(33414)] = 193;
            captionCollection[AddinLayout.EditConnection(33480)] = 194;
            captionCollection[AddinLayout.EditConnection(33437)] = 195;
            captionCollection[AddinLayout.EditConnection(33469)] = 196;
            captionCollection[AddinLayout.EditConnection(32513)] = 197;
            captionCollection[AddinLayout.EditConnection(33493)] = 198;
            captionCollection[AddinLayout.EditConnection(33565)] = 199;
            captionCollection[AddinLayout.EditConnection(33510)] = 200;
            captionCollection[AddinLayout.EditConnection(33523)] = 201;
            captionCollection[AddinLayout.EditConnection(33546)] = 202;
            captionCollection[AddinLayout.EditConnection(33633)] = 203;
            captionCollection[AddinLayout.EditConnection(33578)] = 204;
            captionCollection[AddinLayout.EditConnection(33591)] = 205;
            captionCollection[AddinLayout.EditConnection(33614)] = 206;
            captionCollection[AddinLayout.EditConnection(32866)] = 207;
            captionCollection[AddinLayout.EditConnection(33646)] = 208;
            captionCollection[AddinLayout.EditConnection(33714)] = 209;
            captionCollection[AddinLayout.EditConnection(33659)] = 210;
            captionCollection[AddinLayout.EditConnection(33672)] = 211;
            captionCollection[AddinLayout.EditConnection(33727)] = 212;
            captionCollection[AddinLayout.EditConnection(33695)] = 213;
            captionCollection[AddinLayout.EditConnection(32728)] = 214;
            captionCollection[AddinLayout.EditConnection(32548)] = 215;
            captionCollection[AddinLayout.EditConnection(33808)] = 216;
            captionCollection[AddinLayout.EditConnection(33753)] = 217;
            captionCollection[AddinLayout.EditConnection(33766)] = 218;
            captionCollection[AddinLayout.EditConnection(33789)] = 219;
            captionCollection[AddinLayout.EditConnection(33821)] = 220;
            captionCollection[AddinLayout.EditConnection(32773)] = 221;
            // Last statement. It sets the highest value, 222. At most 223 distinct keys result,
            // and fewer if EditConnection returns equal strings for some arguments, as the
            // repeated arguments above make likely. Code that expects one key per value from 0 to
            // 222 cannot count on that: values overwritten above, such as 13 or 95, are no longer
            // stored under any key.
            captionCollection[AddinLayout.EditConnection(33834)] = 222;
        }

        /// <summary>
        /// Builds dataInstance from the same argument sequence and values that PublishStub uses for
        /// captionCollection. It creates its own dictionary, so the two fields never point at the
        /// same object even though the steps are the same. If a new entry is added to one method,
        /// the other must get the matching statement, or the two tables will give different answers
        /// for the same string. Like PublishStub, it is static and affects only this field. It also
        /// calls EditConnection 223 more times.
        /// </summary>
        private static void CheckDisk()
        {
            // The field is replaced first and then filled, so running this again discards any
            // entries added to the old dictionary since the last build. The default ordinal,
            // case-sensitive string comparer applies here as well.
            dataInstance = new Dictionary<string, int>();
            // The indexer setter inserts new keys and overwrites existing ones. A null key from
            // EditConnection throws, and the table is left holding only the entries set before
            // that point.
            dataInstance[AddinLayout.EditConnection(30922)] = 0;
            dataInstance[AddinLayout.EditConnection(30933)] = 1;
            dataInstance[AddinLayout.EditConnection(30946)] = 2;
            dataInstance[AddinLayout.EditConnection(30963)] = 3;
            dataInstance[AddinLayout.EditConnection(30984)] = 4;
            dataInstance[AddinLayout.EditConnection(30997)] = 5;
            dataInstance[AddinLayout.EditConnection(31012)] = 6;
            dataInstance[AddinLayout.EditConnection(31807)] = 7;
            dataInstance[AddinLayout.EditConnection(31052)] = 8;
            dataInstance[AddinLayout.EditConnection(31071)] = 9;
            dataInstance[AddinLayout.EditConnection(31092)] = 10;
            dataInstance[AddinLayout.EditConnection(31109)] = 11;
            dataInstance[AddinLayout.EditConnection(31118)] = 12;
            // Argument 31129 returns later with 140. With equal strings, that later statement
            // wins, so this key does not keep 13 once the method ends.
            dataInstance[AddinLayout.EditConnection(31129)] = 13;
            dataInstance[AddinLayout.EditConnection(31142)] = 14;
            dataInstance[AddinLayout.EditConnection(31155)] = 15;
            dataInstance[AddinLayout.EditConnection(31166)] = 16;
            dataInstance[AddinLayout.EditConnection(31175)] = 17;
            dataInstance[AddinLayout.EditConnection(31182)] = 18;
            dataInstance[AddinLayout.EditConnection(31189)] = 19;
            dataInstance[AddinLayout.EditConnection(31200)] = 20;
            dataInstance[AddinLayout.EditConnection(31209)] = 21;
            dataInstance[AddinLayout.EditConnection(31218)] = 22;
            dataInstance[AddinLayout.EditConnection(31225)] = 23;
            dataInstance[AddinLayout.EditConnection(31236)] = 24;
            dataInstance[AddinLayout.EditConnection(31247)] = 25;
            dataInstance[AddinLayout.EditConnection(31256)] = 26;
            dataInstance[AddinLayout.EditConnection(31267)] = 27;
            dataInstance[AddinLayout.EditConnection(31286)] = 28;
            dataInstance[AddinLayout.EditConnection(31295)] = 29;
            dataInstance[AddinLayout.EditConnection(31306)] = 30;
            dataInstance[AddinLayout.EditConnection(31321)] = 31;
            dataInstance[AddinLayout.EditConnection(31338)] = 32;
            dataInstance[AddinLayout.EditConnection(31343)] = 33;
            dataInstance[AddinLayout.EditConnection(31346)] = 34;
            dataInstance[AddinLayout.EditConnection(31349)] = 35;
            dataInstance[AddinLayout.EditConnection(31352)] = 36;
            dataInstance[AddinLayout.EditConnection(31355)] = 37;
            dataInstance[AddinLayout.EditConnection(31358)] = 38;
            dataInstance[AddinLayout.EditConnection(31361)] = 39;
            // As in PublishStub, 166 breaks the rising order of the arguments. It still gets the
            // next value in sequence, 40, because the values follow statement position only.
            dataInstance[AddinLayout.EditConnection(166)] = 40;
            dataInstance[AddinLayout.EditConnection(31364)] = 41;
            dataInstance[AddinLayout.EditConnection(31367)] = 42;
            dataInstance[AddinLayout.EditConnection(31370)] = 43;
            dataInstance[AddinLayout.EditConnection(31373)] = 44;
            dataInstance[AddinLayout.EditConnection(31376)] = 45;
            dataInstance[AddinLayout.EditConnection(31379)] = 46;
            dataInstance[AddinLayout.EditConnection(31382)] = 47;
            dataInstance[AddinLayout.EditConnection(31385)] = 48;
            dataInstance[AddinLayout.EditConnection(31388)] = 49;
            dataInstance[AddinLayout.EditConnection(31391)] = 50;
            dataInstance[AddinLayout.EditConnection(31394)] = 51;
            dataInstance[AddinLayout.EditConnection(31397)] = 52;
            dataInstance[AddinLayout.EditConnection(31400)] = 53;
            // Argument 163 is another out-of-order argument. Its value, 54, still follows from its
            // position in the list.
            dataInstance[AddinLayout.EditConnection(163)] = 54;
            dataInstance[AddinLayout.EditConnection(31403)] = 55;
            dataInstance[AddinLayout.EditConnection(31406)] = 56;
            dataInstance[AddinLayout.EditConnection(31409)] = 57;
            dataInstance[AddinLayout.EditConnection(31412)] = 58;
            dataInstance[AddinLayout.EditConnection(31415)] = 59;
            dataInstance[AddinLayout.EditConnection(31438)] = 60;
            dataInstance[AddinLayout.EditConnection(31457)] = 61;
            dataInstance[AddinLayout.EditConnection(31482)] = 62;
            dataInstance[AddinLayout.EditConnection(31505)] = 63;
            dataInstance[AddinLayout.EditConnection(32229)] = 64;
            dataInstance[AddinLayout.EditConnection(31545)] = 65;
            dataInstance[AddinLayout.EditConnection(31548)] = 66;
            dataInstance[AddinLayout.EditConnection(31551)] = 67;
            dataInstance[AddinLayout.EditConnection(31554)] = 68;
            dataInstance[AddinLayout.EditConnection(31557)] = 69;
            dataInstance[AddinLayout.EditConnection(31560)] = 70;
            dataInstance[AddinLayout.EditConnection(31563)] = 71;
            dataInstance[AddinLayout.EditConnection(31566)] = 72;
            dataInstance[AddinLayout.EditConnection(31569)] = 73;
            dataInstance[AddinLayout.EditConnection(31572)] = 74;
            dataInstance[AddinLayout.EditConnection(31575)] = 75;
            dataInstance[AddinLayout.EditConnection(31578)] = 76;
            dataInstance[AddinLayout.EditConnection(31581)] = 77;
            dataInstance[AddinLayout.EditConnection(31584)] = 78;
            dataInstance[AddinLayout.EditConnection(31587)] = 79;
            dataInstance[AddinLayout.EditConnection(31590)] = 80;
            dataInstance[AddinLayout.EditConnection(31593)] = 81;
            dataInstance[AddinLayout.EditConnection(31596)] = 82;
            dataInstance[AddinLayout.EditConnection(31599)] = 83;
            dataInstance[AddinLayout.EditConnection(31602)] = 84;
            dataInstance[AddinLayout.EditConnection(31605)] = 85;
            dataInstance[AddinLayout.EditConnection(31608)] = 86;
            dataInstance[AddinLayout.EditConnection(31611)] = 87;
            dataInstance[AddinLayout.EditConnection(31614)] = 88;
            dataInstance[AddinLayout.EditConnection(31617)] = 89;
            dataInstance[AddinLayout.EditConnection(31620)] = 90;
            dataInstance[AddinLayout.EditConnection(31623)] = 91;
            dataInstance[AddinLayout.EditConnection(31642)] = 92;
            dataInstance[AddinLayout.EditConnection(31649)] = 93;
            dataInstance[AddinLayout.EditConnection(31670)] = 94;
            // First of seven statements passing 32041, here with 95. The later ones use 97, 109,
            // 111, 112, 117 and 125, in that order.
            dataInstance[AddinLayout.EditConnection(32041)] = 95;
            dataInstance[AddinLayout.EditConnection(38015)] = 96;
            // Second 32041 statement. The stored value for that key moves from 95 to 97. The 96
            // set just above belongs to the 38015 key and stays.
            dataInstance[AddinLayout.EditConnection(32041)] = 97;
            dataInstance[AddinLayout.EditConnection(32054)] = 98;
            dataInstance[AddinLayout.EditConnection(31762)] = 99;
            dataInstance[AddinLayout.EditConnection(32083)] = 100;
            dataInstance[AddinLayout.EditConnection(32164)] = 101;
            dataInstance[AddinLayout.EditConnection(31961)] = 102;
            dataInstance[AddinLayout.EditConnection(31974)] = 103;
            dataInstance[AddinLayout.EditConnection(32251)] = 104;
            dataInstance[AddinLayout.EditConnection(32181)] = 105;
            dataInstance[AddinLayout.EditConnection(33275)] = 106;
            dataInstance[AddinLayout.EditConnection(31882)] = 107;
            dataInstance[AddinLayout.EditConnection(32483)] = 108;
            // Third 32041 statement, assigning 109. It will be overwritten by the statements that
            // follow with the same argument.
            dataInstance[AddinLayout.EditConnection(32041)] = 109;
            dataInstance[AddinLayout.EditConnection(33388)] = 110;
            // Fourth 32041 statement, assigning 111. The 110 on the line above sits under argument
            // 33388 and is left alone.
            dataInstance[AddinLayout.EditConnection(32041)] = 111;
            // Fifth 32041 statement, right after the fourth. It moves the same key from 111 to
            // 112.
            dataInstance[AddinLayout.EditConnection(32041)] = 112;
            dataInstance[AddinLayout.EditConnection(31526)] = 113;
            dataInstance[AddinLayout.EditConnection(31031)] = 114;
            dataInstance[AddinLayout.EditConnection(31830)] = 115;
            dataInstance[AddinLayout.EditConnection(32108)] = 116;
            // Sixth 32041 statement, assigning 117. One more with this argument comes later in the
            // method.
            dataInstance[AddinLayout.EditConnection(32041)] = 117;
            dataInstance[AddinLayout.EditConnection(31948)] = 118;
            dataInstance[AddinLayout.EditConnection(32416)] = 119;
            dataInstance[AddinLayout.EditConnection(32272)] = 120;
            dataInstance[AddinLayout.EditConnection(32636)] = 121;
            dataInstance[AddinLayout.EditConnection(33740)] = 122;
            dataInstance[AddinLayout.EditConnection(31909)] = 123;
            dataInstance[AddinLayout.EditConnection(32561)] = 124;
            // Last 32041 statement in CheckDisk. Its 125 is the value that key keeps, the same
            // final value PublishStub leaves in captionCollection for that key.
            dataInstance[AddinLayout.EditConnection(32041)] = 125;
            dataInstance[AddinLayout.EditConnection(33853)] = 126;
            dataInstance[AddinLayout.EditConnection(33369)] = 127;
            dataInstance[AddinLayout.EditConnection(31691)] = 128;
            dataInstance[AddinLayout.EditConnection(31712)] = 129;
            dataInstance[AddinLayout.EditConnection(31721)] = 130;
            dataInstance[AddinLayout.EditConnection(31790)] = 131;
            dataInstance[AddinLayout.EditConnection(31755)] = 132;
            dataInstance[AddinLayout.EditConnection(32741)] = 133;
            dataInstance[AddinLayout.EditConnection(31775)] = 134;
            dataInstance[AddinLayout.EditConnection(32326)] = 135;
            dataInstance[AddinLayout.EditConnection(32917)] = 136;
            dataInstance[AddinLayout.EditConnection(32434)] = 137;
            dataInstance[AddinLayout.EditConnection(31855)] = 138;
            dataInstance[AddinLayout.EditConnection(32610)] = 139;
            // Second use of 31129. It replaces the 13 set earlier, so after the method the key
            // holds 140, matching captionCollection.
            dataInstance[AddinLayout.EditConnection(31129)] = 140;
            dataInstance[AddinLayout.EditConnection(32834)] = 141;
            dataInstance[AddinLayout.EditConnection(32283)] = 142;
            dataInstance[AddinLayout.EditConnection(32760)] = 143;
            dataInstance[AddinLayout.EditConnection(32677)] = 144;
            dataInstance[AddinLayout.EditConnection(32811)] = 145;
            dataInstance[AddinLayout.EditConnection(32890)] = 146;
            dataInstance[AddinLayout.EditConnection(32240)] = 147;
            dataInstance[AddinLayout.EditConnection(32631)] = 148;
            dataInstance[AddinLayout.EditConnection(32022)] = 149;
            dataInstance[AddinLayout.EditConnection(31993)] = 150;
            dataInstance[AddinLayout.EditConnection(32352)] = 151;
            dataInstance[AddinLayout.EditConnection(32587)] = 152;
            dataInstance[AddinLayout.EditConnection(32488)] = 153;
            dataInstance[AddinLayout.EditConnection(32135)] = 154;
            dataInstance[AddinLayout.EditConnection(32707)] = 155;
            dataInstance[AddinLayout.EditConnection(32662)] = 156;
            dataInstance[AddinLayout.EditConnection(32784)] = 157;
            dataInstance[AddinLayout.EditConnection(32204)] = 158;
            dataInstance[AddinLayout.EditConnection(32991)] = 159;
            dataInstance[AddinLayout.EditConnection(32936)] = 160;
            dataInstance[AddinLayout.EditConnection(32949)] = 161;
            dataInstance[AddinLayout.EditConnection(33015)] = 162;
            dataInstance[AddinLayout.EditConnection(32972)] = 163;
            dataInstance[AddinLayout.EditConnection(33004)] = 164;
            dataInstance[AddinLayout.EditConnection(32429)] = 165;
            dataInstance[AddinLayout.EditConnection(33028)] = 166;
            dataInstance[AddinLayout.EditConnection(33100)] = 167;
            dataInstance[AddinLayout.EditConnection(33045)] = 168;
            dataInstance[AddinLayout.EditConnection(33058)] = 169;
            dataInstance[AddinLayout.EditConnection(33081)] = 170;
            dataInstance[AddinLayout.EditConnection(33168)] = 171;
            dataInstance[AddinLayout.EditConnection(33113)] = 172;
            dataInstance[AddinLayout.EditConnection(33126)] = 173;
            dataInstance[AddinLayout.EditConnection(33149)] = 174;
            dataInstance[AddinLayout.EditConnection(32655)] = 175;
            dataInstance[AddinLayout.EditConnection(33181)] = 176;
            dataInstance[AddinLayout.EditConnection(33249)] = 177;
            dataInstance[AddinLayout.EditConnection(33194)] = 178;
            dataInstance[AddinLayout.EditConnection(33207)] = 179;
            dataInstance[AddinLayout.EditConnection(33262)] = 180;
            dataInstance[AddinLayout.EditConnection(33230)] = 181;
            dataInstance[AddinLayout.EditConnection(32873)] = 182;
            dataInstance[AddinLayout.EditConnection(32470)] = 183;
            dataInstance[AddinLayout.EditConnection(33343)] = 184;
            dataInstance[AddinLayout.EditConnection(33288)] = 185;
            dataInstance[AddinLayout.EditConnection(33301)] = 186;
            dataInstance[AddinLayout.EditConnection(33324)] = 187;
            dataInstance[AddinLayout.EditConnection(33356)] = 188;
            dataInstance[AddinLayout.EditConnection(32696)] = 189;
            dataInstance[AddinLayout.EditConnection(32566)] = 190;
            dataInstance[AddinLayout.EditConnection(33456)] = 191;
            dataInstance[AddinLayout.EditConnection(33401)] = 192;
            dataInstance[AddinLayout.EditConnection(33414)] = 193;
            dataInstance[AddinLayout.EditConnection(33480)] = 194;
            dataInstance[AddinLayout.EditConnection(33437)] = 195;
            dataInstance[AddinLayout.EditConnection(33469)] = 196;
            dataInstance[AddinLayout.EditConnection(32513)] = 197;
            dataInstance[AddinLayout.EditConnection(33493)] = 198;
            dataInstance[AddinLayout.EditConnection(33565)] = 199;
            dataInstance[AddinLayout.EditConnection(33510)] = 200;
            dataInstance[AddinLayout.EditConnection(33523)] = 201;
            dataInstance[AddinLayout.EditConnection(33546)] = 202;
            dataInstance[AddinLayout.EditConnection(33633)] = 203;
            dataInstance[AddinLayout.EditConnection(33578)] = 204;
            dataInstance[AddinLayout.EditConnection(33591)] = 205;
            dataInstance[AddinLayout.EditConnection(33614)] = 206;
            dataInstance[AddinLayout.EditConnection(32866)] = 207;
            dataInstance[AddinLayout.EditConnection(33646)] = 208;
            dataInstance[AddinLayout.EditConnection(33714)] = 209;
            dataInstance[AddinLayout.EditConnection(33659)] = 210;
            dataInstance[AddinLayout.EditConnection(33672)] = 211;
            dataInstance[AddinLayout.EditConnection(33727)] = 212;
            dataInstance[AddinLayout.EditConnection(33695)] = 213;
            dataInstance[AddinLayout.EditConnection(32728)] = 214;
            dataInstance[AddinLayout.EditConnection(32548)] = 215;
            dataInstance[AddinLayout.EditConnection(33808)] = 216;
            dataInstance[AddinLayout.EditConnection(33753)] = 217;
            dataInstance[AddinLayout.EditConnection(33766)] = 218;
            dataInstance[AddinLayout.EditConnection(33789)] = 219;
            dataInstance[AddinLayout.EditConnection(33821)] = 220;
            dataInstance[AddinLayout.EditConnection(32773)] = 221;
            // Final entry, with value 222. The finished table mirrors captionCollection entry for
            // entry, provided EditConnection returns the same string for the same argument on both
            // runs. Any edit here that is not repeated in PublishStub breaks that match.
            dataInstance[AddinLayout.EditConnection(33834)] = 222;
        }
    }
}
