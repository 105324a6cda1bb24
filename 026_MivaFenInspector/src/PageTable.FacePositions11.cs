/*
 * Builds a lookup from strings to integers: the method below replaces the shared parentSession
 * field with a new Dictionary<string, int>, then fills it with one assignment per pair. Each key
 * comes from IconConverterContextEditor.NavigateXmlFile and each value from
 * PaneManagerContextEditor.SaveLine, and both are called with integer literals. The table's
 * contents therefore depend only on those literals and on what the two helpers return for them.
 * The field is reassigned rather than cleared, so each call drops the previous dictionary and
 * rebuilds the table from scratch, and these entries exist only once the method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector

{

	partial class PageTable: IconToken
	{

		/// <summary>
		/// Takes no input and returns nothing; its whole effect is the new contents of
		/// parentSession. The work is 223 indexer assignments in a fixed order. The SaveLine
		/// arguments climb from 101446 to 102334 in steps of 4, so the k-th assignment, counting
		/// from 0, passes 101446 + 4k. For example, the first passes 101446, the second 101450 and
		/// the last 101446 + 4 × 222 = 102334. It is private and static, so only code inside
		/// PageTable can call it, and it needs no instance.
		/// </summary>
		private static void
		CheckLine()
		{
			// A fresh dictionary is assigned before any entry is written, so the table never
			// carries entries from an earlier run. Any dictionary that other code took from the
			// field before this point keeps its old contents and receives none of the entries
			// below. The default constructor compares string keys with the default ordinal,
			// case-sensitive comparer, so keys that differ only in case stay separate entries.
			parentSession = new Dictionary<string, int>();
			// In an indexer assignment, C# evaluates the key expression first, then the right-hand
			// side, then calls the setter. Each statement therefore calls NavigateXmlFile before
			// SaveLine, and statements run top to bottom. If NavigateXmlFile returns null here or
			// anywhere below, the Dictionary setter throws ArgumentNullException, and the method
			// stops with parentSession holding only the entries written so far.
			parentSession[IconConverterContextEditor.NavigateXmlFile(34646)
								 ] = PaneManagerContextEditor.SaveLine(101446);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(34657)
			] = PaneManagerContextEditor.SaveLine(101450);
			// The SaveLine argument advances by exactly 4 on every statement. The NavigateXmlFile
			// argument moves by uneven amounts: 34646, 34657, 34670 and 34687 step by 11, 13 and
			// 17. The two argument sequences are set independently, so a new pair can't be worked
			// out from its neighbours, and adding an entry means choosing both literals.
			parentSession[IconConverterContextEditor.NavigateXmlFile(34670)
			] = PaneManagerContextEditor.
					SaveLine
			(101454);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(34687)
			] = PaneManagerContextEditor.SaveLine(101458);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34708)
			] =
			PaneManagerContextEditor.SaveLine
		 (101462);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34721)
			] = PaneManagerContextEditor.SaveLine(101466);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(34736)
			] = PaneManagerContextEditor.SaveLine(101470);
			// This key argument, 35507, is out of order between its ascending neighbours 34736 and
			// 34776. Insertion order has no effect on lookups, because a Dictionary finds keys by
			// hash. Order matters only when two assignments target the same key, where the later
			// one wins.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35507)
			] = PaneManagerContextEditor.SaveLine(101474);
			parentSession
				[IconConverterContextEditor.NavigateXmlFile(34776)
				] = PaneManagerContextEditor.SaveLine(101478);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(34795)
			] = PaneManagerContextEditor.SaveLine(101482);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34816)
			] = PaneManagerContextEditor.SaveLine(
				101486);
			parentSession[IconConverterContextEditor.NavigateXmlFile(
									34833)] = PaneManagerContextEditor.SaveLine(101490);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(34842)
			] = PaneManagerContextEditor.SaveLine(101494);
			// The key argument 34853 is passed again much further down, paired there with
			// SaveLine(102006). The Dictionary indexer overwrites an existing key instead of
			// throwing. So if NavigateXmlFile returns the same string for the same argument, the
			// value written here from SaveLine(101498) is replaced by the later one and does not
			// survive the method.
			parentSession[IconConverterContextEditor.NavigateXmlFile(34853)
			] = PaneManagerContextEditor.SaveLine(101498);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(34866)
			] = PaneManagerContextEditor.SaveLine(101502);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor
																																													.
																		SaveLine(101506);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor
																																													.SaveLine(
					101510);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(101514);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(101518);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(101522);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(101526);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(101530);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(101534);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(101538);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(101542);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(101546);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(101550);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(101554);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(101558);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(101562);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(101566);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(101570);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(101574);
			// Key arguments 1308, 1311 and 1314 are scattered through this part of the method,
			// each 3 apart and far below their neighbours; isolated values such as 13887, 19568
			// and 21961 are scattered the same way. They go through the same setter as every other
			// pair, so a lookup finds them exactly like the rest.
			parentSession[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(101578);
			parentSession[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(101582);
			// From here the key arguments mostly step by 3, for example 35067, 35070, 35073 and
			// then 35076 through 35115, while the SaveLine arguments keep stepping by 4. Pairing
			// is purely by statement. Reordering statements changes nothing for lookups unless a
			// key is repeated, and editing one literal changes only that entry.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(101586);
			parentSession
						[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(101590);
			parentSession[
			IconConverterContextEditor.NavigateXmlFile(35073)
			] = PaneManagerContextEditor.SaveLine(101594);
			parentSession[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(101598);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(101602);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(101606);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(101610);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(101614);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(101618);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35091)
			] = PaneManagerContextEditor.SaveLine(101622);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35094)
			] = PaneManagerContextEditor.SaveLine(101626);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor
																																					 .SaveLine(101630);
			parentSession
							[IconConverterContextEditor.NavigateXmlFile(35100)
							] = PaneManagerContextEditor.SaveLine(101634);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35103)
			] = PaneManagerContextEditor.SaveLine(101638);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35106)
			] = PaneManagerContextEditor.SaveLine(101642);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35109)
			] = PaneManagerContextEditor.SaveLine(101646);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35112)
			] = PaneManagerContextEditor.SaveLine(101650);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35115)
			] = PaneManagerContextEditor.SaveLine(101654);
			parentSession[IconConverterContextEditor.NavigateXmlFile(21961)
			] = PaneManagerContextEditor.SaveLine(101658);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35118)
			] = PaneManagerContextEditor.SaveLine(101662);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35121)
			] = PaneManagerContextEditor.SaveLine(101666);
			parentSession[IconConverterContextEditor.NavigateXmlFile(1311)
			] = PaneManagerContextEditor.SaveLine(101670);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35124)
			] = PaneManagerContextEditor.SaveLine(101674);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35127)
			] = PaneManagerContextEditor.SaveLine(101678);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35130)
			] = PaneManagerContextEditor.SaveLine(101682);
			// Larger key steps return here (35153, 35172, 35197, 35220), and 35929 breaks the
			// ascending run a few statements later. The value pattern is unaffected: each
			// statement still adds 4 to the previous SaveLine argument.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(101686);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(101690);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(101694);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(101698);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(101702);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(101706);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(101710);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(101714);
			parentSession[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(101718);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(101722);
			parentSession[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(101726);
			parentSession[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(101730);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(101734);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(101738);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(101742);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(101746);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(101750);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(101754);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(101758);
			parentSession[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(101762);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(101766);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(101770);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor
																																					 .SaveLine(101774);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35302)
			] = PaneManagerContextEditor.SaveLine(
				101778);
			parentSession
			[IconConverterContextEditor.NavigateXmlFile(35305)
			] = PaneManagerContextEditor.SaveLine(101782);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35308)
			] = PaneManagerContextEditor.SaveLine(101786);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35311)
			] = PaneManagerContextEditor.SaveLine(101790);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35314)
			] = PaneManagerContextEditor.SaveLine(101794);
			parentSession[IconConverterContextEditor.NavigateXmlFile(1314)
			] = PaneManagerContextEditor.SaveLine(101798);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35317)
			] = PaneManagerContextEditor.SaveLine(101802);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35320)
			] = PaneManagerContextEditor.SaveLine(101806);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35323)
			] = PaneManagerContextEditor.SaveLine(101810);
			// The key arguments step by 3 up to 35323 and then jump to 35342, 35349 and 35370.
			// Gaps in the key sequence have no effect, because nothing here iterates over the keys
			// or indexes them by position.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(101814);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(101818);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(101822);
			// The key argument 35741 first appears here, paired with SaveLine(101826). It is
			// passed six more times below, with SaveLine arguments 101834, 101882, 101890, 101894,
			// 101914 and 101946. Each later assignment overwrites the one before. If the helper
			// maps equal arguments to equal strings, the key ends up holding only the
			// SaveLine(101946) result, and the six earlier results are computed and then
			// discarded.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101826);
			// Key argument 41701 lies well above all the others. Nothing in this method limits the
			// range of either argument, so any int literal can be passed.
			parentSession[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(101830);
			// The second use of key argument 35741. This SaveLine(101834) result replaces the
			// SaveLine(101826) value written one statement earlier.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101834);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(101838);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(101842);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(101846);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(101850);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(101854);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(101858);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(101862);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(101866);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(101870);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(101874);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(101878);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101882);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(101886);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101890);
			// This is the second of two back-to-back assignments to the 35741 key. The
			// SaveLine(101890) value from the previous statement is replaced here by
			// SaveLine(101894), and this value is itself overwritten twice more below.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101894);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(101898);
			parentSession[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(101902);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(101906);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(101910);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101914);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(101918);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(101922);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(101926);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(101930);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(101934);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(101938);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(101942);
			// The last assignment for the 35741 key. Given equal strings for equal arguments, its
			// SaveLine(101946) result is the value the key keeps once the method returns. Removing
			// this statement would leave the SaveLine(101914) result in place instead, so any edit
			// to a repeated key has to take every occurrence into account.
			parentSession[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(101946);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(101950);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(101954);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(101958);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(101962);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(101966);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(101970);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(101974);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(101978);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(101982);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(101986);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(101990);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(101994);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(101998);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(102002);
			// The second use of key argument 34853. This SaveLine(102006) result replaces the
			// SaveLine(101498) value written near the start of the method. Because the later value
			// wins, deleting this statement would bring back the earlier value rather than remove
			// the key.
			parentSession[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(102006);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(102010);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(102014);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(102018);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(102022);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(102026);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(102030);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(102034);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(102038);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(102042);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(102046);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(102050);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(102054);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(102058);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(102062);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(102066);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(102070);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(102074);
			parentSession[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(102078);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(102082);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(102086);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(102090);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(102094);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(102098);
			// Key arguments in this part of the method rise in small groups but are not sorted.
			// None of them repeats an earlier argument, so each statement here adds a new entry
			// rather than replacing one.
			parentSession[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(102102);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(102106);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(102110);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(102114);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(102118);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(102122);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(102126);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(102130);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(102134);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(102138);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(102142);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(102146);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(102150);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(102154);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(102158);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(102162);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(102166);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(102170);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(102174);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(102178);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(102182);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(102186);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(102190);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(102194);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(102198);
			// By this point the SaveLine argument has reached 102202. That equals 101446 + 4 ×
			// 189, so this is the 190th assignment, counting from 1.
			parentSession[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(102202);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(102206);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(102210);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(102214);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(102218);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(102222);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(102226);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(102230);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(102234);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(102238);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(102242);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(102246);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(102250);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(102254);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(102258);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(102262);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(102266);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(102270);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(102274);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(102278);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(102282);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(102286);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(102290);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(102294);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(102298);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(102302);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(102306);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(102310);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(102314);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(102318);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(102322);
			parentSession[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(102326);
			parentSession[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(102330);
			// The final assignment. Its SaveLine argument, 102334, equals 101446 + 4 × 222, giving
			// 223 assignments in all. Assume equal arguments give equal strings: then the seven
			// uses of 35741 and the two of 34853 each collapse to one key, leaving at most 216
			// distinct keys. There are fewer if NavigateXmlFile maps different arguments to the
			// same string, in which case the later pair again wins.
			parentSession[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(102334);
		}
	}
}
