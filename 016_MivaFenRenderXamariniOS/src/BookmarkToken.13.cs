/*
 * Builds a lookup table from strings to small integers and stores it in the static cancelList
 * field of BookmarkToken. Every key is the string that PageSerializer.UpdateCommand returns for an
 * integer argument, so the key text comes from that method and only the number each string maps to
 * is fixed here. The table is rebuilt from nothing on each call. Other code in this partial class
 * reads the same static field, so it sees the full set of entries only after this method finishes.
 * Most numbers are reached by two different keys, so the mapping runs from many strings to one
 * number.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class BookmarkToken : PluginInvoker
    {
        /// <summary>
        /// Replaces cancelList with a freshly filled table of 422 indexer writes covering the
        /// integers 0 through 222, with 128 left out. It takes no input and returns nothing; its
        /// only effect is on the static field. Because it is private, only code inside
        /// BookmarkToken can call it. If UpdateCommand returns the same string for the same
        /// argument every time, a second call builds a table equal to the first rather than adding
        /// to it.
        /// </summary>
        private static void DisconnectTextFile()
        {
            // A new dictionary is assigned before any entry is added, so whatever cancelList held
            // before is dropped at once instead of being merged. Code that kept a reference to the
            // old dictionary still sees the old contents. From this assignment until the method
            // returns, the field points at a partly filled table, so a reader on another thread
            // during that window could miss keys. The dictionary uses the default string comparer,
            // which is ordinal and case-sensitive, so a lookup string must match a key exactly.
            BookmarkToken.cancelList = new Dictionary<string, int>();
            // Value 0 is reached by this one key only; pairs of keys begin at 1. Every write here
            // goes through the indexer rather than Add. A string already present is therefore
            // overwritten with the new number instead of throwing. A null key returned by
            // UpdateCommand would throw ArgumentNullException and leave the field holding a partly
            // filled table.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(30922)] = 0;
            // From here the entries mostly come in pairs: two calls with different arguments, one
            // in the forty-thousands and one in the thirty-thousands, map to the same number. For
            // example, the strings from UpdateCommand(40260) and UpdateCommand(30933) both hold 1,
            // so a lookup with either string returns 1. The table gives no way to tell which of
            // the two strings produced the number.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40260)] = 1;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(30933)] = 1;
            // Within a pair the forty-thousands argument is written first. Swapping the two writes
            // gives the same table, unless one of the strings is also written elsewhere with a
            // different number. In that case the order of writes decides which number survives.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40265)] = 2;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(30946)] = 2;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40270)] = 3;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(30963)] = 3;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40279)] = 4;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(30984)] = 4;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40284)] = 5;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(30997)] = 5;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40289)] = 6;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31012)] = 6;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40294)] = 7;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31807)] = 7;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40303)] = 8;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31052)] = 8;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40312)] = 9;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31071)] = 9;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40321)] = 10;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31092)] = 10;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40328)] = 11;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31109)] = 11;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40335)] = 12;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31118)] = 12;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40342)] = 13;
            // The argument 31129 is passed here for 13 and again further down for 141. If
            // UpdateCommand gives the same string for the same argument, the later write leaves
            // that key at 141. The number 13 is then reached only through the key from 40342.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31129)] = 13;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40349)] = 14;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31142)] = 14;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40356)] = 15;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31155)] = 15;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40363)] = 16;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31166)] = 16;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40372)] = 17;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31175)] = 17;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40379)] = 18;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31182)] = 18;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40386)] = 19;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31189)] = 19;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40393)] = 20;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31200)] = 20;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40400)] = 21;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31209)] = 21;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40407)] = 22;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31218)] = 22;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40414)] = 23;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31225)] = 23;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40421)] = 24;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31236)] = 24;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40428)] = 25;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31247)] = 25;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40435)] = 26;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31256)] = 26;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40442)] = 27;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31267)] = 27;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40449)] = 28;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31286)] = 28;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40456)] = 29;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31295)] = 29;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40461)] = 30;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31306)] = 30;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40466)] = 31;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31321)] = 31;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40471)] = 32;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31338)] = 32;
            // From about 33 onward, the forty-thousands argument of each pair rises by 7 from one
            // number to the next: 40476, 40483, 40490 and so on. Lookups do not depend on this
            // ordering, because the dictionary finds keys by hash and not by position. It only
            // helps when reading the list to see where an entry sits.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40476)] = 33;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31343)] = 33;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40483)] = 34;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31346)] = 34;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40490)] = 35;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31349)] = 35;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40497)] = 36;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31352)] = 36;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40504)] = 37;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31355)] = 37;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40511)] = 38;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31358)] = 38;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40518)] = 39;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31361)] = 39;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40525)] = 40;
            // The partner key for 40 comes from the small argument 166 rather than one in the
            // thirty-thousands. The dictionary treats that string like any other key. The size of
            // an argument has no effect on how an entry is stored; only the returned string and
            // the assigned number matter.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(166)] = 40;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40532)] = 41;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31364)] = 41;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40539)] = 42;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31367)] = 42;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40546)] = 43;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31370)] = 43;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40553)] = 44;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31373)] = 44;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40560)] = 45;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31376)] = 45;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40567)] = 46;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31379)] = 46;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40574)] = 47;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31382)] = 47;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40581)] = 48;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31385)] = 48;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40588)] = 49;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31388)] = 49;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40595)] = 50;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31391)] = 50;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40602)] = 51;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31394)] = 51;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40609)] = 52;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31397)] = 52;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40616)] = 53;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31400)] = 53;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40623)] = 54;
            // As with 40 above, the partner key for 54 comes from a small argument, 163. A string
            // from UpdateCommand(163) and one from UpdateCommand(40623) both return 54 on lookup.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(163)] = 54;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40630)] = 55;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31403)] = 55;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40637)] = 56;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31406)] = 56;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40644)] = 57;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31409)] = 57;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40651)] = 58;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31412)] = 58;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40658)] = 59;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31415)] = 59;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40665)] = 60;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31438)] = 60;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40672)] = 61;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31457)] = 61;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40679)] = 62;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31482)] = 62;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40686)] = 63;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31505)] = 63;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40693)] = 64;
            // The partner argument for 64 is 32229, which breaks the run of partner arguments
            // rising by 3 around it. That ordering carries no meaning for the dictionary; only the
            // string and the number count.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32229)] = 64;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40700)] = 65;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31545)] = 65;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40707)] = 66;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31548)] = 66;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40714)] = 67;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31551)] = 67;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40721)] = 68;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31554)] = 68;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40728)] = 69;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31557)] = 69;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40735)] = 70;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31560)] = 70;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40742)] = 71;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31563)] = 71;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40749)] = 72;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31566)] = 72;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40756)] = 73;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31569)] = 73;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40763)] = 74;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31572)] = 74;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40770)] = 75;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31575)] = 75;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40777)] = 76;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31578)] = 76;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40784)] = 77;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31581)] = 77;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40791)] = 78;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31584)] = 78;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40798)] = 79;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31587)] = 79;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40805)] = 80;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31590)] = 80;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40814)] = 81;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31593)] = 81;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40821)] = 82;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31596)] = 82;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40830)] = 83;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31599)] = 83;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40837)] = 84;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31602)] = 84;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40844)] = 85;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31605)] = 85;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40851)] = 86;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31608)] = 86;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40858)] = 87;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31611)] = 87;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40865)] = 88;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31614)] = 88;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40872)] = 89;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31617)] = 89;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40879)] = 90;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31620)] = 90;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40886)] = 91;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31623)] = 91;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40893)] = 92;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31642)] = 92;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40900)] = 93;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31649)] = 93;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40907)] = 94;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31670)] = 94;
            // Value 95 has a single key, from 32041, with no forty-thousands partner. The same
            // argument 32041 is passed again for 97, 109, 111, 112, 117 and 125. The indexer keeps
            // only the last value written for a key. If UpdateCommand returns the same string each
            // time, that key holds 125 once the method finishes.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 95;
            // Pairs resume at 96 with the arguments 40916 and 38015. From here to 109 each number
            // again has two keys.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40916)] = 96;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(38015)] = 96;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40923)] = 97;
            // Here 32041 is reused as the partner for 97. With equal strings, this write replaces
            // the 95 stored just above. Where two numbers share a key, the order of assignments
            // decides which number the key carries at any moment.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 97;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40930)] = 98;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32054)] = 98;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40937)] = 99;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31762)] = 99;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40944)] = 100;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32083)] = 100;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40951)] = 101;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32164)] = 101;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40958)] = 102;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31961)] = 102;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40967)] = 103;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31974)] = 103;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40974)] = 104;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32251)] = 104;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40983)] = 105;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32181)] = 105;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40990)] = 106;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33275)] = 106;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(40997)] = 107;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31882)] = 107;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41004)] = 108;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32483)] = 108;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41011)] = 109;
            // Another use of 32041, now for 109. Traced with equal strings, the key holds 95 after
            // the first write, 97 after the second and 109 after this one. The number 109 also
            // stays reachable through the string from 41011.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 109;
            // From 110 to 127 each number has just one key, with no forty-thousands argument
            // beside it. Looking up one of these strings works exactly as it does for a paired
            // key.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33388)] = 110;
            // 111 and 112 both use 32041 and are written back to back. With equal strings, the
            // write for 112 immediately replaces the 111. The key then keeps 112 until the write
            // for 117 below.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 111;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 112;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31526)] = 113;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31031)] = 114;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31830)] = 115;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32108)] = 116;
            // Once more 32041, now for 117. With equal strings the key moves from 112 to 117 and
            // stays there until the write for 125.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 117;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31948)] = 118;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32416)] = 119;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32272)] = 120;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32636)] = 121;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33740)] = 122;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31909)] = 123;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32561)] = 124;
            // This is the final use of 32041 in the method, so with equal strings its key finishes
            // at 125. No later write changes it.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32041)] = 125;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33853)] = 126;
            // 127 is the last number before a gap. No assignment here uses 128, so a lookup in
            // this table never returns 128. The next number written is 129.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33369)] = 127;
            // Paired entries resume at 129. The forty-thousands argument of each pair rises by 9
            // from one number to the next: 41018, 41027, 41036 and so on, with one larger step
            // between 160 and 161.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41018)] = 129;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31691)] = 129;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41027)] = 130;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31712)] = 130;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41036)] = 131;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31721)] = 131;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41045)] = 132;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31790)] = 132;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41054)] = 133;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31755)] = 133;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41063)] = 134;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32741)] = 134;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41072)] = 135;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31775)] = 135;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41081)] = 136;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32326)] = 136;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41090)] = 137;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32917)] = 137;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41099)] = 138;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32434)] = 138;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41108)] = 139;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31855)] = 139;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41117)] = 140;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32610)] = 140;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41126)] = 141;
            // 31129 is reused here for 141, as it was for 13 earlier. With equal strings, this
            // write moves that key from 13 to 141. The number 13 keeps only the key from 40342.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31129)] = 141;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41135)] = 142;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32834)] = 142;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41144)] = 143;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32283)] = 143;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41153)] = 144;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32760)] = 144;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41162)] = 145;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32677)] = 145;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41171)] = 146;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32811)] = 146;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41180)] = 147;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32890)] = 147;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41189)] = 148;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32240)] = 148;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41198)] = 149;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32631)] = 149;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41207)] = 150;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32022)] = 150;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41216)] = 151;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(31993)] = 151;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41225)] = 152;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32352)] = 152;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41234)] = 153;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32587)] = 153;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41243)] = 154;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32488)] = 154;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41252)] = 155;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32135)] = 155;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41261)] = 156;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32707)] = 156;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41270)] = 157;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32662)] = 157;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41279)] = 158;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32784)] = 158;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41288)] = 159;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32204)] = 159;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41297)] = 160;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32991)] = 160;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41315)] = 161;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32949)] = 161;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41324)] = 162;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33015)] = 162;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41333)] = 163;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32972)] = 163;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41342)] = 164;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33004)] = 164;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41351)] = 165;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32429)] = 165;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41360)] = 166;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33028)] = 166;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41369)] = 167;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33100)] = 167;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41378)] = 168;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33045)] = 168;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41387)] = 169;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33058)] = 169;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41396)] = 170;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33081)] = 170;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41405)] = 171;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33168)] = 171;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41414)] = 172;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33113)] = 172;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41423)] = 173;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33126)] = 173;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41432)] = 174;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33149)] = 174;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41441)] = 175;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32655)] = 175;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41450)] = 176;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33181)] = 176;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41459)] = 177;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33249)] = 177;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41468)] = 178;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33194)] = 178;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41477)] = 179;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33207)] = 179;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41486)] = 180;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33262)] = 180;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41495)] = 181;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33230)] = 181;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41504)] = 182;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32873)] = 182;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41513)] = 183;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32470)] = 183;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41522)] = 184;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33343)] = 184;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41531)] = 185;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33288)] = 185;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41540)] = 186;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33301)] = 186;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41549)] = 187;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33324)] = 187;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41558)] = 188;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33356)] = 188;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41567)] = 189;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32696)] = 189;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41576)] = 190;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32566)] = 190;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41585)] = 191;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33456)] = 191;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41594)] = 192;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33401)] = 192;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41603)] = 193;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33414)] = 193;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41612)] = 194;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33480)] = 194;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41621)] = 195;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33437)] = 195;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41630)] = 196;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33469)] = 196;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41639)] = 197;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32513)] = 197;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41648)] = 198;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33493)] = 198;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41657)] = 199;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33565)] = 199;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41666)] = 200;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33510)] = 200;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41675)] = 201;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33523)] = 201;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41684)] = 202;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33546)] = 202;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41693)] = 203;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33633)] = 203;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41702)] = 204;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33578)] = 204;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41711)] = 205;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33591)] = 205;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41720)] = 206;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33614)] = 206;
            // 207 has one key, from 32866, with no forty-thousands partner. Pairs pick up again at
            // 208 and run through 221.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32866)] = 207;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41729)] = 208;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33646)] = 208;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41738)] = 209;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33714)] = 209;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41747)] = 210;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33659)] = 210;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41756)] = 211;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33672)] = 211;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41765)] = 212;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33727)] = 212;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41774)] = 213;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33695)] = 213;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41783)] = 214;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32728)] = 214;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41792)] = 215;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32548)] = 215;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41801)] = 216;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33808)] = 216;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41810)] = 217;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33753)] = 217;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41819)] = 218;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33766)] = 218;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41828)] = 219;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33789)] = 219;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41837)] = 220;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33821)] = 220;
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(41846)] = 221;
            // 221 is the last number reached by two keys: the strings from 41846 and 32773.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(32773)] = 221;
            // The final write maps the single key from 33834 to 222, the largest number this table
            // holds. After it the method returns and cancelList holds the completed table for the
            // rest of BookmarkToken to read.
            BookmarkToken.cancelList[PageSerializer.UpdateCommand(33834)] = 222;
        }
    }
}
