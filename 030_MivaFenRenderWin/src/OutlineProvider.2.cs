/*
 * Sets up an OutlineProvider in two ways: its constructor gives two members fixed starting
 * numbers, and a private static routine builds a shared lookup from strings to small integers.
 * Every key in that lookup comes from ProjectOptions.HideConnection called with an integer
 * argument. Values run from 0 to 222 in the order the lines appear, so a key's value is the
 * position of the last line that assigns it. The lookup lives in the static field nextCategory,
 * shared by every instance, and InsertCommand rebuilds it from scratch on each call. Code that
 * reads nextCategory needs InsertCommand to have run first, since nothing in this file fills it
 * before that call.
 */
namespace MivaFen.Render.Win {
    using System.Collections.Generic;

    internal partial class OutlineProvider : DiskFactory {

        /// <summary>
        /// Runs the base DiskFactory constructor first, then sets two members; because the body
        /// runs after the base constructor, these values replace any the base gave them. Nothing
        /// here touches the static table built by InsertCommand, so creating an instance does not
        /// fill nextCategory.
        /// </summary>
        internal OutlineProvider() : base() {
            // messageAvailable starts at 2048 for every OutlineProvider made through this
            // constructor; changing it changes the starting state of all of them.
            this.messageAvailable = 2048;
            // IncreaseAddin starts at 256; the two assignments are independent, so swapping their
            // order would not change the result.
            this.IncreaseAddin = 256;
        }

        /// <summary>
        /// Builds the string-to-integer table held in nextCategory. Each line asks
        /// ProjectOptions.HideConnection for a string by integer argument and stores the next
        /// integer in sequence under it, from 0 up to 222, which makes 223 assignments in all. The
        /// dictionary indexer is used rather than Add, so a key met again does not throw; its
        /// earlier value is overwritten. If HideConnection returned null for an argument, the
        /// indexer would throw ArgumentNullException and leave the table partly filled.
        /// </summary>
        private static void InsertCommand() {
            // A fresh dictionary replaces any earlier one, so a second call discards every old
            // entry rather than merging. The field points at the new, still empty dictionary
            // before any entry is added, so code reading nextCategory while this method runs sees
            // only the entries added so far. The default string comparer is used, so keys match by
            // exact, case-sensitive content.
            OutlineProvider.nextCategory = new Dictionary<string, int>();
            // Values follow the order of these lines, not the order of the arguments: argument
            // 30069 gets 0, and each later line adds one. Inserting a line in the middle would
            // shift every later value by one, changing what any caller that stored or compared
            // these integers sees.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30069)] = 0;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30080)] = 1;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30093)] = 2;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30110)] = 3;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30131)] = 4;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30144)] = 5;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30159)] = 6;
            // The argument jumps to 30954 between 30159 and 30199, so arguments cannot be used to
            // work out a value; only this line's position decides that it gets 7.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30954)] = 7;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30199)] = 8;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30218)] = 9;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30239)] = 10;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30256)] = 11;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30265)] = 12;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30276)] = 13;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30289)] = 14;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30302)] = 15;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30313)] = 16;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30322)] = 17;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30329)] = 18;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30336)] = 19;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30347)] = 20;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30356)] = 21;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30365)] = 22;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30372)] = 23;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30383)] = 24;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30394)] = 25;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30403)] = 26;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30414)] = 27;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30433)] = 28;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30442)] = 29;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30453)] = 30;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30468)] = 31;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30485)] = 32;
            // From here to value 59, the arguments rise by 3 on each line, 30490, 30493, 30496 and
            // so on; the values still count up by one.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30490)] = 33;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30493)] = 34;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30496)] = 35;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30499)] = 36;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30502)] = 37;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30505)] = 38;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30508)] = 39;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30511)] = 40;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30514)] = 41;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30517)] = 42;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30520)] = 43;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30523)] = 44;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30526)] = 45;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30529)] = 46;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30532)] = 47;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30535)] = 48;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30538)] = 49;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30541)] = 50;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30544)] = 51;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30547)] = 52;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30550)] = 53;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30553)] = 54;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30556)] = 55;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30559)] = 56;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30562)] = 57;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30565)] = 58;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30568)] = 59;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30591)] = 60;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30610)] = 61;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30635)] = 62;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30658)] = 63;
            // 31376 here, and 28812 and 29210 further down, break the otherwise rising arguments,
            // yet each still receives the next value in line order: 64, 68 and 71.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31376)] = 64;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30698)] = 65;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30701)] = 66;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30704)] = 67;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(28812)] = 68;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30707)] = 69;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30710)] = 70;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(29210)] = 71;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30713)] = 72;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30716)] = 73;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30719)] = 74;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30722)] = 75;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30725)] = 76;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30728)] = 77;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30731)] = 78;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30734)] = 79;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30737)] = 80;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30740)] = 81;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30743)] = 82;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30746)] = 83;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30749)] = 84;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30752)] = 85;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30755)] = 86;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30758)] = 87;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30761)] = 88;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30764)] = 89;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30767)] = 90;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30770)] = 91;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30789)] = 92;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30796)] = 93;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30817)] = 94;
            // Argument 31188 is used here and again for values 97, 109, 111, 112, 117 and 125. If
            // HideConnection gives equal strings for equal arguments, each of those lines
            // overwrites this one and the key ends up mapped to 125. Values 95, 97, 109, 111, 112
            // and 117 are then left with no key, and the table holds fewer than 223 entries.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 95;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(37162)] = 96;
            // Second use of 31188; under the condition above, it changes that key's value from 95
            // to 97, and later lines change it again.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 97;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31201)] = 98;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30909)] = 99;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31230)] = 100;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31311)] = 101;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31108)] = 102;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31121)] = 103;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31398)] = 104;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31328)] = 105;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32422)] = 106;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31029)] = 107;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31630)] = 108;
            // Third use of 31188; with equal strings it moves the key from 97 to 109, so a lookup
            // made between these lines and the end of the method would see a value that does not
            // last.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 109;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32535)] = 110;
            // This line and the next both use 31188: with equal strings, 111 is written and at
            // once replaced by 112, so 111 can never be read back from the table.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 111;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 112;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30679)] = 113;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30178)] = 114;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30977)] = 115;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31255)] = 116;
            // Sixth use of 31188, moving that key to 117 under the same condition; one more line
            // below moves it again.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 117;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31095)] = 118;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31563)] = 119;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31419)] = 120;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31783)] = 121;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32887)] = 122;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31056)] = 123;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31708)] = 124;
            // Last use of argument 31188; as no later line repeats it, 125 is the value that key
            // keeps when HideConnection returns the same string each time.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31188)] = 125;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(33000)] = 126;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32516)] = 127;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30838)] = 128;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30859)] = 129;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30868)] = 130;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30937)] = 131;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30902)] = 132;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31888)] = 133;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30922)] = 134;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31473)] = 135;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32064)] = 136;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31581)] = 137;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31002)] = 138;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31757)] = 139;
            // 30276 already appeared for value 13; with equal strings from HideConnection, this
            // line moves that key from 13 to 140, leaving 13 with no key, and a lookup of that
            // string returns 140.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(30276)] = 140;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31981)] = 141;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31430)] = 142;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31907)] = 143;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31824)] = 144;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31958)] = 145;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32037)] = 146;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31387)] = 147;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31778)] = 148;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31169)] = 149;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31140)] = 150;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31499)] = 151;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31734)] = 152;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31635)] = 153;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31282)] = 154;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31854)] = 155;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31809)] = 156;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31931)] = 157;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31351)] = 158;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32138)] = 159;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32083)] = 160;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32096)] = 161;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32162)] = 162;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32119)] = 163;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32151)] = 164;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31576)] = 165;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32175)] = 166;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32247)] = 167;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32192)] = 168;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32205)] = 169;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32228)] = 170;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32315)] = 171;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32260)] = 172;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32273)] = 173;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32296)] = 174;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31802)] = 175;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32328)] = 176;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32396)] = 177;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32341)] = 178;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32354)] = 179;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32409)] = 180;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32377)] = 181;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32020)] = 182;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31617)] = 183;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32490)] = 184;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32435)] = 185;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32448)] = 186;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32471)] = 187;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32503)] = 188;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31843)] = 189;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31713)] = 190;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32603)] = 191;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32548)] = 192;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32561)] = 193;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32627)] = 194;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32584)] = 195;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32616)] = 196;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31660)] = 197;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32640)] = 198;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32712)] = 199;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32657)] = 200;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32670)] = 201;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32693)] = 202;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32780)] = 203;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32725)] = 204;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32738)] = 205;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32761)] = 206;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32013)] = 207;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32793)] = 208;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32861)] = 209;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32806)] = 210;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32819)] = 211;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32874)] = 212;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32842)] = 213;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31875)] = 214;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31695)] = 215;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32955)] = 216;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32900)] = 217;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32913)] = 218;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32936)] = 219;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32968)] = 220;
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(31920)] = 221;
            // Final entry, giving 222 as the highest value; after this line the table is complete.
            // A string not produced by any of these arguments is absent from the dictionary, so
            // reading it with the indexer throws KeyNotFoundException and TryGetValue returns
            // false.
            OutlineProvider.nextCategory[ProjectOptions.HideConnection(32981)] = 222;
        }
    }
}
