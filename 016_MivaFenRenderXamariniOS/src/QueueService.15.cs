using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds a single static table shared by every instance, mapping symbol strings to network
	/// state numbers.
	/// </summary>
	internal class QueueService : PaneService
	{
		/// <summary>
		/// Keyed by the string returned from SymbolLoader.DisableDevice, with the state number as
		/// the value. It stays null until GenerateNetwork runs, so a lookup made before then fails
		/// on the null reference rather than returning a miss.
		/// </summary>
		private static Dictionary<string, int> nextColor;
		
		/// <summary>
		/// Builds the symbol-to-state table from scratch. Each state gets one or two input symbols,
		/// and a symbol string resolves to exactly one state. Because every entry is written with
		/// the indexer, a key that is written again replaces its earlier value instead of throwing.
		/// The state a shared symbol resolves to is therefore whichever assignment comes last in
		/// this method.
		/// </summary>
		private static void GenerateNetwork () {
			// A fresh dictionary is assigned on every call, so running this again discards the
			// earlier table rather than merging into it. Code that kept a reference to the old
			// dictionary goes on seeing the old contents.
			nextColor = new Dictionary<string, int>();
			// state 0 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (30922)] = 0;
			
			// state 1 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40260)] = 1;
			// From here on, most states take two symbols. The first comes from one ascending run
			// of arguments and the second from a separate list. The two inputs of a state are
			// independent keys that both lead to the same state number.
			nextColor[SymbolLoader.DisableDevice (30933)] = 1;
			
			// state 2 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40265)] = 2;
			nextColor[SymbolLoader.DisableDevice (30946)] = 2;
			
			// state 3 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40270)] = 3;
			nextColor[SymbolLoader.DisableDevice (30963)] = 3;
			
			// state 4 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40279)] = 4;
			nextColor[SymbolLoader.DisableDevice (30984)] = 4;
			
			// state 5 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40284)] = 5;
			nextColor[SymbolLoader.DisableDevice (30997)] = 5;
			
			// state 6 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40289)] = 6;
			nextColor[SymbolLoader.DisableDevice (31012)] = 6;
			
			// state 7 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40294)] = 7;
			nextColor[SymbolLoader.DisableDevice (31807)] = 7;
			
			// state 8 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40303)] = 8;
			nextColor[SymbolLoader.DisableDevice (31052)] = 8;
			
			// state 9 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40312)] = 9;
			nextColor[SymbolLoader.DisableDevice (31071)] = 9;
			
			// state 10 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40321)] = 10;
			nextColor[SymbolLoader.DisableDevice (31092)] = 10;
			
			// state 11 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40328)] = 11;
			nextColor[SymbolLoader.DisableDevice (31109)] = 11;
			
			// state 12 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40335)] = 12;
			nextColor[SymbolLoader.DisableDevice (31118)] = 12;
			
			// state 13 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40342)] = 13;
			nextColor[SymbolLoader.DisableDevice (31129)] = 13;
			
			// state 14 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40349)] = 14;
			nextColor[SymbolLoader.DisableDevice (31142)] = 14;
			
			// state 15 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40356)] = 15;
			nextColor[SymbolLoader.DisableDevice (31155)] = 15;
			
			// state 16 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40363)] = 16;
			nextColor[SymbolLoader.DisableDevice (31166)] = 16;
			
			// state 17 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40372)] = 17;
			nextColor[SymbolLoader.DisableDevice (31175)] = 17;
			
			// state 18 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40379)] = 18;
			nextColor[SymbolLoader.DisableDevice (31182)] = 18;
			
			// state 19 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40386)] = 19;
			nextColor[SymbolLoader.DisableDevice (31189)] = 19;
			
			// state 20 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40393)] = 20;
			nextColor[SymbolLoader.DisableDevice (31200)] = 20;
			
			// state 21 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40400)] = 21;
			nextColor[SymbolLoader.DisableDevice (31209)] = 21;
			
			// state 22 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40407)] = 22;
			nextColor[SymbolLoader.DisableDevice (31218)] = 22;
			
			// state 23 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40414)] = 23;
			nextColor[SymbolLoader.DisableDevice (31225)] = 23;
			
			// state 24 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40421)] = 24;
			nextColor[SymbolLoader.DisableDevice (31236)] = 24;
			
			// state 25 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40428)] = 25;
			nextColor[SymbolLoader.DisableDevice (31247)] = 25;
			
			// state 26 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40435)] = 26;
			nextColor[SymbolLoader.DisableDevice (31256)] = 26;
			
			// state 27 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40442)] = 27;
			nextColor[SymbolLoader.DisableDevice (31267)] = 27;
			
			// state 28 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40449)] = 28;
			nextColor[SymbolLoader.DisableDevice (31286)] = 28;
			
			// state 29 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40456)] = 29;
			nextColor[SymbolLoader.DisableDevice (31295)] = 29;
			
			// state 30 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40461)] = 30;
			nextColor[SymbolLoader.DisableDevice (31306)] = 30;
			
			// state 31 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40466)] = 31;
			nextColor[SymbolLoader.DisableDevice (31321)] = 31;
			
			// state 32 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40471)] = 32;
			nextColor[SymbolLoader.DisableDevice (31338)] = 32;
			
			// state 33 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40476)] = 33;
			nextColor[SymbolLoader.DisableDevice (31343)] = 33;
			
			// state 34 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40483)] = 34;
			nextColor[SymbolLoader.DisableDevice (31346)] = 34;
			
			// state 35 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40490)] = 35;
			nextColor[SymbolLoader.DisableDevice (31349)] = 35;
			
			// state 36 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40497)] = 36;
			nextColor[SymbolLoader.DisableDevice (31352)] = 36;
			
			// state 37 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40504)] = 37;
			nextColor[SymbolLoader.DisableDevice (31355)] = 37;
			
			// state 38 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40511)] = 38;
			nextColor[SymbolLoader.DisableDevice (31358)] = 38;
			
			// state 39 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40518)] = 39;
			nextColor[SymbolLoader.DisableDevice (31361)] = 39;
			
			// state 40 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40525)] = 40;
			// This input uses a much smaller argument than its neighbours. It is still just
			// another key and maps to state 40 like the argument before it.
			nextColor[SymbolLoader.DisableDevice (166)] = 40;
			
			// state 41 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40532)] = 41;
			nextColor[SymbolLoader.DisableDevice (31364)] = 41;
			
			// state 42 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40539)] = 42;
			nextColor[SymbolLoader.DisableDevice (31367)] = 42;
			
			// state 43 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40546)] = 43;
			nextColor[SymbolLoader.DisableDevice (31370)] = 43;
			
			// state 44 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40553)] = 44;
			nextColor[SymbolLoader.DisableDevice (31373)] = 44;
			
			// state 45 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40560)] = 45;
			nextColor[SymbolLoader.DisableDevice (31376)] = 45;
			
			// state 46 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40567)] = 46;
			nextColor[SymbolLoader.DisableDevice (31379)] = 46;
			
			// state 47 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40574)] = 47;
			nextColor[SymbolLoader.DisableDevice (31382)] = 47;
			
			// state 48 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40581)] = 48;
			nextColor[SymbolLoader.DisableDevice (31385)] = 48;
			
			// state 49 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40588)] = 49;
			nextColor[SymbolLoader.DisableDevice (31388)] = 49;
			
			// state 50 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40595)] = 50;
			nextColor[SymbolLoader.DisableDevice (31391)] = 50;
			
			// state 51 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40602)] = 51;
			nextColor[SymbolLoader.DisableDevice (31394)] = 51;
			
			// state 52 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40609)] = 52;
			nextColor[SymbolLoader.DisableDevice (31397)] = 52;
			
			// state 53 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40616)] = 53;
			nextColor[SymbolLoader.DisableDevice (31400)] = 53;
			
			// state 54 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40623)] = 54;
			// As with state 40, a small argument supplies the second input, and it maps to state
			// 54.
			nextColor[SymbolLoader.DisableDevice (163)] = 54;
			
			// state 55 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40630)] = 55;
			nextColor[SymbolLoader.DisableDevice (31403)] = 55;
			
			// state 56 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40637)] = 56;
			nextColor[SymbolLoader.DisableDevice (31406)] = 56;
			
			// state 57 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40644)] = 57;
			nextColor[SymbolLoader.DisableDevice (31409)] = 57;
			
			// state 58 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40651)] = 58;
			nextColor[SymbolLoader.DisableDevice (31412)] = 58;
			
			// state 59 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40658)] = 59;
			nextColor[SymbolLoader.DisableDevice (31415)] = 59;
			
			// state 60 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40665)] = 60;
			nextColor[SymbolLoader.DisableDevice (31438)] = 60;
			
			// state 61 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40672)] = 61;
			nextColor[SymbolLoader.DisableDevice (31457)] = 61;
			
			// state 62 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40679)] = 62;
			nextColor[SymbolLoader.DisableDevice (31482)] = 62;
			
			// state 63 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40686)] = 63;
			nextColor[SymbolLoader.DisableDevice (31505)] = 63;
			
			// state 64 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40693)] = 64;
			nextColor[SymbolLoader.DisableDevice (32229)] = 64;
			
			// state 65 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40700)] = 65;
			nextColor[SymbolLoader.DisableDevice (31545)] = 65;
			
			// state 66 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40707)] = 66;
			nextColor[SymbolLoader.DisableDevice (31548)] = 66;
			
			// state 67 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40714)] = 67;
			nextColor[SymbolLoader.DisableDevice (31551)] = 67;
			
			// state 68 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40721)] = 68;
			nextColor[SymbolLoader.DisableDevice (31554)] = 68;
			
			// state 69 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40728)] = 69;
			nextColor[SymbolLoader.DisableDevice (31557)] = 69;
			
			// state 70 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40735)] = 70;
			nextColor[SymbolLoader.DisableDevice (31560)] = 70;
			
			// state 71 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40742)] = 71;
			nextColor[SymbolLoader.DisableDevice (31563)] = 71;
			
			// state 72 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40749)] = 72;
			nextColor[SymbolLoader.DisableDevice (31566)] = 72;
			
			// state 73 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40756)] = 73;
			nextColor[SymbolLoader.DisableDevice (31569)] = 73;
			
			// state 74 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40763)] = 74;
			nextColor[SymbolLoader.DisableDevice (31572)] = 74;
			
			// state 75 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40770)] = 75;
			nextColor[SymbolLoader.DisableDevice (31575)] = 75;
			
			// state 76 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40777)] = 76;
			nextColor[SymbolLoader.DisableDevice (31578)] = 76;
			
			// state 77 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40784)] = 77;
			nextColor[SymbolLoader.DisableDevice (31581)] = 77;
			
			// state 78 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40791)] = 78;
			nextColor[SymbolLoader.DisableDevice (31584)] = 78;
			
			// state 79 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40798)] = 79;
			nextColor[SymbolLoader.DisableDevice (31587)] = 79;
			
			// state 80 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40805)] = 80;
			nextColor[SymbolLoader.DisableDevice (31590)] = 80;
			
			// state 81 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40814)] = 81;
			nextColor[SymbolLoader.DisableDevice (31593)] = 81;
			
			// state 82 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40821)] = 82;
			nextColor[SymbolLoader.DisableDevice (31596)] = 82;
			
			// state 83 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40830)] = 83;
			nextColor[SymbolLoader.DisableDevice (31599)] = 83;
			
			// state 84 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40837)] = 84;
			nextColor[SymbolLoader.DisableDevice (31602)] = 84;
			
			// state 85 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40844)] = 85;
			nextColor[SymbolLoader.DisableDevice (31605)] = 85;
			
			// state 86 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40851)] = 86;
			nextColor[SymbolLoader.DisableDevice (31608)] = 86;
			
			// state 87 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40858)] = 87;
			nextColor[SymbolLoader.DisableDevice (31611)] = 87;
			
			// state 88 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40865)] = 88;
			nextColor[SymbolLoader.DisableDevice (31614)] = 88;
			
			// state 89 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40872)] = 89;
			nextColor[SymbolLoader.DisableDevice (31617)] = 89;
			
			// state 90 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40879)] = 90;
			nextColor[SymbolLoader.DisableDevice (31620)] = 90;
			
			// state 91 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40886)] = 91;
			nextColor[SymbolLoader.DisableDevice (31623)] = 91;
			
			// state 92 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40893)] = 92;
			nextColor[SymbolLoader.DisableDevice (31642)] = 92;
			
			// state 93 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40900)] = 93;
			nextColor[SymbolLoader.DisableDevice (31649)] = 93;
			
			// state 94 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40907)] = 94;
			nextColor[SymbolLoader.DisableDevice (31670)] = 94;
			
			// state 95 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32041)] = 95;
			
			// state 96 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40916)] = 96;
			// Argument 32041 first appears for state 95, which has this as its only input. State
			// 97, next, writes the same argument again.
			nextColor[SymbolLoader.DisableDevice (38015)] = 96;
			
			// state 97 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40923)] = 97;
			// This repeats argument 32041, already written for state 95. The indexer replaces the
			// earlier entry, so after this line that key maps to 97, and state 95 is no longer
			// reachable by its only input. Later writes of the same argument move it on again.
			nextColor[SymbolLoader.DisableDevice (32041)] = 97;
			
			// state 98 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40930)] = 98;
			nextColor[SymbolLoader.DisableDevice (32054)] = 98;
			
			// state 99 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40937)] = 99;
			nextColor[SymbolLoader.DisableDevice (31762)] = 99;
			
			// state 100 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40944)] = 100;
			nextColor[SymbolLoader.DisableDevice (32083)] = 100;
			
			// state 101 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40951)] = 101;
			nextColor[SymbolLoader.DisableDevice (32164)] = 101;
			
			// state 102 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40958)] = 102;
			nextColor[SymbolLoader.DisableDevice (31961)] = 102;
			
			// state 103 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40967)] = 103;
			nextColor[SymbolLoader.DisableDevice (31974)] = 103;
			
			// state 104 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40974)] = 104;
			nextColor[SymbolLoader.DisableDevice (32251)] = 104;
			
			// state 105 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40983)] = 105;
			nextColor[SymbolLoader.DisableDevice (32181)] = 105;
			
			// state 106 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40990)] = 106;
			nextColor[SymbolLoader.DisableDevice (33275)] = 106;
			
			// state 107 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (40997)] = 107;
			nextColor[SymbolLoader.DisableDevice (31882)] = 107;
			
			// state 108 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41004)] = 108;
			nextColor[SymbolLoader.DisableDevice (32483)] = 108;
			
			// state 109 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41011)] = 109;
			// Argument 32041 is written once more, so its key now maps to 109. The single-input
			// states 111, 112, 117 and 125 that follow write it yet again. The final value comes
			// from the last of those, state 125.
			nextColor[SymbolLoader.DisableDevice (32041)] = 109;
			
			// state 110 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (33388)] = 110;
			
			// state 111 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32041)] = 111;
			
			// state 112 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32041)] = 112;
			
			// state 113 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (31526)] = 113;
			
			// state 114 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (31031)] = 114;
			
			// state 115 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (31830)] = 115;
			
			// state 116 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32108)] = 116;
			
			// state 117 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32041)] = 117;
			
			// state 118 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (31948)] = 118;
			
			// state 119 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32416)] = 119;
			
			// state 120 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32272)] = 120;
			
			// state 121 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32636)] = 121;
			
			// state 122 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (33740)] = 122;
			
			// state 123 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (31909)] = 123;
			
			// state 124 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32561)] = 124;
			
			// state 125 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32041)] = 125;
			
			// state 126 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (33853)] = 126;
			
			// state 127 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (33369)] = 127;
			
			// state 129 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41018)] = 129;
			// No state 128 is written, so no key maps to that number. Any code that expects a
			// symbol for every state between 0 and 222 finds none for 128.
			nextColor[SymbolLoader.DisableDevice (31691)] = 129;
			
			// state 130 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41027)] = 130;
			nextColor[SymbolLoader.DisableDevice (31712)] = 130;
			
			// state 131 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41036)] = 131;
			nextColor[SymbolLoader.DisableDevice (31721)] = 131;
			
			// state 132 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41045)] = 132;
			nextColor[SymbolLoader.DisableDevice (31790)] = 132;
			
			// state 133 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41054)] = 133;
			nextColor[SymbolLoader.DisableDevice (31755)] = 133;
			
			// state 134 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41063)] = 134;
			nextColor[SymbolLoader.DisableDevice (32741)] = 134;
			
			// state 135 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41072)] = 135;
			nextColor[SymbolLoader.DisableDevice (31775)] = 135;
			
			// state 136 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41081)] = 136;
			nextColor[SymbolLoader.DisableDevice (32326)] = 136;
			
			// state 137 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41090)] = 137;
			nextColor[SymbolLoader.DisableDevice (32917)] = 137;
			
			// state 138 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41099)] = 138;
			nextColor[SymbolLoader.DisableDevice (32434)] = 138;
			
			// state 139 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41108)] = 139;
			nextColor[SymbolLoader.DisableDevice (31855)] = 139;
			
			// state 140 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41117)] = 140;
			nextColor[SymbolLoader.DisableDevice (32610)] = 140;
			
			// state 141 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41126)] = 141;
			// Argument 31129 was already written for state 13. This assignment replaces it, so
			// that key ends up mapping to 141, and state 13 keeps only its first input as a way
			// in.
			nextColor[SymbolLoader.DisableDevice (31129)] = 141;
			
			// state 142 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41135)] = 142;
			nextColor[SymbolLoader.DisableDevice (32834)] = 142;
			
			// state 143 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41144)] = 143;
			nextColor[SymbolLoader.DisableDevice (32283)] = 143;
			
			// state 144 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41153)] = 144;
			nextColor[SymbolLoader.DisableDevice (32760)] = 144;
			
			// state 145 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41162)] = 145;
			nextColor[SymbolLoader.DisableDevice (32677)] = 145;
			
			// state 146 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41171)] = 146;
			nextColor[SymbolLoader.DisableDevice (32811)] = 146;
			
			// state 147 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41180)] = 147;
			nextColor[SymbolLoader.DisableDevice (32890)] = 147;
			
			// state 148 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41189)] = 148;
			nextColor[SymbolLoader.DisableDevice (32240)] = 148;
			
			// state 149 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41198)] = 149;
			nextColor[SymbolLoader.DisableDevice (32631)] = 149;
			
			// state 150 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41207)] = 150;
			nextColor[SymbolLoader.DisableDevice (32022)] = 150;
			
			// state 151 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41216)] = 151;
			nextColor[SymbolLoader.DisableDevice (31993)] = 151;
			
			// state 152 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41225)] = 152;
			nextColor[SymbolLoader.DisableDevice (32352)] = 152;
			
			// state 153 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41234)] = 153;
			nextColor[SymbolLoader.DisableDevice (32587)] = 153;
			
			// state 154 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41243)] = 154;
			nextColor[SymbolLoader.DisableDevice (32488)] = 154;
			
			// state 155 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41252)] = 155;
			nextColor[SymbolLoader.DisableDevice (32135)] = 155;
			
			// state 156 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41261)] = 156;
			nextColor[SymbolLoader.DisableDevice (32707)] = 156;
			
			// state 157 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41270)] = 157;
			nextColor[SymbolLoader.DisableDevice (32662)] = 157;
			
			// state 158 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41279)] = 158;
			nextColor[SymbolLoader.DisableDevice (32784)] = 158;
			
			// state 159 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41288)] = 159;
			nextColor[SymbolLoader.DisableDevice (32204)] = 159;
			
			// state 160 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41297)] = 160;
			nextColor[SymbolLoader.DisableDevice (32991)] = 160;
			
			// state 161 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41315)] = 161;
			nextColor[SymbolLoader.DisableDevice (32949)] = 161;
			
			// state 162 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41324)] = 162;
			nextColor[SymbolLoader.DisableDevice (33015)] = 162;
			
			// state 163 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41333)] = 163;
			nextColor[SymbolLoader.DisableDevice (32972)] = 163;
			
			// state 164 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41342)] = 164;
			nextColor[SymbolLoader.DisableDevice (33004)] = 164;
			
			// state 165 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41351)] = 165;
			nextColor[SymbolLoader.DisableDevice (32429)] = 165;
			
			// state 166 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41360)] = 166;
			nextColor[SymbolLoader.DisableDevice (33028)] = 166;
			
			// state 167 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41369)] = 167;
			nextColor[SymbolLoader.DisableDevice (33100)] = 167;
			
			// state 168 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41378)] = 168;
			nextColor[SymbolLoader.DisableDevice (33045)] = 168;
			
			// state 169 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41387)] = 169;
			nextColor[SymbolLoader.DisableDevice (33058)] = 169;
			
			// state 170 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41396)] = 170;
			nextColor[SymbolLoader.DisableDevice (33081)] = 170;
			
			// state 171 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41405)] = 171;
			nextColor[SymbolLoader.DisableDevice (33168)] = 171;
			
			// state 172 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41414)] = 172;
			nextColor[SymbolLoader.DisableDevice (33113)] = 172;
			
			// state 173 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41423)] = 173;
			nextColor[SymbolLoader.DisableDevice (33126)] = 173;
			
			// state 174 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41432)] = 174;
			nextColor[SymbolLoader.DisableDevice (33149)] = 174;
			
			// state 175 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41441)] = 175;
			nextColor[SymbolLoader.DisableDevice (32655)] = 175;
			
			// state 176 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41450)] = 176;
			nextColor[SymbolLoader.DisableDevice (33181)] = 176;
			
			// state 177 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41459)] = 177;
			nextColor[SymbolLoader.DisableDevice (33249)] = 177;
			
			// state 178 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41468)] = 178;
			nextColor[SymbolLoader.DisableDevice (33194)] = 178;
			
			// state 179 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41477)] = 179;
			nextColor[SymbolLoader.DisableDevice (33207)] = 179;
			
			// state 180 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41486)] = 180;
			nextColor[SymbolLoader.DisableDevice (33262)] = 180;
			
			// state 181 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41495)] = 181;
			nextColor[SymbolLoader.DisableDevice (33230)] = 181;
			
			// state 182 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41504)] = 182;
			nextColor[SymbolLoader.DisableDevice (32873)] = 182;
			
			// state 183 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41513)] = 183;
			nextColor[SymbolLoader.DisableDevice (32470)] = 183;
			
			// state 184 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41522)] = 184;
			nextColor[SymbolLoader.DisableDevice (33343)] = 184;
			
			// state 185 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41531)] = 185;
			nextColor[SymbolLoader.DisableDevice (33288)] = 185;
			
			// state 186 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41540)] = 186;
			nextColor[SymbolLoader.DisableDevice (33301)] = 186;
			
			// state 187 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41549)] = 187;
			nextColor[SymbolLoader.DisableDevice (33324)] = 187;
			
			// state 188 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41558)] = 188;
			nextColor[SymbolLoader.DisableDevice (33356)] = 188;
			
			// state 189 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41567)] = 189;
			nextColor[SymbolLoader.DisableDevice (32696)] = 189;
			
			// state 190 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41576)] = 190;
			nextColor[SymbolLoader.DisableDevice (32566)] = 190;
			
			// state 191 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41585)] = 191;
			nextColor[SymbolLoader.DisableDevice (33456)] = 191;
			
			// state 192 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41594)] = 192;
			nextColor[SymbolLoader.DisableDevice (33401)] = 192;
			
			// state 193 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41603)] = 193;
			nextColor[SymbolLoader.DisableDevice (33414)] = 193;
			
			// state 194 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41612)] = 194;
			nextColor[SymbolLoader.DisableDevice (33480)] = 194;
			
			// state 195 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41621)] = 195;
			nextColor[SymbolLoader.DisableDevice (33437)] = 195;
			
			// state 196 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41630)] = 196;
			nextColor[SymbolLoader.DisableDevice (33469)] = 196;
			
			// state 197 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41639)] = 197;
			nextColor[SymbolLoader.DisableDevice (32513)] = 197;
			
			// state 198 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41648)] = 198;
			nextColor[SymbolLoader.DisableDevice (33493)] = 198;
			
			// state 199 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41657)] = 199;
			nextColor[SymbolLoader.DisableDevice (33565)] = 199;
			
			// state 200 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41666)] = 200;
			nextColor[SymbolLoader.DisableDevice (33510)] = 200;
			
			// state 201 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41675)] = 201;
			nextColor[SymbolLoader.DisableDevice (33523)] = 201;
			
			// state 202 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41684)] = 202;
			nextColor[SymbolLoader.DisableDevice (33546)] = 202;
			
			// state 203 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41693)] = 203;
			nextColor[SymbolLoader.DisableDevice (33633)] = 203;
			
			// state 204 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41702)] = 204;
			nextColor[SymbolLoader.DisableDevice (33578)] = 204;
			
			// state 205 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41711)] = 205;
			nextColor[SymbolLoader.DisableDevice (33591)] = 205;
			
			// state 206 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41720)] = 206;
			nextColor[SymbolLoader.DisableDevice (33614)] = 206;
			
			// state 207 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (32866)] = 207;
			
			// state 208 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41729)] = 208;
			// From here to the end the pattern goes on unchanged: a first input from the ascending
			// run, a second from the separate list, and each key mapping to one state.
			nextColor[SymbolLoader.DisableDevice (33646)] = 208;
			
			// state 209 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41738)] = 209;
			nextColor[SymbolLoader.DisableDevice (33714)] = 209;
			
			// state 210 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41747)] = 210;
			nextColor[SymbolLoader.DisableDevice (33659)] = 210;
			
			// state 211 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41756)] = 211;
			nextColor[SymbolLoader.DisableDevice (33672)] = 211;
			
			// state 212 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41765)] = 212;
			nextColor[SymbolLoader.DisableDevice (33727)] = 212;
			
			// state 213 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41774)] = 213;
			nextColor[SymbolLoader.DisableDevice (33695)] = 213;
			
			// state 214 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41783)] = 214;
			nextColor[SymbolLoader.DisableDevice (32728)] = 214;
			
			// state 215 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41792)] = 215;
			nextColor[SymbolLoader.DisableDevice (32548)] = 215;
			
			// state 216 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41801)] = 216;
			nextColor[SymbolLoader.DisableDevice (33808)] = 216;
			
			// state 217 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41810)] = 217;
			nextColor[SymbolLoader.DisableDevice (33753)] = 217;
			
			// state 218 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41819)] = 218;
			nextColor[SymbolLoader.DisableDevice (33766)] = 218;
			
			// state 219 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41828)] = 219;
			nextColor[SymbolLoader.DisableDevice (33789)] = 219;
			
			// state 220 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41837)] = 220;
			nextColor[SymbolLoader.DisableDevice (33821)] = 220;
			
			// state 221 ; numer of inputs 2
			nextColor[SymbolLoader.DisableDevice (41846)] = 221;
			// After this, only the single-input state 222 remains. The highest state number stored
			// in the table is therefore 222, with 128 absent and with the overwritten keys counted
			// once.
			nextColor[SymbolLoader.DisableDevice (32773)] = 221;
			
			// state 222 ; numer of inputs 1
			nextColor[SymbolLoader.DisableDevice (33834)] = 222;
		}
	}
}
