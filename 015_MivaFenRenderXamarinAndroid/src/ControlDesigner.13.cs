/*
 * Builds a shared lookup from strings to small integers. DeployAspect replaces the static
 * handlerCount field with a new Dictionary<string, int>. It then fills the map by calling
 * GroupTable.IncreaseToolbox with an integer argument for each entry and using the returned string
 * as the key. Most values, from 1 up to 221, are stored under two keys, so two different strings
 * resolve to the same integer. Value 0, a run from 110 to 127, and the values 95, 207 and 222 each
 * come from one line only. Any code that reads handlerCount depends on DeployAspect having run to
 * the end first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class ControlDesigner: BitmapHelper
    {
        /// <summary>
        /// The method takes no input and returns nothing; its whole effect is the new contents of
        /// handlerCount. Each line calls IncreaseToolbox once and then sets one entry through the
        /// indexer, in source order. Calling the method again repeats every call and builds a fresh
        /// dictionary instead of adding to the old one. If any call throws, execution stops at that
        /// line. handlerCount then holds only the entries written above that line, and the previous
        /// dictionary has already been replaced.
        /// </summary>
        static void DeployAspect()
        {
            // The new dictionary is stored in the field before any entry is added. For the whole
            // run of this method, handlerCount therefore refers to an incomplete map, and nothing
            // should read it until the method returns. Because no comparer is passed, string keys
            // are compared ordinally and case-sensitively. Two lines hit the same entry only when
            // their returned strings are equal character for character.
            handlerCount = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add. The indexer inserts a missing
            // key and replaces the value of an existing key instead of throwing, so when two calls
            // return equal strings, the later line decides the value. A null return would make the
            // assignment throw ArgumentNullException, because Dictionary rejects null keys. Value
            // 0, the lowest assigned, is written only here and has no second key.
            handlerCount[GroupTable.IncreaseToolbox(4041)] = 0;
            // From here on, entries mostly come in pairs. For each value n, one line passes an
            // argument from an upper run that starts at 13394 and rises as n rises. The next line
            // passes an argument from a lower run. Both resulting strings map to n. For example,
            // 13394 and 4052 both lead to 1, and 13399 and 4065 both lead to 2. A lookup with
            // either string of a pair gives the same integer.
            handlerCount[GroupTable.IncreaseToolbox(13394)] = 1;
            handlerCount[GroupTable.IncreaseToolbox(4052)] = 1;
            handlerCount[GroupTable.IncreaseToolbox(13399)] = 2;
            handlerCount[GroupTable.IncreaseToolbox(4065)] = 2;
            handlerCount[GroupTable.IncreaseToolbox(13404)] = 3;
            handlerCount[GroupTable.IncreaseToolbox(4082)] = 3;
            handlerCount[GroupTable.IncreaseToolbox(13413)] = 4;
            handlerCount[GroupTable.IncreaseToolbox(4103)] = 4;
            handlerCount[GroupTable.IncreaseToolbox(13418)] = 5;
            handlerCount[GroupTable.IncreaseToolbox(4116)] = 5;
            handlerCount[GroupTable.IncreaseToolbox(13423)] = 6;
            handlerCount[GroupTable.IncreaseToolbox(4131)] = 6;
            handlerCount[GroupTable.IncreaseToolbox(13428)] = 7;
            // The lower-run arguments are not strictly ascending. Here 4926 is paired with 7,
            // although the argument for 8 is the smaller 4171. The value written on the line, not
            // the size or order of the argument, is what ties a pair together. Reordering lines
            // within a pair does not change the result, but moving a line past a repeat of the
            // same argument can.
            handlerCount[GroupTable.IncreaseToolbox(4926)] = 7;
            handlerCount[GroupTable.IncreaseToolbox(13437)] = 8;
            handlerCount[GroupTable.IncreaseToolbox(4171)] = 8;
            handlerCount[GroupTable.IncreaseToolbox(13446)] = 9;
            handlerCount[GroupTable.IncreaseToolbox(4190)] = 9;
            handlerCount[GroupTable.IncreaseToolbox(13455)] = 10;
            handlerCount[GroupTable.IncreaseToolbox(4211)] = 10;
            handlerCount[GroupTable.IncreaseToolbox(13462)] = 11;
            handlerCount[GroupTable.IncreaseToolbox(4228)] = 11;
            handlerCount[GroupTable.IncreaseToolbox(13469)] = 12;
            handlerCount[GroupTable.IncreaseToolbox(4237)] = 12;
            handlerCount[GroupTable.IncreaseToolbox(13476)] = 13;
            // Argument 4248 is passed here for 13 and again further down for 141. If both calls
            // return the same string, this value of 13 is replaced by the later write, and that
            // key ends up mapped to 141. After that, 13 is reachable only through the key produced
            // from 13476.
            handlerCount[GroupTable.IncreaseToolbox(4248)] = 13;
            handlerCount[GroupTable.IncreaseToolbox(13483)] = 14;
            handlerCount[GroupTable.IncreaseToolbox(4261)] = 14;
            handlerCount[GroupTable.IncreaseToolbox(13490)] = 15;
            handlerCount[GroupTable.IncreaseToolbox(4274)] = 15;
            handlerCount[GroupTable.IncreaseToolbox(13497)] = 16;
            handlerCount[GroupTable.IncreaseToolbox(4285)] = 16;
            handlerCount[GroupTable.IncreaseToolbox(13506)] = 17;
            handlerCount[GroupTable.IncreaseToolbox(4294)] = 17;
            handlerCount[GroupTable.IncreaseToolbox(13513)] = 18;
            handlerCount[GroupTable.IncreaseToolbox(4301)] = 18;
            handlerCount[GroupTable.IncreaseToolbox(13520)] = 19;
            handlerCount[GroupTable.IncreaseToolbox(4308)] = 19;
            handlerCount[GroupTable.IncreaseToolbox(13527)] = 20;
            handlerCount[GroupTable.IncreaseToolbox(4319)] = 20;
            handlerCount[GroupTable.IncreaseToolbox(13534)] = 21;
            handlerCount[GroupTable.IncreaseToolbox(4328)] = 21;
            handlerCount[GroupTable.IncreaseToolbox(13541)] = 22;
            handlerCount[GroupTable.IncreaseToolbox(4337)] = 22;
            handlerCount[GroupTable.IncreaseToolbox(13548)] = 23;
            handlerCount[GroupTable.IncreaseToolbox(4344)] = 23;
            handlerCount[GroupTable.IncreaseToolbox(13555)] = 24;
            handlerCount[GroupTable.IncreaseToolbox(4355)] = 24;
            handlerCount[GroupTable.IncreaseToolbox(13562)] = 25;
            handlerCount[GroupTable.IncreaseToolbox(4366)] = 25;
            handlerCount[GroupTable.IncreaseToolbox(13569)] = 26;
            handlerCount[GroupTable.IncreaseToolbox(4375)] = 26;
            handlerCount[GroupTable.IncreaseToolbox(13576)] = 27;
            handlerCount[GroupTable.IncreaseToolbox(4386)] = 27;
            handlerCount[GroupTable.IncreaseToolbox(13583)] = 28;
            handlerCount[GroupTable.IncreaseToolbox(4405)] = 28;
            handlerCount[GroupTable.IncreaseToolbox(13590)] = 29;
            handlerCount[GroupTable.IncreaseToolbox(4414)] = 29;
            handlerCount[GroupTable.IncreaseToolbox(13595)] = 30;
            handlerCount[GroupTable.IncreaseToolbox(4425)] = 30;
            handlerCount[GroupTable.IncreaseToolbox(13600)] = 31;
            handlerCount[GroupTable.IncreaseToolbox(4440)] = 31;
            handlerCount[GroupTable.IncreaseToolbox(13605)] = 32;
            handlerCount[GroupTable.IncreaseToolbox(4457)] = 32;
            handlerCount[GroupTable.IncreaseToolbox(13610)] = 33;
            // For values 33 to 59, the lower-run arguments rise in steps of three, from 4462 to
            // 4534. The exceptions are 166 for 40 and 163 for 54, which sit far below their
            // neighbours but pair the same way: 13659 and 166 both map to 40, and 13757 and 163
            // both map to 54.
            handlerCount[GroupTable.IncreaseToolbox(4462)] = 33;
            handlerCount[GroupTable.IncreaseToolbox(13617)] = 34;
            handlerCount[GroupTable.IncreaseToolbox(4465)] = 34;
            handlerCount[GroupTable.IncreaseToolbox(13624)] = 35;
            handlerCount[GroupTable.IncreaseToolbox(4468)] = 35;
            handlerCount[GroupTable.IncreaseToolbox(13631)] = 36;
            handlerCount[GroupTable.IncreaseToolbox(4471)] = 36;
            handlerCount[GroupTable.IncreaseToolbox(13638)] = 37;
            handlerCount[GroupTable.IncreaseToolbox(4474)] = 37;
            handlerCount[GroupTable.IncreaseToolbox(13645)] = 38;
            handlerCount[GroupTable.IncreaseToolbox(4477)] = 38;
            handlerCount[GroupTable.IncreaseToolbox(13652)] = 39;
            handlerCount[GroupTable.IncreaseToolbox(4480)] = 39;
            handlerCount[GroupTable.IncreaseToolbox(13659)] = 40;
            // This is one of the two small arguments inside the stepped run. Its string still
            // shares value 40 with the string from 13659 on the line above, so either one looks up
            // the same integer.
            handlerCount[GroupTable.IncreaseToolbox(166)] = 40;
            handlerCount[GroupTable.IncreaseToolbox(13666)] = 41;
            handlerCount[GroupTable.IncreaseToolbox(4483)] = 41;
            handlerCount[GroupTable.IncreaseToolbox(13673)] = 42;
            handlerCount[GroupTable.IncreaseToolbox(4486)] = 42;
            handlerCount[GroupTable.IncreaseToolbox(13680)] = 43;
            handlerCount[GroupTable.IncreaseToolbox(4489)] = 43;
            handlerCount[GroupTable.IncreaseToolbox(13687)] = 44;
            handlerCount[GroupTable.IncreaseToolbox(4492)] = 44;
            handlerCount[GroupTable.IncreaseToolbox(13694)] = 45;
            handlerCount[GroupTable.IncreaseToolbox(4495)] = 45;
            handlerCount[GroupTable.IncreaseToolbox(13701)] = 46;
            handlerCount[GroupTable.IncreaseToolbox(4498)] = 46;
            handlerCount[GroupTable.IncreaseToolbox(13708)] = 47;
            handlerCount[GroupTable.IncreaseToolbox(4501)] = 47;
            handlerCount[GroupTable.IncreaseToolbox(13715)] = 48;
            handlerCount[GroupTable.IncreaseToolbox(4504)] = 48;
            handlerCount[GroupTable.IncreaseToolbox(13722)] = 49;
            handlerCount[GroupTable.IncreaseToolbox(4507)] = 49;
            handlerCount[GroupTable.IncreaseToolbox(13729)] = 50;
            handlerCount[GroupTable.IncreaseToolbox(4510)] = 50;
            handlerCount[GroupTable.IncreaseToolbox(13736)] = 51;
            handlerCount[GroupTable.IncreaseToolbox(4513)] = 51;
            handlerCount[GroupTable.IncreaseToolbox(13743)] = 52;
            handlerCount[GroupTable.IncreaseToolbox(4516)] = 52;
            handlerCount[GroupTable.IncreaseToolbox(13750)] = 53;
            handlerCount[GroupTable.IncreaseToolbox(4519)] = 53;
            handlerCount[GroupTable.IncreaseToolbox(13757)] = 54;
            handlerCount[GroupTable.IncreaseToolbox(163)] = 54;
            handlerCount[GroupTable.IncreaseToolbox(13764)] = 55;
            handlerCount[GroupTable.IncreaseToolbox(4522)] = 55;
            handlerCount[GroupTable.IncreaseToolbox(13771)] = 56;
            handlerCount[GroupTable.IncreaseToolbox(4525)] = 56;
            handlerCount[GroupTable.IncreaseToolbox(13778)] = 57;
            handlerCount[GroupTable.IncreaseToolbox(4528)] = 57;
            handlerCount[GroupTable.IncreaseToolbox(13785)] = 58;
            handlerCount[GroupTable.IncreaseToolbox(4531)] = 58;
            handlerCount[GroupTable.IncreaseToolbox(13792)] = 59;
            handlerCount[GroupTable.IncreaseToolbox(4534)] = 59;
            handlerCount[GroupTable.IncreaseToolbox(13799)] = 60;
            handlerCount[GroupTable.IncreaseToolbox(4557)] = 60;
            handlerCount[GroupTable.IncreaseToolbox(13806)] = 61;
            handlerCount[GroupTable.IncreaseToolbox(4576)] = 61;
            handlerCount[GroupTable.IncreaseToolbox(13813)] = 62;
            handlerCount[GroupTable.IncreaseToolbox(4601)] = 62;
            handlerCount[GroupTable.IncreaseToolbox(13820)] = 63;
            handlerCount[GroupTable.IncreaseToolbox(4624)] = 63;
            handlerCount[GroupTable.IncreaseToolbox(13827)] = 64;
            // Argument 5348 for 64 breaks the ascending lower run between 4624 for 63 and 4664 for
            // 65. The pairing is unaffected: 13827 and 5348 both map to 64. From 65 to 91, the
            // lower run again rises in steps of three, from 4664 to 4742.
            handlerCount[GroupTable.IncreaseToolbox(5348)] = 64;
            handlerCount[GroupTable.IncreaseToolbox(13834)] = 65;
            handlerCount[GroupTable.IncreaseToolbox(4664)] = 65;
            handlerCount[GroupTable.IncreaseToolbox(13841)] = 66;
            handlerCount[GroupTable.IncreaseToolbox(4667)] = 66;
            handlerCount[GroupTable.IncreaseToolbox(13848)] = 67;
            handlerCount[GroupTable.IncreaseToolbox(4670)] = 67;
            handlerCount[GroupTable.IncreaseToolbox(13855)] = 68;
            handlerCount[GroupTable.IncreaseToolbox(4673)] = 68;
            handlerCount[GroupTable.IncreaseToolbox(13862)] = 69;
            handlerCount[GroupTable.IncreaseToolbox(4676)] = 69;
            handlerCount[GroupTable.IncreaseToolbox(13869)] = 70;
            handlerCount[GroupTable.IncreaseToolbox(4679)] = 70;
            handlerCount[GroupTable.IncreaseToolbox(13876)] = 71;
            handlerCount[GroupTable.IncreaseToolbox(4682)] = 71;
            handlerCount[GroupTable.IncreaseToolbox(13883)] = 72;
            handlerCount[GroupTable.IncreaseToolbox(4685)] = 72;
            handlerCount[GroupTable.IncreaseToolbox(13890)] = 73;
            handlerCount[GroupTable.IncreaseToolbox(4688)] = 73;
            handlerCount[GroupTable.IncreaseToolbox(13897)] = 74;
            handlerCount[GroupTable.IncreaseToolbox(4691)] = 74;
            handlerCount[GroupTable.IncreaseToolbox(13904)] = 75;
            handlerCount[GroupTable.IncreaseToolbox(4694)] = 75;
            handlerCount[GroupTable.IncreaseToolbox(13911)] = 76;
            handlerCount[GroupTable.IncreaseToolbox(4697)] = 76;
            handlerCount[GroupTable.IncreaseToolbox(13918)] = 77;
            handlerCount[GroupTable.IncreaseToolbox(4700)] = 77;
            handlerCount[GroupTable.IncreaseToolbox(13925)] = 78;
            handlerCount[GroupTable.IncreaseToolbox(4703)] = 78;
            handlerCount[GroupTable.IncreaseToolbox(13932)] = 79;
            handlerCount[GroupTable.IncreaseToolbox(4706)] = 79;
            handlerCount[GroupTable.IncreaseToolbox(13939)] = 80;
            handlerCount[GroupTable.IncreaseToolbox(4709)] = 80;
            handlerCount[GroupTable.IncreaseToolbox(13948)] = 81;
            handlerCount[GroupTable.IncreaseToolbox(4712)] = 81;
            handlerCount[GroupTable.IncreaseToolbox(13955)] = 82;
            handlerCount[GroupTable.IncreaseToolbox(4715)] = 82;
            handlerCount[GroupTable.IncreaseToolbox(13964)] = 83;
            handlerCount[GroupTable.IncreaseToolbox(4718)] = 83;
            handlerCount[GroupTable.IncreaseToolbox(13971)] = 84;
            handlerCount[GroupTable.IncreaseToolbox(4721)] = 84;
            handlerCount[GroupTable.IncreaseToolbox(13978)] = 85;
            handlerCount[GroupTable.IncreaseToolbox(4724)] = 85;
            handlerCount[GroupTable.IncreaseToolbox(13985)] = 86;
            handlerCount[GroupTable.IncreaseToolbox(4727)] = 86;
            handlerCount[GroupTable.IncreaseToolbox(13992)] = 87;
            handlerCount[GroupTable.IncreaseToolbox(4730)] = 87;
            handlerCount[GroupTable.IncreaseToolbox(13999)] = 88;
            handlerCount[GroupTable.IncreaseToolbox(4733)] = 88;
            handlerCount[GroupTable.IncreaseToolbox(14006)] = 89;
            handlerCount[GroupTable.IncreaseToolbox(4736)] = 89;
            handlerCount[GroupTable.IncreaseToolbox(14013)] = 90;
            handlerCount[GroupTable.IncreaseToolbox(4739)] = 90;
            handlerCount[GroupTable.IncreaseToolbox(14020)] = 91;
            handlerCount[GroupTable.IncreaseToolbox(4742)] = 91;
            handlerCount[GroupTable.IncreaseToolbox(14027)] = 92;
            handlerCount[GroupTable.IncreaseToolbox(4761)] = 92;
            handlerCount[GroupTable.IncreaseToolbox(14034)] = 93;
            handlerCount[GroupTable.IncreaseToolbox(4768)] = 93;
            handlerCount[GroupTable.IncreaseToolbox(14041)] = 94;
            handlerCount[GroupTable.IncreaseToolbox(4789)] = 94;
            // Value 95 is written by a single line, from argument 5160, with no upper-run partner.
            // The upper run jumps from 14041 for 94 to 14050 for 96. The same argument 5160 is
            // passed again for 97, 109, 111, 112, 117 and 125. If each of those calls returns the
            // same string, every later write replaces the earlier one. That key then reads 125
            // once the method finishes, and no key is left mapping to 95.
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 95;
            handlerCount[GroupTable.IncreaseToolbox(14050)] = 96;
            // Argument 11149 lies far outside the other lower-run values, but it pairs with 14050
            // in the usual way, so both strings map to 96.
            handlerCount[GroupTable.IncreaseToolbox(11149)] = 96;
            handlerCount[GroupTable.IncreaseToolbox(14057)] = 97;
            // Trace of the repeated argument: if 5160 yields the same string as on the line for
            // 95, that entry now reads 97. The same entry would then be set to 109, 111, 112 and
            // 117, and finally 125, in that order.
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 97;
            handlerCount[GroupTable.IncreaseToolbox(14064)] = 98;
            handlerCount[GroupTable.IncreaseToolbox(5173)] = 98;
            handlerCount[GroupTable.IncreaseToolbox(14071)] = 99;
            handlerCount[GroupTable.IncreaseToolbox(4881)] = 99;
            handlerCount[GroupTable.IncreaseToolbox(14078)] = 100;
            handlerCount[GroupTable.IncreaseToolbox(5202)] = 100;
            handlerCount[GroupTable.IncreaseToolbox(14085)] = 101;
            handlerCount[GroupTable.IncreaseToolbox(5283)] = 101;
            handlerCount[GroupTable.IncreaseToolbox(14092)] = 102;
            handlerCount[GroupTable.IncreaseToolbox(5080)] = 102;
            handlerCount[GroupTable.IncreaseToolbox(14101)] = 103;
            handlerCount[GroupTable.IncreaseToolbox(5093)] = 103;
            handlerCount[GroupTable.IncreaseToolbox(14108)] = 104;
            handlerCount[GroupTable.IncreaseToolbox(5370)] = 104;
            handlerCount[GroupTable.IncreaseToolbox(14117)] = 105;
            handlerCount[GroupTable.IncreaseToolbox(5300)] = 105;
            handlerCount[GroupTable.IncreaseToolbox(14124)] = 106;
            handlerCount[GroupTable.IncreaseToolbox(6394)] = 106;
            handlerCount[GroupTable.IncreaseToolbox(14131)] = 107;
            handlerCount[GroupTable.IncreaseToolbox(5001)] = 107;
            handlerCount[GroupTable.IncreaseToolbox(14138)] = 108;
            handlerCount[GroupTable.IncreaseToolbox(5602)] = 108;
            handlerCount[GroupTable.IncreaseToolbox(14145)] = 109;
            // The pair for 109 is the last pair before the single-line run. The upper run stops at
            // 14145 here and resumes at 14152 with 129.
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 109;
            // From this line through 127, each value has exactly one line. Its argument comes from
            // the lower range, and there is no upper-run partner. Values still rise by one per
            // line, so each of these integers is reachable through one string at most.
            handlerCount[GroupTable.IncreaseToolbox(6507)] = 110;
            // The lines for 111 and 112 both pass 5160, one after the other. If the two results
            // are equal, the entry for 111 holds only until the next line replaces it with 112.
            // After the writes for 117 and 125, the one surviving value for that key is 125.
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 111;
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 112;
            handlerCount[GroupTable.IncreaseToolbox(4645)] = 113;
            handlerCount[GroupTable.IncreaseToolbox(4150)] = 114;
            handlerCount[GroupTable.IncreaseToolbox(4949)] = 115;
            handlerCount[GroupTable.IncreaseToolbox(5227)] = 116;
            // This is another write with argument 5160, here for 117. If the results are equal, it
            // overwrites the 112 set a few lines above. It is itself replaced by the line for 125.
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 117;
            handlerCount[GroupTable.IncreaseToolbox(5067)] = 118;
            handlerCount[GroupTable.IncreaseToolbox(5535)] = 119;
            handlerCount[GroupTable.IncreaseToolbox(5391)] = 120;
            handlerCount[GroupTable.IncreaseToolbox(5755)] = 121;
            handlerCount[GroupTable.IncreaseToolbox(6859)] = 122;
            handlerCount[GroupTable.IncreaseToolbox(5028)] = 123;
            handlerCount[GroupTable.IncreaseToolbox(5680)] = 124;
            // This is the last line that passes 5160, with value 125. When that argument always
            // returns the same string, this value is the one a lookup of that key returns after
            // the method completes.
            handlerCount[GroupTable.IncreaseToolbox(5160)] = 125;
            handlerCount[GroupTable.IncreaseToolbox(6972)] = 126;
            // Value 127 ends the single-line run. The next line resumes the paired pattern at 129,
            // continuing the upper run from 14145 with 14152.
            handlerCount[GroupTable.IncreaseToolbox(6488)] = 127;
            // Pairs from here on follow the same rule as at the top. The upper argument rises by
            // nine per value in most steps, and the lower argument comes from the 4000 to 7000
            // range in no fixed order. For example, 14161 and 4831 both map to 130.
            handlerCount[GroupTable.IncreaseToolbox(14152)] = 129;
            handlerCount[GroupTable.IncreaseToolbox(4810)] = 129;
            handlerCount[GroupTable.IncreaseToolbox(14161)] = 130;
            handlerCount[GroupTable.IncreaseToolbox(4831)] = 130;
            handlerCount[GroupTable.IncreaseToolbox(14170)] = 131;
            handlerCount[GroupTable.IncreaseToolbox(4840)] = 131;
            handlerCount[GroupTable.IncreaseToolbox(14179)] = 132;
            handlerCount[GroupTable.IncreaseToolbox(4909)] = 132;
            handlerCount[GroupTable.IncreaseToolbox(14188)] = 133;
            handlerCount[GroupTable.IncreaseToolbox(4874)] = 133;
            handlerCount[GroupTable.IncreaseToolbox(14197)] = 134;
            handlerCount[GroupTable.IncreaseToolbox(5860)] = 134;
            handlerCount[GroupTable.IncreaseToolbox(14206)] = 135;
            handlerCount[GroupTable.IncreaseToolbox(4894)] = 135;
            handlerCount[GroupTable.IncreaseToolbox(14215)] = 136;
            handlerCount[GroupTable.IncreaseToolbox(5445)] = 136;
            handlerCount[GroupTable.IncreaseToolbox(14224)] = 137;
            handlerCount[GroupTable.IncreaseToolbox(6036)] = 137;
            handlerCount[GroupTable.IncreaseToolbox(14233)] = 138;
            handlerCount[GroupTable.IncreaseToolbox(5553)] = 138;
            handlerCount[GroupTable.IncreaseToolbox(14242)] = 139;
            handlerCount[GroupTable.IncreaseToolbox(4974)] = 139;
            handlerCount[GroupTable.IncreaseToolbox(14251)] = 140;
            handlerCount[GroupTable.IncreaseToolbox(5729)] = 140;
            handlerCount[GroupTable.IncreaseToolbox(14260)] = 141;
            // This line passes 4248 again, the argument already used for 13 near the top. Because
            // it runs later, it sets the final value of that key to 141 whenever both calls return
            // the same string. The partner line with 14260 also maps to 141.
            handlerCount[GroupTable.IncreaseToolbox(4248)] = 141;
            handlerCount[GroupTable.IncreaseToolbox(14269)] = 142;
            handlerCount[GroupTable.IncreaseToolbox(5953)] = 142;
            handlerCount[GroupTable.IncreaseToolbox(14278)] = 143;
            handlerCount[GroupTable.IncreaseToolbox(5402)] = 143;
            handlerCount[GroupTable.IncreaseToolbox(14287)] = 144;
            handlerCount[GroupTable.IncreaseToolbox(5879)] = 144;
            handlerCount[GroupTable.IncreaseToolbox(14296)] = 145;
            handlerCount[GroupTable.IncreaseToolbox(5796)] = 145;
            handlerCount[GroupTable.IncreaseToolbox(14305)] = 146;
            handlerCount[GroupTable.IncreaseToolbox(5930)] = 146;
            handlerCount[GroupTable.IncreaseToolbox(14314)] = 147;
            handlerCount[GroupTable.IncreaseToolbox(6009)] = 147;
            handlerCount[GroupTable.IncreaseToolbox(14323)] = 148;
            handlerCount[GroupTable.IncreaseToolbox(5359)] = 148;
            handlerCount[GroupTable.IncreaseToolbox(14332)] = 149;
            handlerCount[GroupTable.IncreaseToolbox(5750)] = 149;
            handlerCount[GroupTable.IncreaseToolbox(14341)] = 150;
            handlerCount[GroupTable.IncreaseToolbox(5141)] = 150;
            handlerCount[GroupTable.IncreaseToolbox(14350)] = 151;
            handlerCount[GroupTable.IncreaseToolbox(5112)] = 151;
            handlerCount[GroupTable.IncreaseToolbox(14359)] = 152;
            handlerCount[GroupTable.IncreaseToolbox(5471)] = 152;
            handlerCount[GroupTable.IncreaseToolbox(14368)] = 153;
            handlerCount[GroupTable.IncreaseToolbox(5706)] = 153;
            handlerCount[GroupTable.IncreaseToolbox(14377)] = 154;
            handlerCount[GroupTable.IncreaseToolbox(5607)] = 154;
            handlerCount[GroupTable.IncreaseToolbox(14386)] = 155;
            // The lower-run arguments in this stretch jump back and forth, for example 5254, 5826,
            // 5781 and 5903 for 155 to 158. Only the value on each line decides which integer a
            // string resolves to.
            handlerCount[GroupTable.IncreaseToolbox(5254)] = 155;
            handlerCount[GroupTable.IncreaseToolbox(14395)] = 156;
            handlerCount[GroupTable.IncreaseToolbox(5826)] = 156;
            handlerCount[GroupTable.IncreaseToolbox(14404)] = 157;
            handlerCount[GroupTable.IncreaseToolbox(5781)] = 157;
            handlerCount[GroupTable.IncreaseToolbox(14413)] = 158;
            handlerCount[GroupTable.IncreaseToolbox(5903)] = 158;
            handlerCount[GroupTable.IncreaseToolbox(14422)] = 159;
            handlerCount[GroupTable.IncreaseToolbox(5323)] = 159;
            handlerCount[GroupTable.IncreaseToolbox(14431)] = 160;
            handlerCount[GroupTable.IncreaseToolbox(6110)] = 160;
            handlerCount[GroupTable.IncreaseToolbox(14449)] = 161;
            handlerCount[GroupTable.IncreaseToolbox(6068)] = 161;
            handlerCount[GroupTable.IncreaseToolbox(14458)] = 162;
            handlerCount[GroupTable.IncreaseToolbox(6134)] = 162;
            handlerCount[GroupTable.IncreaseToolbox(14467)] = 163;
            handlerCount[GroupTable.IncreaseToolbox(6091)] = 163;
            handlerCount[GroupTable.IncreaseToolbox(14476)] = 164;
            handlerCount[GroupTable.IncreaseToolbox(6123)] = 164;
            handlerCount[GroupTable.IncreaseToolbox(14485)] = 165;
            handlerCount[GroupTable.IncreaseToolbox(5548)] = 165;
            handlerCount[GroupTable.IncreaseToolbox(14494)] = 166;
            handlerCount[GroupTable.IncreaseToolbox(6147)] = 166;
            handlerCount[GroupTable.IncreaseToolbox(14503)] = 167;
            handlerCount[GroupTable.IncreaseToolbox(6219)] = 167;
            handlerCount[GroupTable.IncreaseToolbox(14512)] = 168;
            handlerCount[GroupTable.IncreaseToolbox(6164)] = 168;
            handlerCount[GroupTable.IncreaseToolbox(14521)] = 169;
            handlerCount[GroupTable.IncreaseToolbox(6177)] = 169;
            handlerCount[GroupTable.IncreaseToolbox(14530)] = 170;
            handlerCount[GroupTable.IncreaseToolbox(6200)] = 170;
            handlerCount[GroupTable.IncreaseToolbox(14539)] = 171;
            handlerCount[GroupTable.IncreaseToolbox(6287)] = 171;
            handlerCount[GroupTable.IncreaseToolbox(14548)] = 172;
            handlerCount[GroupTable.IncreaseToolbox(6232)] = 172;
            handlerCount[GroupTable.IncreaseToolbox(14557)] = 173;
            handlerCount[GroupTable.IncreaseToolbox(6245)] = 173;
            handlerCount[GroupTable.IncreaseToolbox(14566)] = 174;
            handlerCount[GroupTable.IncreaseToolbox(6268)] = 174;
            handlerCount[GroupTable.IncreaseToolbox(14575)] = 175;
            handlerCount[GroupTable.IncreaseToolbox(5774)] = 175;
            handlerCount[GroupTable.IncreaseToolbox(14584)] = 176;
            handlerCount[GroupTable.IncreaseToolbox(6300)] = 176;
            handlerCount[GroupTable.IncreaseToolbox(14593)] = 177;
            handlerCount[GroupTable.IncreaseToolbox(6368)] = 177;
            handlerCount[GroupTable.IncreaseToolbox(14602)] = 178;
            handlerCount[GroupTable.IncreaseToolbox(6313)] = 178;
            handlerCount[GroupTable.IncreaseToolbox(14611)] = 179;
            handlerCount[GroupTable.IncreaseToolbox(6326)] = 179;
            handlerCount[GroupTable.IncreaseToolbox(14620)] = 180;
            handlerCount[GroupTable.IncreaseToolbox(6381)] = 180;
            handlerCount[GroupTable.IncreaseToolbox(14629)] = 181;
            handlerCount[GroupTable.IncreaseToolbox(6349)] = 181;
            handlerCount[GroupTable.IncreaseToolbox(14638)] = 182;
            handlerCount[GroupTable.IncreaseToolbox(5992)] = 182;
            handlerCount[GroupTable.IncreaseToolbox(14647)] = 183;
            handlerCount[GroupTable.IncreaseToolbox(5589)] = 183;
            handlerCount[GroupTable.IncreaseToolbox(14656)] = 184;
            handlerCount[GroupTable.IncreaseToolbox(6462)] = 184;
            handlerCount[GroupTable.IncreaseToolbox(14665)] = 185;
            handlerCount[GroupTable.IncreaseToolbox(6407)] = 185;
            handlerCount[GroupTable.IncreaseToolbox(14674)] = 186;
            handlerCount[GroupTable.IncreaseToolbox(6420)] = 186;
            handlerCount[GroupTable.IncreaseToolbox(14683)] = 187;
            handlerCount[GroupTable.IncreaseToolbox(6443)] = 187;
            handlerCount[GroupTable.IncreaseToolbox(14692)] = 188;
            handlerCount[GroupTable.IncreaseToolbox(6475)] = 188;
            handlerCount[GroupTable.IncreaseToolbox(14701)] = 189;
            handlerCount[GroupTable.IncreaseToolbox(5815)] = 189;
            handlerCount[GroupTable.IncreaseToolbox(14710)] = 190;
            handlerCount[GroupTable.IncreaseToolbox(5685)] = 190;
            handlerCount[GroupTable.IncreaseToolbox(14719)] = 191;
            handlerCount[GroupTable.IncreaseToolbox(6575)] = 191;
            handlerCount[GroupTable.IncreaseToolbox(14728)] = 192;
            handlerCount[GroupTable.IncreaseToolbox(6520)] = 192;
            handlerCount[GroupTable.IncreaseToolbox(14737)] = 193;
            handlerCount[GroupTable.IncreaseToolbox(6533)] = 193;
            handlerCount[GroupTable.IncreaseToolbox(14746)] = 194;
            handlerCount[GroupTable.IncreaseToolbox(6599)] = 194;
            handlerCount[GroupTable.IncreaseToolbox(14755)] = 195;
            handlerCount[GroupTable.IncreaseToolbox(6556)] = 195;
            handlerCount[GroupTable.IncreaseToolbox(14764)] = 196;
            handlerCount[GroupTable.IncreaseToolbox(6588)] = 196;
            handlerCount[GroupTable.IncreaseToolbox(14773)] = 197;
            handlerCount[GroupTable.IncreaseToolbox(5632)] = 197;
            handlerCount[GroupTable.IncreaseToolbox(14782)] = 198;
            handlerCount[GroupTable.IncreaseToolbox(6612)] = 198;
            handlerCount[GroupTable.IncreaseToolbox(14791)] = 199;
            handlerCount[GroupTable.IncreaseToolbox(6684)] = 199;
            handlerCount[GroupTable.IncreaseToolbox(14800)] = 200;
            handlerCount[GroupTable.IncreaseToolbox(6629)] = 200;
            handlerCount[GroupTable.IncreaseToolbox(14809)] = 201;
            handlerCount[GroupTable.IncreaseToolbox(6642)] = 201;
            handlerCount[GroupTable.IncreaseToolbox(14818)] = 202;
            handlerCount[GroupTable.IncreaseToolbox(6665)] = 202;
            handlerCount[GroupTable.IncreaseToolbox(14827)] = 203;
            handlerCount[GroupTable.IncreaseToolbox(6752)] = 203;
            handlerCount[GroupTable.IncreaseToolbox(14836)] = 204;
            handlerCount[GroupTable.IncreaseToolbox(6697)] = 204;
            handlerCount[GroupTable.IncreaseToolbox(14845)] = 205;
            handlerCount[GroupTable.IncreaseToolbox(6710)] = 205;
            handlerCount[GroupTable.IncreaseToolbox(14854)] = 206;
            handlerCount[GroupTable.IncreaseToolbox(6733)] = 206;
            // Value 207 has a single line, with argument 5985 and no upper-run partner. The upper
            // run continues at 14863 for 208 on the next line, in the same way it stepped past 95
            // earlier.
            handlerCount[GroupTable.IncreaseToolbox(5985)] = 207;
            handlerCount[GroupTable.IncreaseToolbox(14863)] = 208;
            handlerCount[GroupTable.IncreaseToolbox(6765)] = 208;
            handlerCount[GroupTable.IncreaseToolbox(14872)] = 209;
            handlerCount[GroupTable.IncreaseToolbox(6833)] = 209;
            handlerCount[GroupTable.IncreaseToolbox(14881)] = 210;
            handlerCount[GroupTable.IncreaseToolbox(6778)] = 210;
            handlerCount[GroupTable.IncreaseToolbox(14890)] = 211;
            handlerCount[GroupTable.IncreaseToolbox(6791)] = 211;
            handlerCount[GroupTable.IncreaseToolbox(14899)] = 212;
            handlerCount[GroupTable.IncreaseToolbox(6846)] = 212;
            handlerCount[GroupTable.IncreaseToolbox(14908)] = 213;
            handlerCount[GroupTable.IncreaseToolbox(6814)] = 213;
            handlerCount[GroupTable.IncreaseToolbox(14917)] = 214;
            handlerCount[GroupTable.IncreaseToolbox(5847)] = 214;
            handlerCount[GroupTable.IncreaseToolbox(14926)] = 215;
            handlerCount[GroupTable.IncreaseToolbox(5667)] = 215;
            handlerCount[GroupTable.IncreaseToolbox(14935)] = 216;
            handlerCount[GroupTable.IncreaseToolbox(6927)] = 216;
            handlerCount[GroupTable.IncreaseToolbox(14944)] = 217;
            handlerCount[GroupTable.IncreaseToolbox(6872)] = 217;
            handlerCount[GroupTable.IncreaseToolbox(14953)] = 218;
            handlerCount[GroupTable.IncreaseToolbox(6885)] = 218;
            handlerCount[GroupTable.IncreaseToolbox(14962)] = 219;
            handlerCount[GroupTable.IncreaseToolbox(6908)] = 219;
            handlerCount[GroupTable.IncreaseToolbox(14971)] = 220;
            handlerCount[GroupTable.IncreaseToolbox(6940)] = 220;
            // This is the last pair: 14980 and 5892 both map to 221. 14980 is the highest
            // upper-run argument passed anywhere in this method.
            handlerCount[GroupTable.IncreaseToolbox(14980)] = 221;
            handlerCount[GroupTable.IncreaseToolbox(5892)] = 221;
            // The final entry maps the string from 6953 alone to 222, the largest value assigned.
            // After this line the dictionary holds every entry this method writes, and
            // handlerCount is safe to read from code that expects the full map.
            handlerCount[GroupTable.IncreaseToolbox(6953)] = 222;
        }
    }
}
