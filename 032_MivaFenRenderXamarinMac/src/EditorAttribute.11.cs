/*
 * Fills the shared static containerCount dictionary with string keys made by
 * FunctionLayout.RegisterOutline from fixed integer arguments, and stores an integer code for each
 * key. For most codes, from 1 to 94, from 96 to 109 and from 129 to 221, there are two lines: one
 * with an argument around 40 thousand and one with another argument, so two different strings look
 * up the same code. Codes 0, 95, 110 to 127, 207 and 222 are written for one key only. Entries go
 * in through the indexer one line at a time, so a key that recurs keeps the value of its last
 * write. The order of the statements is therefore part of the result, and other code sees the work
 * only through containerCount after this method has run.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class EditorAttribute : TemplateTree
    {
        /// <summary>
        /// Being private and static, this method can only be called from inside EditorAttribute,
        /// including its other partial parts, and it writes static rather than instance state. It
        /// takes no arguments, so each call makes the same sequence of writes. The table it
        /// produces depends only on what FunctionLayout.RegisterOutline returns for the fixed
        /// arguments below.
        /// </summary>
        private static void RemoveDomain()
        {
            // A new dictionary replaces whatever containerCount held before, so a second call
            // discards the earlier entries instead of merging with them, and code that kept a
            // reference to the previous dictionary still sees the old contents. The parameterless
            // constructor uses the default string comparer, so keys match by exact, case-sensitive
            // ordinal comparison.
            containerCount = new System.Collections.Generic.Dictionary<string, int>();
            // Every line uses the indexer setter rather than Add, so a key that is already present
            // is overwritten instead of raising an exception. If RegisterOutline returned null,
            // the indexer would throw ArgumentNullException and leave the table partly filled.
            // Code 0 goes to this single key, and the two-keys-per-code layout begins on the next
            // line with code 1.
            containerCount[FunctionLayout.RegisterOutline(30922)] = 0;
            // From here the keys come in twos: a line with an argument around 40 thousand, then a
            // line with another argument, both set to the same code. For example, the keys from
            // 40260 and 30933 both map to 1, and those from 40265 and 30946 both map to 2.
            containerCount[FunctionLayout.RegisterOutline(40260)] = 1;
            containerCount[FunctionLayout.RegisterOutline(30933)] = 1;
            containerCount[FunctionLayout.RegisterOutline(40265)] = 2;
            containerCount[FunctionLayout.RegisterOutline(30946)] = 2;
            containerCount[FunctionLayout.RegisterOutline(40270)] = 3;
            containerCount[FunctionLayout.RegisterOutline(30963)] = 3;
            // The code goes up by exactly one per pair, so a pair's code follows from its place in
            // the run. Counting from the pair that holds 1, the fourth pair (40279 and 30984)
            // holds 4. Editing one line changes only that one string's code, not its partner's.
            containerCount[FunctionLayout.RegisterOutline(40279)] = 4;
            containerCount[FunctionLayout.RegisterOutline(30984)] = 4;
            containerCount[FunctionLayout.RegisterOutline(40284)] = 5;
            containerCount[FunctionLayout.RegisterOutline(30997)] = 5;
            containerCount[FunctionLayout.RegisterOutline(40289)] = 6;
            containerCount[FunctionLayout.RegisterOutline(31012)] = 6;
            containerCount[FunctionLayout.RegisterOutline(40294)] = 7;
            containerCount[FunctionLayout.RegisterOutline(31807)] = 7;
            containerCount[FunctionLayout.RegisterOutline(40303)] = 8;
            containerCount[FunctionLayout.RegisterOutline(31052)] = 8;
            containerCount[FunctionLayout.RegisterOutline(40312)] = 9;
            containerCount[FunctionLayout.RegisterOutline(31071)] = 9;
            containerCount[FunctionLayout.RegisterOutline(40321)] = 10;
            containerCount[FunctionLayout.RegisterOutline(31092)] = 10;
            containerCount[FunctionLayout.RegisterOutline(40328)] = 11;
            containerCount[FunctionLayout.RegisterOutline(31109)] = 11;
            containerCount[FunctionLayout.RegisterOutline(40335)] = 12;
            containerCount[FunctionLayout.RegisterOutline(31118)] = 12;
            containerCount[FunctionLayout.RegisterOutline(40342)] = 13;
            // If RegisterOutline returns the same string for the same argument, this key does not
            // keep 13. The argument 31129 is used again further down with 141, and that later
            // write replaces this one, so only the key from 40342 still maps to 13 when the method
            // ends.
            containerCount[FunctionLayout.RegisterOutline(31129)] = 13;
            containerCount[FunctionLayout.RegisterOutline(40349)] = 14;
            containerCount[FunctionLayout.RegisterOutline(31142)] = 14;
            containerCount[FunctionLayout.RegisterOutline(40356)] = 15;
            containerCount[FunctionLayout.RegisterOutline(31155)] = 15;
            containerCount[FunctionLayout.RegisterOutline(40363)] = 16;
            containerCount[FunctionLayout.RegisterOutline(31166)] = 16;
            containerCount[FunctionLayout.RegisterOutline(40372)] = 17;
            containerCount[FunctionLayout.RegisterOutline(31175)] = 17;
            containerCount[FunctionLayout.RegisterOutline(40379)] = 18;
            containerCount[FunctionLayout.RegisterOutline(31182)] = 18;
            containerCount[FunctionLayout.RegisterOutline(40386)] = 19;
            containerCount[FunctionLayout.RegisterOutline(31189)] = 19;
            containerCount[FunctionLayout.RegisterOutline(40393)] = 20;
            containerCount[FunctionLayout.RegisterOutline(31200)] = 20;
            // Because two distinct strings share each code, the dictionary maps many keys to one
            // value. Nothing here checks that values are unique, so turning a code back into a
            // string would need a separate choice between the two keys.
            containerCount[FunctionLayout.RegisterOutline(40400)] = 21;
            containerCount[FunctionLayout.RegisterOutline(31209)] = 21;
            containerCount[FunctionLayout.RegisterOutline(40407)] = 22;
            containerCount[FunctionLayout.RegisterOutline(31218)] = 22;
            containerCount[FunctionLayout.RegisterOutline(40414)] = 23;
            containerCount[FunctionLayout.RegisterOutline(31225)] = 23;
            containerCount[FunctionLayout.RegisterOutline(40421)] = 24;
            containerCount[FunctionLayout.RegisterOutline(31236)] = 24;
            containerCount[FunctionLayout.RegisterOutline(40428)] = 25;
            containerCount[FunctionLayout.RegisterOutline(31247)] = 25;
            containerCount[FunctionLayout.RegisterOutline(40435)] = 26;
            containerCount[FunctionLayout.RegisterOutline(31256)] = 26;
            containerCount[FunctionLayout.RegisterOutline(40442)] = 27;
            containerCount[FunctionLayout.RegisterOutline(31267)] = 27;
            containerCount[FunctionLayout.RegisterOutline(40449)] = 28;
            containerCount[FunctionLayout.RegisterOutline(31286)] = 28;
            containerCount[FunctionLayout.RegisterOutline(40456)] = 29;
            containerCount[FunctionLayout.RegisterOutline(31295)] = 29;
            containerCount[FunctionLayout.RegisterOutline(40461)] = 30;
            containerCount[FunctionLayout.RegisterOutline(31306)] = 30;
            containerCount[FunctionLayout.RegisterOutline(40466)] = 31;
            containerCount[FunctionLayout.RegisterOutline(31321)] = 31;
            containerCount[FunctionLayout.RegisterOutline(40471)] = 32;
            containerCount[FunctionLayout.RegisterOutline(31338)] = 32;
            containerCount[FunctionLayout.RegisterOutline(40476)] = 33;
            containerCount[FunctionLayout.RegisterOutline(31343)] = 33;
            containerCount[FunctionLayout.RegisterOutline(40483)] = 34;
            containerCount[FunctionLayout.RegisterOutline(31346)] = 34;
            containerCount[FunctionLayout.RegisterOutline(40490)] = 35;
            containerCount[FunctionLayout.RegisterOutline(31349)] = 35;
            containerCount[FunctionLayout.RegisterOutline(40497)] = 36;
            containerCount[FunctionLayout.RegisterOutline(31352)] = 36;
            containerCount[FunctionLayout.RegisterOutline(40504)] = 37;
            containerCount[FunctionLayout.RegisterOutline(31355)] = 37;
            containerCount[FunctionLayout.RegisterOutline(40511)] = 38;
            containerCount[FunctionLayout.RegisterOutline(31358)] = 38;
            containerCount[FunctionLayout.RegisterOutline(40518)] = 39;
            containerCount[FunctionLayout.RegisterOutline(31361)] = 39;
            containerCount[FunctionLayout.RegisterOutline(40525)] = 40;
            // The second key for 40 comes from a much smaller argument than its neighbours. A
            // dictionary keeps no key order, so lookups depend only on the string each argument
            // yields, not on how the arguments are ordered.
            containerCount[FunctionLayout.RegisterOutline(166)] = 40;
            containerCount[FunctionLayout.RegisterOutline(40532)] = 41;
            containerCount[FunctionLayout.RegisterOutline(31364)] = 41;
            containerCount[FunctionLayout.RegisterOutline(40539)] = 42;
            containerCount[FunctionLayout.RegisterOutline(31367)] = 42;
            containerCount[FunctionLayout.RegisterOutline(40546)] = 43;
            containerCount[FunctionLayout.RegisterOutline(31370)] = 43;
            containerCount[FunctionLayout.RegisterOutline(40553)] = 44;
            containerCount[FunctionLayout.RegisterOutline(31373)] = 44;
            containerCount[FunctionLayout.RegisterOutline(40560)] = 45;
            containerCount[FunctionLayout.RegisterOutline(31376)] = 45;
            containerCount[FunctionLayout.RegisterOutline(40567)] = 46;
            containerCount[FunctionLayout.RegisterOutline(31379)] = 46;
            containerCount[FunctionLayout.RegisterOutline(40574)] = 47;
            containerCount[FunctionLayout.RegisterOutline(31382)] = 47;
            containerCount[FunctionLayout.RegisterOutline(40581)] = 48;
            containerCount[FunctionLayout.RegisterOutline(31385)] = 48;
            containerCount[FunctionLayout.RegisterOutline(40588)] = 49;
            containerCount[FunctionLayout.RegisterOutline(31388)] = 49;
            containerCount[FunctionLayout.RegisterOutline(40595)] = 50;
            containerCount[FunctionLayout.RegisterOutline(31391)] = 50;
            containerCount[FunctionLayout.RegisterOutline(40602)] = 51;
            containerCount[FunctionLayout.RegisterOutline(31394)] = 51;
            containerCount[FunctionLayout.RegisterOutline(40609)] = 52;
            containerCount[FunctionLayout.RegisterOutline(31397)] = 52;
            containerCount[FunctionLayout.RegisterOutline(40616)] = 53;
            containerCount[FunctionLayout.RegisterOutline(31400)] = 53;
            containerCount[FunctionLayout.RegisterOutline(40623)] = 54;
            // As with 40, the pair for 54 combines an argument around 40 thousand with a small
            // one, 163; a lookup of either resulting string returns 54.
            containerCount[FunctionLayout.RegisterOutline(163)] = 54;
            containerCount[FunctionLayout.RegisterOutline(40630)] = 55;
            containerCount[FunctionLayout.RegisterOutline(31403)] = 55;
            containerCount[FunctionLayout.RegisterOutline(40637)] = 56;
            containerCount[FunctionLayout.RegisterOutline(31406)] = 56;
            containerCount[FunctionLayout.RegisterOutline(40644)] = 57;
            containerCount[FunctionLayout.RegisterOutline(31409)] = 57;
            containerCount[FunctionLayout.RegisterOutline(40651)] = 58;
            containerCount[FunctionLayout.RegisterOutline(31412)] = 58;
            containerCount[FunctionLayout.RegisterOutline(40658)] = 59;
            containerCount[FunctionLayout.RegisterOutline(31415)] = 59;
            containerCount[FunctionLayout.RegisterOutline(40665)] = 60;
            containerCount[FunctionLayout.RegisterOutline(31438)] = 60;
            // Past 60 the pairs follow the same rule. Adding a key in this range needs a string
            // that differs from every other key, otherwise whichever line comes later decides its
            // code.
            containerCount[FunctionLayout.RegisterOutline(40672)] = 61;
            containerCount[FunctionLayout.RegisterOutline(31457)] = 61;
            containerCount[FunctionLayout.RegisterOutline(40679)] = 62;
            containerCount[FunctionLayout.RegisterOutline(31482)] = 62;
            containerCount[FunctionLayout.RegisterOutline(40686)] = 63;
            containerCount[FunctionLayout.RegisterOutline(31505)] = 63;
            containerCount[FunctionLayout.RegisterOutline(40693)] = 64;
            containerCount[FunctionLayout.RegisterOutline(32229)] = 64;
            containerCount[FunctionLayout.RegisterOutline(40700)] = 65;
            containerCount[FunctionLayout.RegisterOutline(31545)] = 65;
            containerCount[FunctionLayout.RegisterOutline(40707)] = 66;
            containerCount[FunctionLayout.RegisterOutline(31548)] = 66;
            containerCount[FunctionLayout.RegisterOutline(40714)] = 67;
            containerCount[FunctionLayout.RegisterOutline(31551)] = 67;
            containerCount[FunctionLayout.RegisterOutline(40721)] = 68;
            containerCount[FunctionLayout.RegisterOutline(31554)] = 68;
            containerCount[FunctionLayout.RegisterOutline(40728)] = 69;
            containerCount[FunctionLayout.RegisterOutline(31557)] = 69;
            containerCount[FunctionLayout.RegisterOutline(40735)] = 70;
            containerCount[FunctionLayout.RegisterOutline(31560)] = 70;
            containerCount[FunctionLayout.RegisterOutline(40742)] = 71;
            containerCount[FunctionLayout.RegisterOutline(31563)] = 71;
            containerCount[FunctionLayout.RegisterOutline(40749)] = 72;
            containerCount[FunctionLayout.RegisterOutline(31566)] = 72;
            containerCount[FunctionLayout.RegisterOutline(40756)] = 73;
            containerCount[FunctionLayout.RegisterOutline(31569)] = 73;
            containerCount[FunctionLayout.RegisterOutline(40763)] = 74;
            containerCount[FunctionLayout.RegisterOutline(31572)] = 74;
            containerCount[FunctionLayout.RegisterOutline(40770)] = 75;
            containerCount[FunctionLayout.RegisterOutline(31575)] = 75;
            containerCount[FunctionLayout.RegisterOutline(40777)] = 76;
            containerCount[FunctionLayout.RegisterOutline(31578)] = 76;
            containerCount[FunctionLayout.RegisterOutline(40784)] = 77;
            containerCount[FunctionLayout.RegisterOutline(31581)] = 77;
            containerCount[FunctionLayout.RegisterOutline(40791)] = 78;
            containerCount[FunctionLayout.RegisterOutline(31584)] = 78;
            containerCount[FunctionLayout.RegisterOutline(40798)] = 79;
            containerCount[FunctionLayout.RegisterOutline(31587)] = 79;
            // Codes keep rising by one per pair up to 94. This method stores nothing between lines
            // except the dictionary, so each line stands alone and can be read without tracking
            // earlier lines, apart from repeated arguments.
            containerCount[FunctionLayout.RegisterOutline(40805)] = 80;
            containerCount[FunctionLayout.RegisterOutline(31590)] = 80;
            containerCount[FunctionLayout.RegisterOutline(40814)] = 81;
            containerCount[FunctionLayout.RegisterOutline(31593)] = 81;
            containerCount[FunctionLayout.RegisterOutline(40821)] = 82;
            containerCount[FunctionLayout.RegisterOutline(31596)] = 82;
            containerCount[FunctionLayout.RegisterOutline(40830)] = 83;
            containerCount[FunctionLayout.RegisterOutline(31599)] = 83;
            containerCount[FunctionLayout.RegisterOutline(40837)] = 84;
            containerCount[FunctionLayout.RegisterOutline(31602)] = 84;
            containerCount[FunctionLayout.RegisterOutline(40844)] = 85;
            containerCount[FunctionLayout.RegisterOutline(31605)] = 85;
            containerCount[FunctionLayout.RegisterOutline(40851)] = 86;
            containerCount[FunctionLayout.RegisterOutline(31608)] = 86;
            containerCount[FunctionLayout.RegisterOutline(40858)] = 87;
            containerCount[FunctionLayout.RegisterOutline(31611)] = 87;
            containerCount[FunctionLayout.RegisterOutline(40865)] = 88;
            containerCount[FunctionLayout.RegisterOutline(31614)] = 88;
            containerCount[FunctionLayout.RegisterOutline(40872)] = 89;
            containerCount[FunctionLayout.RegisterOutline(31617)] = 89;
            containerCount[FunctionLayout.RegisterOutline(40879)] = 90;
            containerCount[FunctionLayout.RegisterOutline(31620)] = 90;
            containerCount[FunctionLayout.RegisterOutline(40886)] = 91;
            containerCount[FunctionLayout.RegisterOutline(31623)] = 91;
            containerCount[FunctionLayout.RegisterOutline(40893)] = 92;
            containerCount[FunctionLayout.RegisterOutline(31642)] = 92;
            containerCount[FunctionLayout.RegisterOutline(40900)] = 93;
            containerCount[FunctionLayout.RegisterOutline(31649)] = 93;
            containerCount[FunctionLayout.RegisterOutline(40907)] = 94;
            containerCount[FunctionLayout.RegisterOutline(31670)] = 94;
            // The run of pairs ends at 94, and 95 goes to a single key built from 32041. That
            // argument recurs six more times below. With a RegisterOutline that gives the same
            // string for the same argument, the later writes replace this one, so after the method
            // returns no key maps to 95.
            containerCount[FunctionLayout.RegisterOutline(32041)] = 95;
            containerCount[FunctionLayout.RegisterOutline(40916)] = 96;
            // Pairs resume at 96 and continue to 109, each again one argument around 40 thousand
            // plus one other.
            containerCount[FunctionLayout.RegisterOutline(38015)] = 96;
            containerCount[FunctionLayout.RegisterOutline(40923)] = 97;
            // This is the second of seven writes with argument 32041, which set 95, 97, 109, 111,
            // 112, 117 and 125 in that order. Only the last write lasts, so code 97 ends up held
            // by the key from 40923 alone.
            containerCount[FunctionLayout.RegisterOutline(32041)] = 97;
            containerCount[FunctionLayout.RegisterOutline(40930)] = 98;
            containerCount[FunctionLayout.RegisterOutline(32054)] = 98;
            containerCount[FunctionLayout.RegisterOutline(40937)] = 99;
            containerCount[FunctionLayout.RegisterOutline(31762)] = 99;
            containerCount[FunctionLayout.RegisterOutline(40944)] = 100;
            containerCount[FunctionLayout.RegisterOutline(32083)] = 100;
            containerCount[FunctionLayout.RegisterOutline(40951)] = 101;
            containerCount[FunctionLayout.RegisterOutline(32164)] = 101;
            containerCount[FunctionLayout.RegisterOutline(40958)] = 102;
            containerCount[FunctionLayout.RegisterOutline(31961)] = 102;
            containerCount[FunctionLayout.RegisterOutline(40967)] = 103;
            containerCount[FunctionLayout.RegisterOutline(31974)] = 103;
            containerCount[FunctionLayout.RegisterOutline(40974)] = 104;
            containerCount[FunctionLayout.RegisterOutline(32251)] = 104;
            containerCount[FunctionLayout.RegisterOutline(40983)] = 105;
            containerCount[FunctionLayout.RegisterOutline(32181)] = 105;
            containerCount[FunctionLayout.RegisterOutline(40990)] = 106;
            containerCount[FunctionLayout.RegisterOutline(33275)] = 106;
            containerCount[FunctionLayout.RegisterOutline(40997)] = 107;
            containerCount[FunctionLayout.RegisterOutline(31882)] = 107;
            containerCount[FunctionLayout.RegisterOutline(41004)] = 108;
            containerCount[FunctionLayout.RegisterOutline(32483)] = 108;
            containerCount[FunctionLayout.RegisterOutline(41011)] = 109;
            // The 32041 key is written again, now with 109. The key from 41011 keeps 109, but this
            // write is replaced further down.
            containerCount[FunctionLayout.RegisterOutline(32041)] = 109;
            // From 110 to 127 each code is written for one key only, and none of those arguments
            // is around 40 thousand, so these codes have no second string that maps to them.
            containerCount[FunctionLayout.RegisterOutline(33388)] = 110;
            // These are two writes in a row to the same 32041 key: 111 is replaced at once by 112,
            // and 112 is replaced later as well. Neither 111 nor 112 is therefore found under this
            // key in the final table.
            containerCount[FunctionLayout.RegisterOutline(32041)] = 111;
            containerCount[FunctionLayout.RegisterOutline(32041)] = 112;
            containerCount[FunctionLayout.RegisterOutline(31526)] = 113;
            containerCount[FunctionLayout.RegisterOutline(31031)] = 114;
            containerCount[FunctionLayout.RegisterOutline(31830)] = 115;
            containerCount[FunctionLayout.RegisterOutline(32108)] = 116;
            // The 32041 key gets 117 here. This is the only line for code 117, and the key is set
            // to 125 a few lines later, so no entry keeps 117 once the method completes.
            containerCount[FunctionLayout.RegisterOutline(32041)] = 117;
            containerCount[FunctionLayout.RegisterOutline(31948)] = 118;
            containerCount[FunctionLayout.RegisterOutline(32416)] = 119;
            containerCount[FunctionLayout.RegisterOutline(32272)] = 120;
            containerCount[FunctionLayout.RegisterOutline(32636)] = 121;
            containerCount[FunctionLayout.RegisterOutline(33740)] = 122;
            containerCount[FunctionLayout.RegisterOutline(31909)] = 123;
            containerCount[FunctionLayout.RegisterOutline(32561)] = 124;
            // This is the last write with argument 32041, so the key it yields ends mapped to 125,
            // whatever the six earlier writes set. Moving this line above any of them would make
            // that later line's code the final value instead.
            containerCount[FunctionLayout.RegisterOutline(32041)] = 125;
            containerCount[FunctionLayout.RegisterOutline(33853)] = 126;
            // The single-key run ends at 127, and the next code written is 129. No line assigns
            // 128, so a lookup by code finds no key holding 128.
            containerCount[FunctionLayout.RegisterOutline(33369)] = 127;
            // Pairs start again at 129 with the same two-key layout: an argument around 40
            // thousand first, then another argument, both with the same code.
            containerCount[FunctionLayout.RegisterOutline(41018)] = 129;
            containerCount[FunctionLayout.RegisterOutline(31691)] = 129;
            containerCount[FunctionLayout.RegisterOutline(41027)] = 130;
            containerCount[FunctionLayout.RegisterOutline(31712)] = 130;
            containerCount[FunctionLayout.RegisterOutline(41036)] = 131;
            containerCount[FunctionLayout.RegisterOutline(31721)] = 131;
            containerCount[FunctionLayout.RegisterOutline(41045)] = 132;
            containerCount[FunctionLayout.RegisterOutline(31790)] = 132;
            containerCount[FunctionLayout.RegisterOutline(41054)] = 133;
            containerCount[FunctionLayout.RegisterOutline(31755)] = 133;
            containerCount[FunctionLayout.RegisterOutline(41063)] = 134;
            containerCount[FunctionLayout.RegisterOutline(32741)] = 134;
            containerCount[FunctionLayout.RegisterOutline(41072)] = 135;
            containerCount[FunctionLayout.RegisterOutline(31775)] = 135;
            containerCount[FunctionLayout.RegisterOutline(41081)] = 136;
            containerCount[FunctionLayout.RegisterOutline(32326)] = 136;
            containerCount[FunctionLayout.RegisterOutline(41090)] = 137;
            containerCount[FunctionLayout.RegisterOutline(32917)] = 137;
            containerCount[FunctionLayout.RegisterOutline(41099)] = 138;
            containerCount[FunctionLayout.RegisterOutline(32434)] = 138;
            containerCount[FunctionLayout.RegisterOutline(41108)] = 139;
            containerCount[FunctionLayout.RegisterOutline(31855)] = 139;
            containerCount[FunctionLayout.RegisterOutline(41117)] = 140;
            containerCount[FunctionLayout.RegisterOutline(32610)] = 140;
            containerCount[FunctionLayout.RegisterOutline(41126)] = 141;
            // The argument 31129 appeared earlier with 13. This later write wins, so with a
            // RegisterOutline that gives the same string for the same argument, that key ends at
            // 141, paired here with the key from 41126.
            containerCount[FunctionLayout.RegisterOutline(31129)] = 141;
            containerCount[FunctionLayout.RegisterOutline(41135)] = 142;
            containerCount[FunctionLayout.RegisterOutline(32834)] = 142;
            containerCount[FunctionLayout.RegisterOutline(41144)] = 143;
            containerCount[FunctionLayout.RegisterOutline(32283)] = 143;
            containerCount[FunctionLayout.RegisterOutline(41153)] = 144;
            containerCount[FunctionLayout.RegisterOutline(32760)] = 144;
            containerCount[FunctionLayout.RegisterOutline(41162)] = 145;
            containerCount[FunctionLayout.RegisterOutline(32677)] = 145;
            containerCount[FunctionLayout.RegisterOutline(41171)] = 146;
            containerCount[FunctionLayout.RegisterOutline(32811)] = 146;
            containerCount[FunctionLayout.RegisterOutline(41180)] = 147;
            containerCount[FunctionLayout.RegisterOutline(32890)] = 147;
            containerCount[FunctionLayout.RegisterOutline(41189)] = 148;
            containerCount[FunctionLayout.RegisterOutline(32240)] = 148;
            containerCount[FunctionLayout.RegisterOutline(41198)] = 149;
            containerCount[FunctionLayout.RegisterOutline(32631)] = 149;
            containerCount[FunctionLayout.RegisterOutline(41207)] = 150;
            containerCount[FunctionLayout.RegisterOutline(32022)] = 150;
            containerCount[FunctionLayout.RegisterOutline(41216)] = 151;
            containerCount[FunctionLayout.RegisterOutline(31993)] = 151;
            containerCount[FunctionLayout.RegisterOutline(41225)] = 152;
            containerCount[FunctionLayout.RegisterOutline(32352)] = 152;
            containerCount[FunctionLayout.RegisterOutline(41234)] = 153;
            containerCount[FunctionLayout.RegisterOutline(32587)] = 153;
            containerCount[FunctionLayout.RegisterOutline(41243)] = 154;
            containerCount[FunctionLayout.RegisterOutline(32488)] = 154;
            containerCount[FunctionLayout.RegisterOutline(41252)] = 155;
            containerCount[FunctionLayout.RegisterOutline(32135)] = 155;
            containerCount[FunctionLayout.RegisterOutline(41261)] = 156;
            // Each pair in this run is independent. Removing one line leaves the other key mapped
            // to the same code, and a lookup of the removed string then finds nothing rather than
            // a neighbouring code.
            containerCount[FunctionLayout.RegisterOutline(32707)] = 156;
            containerCount[FunctionLayout.RegisterOutline(41270)] = 157;
            containerCount[FunctionLayout.RegisterOutline(32662)] = 157;
            containerCount[FunctionLayout.RegisterOutline(41279)] = 158;
            containerCount[FunctionLayout.RegisterOutline(32784)] = 158;
            containerCount[FunctionLayout.RegisterOutline(41288)] = 159;
            containerCount[FunctionLayout.RegisterOutline(32204)] = 159;
            containerCount[FunctionLayout.RegisterOutline(41297)] = 160;
            containerCount[FunctionLayout.RegisterOutline(32991)] = 160;
            containerCount[FunctionLayout.RegisterOutline(41315)] = 161;
            containerCount[FunctionLayout.RegisterOutline(32949)] = 161;
            containerCount[FunctionLayout.RegisterOutline(41324)] = 162;
            containerCount[FunctionLayout.RegisterOutline(33015)] = 162;
            containerCount[FunctionLayout.RegisterOutline(41333)] = 163;
            containerCount[FunctionLayout.RegisterOutline(32972)] = 163;
            containerCount[FunctionLayout.RegisterOutline(41342)] = 164;
            containerCount[FunctionLayout.RegisterOutline(33004)] = 164;
            containerCount[FunctionLayout.RegisterOutline(41351)] = 165;
            containerCount[FunctionLayout.RegisterOutline(32429)] = 165;
            containerCount[FunctionLayout.RegisterOutline(41360)] = 166;
            // From 161 to 206 the pairs continue with no missing codes, each line making one call
            // to RegisterOutline and one dictionary write.
            containerCount[FunctionLayout.RegisterOutline(33028)] = 166;
            containerCount[FunctionLayout.RegisterOutline(41369)] = 167;
            containerCount[FunctionLayout.RegisterOutline(33100)] = 167;
            containerCount[FunctionLayout.RegisterOutline(41378)] = 168;
            containerCount[FunctionLayout.RegisterOutline(33045)] = 168;
            containerCount[FunctionLayout.RegisterOutline(41387)] = 169;
            containerCount[FunctionLayout.RegisterOutline(33058)] = 169;
            containerCount[FunctionLayout.RegisterOutline(41396)] = 170;
            containerCount[FunctionLayout.RegisterOutline(33081)] = 170;
            containerCount[FunctionLayout.RegisterOutline(41405)] = 171;
            containerCount[FunctionLayout.RegisterOutline(33168)] = 171;
            containerCount[FunctionLayout.RegisterOutline(41414)] = 172;
            containerCount[FunctionLayout.RegisterOutline(33113)] = 172;
            containerCount[FunctionLayout.RegisterOutline(41423)] = 173;
            containerCount[FunctionLayout.RegisterOutline(33126)] = 173;
            containerCount[FunctionLayout.RegisterOutline(41432)] = 174;
            containerCount[FunctionLayout.RegisterOutline(33149)] = 174;
            containerCount[FunctionLayout.RegisterOutline(41441)] = 175;
            containerCount[FunctionLayout.RegisterOutline(32655)] = 175;
            containerCount[FunctionLayout.RegisterOutline(41450)] = 176;
            containerCount[FunctionLayout.RegisterOutline(33181)] = 176;
            containerCount[FunctionLayout.RegisterOutline(41459)] = 177;
            containerCount[FunctionLayout.RegisterOutline(33249)] = 177;
            containerCount[FunctionLayout.RegisterOutline(41468)] = 178;
            containerCount[FunctionLayout.RegisterOutline(33194)] = 178;
            containerCount[FunctionLayout.RegisterOutline(41477)] = 179;
            containerCount[FunctionLayout.RegisterOutline(33207)] = 179;
            containerCount[FunctionLayout.RegisterOutline(41486)] = 180;
            containerCount[FunctionLayout.RegisterOutline(33262)] = 180;
            containerCount[FunctionLayout.RegisterOutline(41495)] = 181;
            containerCount[FunctionLayout.RegisterOutline(33230)] = 181;
            containerCount[FunctionLayout.RegisterOutline(41504)] = 182;
            containerCount[FunctionLayout.RegisterOutline(32873)] = 182;
            containerCount[FunctionLayout.RegisterOutline(41513)] = 183;
            containerCount[FunctionLayout.RegisterOutline(32470)] = 183;
            containerCount[FunctionLayout.RegisterOutline(41522)] = 184;
            containerCount[FunctionLayout.RegisterOutline(33343)] = 184;
            containerCount[FunctionLayout.RegisterOutline(41531)] = 185;
            containerCount[FunctionLayout.RegisterOutline(33288)] = 185;
            containerCount[FunctionLayout.RegisterOutline(41540)] = 186;
            containerCount[FunctionLayout.RegisterOutline(33301)] = 186;
            containerCount[FunctionLayout.RegisterOutline(41549)] = 187;
            containerCount[FunctionLayout.RegisterOutline(33324)] = 187;
            containerCount[FunctionLayout.RegisterOutline(41558)] = 188;
            containerCount[FunctionLayout.RegisterOutline(33356)] = 188;
            containerCount[FunctionLayout.RegisterOutline(41567)] = 189;
            containerCount[FunctionLayout.RegisterOutline(32696)] = 189;
            containerCount[FunctionLayout.RegisterOutline(41576)] = 190;
            containerCount[FunctionLayout.RegisterOutline(32566)] = 190;
            containerCount[FunctionLayout.RegisterOutline(41585)] = 191;
            containerCount[FunctionLayout.RegisterOutline(33456)] = 191;
            containerCount[FunctionLayout.RegisterOutline(41594)] = 192;
            containerCount[FunctionLayout.RegisterOutline(33401)] = 192;
            containerCount[FunctionLayout.RegisterOutline(41603)] = 193;
            containerCount[FunctionLayout.RegisterOutline(33414)] = 193;
            containerCount[FunctionLayout.RegisterOutline(41612)] = 194;
            containerCount[FunctionLayout.RegisterOutline(33480)] = 194;
            containerCount[FunctionLayout.RegisterOutline(41621)] = 195;
            containerCount[FunctionLayout.RegisterOutline(33437)] = 195;
            containerCount[FunctionLayout.RegisterOutline(41630)] = 196;
            containerCount[FunctionLayout.RegisterOutline(33469)] = 196;
            containerCount[FunctionLayout.RegisterOutline(41639)] = 197;
            containerCount[FunctionLayout.RegisterOutline(32513)] = 197;
            containerCount[FunctionLayout.RegisterOutline(41648)] = 198;
            containerCount[FunctionLayout.RegisterOutline(33493)] = 198;
            containerCount[FunctionLayout.RegisterOutline(41657)] = 199;
            containerCount[FunctionLayout.RegisterOutline(33565)] = 199;
            containerCount[FunctionLayout.RegisterOutline(41666)] = 200;
            containerCount[FunctionLayout.RegisterOutline(33510)] = 200;
            containerCount[FunctionLayout.RegisterOutline(41675)] = 201;
            containerCount[FunctionLayout.RegisterOutline(33523)] = 201;
            containerCount[FunctionLayout.RegisterOutline(41684)] = 202;
            containerCount[FunctionLayout.RegisterOutline(33546)] = 202;
            containerCount[FunctionLayout.RegisterOutline(41693)] = 203;
            containerCount[FunctionLayout.RegisterOutline(33633)] = 203;
            containerCount[FunctionLayout.RegisterOutline(41702)] = 204;
            containerCount[FunctionLayout.RegisterOutline(33578)] = 204;
            containerCount[FunctionLayout.RegisterOutline(41711)] = 205;
            containerCount[FunctionLayout.RegisterOutline(33591)] = 205;
            containerCount[FunctionLayout.RegisterOutline(41720)] = 206;
            containerCount[FunctionLayout.RegisterOutline(33614)] = 206;
            // Code 207 goes to one key only, from 32866, and pairs pick up again at 208 with the
            // usual layout.
            containerCount[FunctionLayout.RegisterOutline(32866)] = 207;
            containerCount[FunctionLayout.RegisterOutline(41729)] = 208;
            containerCount[FunctionLayout.RegisterOutline(33646)] = 208;
            containerCount[FunctionLayout.RegisterOutline(41738)] = 209;
            containerCount[FunctionLayout.RegisterOutline(33714)] = 209;
            containerCount[FunctionLayout.RegisterOutline(41747)] = 210;
            containerCount[FunctionLayout.RegisterOutline(33659)] = 210;
            containerCount[FunctionLayout.RegisterOutline(41756)] = 211;
            containerCount[FunctionLayout.RegisterOutline(33672)] = 211;
            containerCount[FunctionLayout.RegisterOutline(41765)] = 212;
            containerCount[FunctionLayout.RegisterOutline(33727)] = 212;
            containerCount[FunctionLayout.RegisterOutline(41774)] = 213;
            containerCount[FunctionLayout.RegisterOutline(33695)] = 213;
            containerCount[FunctionLayout.RegisterOutline(41783)] = 214;
            containerCount[FunctionLayout.RegisterOutline(32728)] = 214;
            containerCount[FunctionLayout.RegisterOutline(41792)] = 215;
            containerCount[FunctionLayout.RegisterOutline(32548)] = 215;
            containerCount[FunctionLayout.RegisterOutline(41801)] = 216;
            containerCount[FunctionLayout.RegisterOutline(33808)] = 216;
            containerCount[FunctionLayout.RegisterOutline(41810)] = 217;
            containerCount[FunctionLayout.RegisterOutline(33753)] = 217;
            containerCount[FunctionLayout.RegisterOutline(41819)] = 218;
            containerCount[FunctionLayout.RegisterOutline(33766)] = 218;
            containerCount[FunctionLayout.RegisterOutline(41828)] = 219;
            containerCount[FunctionLayout.RegisterOutline(33789)] = 219;
            containerCount[FunctionLayout.RegisterOutline(41837)] = 220;
            containerCount[FunctionLayout.RegisterOutline(33821)] = 220;
            containerCount[FunctionLayout.RegisterOutline(41846)] = 221;
            containerCount[FunctionLayout.RegisterOutline(32773)] = 221;
            // The last write gives 222 to a single key, from 33834, after the pair for 221. It is
            // the highest code written, so every value in containerCount after this method runs
            // lies between 0 and 222.
            containerCount[FunctionLayout.RegisterOutline(33834)] = 222;
        }
    }
}
