/*
 * Builds a string-to-position lookup table for ClientSet, a partial class that derives from
 * DomainManager. Its one static method, ResolveComponent, creates a new string-to-int Dictionary
 * and stores it in the static categoryCount field. It then fills it with 223 keyed assignments
 * whose values run from 0 to 222 in source order. Every key comes from
 * PartitionAttribute.ListMethod called with an integer argument, so the final contents depend on
 * what that method returns. The dictionary indexer replaces existing entries, so when an argument
 * repeats, its key keeps the last position written for it and not the first.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Render;
using MivaFen.Render.Win;

namespace MivaFen.Render.Win
{
    internal partial class ClientSet : DomainManager
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is to replace categoryCount. Each
        /// call drops the previous dictionary object and rebuilds the table from scratch, so
        /// entries never build up across calls. Any reference to the old dictionary held elsewhere
        /// still points to that old object, not the rebuilt one. The method is private, so its
        /// callers are members of ClientSet itself, in this or another part of the partial class.
        /// </summary>
        private static void ResolveComponent()
		{
            // The field is assigned before any entry is added, so code that reads categoryCount
            // while this method is still running would see a partly filled table. The default
            // constructor uses the default string comparer, which is ordinal and case-sensitive,
            // so keys match only on exact character sequences. If ListMethod returned null, the
            // indexer would throw ArgumentNullException. That would end the fill at that point and
            // leave only the entries added so far.
            categoryCount = new System.Collections.Generic.Dictionary<string, int>();
            // Every statement has the same shape. The indexer setter adds the key when it is
            // absent and overwrites its value when it is present, and unlike Add it never throws
            // on a repeated key. The value is the statement's position in the list, starting at 0
            // here; the int cast on a literal has no effect. The argument 30276 used here appears
            // again further down, where it is given 140.
            categoryCount[PartitionAttribute.ListMethod((int)30069)] =
                (int)0;
            categoryCount[PartitionAttribute.ListMethod((int)30080)] =
                (int)1;
            categoryCount[PartitionAttribute.ListMethod((int)30093)] =
                (int)2;
            categoryCount[PartitionAttribute.ListMethod((int)30110)] =
                (int)3;
            categoryCount[PartitionAttribute.ListMethod((int)30131)] =
                (int)4;
            categoryCount[PartitionAttribute.ListMethod((int)30144)] =
                (int)5;
            categoryCount[PartitionAttribute.ListMethod((int)30159)] =
                (int)6;
            // Values follow source order, not argument order: this entry takes 7 even though its
            // argument is larger than those around it. Nothing computes the positions. Anyone
            // inserting a new entry must write its value by hand and renumber every entry after
            // it.
            categoryCount[PartitionAttribute.ListMethod((int)30954)] =
                (int)7;
            categoryCount[PartitionAttribute.ListMethod((int)30199)] =
                (int)8;
            categoryCount[PartitionAttribute.ListMethod((int)30218)] =
                (int)9;
            categoryCount[PartitionAttribute.ListMethod((int)30239)] =
                (int)10;
            categoryCount[PartitionAttribute.ListMethod((int)30256)] =
                (int)11;
            categoryCount[PartitionAttribute.ListMethod((int)30265)] =
                (int)12;
            categoryCount[PartitionAttribute.ListMethod((int)30276)] =
                (int)13;
            categoryCount[PartitionAttribute.ListMethod((int)30289)] =
                (int)14;
            categoryCount[PartitionAttribute.ListMethod((int)30302)] =
                (int)15;
            categoryCount[PartitionAttribute.ListMethod((int)30313)] =
                (int)16;
            categoryCount[PartitionAttribute.ListMethod((int)30322)] =
                (int)17;
            categoryCount[PartitionAttribute.ListMethod((int)30329)] =
                (int)18;
            categoryCount[PartitionAttribute.ListMethod((int)30336)] =
                (int)19;
            categoryCount[PartitionAttribute.ListMethod((int)30347)] =
                (int)20;
            categoryCount[PartitionAttribute.ListMethod((int)30356)] =
                (int)21;
            categoryCount[PartitionAttribute.ListMethod((int)30365)] =
                (int)22;
            categoryCount[PartitionAttribute.ListMethod((int)30372)] =
                (int)23;
            categoryCount[PartitionAttribute.ListMethod((int)30383)] =
                (int)24;
            categoryCount[PartitionAttribute.ListMethod((int)30394)] =
                (int)25;
            categoryCount[PartitionAttribute.ListMethod((int)30403)] =
                (int)26;
            categoryCount[PartitionAttribute.ListMethod((int)30414)] =
                (int)27;
            categoryCount[PartitionAttribute.ListMethod((int)30433)] =
                (int)28;
            categoryCount[PartitionAttribute.ListMethod((int)30442)] =
                (int)29;
            categoryCount[PartitionAttribute.ListMethod((int)30453)] =
                (int)30;
            categoryCount[PartitionAttribute.ListMethod((int)30468)] =
                (int)31;
            categoryCount[PartitionAttribute.ListMethod((int)30485)] =
                (int)32;
            categoryCount[PartitionAttribute.ListMethod((int)30490)] =
                (int)33;
            categoryCount[PartitionAttribute.ListMethod((int)30493)] =
                (int)34;
            categoryCount[PartitionAttribute.ListMethod((int)30496)] =
                (int)35;
            // Each ListMethod call runs once per statement, in order, while the table is being
            // filled. Any cost or side effect it has is therefore paid 223 times per call of this
            // method, repeated arguments included.
            categoryCount[PartitionAttribute.ListMethod((int)30499)] =
                (int)36;
            categoryCount[PartitionAttribute.ListMethod((int)30502)] =
                (int)37;
            categoryCount[PartitionAttribute.ListMethod((int)30505)] =
                (int)38;
            categoryCount[PartitionAttribute.ListMethod((int)30508)] =
                (int)39;
            categoryCount[PartitionAttribute.ListMethod((int)30511)] =
                (int)40;
            categoryCount[PartitionAttribute.ListMethod((int)30514)] =
                (int)41;
            categoryCount[PartitionAttribute.ListMethod((int)30517)] =
                (int)42;
            categoryCount[PartitionAttribute.ListMethod((int)30520)] =
                (int)43;
            categoryCount[PartitionAttribute.ListMethod((int)30523)] =
                (int)44;
            categoryCount[PartitionAttribute.ListMethod((int)30526)] =
                (int)45;
            categoryCount[PartitionAttribute.ListMethod((int)30529)] =
                (int)46;
            categoryCount[PartitionAttribute.ListMethod((int)30532)] =
                (int)47;
            categoryCount[PartitionAttribute.ListMethod((int)30535)] =
                (int)48;
            categoryCount[PartitionAttribute.ListMethod((int)30538)] =
                (int)49;
            categoryCount[PartitionAttribute.ListMethod((int)30541)] =
                (int)50;
            categoryCount[PartitionAttribute.ListMethod((int)30544)] =
                (int)51;
            categoryCount[PartitionAttribute.ListMethod((int)30547)] =
                (int)52;
            categoryCount[PartitionAttribute.ListMethod((int)30550)] =
                (int)53;
            categoryCount[PartitionAttribute.ListMethod((int)30553)] =
                (int)54;
            categoryCount[PartitionAttribute.ListMethod((int)30556)] =
                (int)55;
            categoryCount[PartitionAttribute.ListMethod((int)30559)] =
                (int)56;
            categoryCount[PartitionAttribute.ListMethod((int)30562)] =
                (int)57;
            categoryCount[PartitionAttribute.ListMethod((int)30565)] =
                (int)58;
            categoryCount[PartitionAttribute.ListMethod((int)30568)] =
                (int)59;
            categoryCount[PartitionAttribute.ListMethod((int)30591)] =
                (int)60;
            categoryCount[PartitionAttribute.ListMethod((int)30610)] =
                (int)61;
            categoryCount[PartitionAttribute.ListMethod((int)30635)] =
                (int)62;
            categoryCount[PartitionAttribute.ListMethod((int)30658)] =
                (int)63;
            categoryCount[PartitionAttribute.ListMethod((int)31376)] =
                (int)64;
            categoryCount[PartitionAttribute.ListMethod((int)30698)] =
                (int)65;
            categoryCount[PartitionAttribute.ListMethod((int)30701)] =
                (int)66;
            categoryCount[PartitionAttribute.ListMethod((int)30704)] =
                (int)67;
            // The table is written out entry by entry with no loop, so each key's position is
            // exactly the literal on its statement. To find which position a key gets, search for
            // its argument in this list.
            categoryCount[PartitionAttribute.ListMethod((int)28812)] =
                (int)68;
            categoryCount[PartitionAttribute.ListMethod((int)30707)] =
                (int)69;
            categoryCount[PartitionAttribute.ListMethod((int)30710)] =
                (int)70;
            categoryCount[PartitionAttribute.ListMethod((int)29210)] =
                (int)71;
            categoryCount[PartitionAttribute.ListMethod((int)30713)] =
                (int)72;
            categoryCount[PartitionAttribute.ListMethod((int)30716)] =
                (int)73;
            categoryCount[PartitionAttribute.ListMethod((int)30719)] =
                (int)74;
            categoryCount[PartitionAttribute.ListMethod((int)30722)] =
                (int)75;
            categoryCount[PartitionAttribute.ListMethod((int)30725)] =
                (int)76;
            categoryCount[PartitionAttribute.ListMethod((int)30728)] =
                (int)77;
            categoryCount[PartitionAttribute.ListMethod((int)30731)] =
                (int)78;
            categoryCount[PartitionAttribute.ListMethod((int)30734)] =
                (int)79;
            categoryCount[PartitionAttribute.ListMethod((int)30737)] =
                (int)80;
            categoryCount[PartitionAttribute.ListMethod((int)30740)] =
                (int)81;
            categoryCount[PartitionAttribute.ListMethod((int)30743)] =
                (int)82;
            categoryCount[PartitionAttribute.ListMethod((int)30746)] =
                (int)83;
            categoryCount[PartitionAttribute.ListMethod((int)30749)] =
                (int)84;
            categoryCount[PartitionAttribute.ListMethod((int)30752)] =
                (int)85;
            categoryCount[PartitionAttribute.ListMethod((int)30755)] =
                (int)86;
            categoryCount[PartitionAttribute.ListMethod((int)30758)] =
                (int)87;
            categoryCount[PartitionAttribute.ListMethod((int)30761)] =
                (int)88;
            categoryCount[PartitionAttribute.ListMethod((int)30764)] =
                (int)89;
            categoryCount[PartitionAttribute.ListMethod((int)30767)] =
                (int)90;
            categoryCount[PartitionAttribute.ListMethod((int)30770)] =
                (int)91;
            categoryCount[PartitionAttribute.ListMethod((int)30789)] =
                (int)92;
            categoryCount[PartitionAttribute.ListMethod((int)30796)] =
                (int)93;
            categoryCount[PartitionAttribute.ListMethod((int)30817)] =
                (int)94;
            // First use of argument 31188, which recurs for values 97, 109, 111, 112, 117 and 125.
            // If ListMethod returns the same string each time, each later write replaces this one,
            // so 95 does not survive into the finished table.
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)95;
            // This entry sits between two writes of the argument 31188 key. It uses a different
            // argument, so those writes leave it alone and it keeps 96, as long as its string
            // differs from theirs.
            categoryCount[PartitionAttribute.ListMethod((int)37162)] =
                (int)96;
            // Second write for argument 31188. Traced: after this statement the key holds 97, then
            // 109. The writes for 111, 112 and 117 move it on in turn, until the write for 125
            // sets its final value.
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)97;
            categoryCount[PartitionAttribute.ListMethod((int)31201)] =
                (int)98;
            categoryCount[PartitionAttribute.ListMethod((int)30909)] =
                (int)99;
            categoryCount[PartitionAttribute.ListMethod((int)31230)] =
                (int)100;
            categoryCount[PartitionAttribute.ListMethod((int)31311)] =
                (int)101;
            categoryCount[PartitionAttribute.ListMethod((int)31108)] =
                (int)102;
            categoryCount[PartitionAttribute.ListMethod((int)31121)] =
                (int)103;
            categoryCount[PartitionAttribute.ListMethod((int)31398)] =
                (int)104;
            categoryCount[PartitionAttribute.ListMethod((int)31328)] =
                (int)105;
            categoryCount[PartitionAttribute.ListMethod((int)32422)] =
                (int)106;
            categoryCount[PartitionAttribute.ListMethod((int)31029)] =
                (int)107;
            categoryCount[PartitionAttribute.ListMethod((int)31630)] =
                (int)108;
            // Another write to the argument 31188 key. Once the method returns, the table never
            // shows 109 for this key.
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)109;
            categoryCount[PartitionAttribute.ListMethod((int)32535)] =
                (int)110;
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)111;
            // Back-to-back writes to the argument 31188 key: 111 is replaced at once by 112. Both
            // are replaced later, so neither value is visible after the method returns.
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)112;
            categoryCount[PartitionAttribute.ListMethod((int)30679)] =
                (int)113;
            categoryCount[PartitionAttribute.ListMethod((int)30178)] =
                (int)114;
            categoryCount[PartitionAttribute.ListMethod((int)30977)] =
                (int)115;
            categoryCount[PartitionAttribute.ListMethod((int)31255)] =
                (int)116;
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)117;
            categoryCount[PartitionAttribute.ListMethod((int)31095)] =
                (int)118;
            categoryCount[PartitionAttribute.ListMethod((int)31563)] =
                (int)119;
            categoryCount[PartitionAttribute.ListMethod((int)31419)] =
                (int)120;
            categoryCount[PartitionAttribute.ListMethod((int)31783)] =
                (int)121;
            categoryCount[PartitionAttribute.ListMethod((int)32887)] =
                (int)122;
            categoryCount[PartitionAttribute.ListMethod((int)31056)] =
                (int)123;
            categoryCount[PartitionAttribute.ListMethod((int)31708)] =
                (int)124;
            // Last write for argument 31188, so 125 is the value this key keeps. Moving any of its
            // earlier statements below this one would change that final value. This is why
            // statement order matters wherever an argument repeats.
            categoryCount[PartitionAttribute.ListMethod((int)31188)] =
                (int)125;
            categoryCount[PartitionAttribute.ListMethod((int)33000)] =
                (int)126;
            categoryCount[PartitionAttribute.ListMethod((int)32516)] =
                (int)127;
            categoryCount[PartitionAttribute.ListMethod((int)30838)] =
                (int)128;
            categoryCount[PartitionAttribute.ListMethod((int)30859)] =
                (int)129;
            categoryCount[PartitionAttribute.ListMethod((int)30868)] =
                (int)130;
            categoryCount[PartitionAttribute.ListMethod((int)30937)] =
                (int)131;
            categoryCount[PartitionAttribute.ListMethod((int)30902)] =
                (int)132;
            categoryCount[PartitionAttribute.ListMethod((int)31888)] =
                (int)133;
            categoryCount[PartitionAttribute.ListMethod((int)30922)] =
                (int)134;
            categoryCount[PartitionAttribute.ListMethod((int)31473)] =
                (int)135;
            categoryCount[PartitionAttribute.ListMethod((int)32064)] =
                (int)136;
            categoryCount[PartitionAttribute.ListMethod((int)31581)] =
                (int)137;
            categoryCount[PartitionAttribute.ListMethod((int)31002)] =
                (int)138;
            categoryCount[PartitionAttribute.ListMethod((int)31757)] =
                (int)139;
            // Second use of argument 30276, first seen with value 13. With equal strings this
            // replaces 13 by 140, so no finished entry holds 13.
            categoryCount[PartitionAttribute.ListMethod((int)30276)] =
                (int)140;
            // From here to the end, and for 126 through 139 above, each argument occurs only once
            // in the list. Each value therefore survives into the finished table, unless
            // ListMethod returns a string already used as a key.
            categoryCount[PartitionAttribute.ListMethod((int)31981)] =
                (int)141;
            categoryCount[PartitionAttribute.ListMethod((int)31430)] =
                (int)142;
            categoryCount[PartitionAttribute.ListMethod((int)31907)] =
                (int)143;
            categoryCount[PartitionAttribute.ListMethod((int)31824)] =
                (int)144;
            categoryCount[PartitionAttribute.ListMethod((int)31958)] =
                (int)145;
            categoryCount[PartitionAttribute.ListMethod((int)32037)] =
                (int)146;
            categoryCount[PartitionAttribute.ListMethod((int)31387)] =
                (int)147;
            categoryCount[PartitionAttribute.ListMethod((int)31778)] =
                (int)148;
            categoryCount[PartitionAttribute.ListMethod((int)31169)] =
                (int)149;
            categoryCount[PartitionAttribute.ListMethod((int)31140)] =
                (int)150;
            categoryCount[PartitionAttribute.ListMethod((int)31499)] =
                (int)151;
            categoryCount[PartitionAttribute.ListMethod((int)31734)] =
                (int)152;
            categoryCount[PartitionAttribute.ListMethod((int)31635)] =
                (int)153;
            categoryCount[PartitionAttribute.ListMethod((int)31282)] =
                (int)154;
            categoryCount[PartitionAttribute.ListMethod((int)31854)] =
                (int)155;
            categoryCount[PartitionAttribute.ListMethod((int)31809)] =
                (int)156;
            categoryCount[PartitionAttribute.ListMethod((int)31931)] =
                (int)157;
            categoryCount[PartitionAttribute.ListMethod((int)31351)] =
                (int)158;
            categoryCount[PartitionAttribute.ListMethod((int)32138)] =
                (int)159;
            categoryCount[PartitionAttribute.ListMethod((int)32083)] =
                (int)160;
            categoryCount[PartitionAttribute.ListMethod((int)32096)] =
                (int)161;
            categoryCount[PartitionAttribute.ListMethod((int)32162)] =
                (int)162;
            categoryCount[PartitionAttribute.ListMethod((int)32119)] =
                (int)163;
            categoryCount[PartitionAttribute.ListMethod((int)32151)] =
                (int)164;
            categoryCount[PartitionAttribute.ListMethod((int)31576)] =
                (int)165;
            categoryCount[PartitionAttribute.ListMethod((int)32175)] =
                (int)166;
            categoryCount[PartitionAttribute.ListMethod((int)32247)] =
                (int)167;
            categoryCount[PartitionAttribute.ListMethod((int)32192)] =
                (int)168;
            categoryCount[PartitionAttribute.ListMethod((int)32205)] =
                (int)169;
            categoryCount[PartitionAttribute.ListMethod((int)32228)] =
                (int)170;
            categoryCount[PartitionAttribute.ListMethod((int)32315)] =
                (int)171;
            categoryCount[PartitionAttribute.ListMethod((int)32260)] =
                (int)172;
            categoryCount[PartitionAttribute.ListMethod((int)32273)] =
                (int)173;
            categoryCount[PartitionAttribute.ListMethod((int)32296)] =
                (int)174;
            categoryCount[PartitionAttribute.ListMethod((int)31802)] =
                (int)175;
            categoryCount[PartitionAttribute.ListMethod((int)32328)] =
                (int)176;
            categoryCount[PartitionAttribute.ListMethod((int)32396)] =
                (int)177;
            categoryCount[PartitionAttribute.ListMethod((int)32341)] =
                (int)178;
            categoryCount[PartitionAttribute.ListMethod((int)32354)] =
                (int)179;
            categoryCount[PartitionAttribute.ListMethod((int)32409)] =
                (int)180;
            categoryCount[PartitionAttribute.ListMethod((int)32377)] =
                (int)181;
            categoryCount[PartitionAttribute.ListMethod((int)32020)] =
                (int)182;
            // As elsewhere, the value written is the position, not anything derived from the
            // argument. This statement gives the key built from 31617 the value 183, whatever that
            // string contains.
            categoryCount[PartitionAttribute.ListMethod((int)31617)] =
                (int)183;
            categoryCount[PartitionAttribute.ListMethod((int)32490)] =
                (int)184;
            categoryCount[PartitionAttribute.ListMethod((int)32435)] =
                (int)185;
            categoryCount[PartitionAttribute.ListMethod((int)32448)] =
                (int)186;
            categoryCount[PartitionAttribute.ListMethod((int)32471)] =
                (int)187;
            categoryCount[PartitionAttribute.ListMethod((int)32503)] =
                (int)188;
            categoryCount[PartitionAttribute.ListMethod((int)31843)] =
                (int)189;
            categoryCount[PartitionAttribute.ListMethod((int)31713)] =
                (int)190;
            categoryCount[PartitionAttribute.ListMethod((int)32603)] =
                (int)191;
            categoryCount[PartitionAttribute.ListMethod((int)32548)] =
                (int)192;
            categoryCount[PartitionAttribute.ListMethod((int)32561)] =
                (int)193;
            categoryCount[PartitionAttribute.ListMethod((int)32627)] =
                (int)194;
            categoryCount[PartitionAttribute.ListMethod((int)32584)] =
                (int)195;
            categoryCount[PartitionAttribute.ListMethod((int)32616)] =
                (int)196;
            categoryCount[PartitionAttribute.ListMethod((int)31660)] =
                (int)197;
            categoryCount[PartitionAttribute.ListMethod((int)32640)] =
                (int)198;
            categoryCount[PartitionAttribute.ListMethod((int)32712)] =
                (int)199;
            categoryCount[PartitionAttribute.ListMethod((int)32657)] =
                (int)200;
            categoryCount[PartitionAttribute.ListMethod((int)32670)] =
                (int)201;
            categoryCount[PartitionAttribute.ListMethod((int)32693)] =
                (int)202;
            categoryCount[PartitionAttribute.ListMethod((int)32780)] =
                (int)203;
            categoryCount[PartitionAttribute.ListMethod((int)32725)] =
                (int)204;
            categoryCount[PartitionAttribute.ListMethod((int)32738)] =
                (int)205;
            categoryCount[PartitionAttribute.ListMethod((int)32761)] =
                (int)206;
            categoryCount[PartitionAttribute.ListMethod((int)32013)] =
                (int)207;
            categoryCount[PartitionAttribute.ListMethod((int)32793)] =
                (int)208;
            categoryCount[PartitionAttribute.ListMethod((int)32861)] =
                (int)209;
            categoryCount[PartitionAttribute.ListMethod((int)32806)] =
                (int)210;
            categoryCount[PartitionAttribute.ListMethod((int)32819)] =
                (int)211;
            categoryCount[PartitionAttribute.ListMethod((int)32874)] =
                (int)212;
            // Keys are only ever added or replaced here, never removed. The entry count therefore
            // only grows or stays the same as the statements run, and it never drops below what an
            // earlier statement produced.
            categoryCount[PartitionAttribute.ListMethod((int)32842)] =
                (int)213;
            categoryCount[PartitionAttribute.ListMethod((int)31875)] =
                (int)214;
            categoryCount[PartitionAttribute.ListMethod((int)31695)] =
                (int)215;
            categoryCount[PartitionAttribute.ListMethod((int)32955)] =
                (int)216;
            categoryCount[PartitionAttribute.ListMethod((int)32900)] =
                (int)217;
            categoryCount[PartitionAttribute.ListMethod((int)32913)] =
                (int)218;
            categoryCount[PartitionAttribute.ListMethod((int)32936)] =
                (int)219;
            categoryCount[PartitionAttribute.ListMethod((int)32968)] =
                (int)220;
            categoryCount[PartitionAttribute.ListMethod((int)31920)] =
                (int)221;
            // Final entry, with value 222, the highest in the table. There are 223 statements, and
            // arguments 31188 and 30276 repeat as noted above. If ListMethod returns the same
            // string for the same argument, the table ends with at most 216 keys. Its values then
            // run from 0 to 222 with gaps at 13, 95, 97, 109, 111, 112 and 117.
            categoryCount[PartitionAttribute.ListMethod((int)32981)] =
                (int)222;
        }
    }
}
