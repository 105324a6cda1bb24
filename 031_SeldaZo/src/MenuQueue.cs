/*
 * Holds six string tables with 256 slots each, plus one more list, all filled from
 * FormInvoker.ViewDomain when the type is first used, and returns a copy of one of the six tables
 * chosen by name. HideActivity compares its argument, in a fixed order, with six strings also
 * produced by ViewDomain and takes the table for the first match. It copies slots 0 to 255 of that
 * table into a new array, and a name that matches none of the six yields 256 nulls. The tables are
 * shared static state that any code in the assembly can read or replace, but each caller gets its
 * own array back and cannot change a table through it. In four of the tables slots 0 to 31 are
 * entirely or mostly null, while the other two fill those slots with one repeated string, so how a
 * caller treats null depends on which table it asks for.
 */
namespace SeldaZo
{
	/// <summary>
	/// There are no instance fields, so everything the class offers goes through its static
	/// members. The static field initializers run in the order the fields appear, and each one
	/// calls ViewDomain once per listed entry. If any of those calls throws, the runtime raises
	/// TypeInitializationException, and every later access to the class fails the same way.
	/// </summary>
	internal class MenuQueue
	{
		/// <summary>
		/// The constructor sets nothing. The tables are static and do not depend on any instance,
		/// so creating one is not a required step before calling HideActivity.
		/// </summary>
		public MenuQueue()
		{
		}

		/// <summary>
		/// HideActivity returns this table when the name equals ViewDomain(38367), and a slot
		/// number is simply the array position from 0 to 255. Slots 0 to 31 are null, and slots 32
		/// to 126 each hold a string. Slots 127 to 160 are null again, and the upper range mixes
		/// strings with runs of nulls; for example, slots 209 to 224 are all null. Within 32 to 126
		/// this table differs from currentMessage in two slots: slot 39 holds ViewDomain(32000)
		/// here but ViewDomain(32770) there, and slot 96 holds ViewDomain(32495) here but
		/// ViewDomain(33192) there.
		/// </summary>
		internal static string[] valuesEnabled = new string[] {
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(31902)), (FormInvoker.ViewDomain(31915)), (FormInvoker.ViewDomain(31932)), (FormInvoker.ViewDomain(31953)), 
		(FormInvoker.ViewDomain(31966)), (FormInvoker.ViewDomain(31981)), (FormInvoker.ViewDomain(32000)), (FormInvoker.ViewDomain(32021)), (FormInvoker.ViewDomain(32040)), 
		(FormInvoker.ViewDomain(32061)), (FormInvoker.ViewDomain(32078)), (FormInvoker.ViewDomain(32087)), (FormInvoker.ViewDomain(32098)), (FormInvoker.ViewDomain(32111)), 
		(FormInvoker.ViewDomain(32124)), (FormInvoker.ViewDomain(32135)), (FormInvoker.ViewDomain(32144)), (FormInvoker.ViewDomain(32151)), (FormInvoker.ViewDomain(32158)), 
		(FormInvoker.ViewDomain(32169)), (FormInvoker.ViewDomain(32178)), (FormInvoker.ViewDomain(32187)), (FormInvoker.ViewDomain(32194)), (FormInvoker.ViewDomain(32205)), 
		(FormInvoker.ViewDomain(32216)), (FormInvoker.ViewDomain(32225)), (FormInvoker.ViewDomain(32236)), (FormInvoker.ViewDomain(32255)), (FormInvoker.ViewDomain(32264)), 
		(FormInvoker.ViewDomain(32275)), (FormInvoker.ViewDomain(32290)), (FormInvoker.ViewDomain(32307)), (FormInvoker.ViewDomain(32312)), (FormInvoker.ViewDomain(32315)), 
		(FormInvoker.ViewDomain(32318)), (FormInvoker.ViewDomain(32321)), (FormInvoker.ViewDomain(32324)), (FormInvoker.ViewDomain(32327)), (FormInvoker.ViewDomain(32330)), 
		(FormInvoker.ViewDomain(166)), (FormInvoker.ViewDomain(32333)), (FormInvoker.ViewDomain(32336)), (FormInvoker.ViewDomain(32339)), (FormInvoker.ViewDomain(32342)), 
		(FormInvoker.ViewDomain(32345)), (FormInvoker.ViewDomain(32348)), (FormInvoker.ViewDomain(32351)), (FormInvoker.ViewDomain(32354)), (FormInvoker.ViewDomain(32357)), 
		(FormInvoker.ViewDomain(32360)), (FormInvoker.ViewDomain(32363)), (FormInvoker.ViewDomain(32366)), (FormInvoker.ViewDomain(32369)), (FormInvoker.ViewDomain(163)), 
		(FormInvoker.ViewDomain(32372)), (FormInvoker.ViewDomain(32375)), (FormInvoker.ViewDomain(32378)), (FormInvoker.ViewDomain(32381)), (FormInvoker.ViewDomain(32384)), 
		(FormInvoker.ViewDomain(32407)), (FormInvoker.ViewDomain(32426)), (FormInvoker.ViewDomain(32451)), (FormInvoker.ViewDomain(32474)), (FormInvoker.ViewDomain(32495)), 
		(FormInvoker.ViewDomain(32514)), (FormInvoker.ViewDomain(32517)), (FormInvoker.ViewDomain(32520)), (FormInvoker.ViewDomain(30634)), (FormInvoker.ViewDomain(32523)), 
		(FormInvoker.ViewDomain(32526)), (FormInvoker.ViewDomain(31032)), (FormInvoker.ViewDomain(32529)), (FormInvoker.ViewDomain(32532)), (FormInvoker.ViewDomain(32535)), 
		(FormInvoker.ViewDomain(32538)), (FormInvoker.ViewDomain(32541)), (FormInvoker.ViewDomain(32544)), (FormInvoker.ViewDomain(32547)), (FormInvoker.ViewDomain(32550)), 
		(FormInvoker.ViewDomain(32553)), (FormInvoker.ViewDomain(32556)), (FormInvoker.ViewDomain(32559)), (FormInvoker.ViewDomain(32562)), (FormInvoker.ViewDomain(32565)), 
		(FormInvoker.ViewDomain(32568)), (FormInvoker.ViewDomain(32571)), (FormInvoker.ViewDomain(32574)), (FormInvoker.ViewDomain(32577)), (FormInvoker.ViewDomain(32580)), 
		(FormInvoker.ViewDomain(32583)), (FormInvoker.ViewDomain(32586)), (FormInvoker.ViewDomain(32605)), (FormInvoker.ViewDomain(32612)), (FormInvoker.ViewDomain(32633)), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), 
		(FormInvoker.ViewDomain(32654)), (FormInvoker.ViewDomain(32675)), (FormInvoker.ViewDomain(32684)), 
		(FormInvoker.ViewDomain(32701)), (FormInvoker.ViewDomain(32718)), (FormInvoker.ViewDomain(32725)), 
		(FormInvoker.ViewDomain(32738)), (FormInvoker.ViewDomain(32753)), (FormInvoker.ViewDomain(32770)), 
		(FormInvoker.ViewDomain(32793)), (FormInvoker.ViewDomain(32818)), (FormInvoker.ViewDomain(32845)), 
		(FormInvoker.ViewDomain(32872)), (FormInvoker.ViewDomain(32901)), (FormInvoker.ViewDomain(32906)), 
		(null), (FormInvoker.ViewDomain(32911)), (FormInvoker.ViewDomain(32924)), (FormInvoker.ViewDomain(32937)), 
		(FormInvoker.ViewDomain(32956)), (null), (FormInvoker.ViewDomain(32985)), (FormInvoker.ViewDomain(33004)), 
		(FormInvoker.ViewDomain(33017)), (FormInvoker.ViewDomain(33046)), (FormInvoker.ViewDomain(33071)), 
		(FormInvoker.ViewDomain(33098)), (FormInvoker.ViewDomain(33127)), (FormInvoker.ViewDomain(33144)), 
		(null), (FormInvoker.ViewDomain(33167)), (null), (FormInvoker.ViewDomain(33192)), (FormInvoker.ViewDomain(33203)), 
		(FormInvoker.ViewDomain(33214)), (FormInvoker.ViewDomain(33235)), (FormInvoker.ViewDomain(33246)), 
		(FormInvoker.ViewDomain(33259)), (FormInvoker.ViewDomain(33270)), (FormInvoker.ViewDomain(33289)), 
		(null), (FormInvoker.ViewDomain(33306)), (FormInvoker.ViewDomain(33315)), (null), (FormInvoker.ViewDomain(33330)), 
		(FormInvoker.ViewDomain(33355)), (FormInvoker.ViewDomain(33368)), (FormInvoker.ViewDomain(33379)), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(33392)), (null), (FormInvoker.ViewDomain(33397)), 
		(null), (null), (null), (null), (FormInvoker.ViewDomain(33420)), (FormInvoker.ViewDomain(33433)), 
		(FormInvoker.ViewDomain(33446)), (FormInvoker.ViewDomain(33451)), (null), (null), (null), (null), 
		(null), (FormInvoker.ViewDomain(33476)), (null), (null), (null), (FormInvoker.ViewDomain(33481)), 
		(null), (null), (FormInvoker.ViewDomain(33498)), (FormInvoker.ViewDomain(33511)), (FormInvoker.ViewDomain(33524)), 
		(FormInvoker.ViewDomain(33529)), (null), (null), (null), (null)};

		/// <summary>
		/// This list has no null entries, and its positions do not follow the slot numbering of the
		/// six tables. From its fourth entry onward it lists the strings of currentMessage slots 32
		/// to 126 in the same order: entry 3 is ViewDomain(31891), the value of currentMessage slot
		/// 32. It then keeps pace with currentMessage from slot 128 on. Where currentMessage has a
		/// null in that upper range, this list puts a string in the same place; for instance,
		/// ViewDomain(38545) stands just before ViewDomain(33392). Its first entry,
		/// ViewDomain(31876), is also the string that fills the low slots of parentFilter and
		/// colorHandle.
		/// </summary>
		internal static string[] optionsCollection = new string[] {(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(38501)), 
		(FormInvoker.ViewDomain(38512)), (FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(31902)), 
		(FormInvoker.ViewDomain(31915)), (FormInvoker.ViewDomain(31932)), (FormInvoker.ViewDomain(31953)), 
		(FormInvoker.ViewDomain(31966)), (FormInvoker.ViewDomain(31981)), (FormInvoker.ViewDomain(32770)), 
		(FormInvoker.ViewDomain(32021)), (FormInvoker.ViewDomain(32040)), (FormInvoker.ViewDomain(32061)), 
		(FormInvoker.ViewDomain(32078)), (FormInvoker.ViewDomain(32087)), (FormInvoker.ViewDomain(32098)), 
		(FormInvoker.ViewDomain(32111)), (FormInvoker.ViewDomain(32124)), (FormInvoker.ViewDomain(32135)), 
		(FormInvoker.ViewDomain(32144)), (FormInvoker.ViewDomain(32151)), (FormInvoker.ViewDomain(32158)), 
		(FormInvoker.ViewDomain(32169)), (FormInvoker.ViewDomain(32178)), (FormInvoker.ViewDomain(32187)), 
		(FormInvoker.ViewDomain(32194)), (FormInvoker.ViewDomain(32205)), (FormInvoker.ViewDomain(32216)), 
		(FormInvoker.ViewDomain(32225)), (FormInvoker.ViewDomain(32236)), (FormInvoker.ViewDomain(32255)), 
		(FormInvoker.ViewDomain(32264)), (FormInvoker.ViewDomain(32275)), (FormInvoker.ViewDomain(32290)), 
		(FormInvoker.ViewDomain(32307)), (FormInvoker.ViewDomain(32312)), (FormInvoker.ViewDomain(32315)), 
		(FormInvoker.ViewDomain(32318)), (FormInvoker.ViewDomain(32321)), (FormInvoker.ViewDomain(32324)), 
		(FormInvoker.ViewDomain(32327)), (FormInvoker.ViewDomain(32330)), (FormInvoker.ViewDomain(166)), 
		(FormInvoker.ViewDomain(32333)), (FormInvoker.ViewDomain(32336)), (FormInvoker.ViewDomain(32339)), 
		(FormInvoker.ViewDomain(32342)), (FormInvoker.ViewDomain(32345)), (FormInvoker.ViewDomain(32348)), 
		(FormInvoker.ViewDomain(32351)), (FormInvoker.ViewDomain(32354)), (FormInvoker.ViewDomain(32357)), 
		(FormInvoker.ViewDomain(32360)), (FormInvoker.ViewDomain(32363)), (FormInvoker.ViewDomain(32366)), 
		(FormInvoker.ViewDomain(32369)), (FormInvoker.ViewDomain(163)), (FormInvoker.ViewDomain(32372)), 
		(FormInvoker.ViewDomain(32375)), (FormInvoker.ViewDomain(32378)), (FormInvoker.ViewDomain(32381)), 
		(FormInvoker.ViewDomain(32384)), (FormInvoker.ViewDomain(32407)), (FormInvoker.ViewDomain(32426)), 
		(FormInvoker.ViewDomain(32451)), (FormInvoker.ViewDomain(32474)), (FormInvoker.ViewDomain(33192)), 
		(FormInvoker.ViewDomain(32514)), (FormInvoker.ViewDomain(32517)), (FormInvoker.ViewDomain(32520)), 
		(FormInvoker.ViewDomain(30634)), (FormInvoker.ViewDomain(32523)), (FormInvoker.ViewDomain(32526)), 
		(FormInvoker.ViewDomain(31032)), (FormInvoker.ViewDomain(32529)), (FormInvoker.ViewDomain(32532)), 
		(FormInvoker.ViewDomain(32535)), (FormInvoker.ViewDomain(32538)), (FormInvoker.ViewDomain(32541)), 
		(FormInvoker.ViewDomain(32544)), (FormInvoker.ViewDomain(32547)), (FormInvoker.ViewDomain(32550)), 
		(FormInvoker.ViewDomain(32553)), (FormInvoker.ViewDomain(32556)), (FormInvoker.ViewDomain(32559)), 
		(FormInvoker.ViewDomain(32562)), (FormInvoker.ViewDomain(32565)), (FormInvoker.ViewDomain(32568)), 
		(FormInvoker.ViewDomain(32571)), (FormInvoker.ViewDomain(32574)), (FormInvoker.ViewDomain(32577)), 
		(FormInvoker.ViewDomain(32580)), (FormInvoker.ViewDomain(32583)), (FormInvoker.ViewDomain(32586)), 
		(FormInvoker.ViewDomain(32605)), (FormInvoker.ViewDomain(32612)), (FormInvoker.ViewDomain(32633)), 
		(FormInvoker.ViewDomain(33935)), (FormInvoker.ViewDomain(33967)), (FormInvoker.ViewDomain(33991)), 
		(FormInvoker.ViewDomain(34008)), (FormInvoker.ViewDomain(34144)), (FormInvoker.ViewDomain(34193)), 
		(FormInvoker.ViewDomain(34287)), (FormInvoker.ViewDomain(34364)), (FormInvoker.ViewDomain(34419)), 
		(FormInvoker.ViewDomain(34377)), (FormInvoker.ViewDomain(34400)), (FormInvoker.ViewDomain(34443)), 
		(FormInvoker.ViewDomain(34432)), (FormInvoker.ViewDomain(34456)), (FormInvoker.ViewDomain(34473)), 
		(FormInvoker.ViewDomain(34528)), (FormInvoker.ViewDomain(34486)), (FormInvoker.ViewDomain(34509)), 
		(FormInvoker.ViewDomain(34541)), (FormInvoker.ViewDomain(34596)), (FormInvoker.ViewDomain(34554)), 
		(FormInvoker.ViewDomain(34577)), (FormInvoker.ViewDomain(34609)), (FormInvoker.ViewDomain(34622)), 
		(FormInvoker.ViewDomain(34677)), (FormInvoker.ViewDomain(34635)), (FormInvoker.ViewDomain(34658)), 
		(FormInvoker.ViewDomain(34690)), (FormInvoker.ViewDomain(34716)), (FormInvoker.ViewDomain(34771)), 
		(FormInvoker.ViewDomain(34729)), (FormInvoker.ViewDomain(34752)), (FormInvoker.ViewDomain(32924)), 
		(FormInvoker.ViewDomain(33723)), (FormInvoker.ViewDomain(32675)), (FormInvoker.ViewDomain(32684)), 
		(FormInvoker.ViewDomain(32738)), (FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(32985)), 
		(FormInvoker.ViewDomain(33529)), (FormInvoker.ViewDomain(33797)), (FormInvoker.ViewDomain(33880)), 
		(FormInvoker.ViewDomain(33599)), (FormInvoker.ViewDomain(33203)), (FormInvoker.ViewDomain(33289)), 
		(FormInvoker.ViewDomain(38545)), (FormInvoker.ViewDomain(33392)), (FormInvoker.ViewDomain(33433)), 
		(FormInvoker.ViewDomain(38562)), (FormInvoker.ViewDomain(33640)), (FormInvoker.ViewDomain(38579)), 
		(FormInvoker.ViewDomain(38598)), (FormInvoker.ViewDomain(32718)), (FormInvoker.ViewDomain(33594)), 
		(FormInvoker.ViewDomain(38623)), (FormInvoker.ViewDomain(38646)), (FormInvoker.ViewDomain(38665)), 
		(FormInvoker.ViewDomain(38680)), (FormInvoker.ViewDomain(38685)), (FormInvoker.ViewDomain(33397)), 
		(FormInvoker.ViewDomain(33451)), (FormInvoker.ViewDomain(38702)), (FormInvoker.ViewDomain(33476)), 
		(FormInvoker.ViewDomain(33511)), (FormInvoker.ViewDomain(33167)), (FormInvoker.ViewDomain(32654)), 
		(FormInvoker.ViewDomain(33573)), (FormInvoker.ViewDomain(38713)), (FormInvoker.ViewDomain(32725)), 
		(FormInvoker.ViewDomain(38728)), (FormInvoker.ViewDomain(38751)), (FormInvoker.ViewDomain(32818)), 
		(FormInvoker.ViewDomain(33098)), (FormInvoker.ViewDomain(33127)), (FormInvoker.ViewDomain(38762)), 
		(FormInvoker.ViewDomain(33954)), (FormInvoker.ViewDomain(33978)), (FormInvoker.ViewDomain(34225)), 
		(FormInvoker.ViewDomain(33446)), (FormInvoker.ViewDomain(33524)), (FormInvoker.ViewDomain(32911)), 
		(FormInvoker.ViewDomain(33379)), (FormInvoker.ViewDomain(32793)), (FormInvoker.ViewDomain(33071)), 
		(FormInvoker.ViewDomain(32495)), (FormInvoker.ViewDomain(32000)), (FormInvoker.ViewDomain(33691)), 
		(FormInvoker.ViewDomain(38795)), (FormInvoker.ViewDomain(34797)), (FormInvoker.ViewDomain(34332)), 
		(FormInvoker.ViewDomain(32701)), (FormInvoker.ViewDomain(32753)), (FormInvoker.ViewDomain(32845)), 
		(FormInvoker.ViewDomain(32872)), (FormInvoker.ViewDomain(32901)), (FormInvoker.ViewDomain(32906)), 
		(FormInvoker.ViewDomain(32937)), (FormInvoker.ViewDomain(32956)), (FormInvoker.ViewDomain(33017)), 
		(FormInvoker.ViewDomain(33046)), (FormInvoker.ViewDomain(33144)), (FormInvoker.ViewDomain(33912)), 
		(FormInvoker.ViewDomain(34021)), (FormInvoker.ViewDomain(33899)), (FormInvoker.ViewDomain(34044)), 
		(FormInvoker.ViewDomain(34063)), (FormInvoker.ViewDomain(34076)), (FormInvoker.ViewDomain(34089)), 
		(FormInvoker.ViewDomain(34112)), (FormInvoker.ViewDomain(34131)), (FormInvoker.ViewDomain(34157)), 
		(FormInvoker.ViewDomain(34170)), (FormInvoker.ViewDomain(38810)), (FormInvoker.ViewDomain(34212)), 
		(FormInvoker.ViewDomain(34251)), (FormInvoker.ViewDomain(34264)), (FormInvoker.ViewDomain(34306)), 
		(FormInvoker.ViewDomain(33481)), (FormInvoker.ViewDomain(33214)), (FormInvoker.ViewDomain(33235)), 
		(FormInvoker.ViewDomain(33246)), (FormInvoker.ViewDomain(33259)), (FormInvoker.ViewDomain(33270)), 
		(FormInvoker.ViewDomain(33306)), (FormInvoker.ViewDomain(33315)), (FormInvoker.ViewDomain(33330)), 
		(FormInvoker.ViewDomain(33355)), (FormInvoker.ViewDomain(33368)), (FormInvoker.ViewDomain(33420)), 
		(FormInvoker.ViewDomain(33498)), (FormInvoker.ViewDomain(34238)), (FormInvoker.ViewDomain(34703)), 
		(FormInvoker.ViewDomain(34351)), (FormInvoker.ViewDomain(34816)), (FormInvoker.ViewDomain(33704)), 
		(FormInvoker.ViewDomain(33618)), (FormInvoker.ViewDomain(33829)), (FormInvoker.ViewDomain(34319)), 
		(FormInvoker.ViewDomain(34784)), (FormInvoker.ViewDomain(33659)), (FormInvoker.ViewDomain(33736)), 
		(FormInvoker.ViewDomain(33818)), (FormInvoker.ViewDomain(33836)), (FormInvoker.ViewDomain(33550)), 
		(FormInvoker.ViewDomain(33774)), (FormInvoker.ViewDomain(33853)), (FormInvoker.ViewDomain(33625)), 
		(FormInvoker.ViewDomain(33670)), (FormInvoker.ViewDomain(33747)), (FormInvoker.ViewDomain(38821)), 
		(FormInvoker.ViewDomain(38832)), (FormInvoker.ViewDomain(38845)), (FormInvoker.ViewDomain(38858)), 
		(FormInvoker.ViewDomain(38879)), (FormInvoker.ViewDomain(38896)), (FormInvoker.ViewDomain(38913)), 
		(FormInvoker.ViewDomain(38926)), (FormInvoker.ViewDomain(38939)), (FormInvoker.ViewDomain(38952)), 
		(FormInvoker.ViewDomain(38965))};

		/// <summary>
		/// HideActivity picks this table for ViewDomain(38402). Slots 0 to 31 are null, and slots
		/// 32 to 126 hold exactly the same sequence as firstId in that range. Slot 127 is null and
		/// slot 128 is ViewDomain(33935). ViewDomain(31891) appears both in slot 32 and again in
		/// the upper range, so looking up a slot from a string gives no single answer for this
		/// table.
		/// </summary>
		internal static string[] currentMessage = new string[] {
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(31902)), (FormInvoker.ViewDomain(31915)), (FormInvoker.ViewDomain(31932)), (FormInvoker.ViewDomain(31953)), 
		(FormInvoker.ViewDomain(31966)), (FormInvoker.ViewDomain(31981)), (FormInvoker.ViewDomain(32770)), (FormInvoker.ViewDomain(32021)), (FormInvoker.ViewDomain(32040)), 
		(FormInvoker.ViewDomain(32061)), (FormInvoker.ViewDomain(32078)), (FormInvoker.ViewDomain(32087)), (FormInvoker.ViewDomain(32098)), (FormInvoker.ViewDomain(32111)), 
		(FormInvoker.ViewDomain(32124)), (FormInvoker.ViewDomain(32135)), (FormInvoker.ViewDomain(32144)), (FormInvoker.ViewDomain(32151)), (FormInvoker.ViewDomain(32158)), 
		(FormInvoker.ViewDomain(32169)), (FormInvoker.ViewDomain(32178)), (FormInvoker.ViewDomain(32187)), (FormInvoker.ViewDomain(32194)), (FormInvoker.ViewDomain(32205)), 
		(FormInvoker.ViewDomain(32216)), (FormInvoker.ViewDomain(32225)), (FormInvoker.ViewDomain(32236)), (FormInvoker.ViewDomain(32255)), (FormInvoker.ViewDomain(32264)), 
		(FormInvoker.ViewDomain(32275)), (FormInvoker.ViewDomain(32290)), (FormInvoker.ViewDomain(32307)), (FormInvoker.ViewDomain(32312)), (FormInvoker.ViewDomain(32315)), 
		(FormInvoker.ViewDomain(32318)), (FormInvoker.ViewDomain(32321)), (FormInvoker.ViewDomain(32324)), (FormInvoker.ViewDomain(32327)), (FormInvoker.ViewDomain(32330)), 
		(FormInvoker.ViewDomain(166)), (FormInvoker.ViewDomain(32333)), (FormInvoker.ViewDomain(32336)), (FormInvoker.ViewDomain(32339)), (FormInvoker.ViewDomain(32342)), 
		(FormInvoker.ViewDomain(32345)), (FormInvoker.ViewDomain(32348)), (FormInvoker.ViewDomain(32351)), (FormInvoker.ViewDomain(32354)), (FormInvoker.ViewDomain(32357)), 
		(FormInvoker.ViewDomain(32360)), (FormInvoker.ViewDomain(32363)), (FormInvoker.ViewDomain(32366)), (FormInvoker.ViewDomain(32369)), (FormInvoker.ViewDomain(163)), 
		(FormInvoker.ViewDomain(32372)), (FormInvoker.ViewDomain(32375)), (FormInvoker.ViewDomain(32378)), (FormInvoker.ViewDomain(32381)), (FormInvoker.ViewDomain(32384)), 
		(FormInvoker.ViewDomain(32407)), (FormInvoker.ViewDomain(32426)), (FormInvoker.ViewDomain(32451)), (FormInvoker.ViewDomain(32474)), (FormInvoker.ViewDomain(33192)), 
		(FormInvoker.ViewDomain(32514)), (FormInvoker.ViewDomain(32517)), (FormInvoker.ViewDomain(32520)), (FormInvoker.ViewDomain(30634)), (FormInvoker.ViewDomain(32523)), 
		(FormInvoker.ViewDomain(32526)), (FormInvoker.ViewDomain(31032)), (FormInvoker.ViewDomain(32529)), (FormInvoker.ViewDomain(32532)), (FormInvoker.ViewDomain(32535)), 
		(FormInvoker.ViewDomain(32538)), (FormInvoker.ViewDomain(32541)), (FormInvoker.ViewDomain(32544)), (FormInvoker.ViewDomain(32547)), (FormInvoker.ViewDomain(32550)), 
		(FormInvoker.ViewDomain(32553)), (FormInvoker.ViewDomain(32556)), (FormInvoker.ViewDomain(32559)), (FormInvoker.ViewDomain(32562)), (FormInvoker.ViewDomain(32565)), 
		(FormInvoker.ViewDomain(32568)), (FormInvoker.ViewDomain(32571)), (FormInvoker.ViewDomain(32574)), (FormInvoker.ViewDomain(32577)), (FormInvoker.ViewDomain(32580)), 
		(FormInvoker.ViewDomain(32583)), (FormInvoker.ViewDomain(32586)), (FormInvoker.ViewDomain(32605)), (FormInvoker.ViewDomain(32612)), (FormInvoker.ViewDomain(32633)), 
		(null), (FormInvoker.ViewDomain(33935)), (FormInvoker.ViewDomain(33967)), (FormInvoker.ViewDomain(33991)), 
		(FormInvoker.ViewDomain(34008)), (FormInvoker.ViewDomain(34144)), (FormInvoker.ViewDomain(34193)), 
		(FormInvoker.ViewDomain(34287)), (FormInvoker.ViewDomain(34364)), (FormInvoker.ViewDomain(34419)), 
		(FormInvoker.ViewDomain(34377)), (FormInvoker.ViewDomain(34400)), (FormInvoker.ViewDomain(34443)), 
		(FormInvoker.ViewDomain(34432)), (FormInvoker.ViewDomain(34456)), (FormInvoker.ViewDomain(34473)), 
		(FormInvoker.ViewDomain(34528)), (FormInvoker.ViewDomain(34486)), (FormInvoker.ViewDomain(34509)), 
		(FormInvoker.ViewDomain(34541)), (FormInvoker.ViewDomain(34596)), (FormInvoker.ViewDomain(34554)), 
		(FormInvoker.ViewDomain(34577)), (FormInvoker.ViewDomain(34609)), (FormInvoker.ViewDomain(34622)), 
		(FormInvoker.ViewDomain(34677)), (FormInvoker.ViewDomain(34635)), (FormInvoker.ViewDomain(34658)), 
		(FormInvoker.ViewDomain(34690)), (FormInvoker.ViewDomain(34716)), (FormInvoker.ViewDomain(34771)), 
		(FormInvoker.ViewDomain(34729)), (FormInvoker.ViewDomain(34752)), (FormInvoker.ViewDomain(32924)), 
		(FormInvoker.ViewDomain(33723)), (FormInvoker.ViewDomain(32675)), (FormInvoker.ViewDomain(32684)), 
		(FormInvoker.ViewDomain(32738)), (FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(32985)), 
		(FormInvoker.ViewDomain(33529)), (FormInvoker.ViewDomain(33797)), (FormInvoker.ViewDomain(33880)), 
		(FormInvoker.ViewDomain(33599)), (FormInvoker.ViewDomain(33203)), (FormInvoker.ViewDomain(33289)), 
		(null), (FormInvoker.ViewDomain(33392)), (FormInvoker.ViewDomain(33433)), (null), (FormInvoker.ViewDomain(33640)), 
		(null), (null), (FormInvoker.ViewDomain(32718)), (FormInvoker.ViewDomain(33594)), (null), (null), 
		(null), (null), (null), (FormInvoker.ViewDomain(33397)), (FormInvoker.ViewDomain(33451)), (null), 
		(FormInvoker.ViewDomain(33476)), (FormInvoker.ViewDomain(33511)), (FormInvoker.ViewDomain(33167)), 
		(FormInvoker.ViewDomain(32654)), (FormInvoker.ViewDomain(33573)), (null), (FormInvoker.ViewDomain(32725)), 
		(null), (null), (FormInvoker.ViewDomain(32818)), (FormInvoker.ViewDomain(33098)), (FormInvoker.ViewDomain(33127)), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(33954)), (FormInvoker.ViewDomain(33978)), 
		(FormInvoker.ViewDomain(34225)), (FormInvoker.ViewDomain(33446)), (FormInvoker.ViewDomain(33524)), 
		(FormInvoker.ViewDomain(32911)), (FormInvoker.ViewDomain(33379)), (FormInvoker.ViewDomain(32793)), 
		(FormInvoker.ViewDomain(33071)), (FormInvoker.ViewDomain(32495)), (FormInvoker.ViewDomain(32000)), 
		(FormInvoker.ViewDomain(33691)), (null), (FormInvoker.ViewDomain(34797)), (FormInvoker.ViewDomain(34332)), 
		(FormInvoker.ViewDomain(32701)), (FormInvoker.ViewDomain(32753)), (FormInvoker.ViewDomain(32845)), 
		(FormInvoker.ViewDomain(32872)), (FormInvoker.ViewDomain(32901)), (FormInvoker.ViewDomain(32906)), 
		(FormInvoker.ViewDomain(32937)), (FormInvoker.ViewDomain(32956)), (FormInvoker.ViewDomain(33017)), 
		(FormInvoker.ViewDomain(33046)), (FormInvoker.ViewDomain(33144)), (FormInvoker.ViewDomain(33912)), 
		(FormInvoker.ViewDomain(34021)), (FormInvoker.ViewDomain(33899)), (FormInvoker.ViewDomain(34044)), 
		(FormInvoker.ViewDomain(34063)), (FormInvoker.ViewDomain(34076)), (FormInvoker.ViewDomain(34089)), 
		(FormInvoker.ViewDomain(34112)), (FormInvoker.ViewDomain(34131)), (FormInvoker.ViewDomain(34157)), 
		(FormInvoker.ViewDomain(34170)), (null), (FormInvoker.ViewDomain(34212)), (FormInvoker.ViewDomain(34251)), 
		(FormInvoker.ViewDomain(34264)), (FormInvoker.ViewDomain(34306)), (FormInvoker.ViewDomain(33481)), 
		(FormInvoker.ViewDomain(33214)), (FormInvoker.ViewDomain(33235)), (FormInvoker.ViewDomain(33246)), 
		(FormInvoker.ViewDomain(33259)), (FormInvoker.ViewDomain(33270)), (FormInvoker.ViewDomain(33306)), 
		(FormInvoker.ViewDomain(33315)), (FormInvoker.ViewDomain(33330)), (FormInvoker.ViewDomain(33355)), 
		(FormInvoker.ViewDomain(33368))};

		/// <summary>
		/// HideActivity picks this table for ViewDomain(38437). Slots 0 to 31 are null and slot 32
		/// is ViewDomain(31891), the same as in the other five tables. From there it diverges: slot
		/// 33 is ViewDomain(34829), where valuesEnabled and currentMessage have ViewDomain(31902).
		/// A few slots still match those tables; for example, slots 44 to 46 hold
		/// ViewDomain(32087), ViewDomain(32098) and ViewDomain(32111) in both this table and
		/// currentMessage. Unlike valuesEnabled and currentMessage, this table also has nulls
		/// scattered inside the 32 to 126 range, and its last four slots are null.
		/// </summary>
		internal static string[] currentLog = new string[] {
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(34829)), (FormInvoker.ViewDomain(34852)), 
		(FormInvoker.ViewDomain(36371)), (FormInvoker.ViewDomain(34887)), (FormInvoker.ViewDomain(34916)), 
		(FormInvoker.ViewDomain(34945)), (FormInvoker.ViewDomain(34974)), (FormInvoker.ViewDomain(34995)), 
		(FormInvoker.ViewDomain(35030)), (FormInvoker.ViewDomain(35067)), (FormInvoker.ViewDomain(35096)), 
		(FormInvoker.ViewDomain(32087)), (FormInvoker.ViewDomain(32098)), (FormInvoker.ViewDomain(32111)), 
		(FormInvoker.ViewDomain(32701)), (FormInvoker.ViewDomain(35125)), (FormInvoker.ViewDomain(35150)), 
		(FormInvoker.ViewDomain(35173)), (FormInvoker.ViewDomain(35196)), (FormInvoker.ViewDomain(35223)), 
		(FormInvoker.ViewDomain(35248)), (FormInvoker.ViewDomain(35273)), (FormInvoker.ViewDomain(35296)), 
		(FormInvoker.ViewDomain(35323)), (FormInvoker.ViewDomain(35350)), (FormInvoker.ViewDomain(32225)), 
		(FormInvoker.ViewDomain(32236)), (null), (FormInvoker.ViewDomain(35402)), (null), (FormInvoker.ViewDomain(35470)), 
		(null), (null), (null), (null), (FormInvoker.ViewDomain(37813)), (null), (null), (FormInvoker.ViewDomain(33670)), 
		(FormInvoker.ViewDomain(33625)), (FormInvoker.ViewDomain(33747)), (FormInvoker.ViewDomain(36738)), 
		(FormInvoker.ViewDomain(36757)), (FormInvoker.ViewDomain(36782)), (FormInvoker.ViewDomain(36805)), 
		(FormInvoker.ViewDomain(36830)), (FormInvoker.ViewDomain(36847)), (null), (null), (null), (null), 
		(null), (null), (FormInvoker.ViewDomain(35750)), (FormInvoker.ViewDomain(32901)), (FormInvoker.ViewDomain(32906)), 
		(FormInvoker.ViewDomain(35755)), (FormInvoker.ViewDomain(35762)), (FormInvoker.ViewDomain(35769)), 
		(null), (FormInvoker.ViewDomain(35804)), (FormInvoker.ViewDomain(35841)), (FormInvoker.ViewDomain(36607)), 
		(FormInvoker.ViewDomain(35901)), (FormInvoker.ViewDomain(35922)), (FormInvoker.ViewDomain(35935)), 
		(FormInvoker.ViewDomain(35948)), (FormInvoker.ViewDomain(35961)), (FormInvoker.ViewDomain(35974)), 
		(FormInvoker.ViewDomain(35987)), (FormInvoker.ViewDomain(36000)), (FormInvoker.ViewDomain(36013)), 
		(FormInvoker.ViewDomain(36026)), (FormInvoker.ViewDomain(36039)), (FormInvoker.ViewDomain(36052)), 
		(FormInvoker.ViewDomain(36065)), (FormInvoker.ViewDomain(36078)), (FormInvoker.ViewDomain(36091)), 
		(FormInvoker.ViewDomain(36104)), (FormInvoker.ViewDomain(36117)), (FormInvoker.ViewDomain(36130)), 
		(FormInvoker.ViewDomain(36143)), (FormInvoker.ViewDomain(36156)), (FormInvoker.ViewDomain(36169)), 
		(FormInvoker.ViewDomain(36182)), (FormInvoker.ViewDomain(36195)), (FormInvoker.ViewDomain(36208)), 
		(FormInvoker.ViewDomain(36221)), (FormInvoker.ViewDomain(36234)), (FormInvoker.ViewDomain(36247)), 
		(FormInvoker.ViewDomain(36260)), (FormInvoker.ViewDomain(36287)), (FormInvoker.ViewDomain(36306)), 
		(FormInvoker.ViewDomain(36319)), (null), (null), (FormInvoker.ViewDomain(35497)), (FormInvoker.ViewDomain(35535)), 
		(null), (null), (null), (null), (FormInvoker.ViewDomain(37426)), (FormInvoker.ViewDomain(37403)), 
		(FormInvoker.ViewDomain(37449)), (FormInvoker.ViewDomain(37505)), (FormInvoker.ViewDomain(37482)), 
		(FormInvoker.ViewDomain(37534)), (FormInvoker.ViewDomain(37570)), (FormInvoker.ViewDomain(37620)), 
		(FormInvoker.ViewDomain(37597)), (FormInvoker.ViewDomain(37643)), (FormInvoker.ViewDomain(37676)), 
		(FormInvoker.ViewDomain(37728)), (FormInvoker.ViewDomain(37705)), (FormInvoker.ViewDomain(37751)), 
		(FormInvoker.ViewDomain(37784)), (FormInvoker.ViewDomain(37830)), (FormInvoker.ViewDomain(37876)), 
		(FormInvoker.ViewDomain(37853)), (FormInvoker.ViewDomain(37899)), (FormInvoker.ViewDomain(37955)), 
		(FormInvoker.ViewDomain(37932)), (FormInvoker.ViewDomain(38045)), (FormInvoker.ViewDomain(38022)), 
		(FormInvoker.ViewDomain(38068)), (FormInvoker.ViewDomain(38101)), (null), (FormInvoker.ViewDomain(36991)), 
		(FormInvoker.ViewDomain(37141)), (FormInvoker.ViewDomain(37114)), (FormInvoker.ViewDomain(37191)), 
		(FormInvoker.ViewDomain(37241)), (FormInvoker.ViewDomain(37214)), (FormInvoker.ViewDomain(36419)), 
		(null), (FormInvoker.ViewDomain(37293)), (FormInvoker.ViewDomain(37091)), (null), (FormInvoker.ViewDomain(36465)), 
		(null), (FormInvoker.ViewDomain(36513)), (FormInvoker.ViewDomain(35674)), (FormInvoker.ViewDomain(37166)), 
		(null), (FormInvoker.ViewDomain(37376)), (FormInvoker.ViewDomain(37347)), (FormInvoker.ViewDomain(38130)), 
		(null), (FormInvoker.ViewDomain(37318)), (null), (null), (FormInvoker.ViewDomain(38153)), (null), 
		(FormInvoker.ViewDomain(37268)), (FormInvoker.ViewDomain(37043)), (FormInvoker.ViewDomain(36442)), 
		(FormInvoker.ViewDomain(37555)), (FormInvoker.ViewDomain(37999)), (FormInvoker.ViewDomain(36703)), 
		(FormInvoker.ViewDomain(37068)), (FormInvoker.ViewDomain(36396)), (null), (null), (null), (null), 
		(null), (null), (FormInvoker.ViewDomain(36678)), (null), (null), (null), (null), (null), (FormInvoker.ViewDomain(37984)), 
		(FormInvoker.ViewDomain(36586)), (FormInvoker.ViewDomain(35872)), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(36340)), (null), (FormInvoker.ViewDomain(38174)), (null), (FormInvoker.ViewDomain(33550)), 
		(FormInvoker.ViewDomain(33774)), (FormInvoker.ViewDomain(33853)), (FormInvoker.ViewDomain(36891)), 
		(FormInvoker.ViewDomain(36916)), (FormInvoker.ViewDomain(36941)), (FormInvoker.ViewDomain(36964)), 
		(FormInvoker.ViewDomain(37018)), (FormInvoker.ViewDomain(36866)), (null), (FormInvoker.ViewDomain(35579)), 
		(FormInvoker.ViewDomain(35693)), (FormInvoker.ViewDomain(35731)), (null), (null), (FormInvoker.ViewDomain(35598)), 
		(FormInvoker.ViewDomain(35712)), (FormInvoker.ViewDomain(35560)), (null), (null), (null), (null), 
		(null), (FormInvoker.ViewDomain(35617)), (FormInvoker.ViewDomain(36636)), (FormInvoker.ViewDomain(36492)), 
		(FormInvoker.ViewDomain(36563)), (FormInvoker.ViewDomain(35516)), (FormInvoker.ViewDomain(35655)), 
		(FormInvoker.ViewDomain(35636)), (FormInvoker.ViewDomain(35375)), (FormInvoker.ViewDomain(35441)), 
		(FormInvoker.ViewDomain(36534)), (FormInvoker.ViewDomain(36659)), (null), (null), (null), (null)};

		/// <summary>
		/// HideActivity picks this table for ViewDomain(3238). In slots 0 to 31 only slots 0 and 9
		/// are filled, both with ViewDomain(31891), and the rest are null. Slots 32 to 126 match
		/// currentMessage entry for entry. From slot 127 onward no slot is null. ViewDomain(33004)
		/// repeats across many upper slots, so different slots can return the same string.
		/// </summary>
		internal static string[] firstId = new string[] {(FormInvoker.ViewDomain(31891)), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(31891)), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), (null), (null), 
		(null), (null), (null), (null), (null), (null), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(31902)), (FormInvoker.ViewDomain(31915)), (FormInvoker.ViewDomain(31932)), (FormInvoker.ViewDomain(31953)), 
		(FormInvoker.ViewDomain(31966)), (FormInvoker.ViewDomain(31981)), (FormInvoker.ViewDomain(32770)), (FormInvoker.ViewDomain(32021)), (FormInvoker.ViewDomain(32040)), 
		(FormInvoker.ViewDomain(32061)), (FormInvoker.ViewDomain(32078)), (FormInvoker.ViewDomain(32087)), (FormInvoker.ViewDomain(32098)), (FormInvoker.ViewDomain(32111)), 
		(FormInvoker.ViewDomain(32124)), (FormInvoker.ViewDomain(32135)), (FormInvoker.ViewDomain(32144)), (FormInvoker.ViewDomain(32151)), (FormInvoker.ViewDomain(32158)), 
		(FormInvoker.ViewDomain(32169)), (FormInvoker.ViewDomain(32178)), (FormInvoker.ViewDomain(32187)), (FormInvoker.ViewDomain(32194)), (FormInvoker.ViewDomain(32205)), 
		(FormInvoker.ViewDomain(32216)), (FormInvoker.ViewDomain(32225)), (FormInvoker.ViewDomain(32236)), (FormInvoker.ViewDomain(32255)), (FormInvoker.ViewDomain(32264)), 
		(FormInvoker.ViewDomain(32275)), (FormInvoker.ViewDomain(32290)), (FormInvoker.ViewDomain(32307)), (FormInvoker.ViewDomain(32312)), (FormInvoker.ViewDomain(32315)), 
		(FormInvoker.ViewDomain(32318)), (FormInvoker.ViewDomain(32321)), (FormInvoker.ViewDomain(32324)), (FormInvoker.ViewDomain(32327)), (FormInvoker.ViewDomain(32330)), 
		(FormInvoker.ViewDomain(166)), (FormInvoker.ViewDomain(32333)), (FormInvoker.ViewDomain(32336)), (FormInvoker.ViewDomain(32339)), (FormInvoker.ViewDomain(32342)), 
		(FormInvoker.ViewDomain(32345)), (FormInvoker.ViewDomain(32348)), (FormInvoker.ViewDomain(32351)), (FormInvoker.ViewDomain(32354)), (FormInvoker.ViewDomain(32357)), 
		(FormInvoker.ViewDomain(32360)), (FormInvoker.ViewDomain(32363)), (FormInvoker.ViewDomain(32366)), (FormInvoker.ViewDomain(32369)), (FormInvoker.ViewDomain(163)), 
		(FormInvoker.ViewDomain(32372)), (FormInvoker.ViewDomain(32375)), (FormInvoker.ViewDomain(32378)), (FormInvoker.ViewDomain(32381)), (FormInvoker.ViewDomain(32384)), 
		(FormInvoker.ViewDomain(32407)), (FormInvoker.ViewDomain(32426)), (FormInvoker.ViewDomain(32451)), (FormInvoker.ViewDomain(32474)), (FormInvoker.ViewDomain(33192)), 
		(FormInvoker.ViewDomain(32514)), (FormInvoker.ViewDomain(32517)), (FormInvoker.ViewDomain(32520)), (FormInvoker.ViewDomain(30634)), (FormInvoker.ViewDomain(32523)), 
		(FormInvoker.ViewDomain(32526)), (FormInvoker.ViewDomain(31032)), (FormInvoker.ViewDomain(32529)), (FormInvoker.ViewDomain(32532)), (FormInvoker.ViewDomain(32535)), 
		(FormInvoker.ViewDomain(32538)), (FormInvoker.ViewDomain(32541)), (FormInvoker.ViewDomain(32544)), (FormInvoker.ViewDomain(32547)), (FormInvoker.ViewDomain(32550)), 
		(FormInvoker.ViewDomain(32553)), (FormInvoker.ViewDomain(32556)), (FormInvoker.ViewDomain(32559)), (FormInvoker.ViewDomain(32562)), (FormInvoker.ViewDomain(32565)), 
		(FormInvoker.ViewDomain(32568)), (FormInvoker.ViewDomain(32571)), (FormInvoker.ViewDomain(32574)), (FormInvoker.ViewDomain(32577)), (FormInvoker.ViewDomain(32580)), 
		(FormInvoker.ViewDomain(32583)), (FormInvoker.ViewDomain(32586)), (FormInvoker.ViewDomain(32605)), (FormInvoker.ViewDomain(32612)), (FormInvoker.ViewDomain(32633)), 
		(FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(38978)), 
		(FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(33017)), (FormInvoker.ViewDomain(32725)), 
		(FormInvoker.ViewDomain(33046)), (FormInvoker.ViewDomain(33127)), (FormInvoker.ViewDomain(32924)), 
		(FormInvoker.ViewDomain(32937)), (FormInvoker.ViewDomain(33214)), (FormInvoker.ViewDomain(33144)), 
		(FormInvoker.ViewDomain(34238)), (FormInvoker.ViewDomain(32845)), (FormInvoker.ViewDomain(33446)), 
		(FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(34351)), (FormInvoker.ViewDomain(33004)), 
		(FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(32495)), (FormInvoker.ViewDomain(32000)), 
		(FormInvoker.ViewDomain(32793)), (FormInvoker.ViewDomain(33071)), (FormInvoker.ViewDomain(33004)), 
		(FormInvoker.ViewDomain(32911)), (FormInvoker.ViewDomain(33379)), (FormInvoker.ViewDomain(33235)), 
		(FormInvoker.ViewDomain(33599)), (FormInvoker.ViewDomain(34703)), (FormInvoker.ViewDomain(32872)), 
		(FormInvoker.ViewDomain(33524)), (FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(34816)), 
		(FormInvoker.ViewDomain(34332)), (FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(32654)), 
		(FormInvoker.ViewDomain(32675)), (FormInvoker.ViewDomain(32684)), (FormInvoker.ViewDomain(32753)), 
		(FormInvoker.ViewDomain(32718)), (FormInvoker.ViewDomain(33704)), (FormInvoker.ViewDomain(32738)), 
		(FormInvoker.ViewDomain(33289)), (FormInvoker.ViewDomain(33880)), (FormInvoker.ViewDomain(33397)), 
		(FormInvoker.ViewDomain(32818)), (FormInvoker.ViewDomain(33573)), (FormInvoker.ViewDomain(32098)), 
		(FormInvoker.ViewDomain(33797)), (FormInvoker.ViewDomain(33246)), (FormInvoker.ViewDomain(33723)), 
		(FormInvoker.ViewDomain(33640)), (FormInvoker.ViewDomain(33774)), (FormInvoker.ViewDomain(33853)), 
		(FormInvoker.ViewDomain(33203)), (FormInvoker.ViewDomain(33594)), (FormInvoker.ViewDomain(32985)), 
		(FormInvoker.ViewDomain(32956)), (FormInvoker.ViewDomain(33315)), (FormInvoker.ViewDomain(33550)), 
		(FormInvoker.ViewDomain(33451)), (FormInvoker.ViewDomain(33098)), (FormInvoker.ViewDomain(33670)), 
		(FormInvoker.ViewDomain(33625)), (FormInvoker.ViewDomain(33747)), (FormInvoker.ViewDomain(33167)), 
		(FormInvoker.ViewDomain(33954)), (FormInvoker.ViewDomain(33899)), (FormInvoker.ViewDomain(33912)), 
		(FormInvoker.ViewDomain(33978)), (FormInvoker.ViewDomain(33935)), (FormInvoker.ViewDomain(33967)), 
		(FormInvoker.ViewDomain(33392)), (FormInvoker.ViewDomain(33991)), (FormInvoker.ViewDomain(34063)), 
		(FormInvoker.ViewDomain(34008)), (FormInvoker.ViewDomain(34021)), (FormInvoker.ViewDomain(34044)), 
		(FormInvoker.ViewDomain(34131)), (FormInvoker.ViewDomain(34076)), (FormInvoker.ViewDomain(34089)), 
		(FormInvoker.ViewDomain(34112)), (FormInvoker.ViewDomain(33618)), (FormInvoker.ViewDomain(34144)), 
		(FormInvoker.ViewDomain(34212)), (FormInvoker.ViewDomain(34157)), (FormInvoker.ViewDomain(34170)), 
		(FormInvoker.ViewDomain(34225)), (FormInvoker.ViewDomain(34193)), (FormInvoker.ViewDomain(33836)), 
		(FormInvoker.ViewDomain(33433)), (FormInvoker.ViewDomain(34306)), (FormInvoker.ViewDomain(34251)), 
		(FormInvoker.ViewDomain(34264)), (FormInvoker.ViewDomain(34287)), (FormInvoker.ViewDomain(34319)), 
		(FormInvoker.ViewDomain(33659)), (FormInvoker.ViewDomain(33529)), (FormInvoker.ViewDomain(34419)), 
		(FormInvoker.ViewDomain(34364)), (FormInvoker.ViewDomain(34377)), (FormInvoker.ViewDomain(34443)), 
		(FormInvoker.ViewDomain(34400)), (FormInvoker.ViewDomain(34432)), (FormInvoker.ViewDomain(33476)), 
		(FormInvoker.ViewDomain(34456)), (FormInvoker.ViewDomain(34528)), (FormInvoker.ViewDomain(34473)), 
		(FormInvoker.ViewDomain(34486)), (FormInvoker.ViewDomain(34509)), (FormInvoker.ViewDomain(34596)), 
		(FormInvoker.ViewDomain(34541)), (FormInvoker.ViewDomain(34554)), (FormInvoker.ViewDomain(34577)), 
		(FormInvoker.ViewDomain(33829)), (FormInvoker.ViewDomain(34609)), (FormInvoker.ViewDomain(34677)), 
		(FormInvoker.ViewDomain(34622)), (FormInvoker.ViewDomain(34635)), (FormInvoker.ViewDomain(34690)), 
		(FormInvoker.ViewDomain(34658)), (FormInvoker.ViewDomain(33691)), (FormInvoker.ViewDomain(33511)), 
		(FormInvoker.ViewDomain(34771)), (FormInvoker.ViewDomain(34716)), (FormInvoker.ViewDomain(34729)), 
		(FormInvoker.ViewDomain(34752)), (FormInvoker.ViewDomain(34784)), (FormInvoker.ViewDomain(33736)), 
		(FormInvoker.ViewDomain(34797))};

		/// <summary>
		/// HideActivity picks this table for ViewDomain(3271). No entry is null. Slots 0 to 31 all
		/// hold ViewDomain(31876), and that same string appears again as a long run further on, in
		/// a few single slots, and in the last entry. Slots 32 and 33 match valuesEnabled, but slot
		/// 34 is ViewDomain(38987), where valuesEnabled has ViewDomain(31915). A caller that uses
		/// null to mean "no value" will therefore find a value in every slot of this table.
		/// </summary>
		internal static string[] parentFilter = new string[] {
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(31902)), (FormInvoker.ViewDomain(38987)), (FormInvoker.ViewDomain(31932)), (FormInvoker.ViewDomain(39006)), 
		(FormInvoker.ViewDomain(31966)), (FormInvoker.ViewDomain(31981)), (FormInvoker.ViewDomain(39029)), (FormInvoker.ViewDomain(32021)), (FormInvoker.ViewDomain(32040)), 
		(FormInvoker.ViewDomain(39046)), (FormInvoker.ViewDomain(32078)), (FormInvoker.ViewDomain(32087)), (FormInvoker.ViewDomain(33818)), (FormInvoker.ViewDomain(32111)), 
		(FormInvoker.ViewDomain(32124)), (FormInvoker.ViewDomain(32135)), (FormInvoker.ViewDomain(32144)), (FormInvoker.ViewDomain(32151)), (FormInvoker.ViewDomain(32158)), 
		(FormInvoker.ViewDomain(32169)), (FormInvoker.ViewDomain(32178)), (FormInvoker.ViewDomain(32187)), (FormInvoker.ViewDomain(32194)), (FormInvoker.ViewDomain(32205)), 
		(FormInvoker.ViewDomain(32216)), (FormInvoker.ViewDomain(32225)), (FormInvoker.ViewDomain(32236)), (FormInvoker.ViewDomain(32255)), (FormInvoker.ViewDomain(32264)), 
		(FormInvoker.ViewDomain(32275)), (FormInvoker.ViewDomain(32290)), (FormInvoker.ViewDomain(39071)), (FormInvoker.ViewDomain(39090)), (FormInvoker.ViewDomain(39101)), 
		(FormInvoker.ViewDomain(39110)), (FormInvoker.ViewDomain(38751)), (FormInvoker.ViewDomain(39117)), (FormInvoker.ViewDomain(39132)), (FormInvoker.ViewDomain(39139)), 
		(FormInvoker.ViewDomain(39150)), (FormInvoker.ViewDomain(39157)), (FormInvoker.ViewDomain(39166)), (FormInvoker.ViewDomain(39179)), (FormInvoker.ViewDomain(39190)), 
		(FormInvoker.ViewDomain(39203)), (FormInvoker.ViewDomain(39208)), (FormInvoker.ViewDomain(39213)), (FormInvoker.ViewDomain(39228)), (FormInvoker.ViewDomain(39233)), 
		(FormInvoker.ViewDomain(39244)), (FormInvoker.ViewDomain(39251)), (FormInvoker.ViewDomain(39262)), (FormInvoker.ViewDomain(39269)), (FormInvoker.ViewDomain(39284)), 
		(FormInvoker.ViewDomain(38702)), (FormInvoker.ViewDomain(39297)), (FormInvoker.ViewDomain(39302)), (FormInvoker.ViewDomain(39309)), (FormInvoker.ViewDomain(32384)), 
		(FormInvoker.ViewDomain(39318)), (FormInvoker.ViewDomain(32426)), (FormInvoker.ViewDomain(39337)), (FormInvoker.ViewDomain(32474)), (FormInvoker.ViewDomain(39364)), 
		(FormInvoker.ViewDomain(39383)), (FormInvoker.ViewDomain(39394)), (FormInvoker.ViewDomain(39403)), (FormInvoker.ViewDomain(39410)), (FormInvoker.ViewDomain(39421)), 
		(FormInvoker.ViewDomain(39436)), (FormInvoker.ViewDomain(39443)), (FormInvoker.ViewDomain(39454)), (FormInvoker.ViewDomain(39461)), (FormInvoker.ViewDomain(39470)), 
		(FormInvoker.ViewDomain(39479)), (FormInvoker.ViewDomain(39490)), (FormInvoker.ViewDomain(33594)), (FormInvoker.ViewDomain(39503)), (FormInvoker.ViewDomain(39508)), 
		(FormInvoker.ViewDomain(38680)), (FormInvoker.ViewDomain(39523)), (FormInvoker.ViewDomain(39534)), (FormInvoker.ViewDomain(39541)), (FormInvoker.ViewDomain(39552)), 
		(FormInvoker.ViewDomain(39559)), (FormInvoker.ViewDomain(39574)), (FormInvoker.ViewDomain(39587)), (FormInvoker.ViewDomain(39598)), (FormInvoker.ViewDomain(39603)), 
		(FormInvoker.ViewDomain(39610)), (FormInvoker.ViewDomain(32586)), (FormInvoker.ViewDomain(32605)), (FormInvoker.ViewDomain(32612)), (FormInvoker.ViewDomain(39619)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(38978)), (FormInvoker.ViewDomain(39634)), 
		(FormInvoker.ViewDomain(39651)), (FormInvoker.ViewDomain(38579)), (FormInvoker.ViewDomain(32701)), 
		(FormInvoker.ViewDomain(38562)), (FormInvoker.ViewDomain(32725)), (FormInvoker.ViewDomain(39664)), 
		(FormInvoker.ViewDomain(39673)), (FormInvoker.ViewDomain(39688)), (FormInvoker.ViewDomain(39699)), 
		(FormInvoker.ViewDomain(39710)), (FormInvoker.ViewDomain(39729)), (FormInvoker.ViewDomain(39748)), 
		(FormInvoker.ViewDomain(39763)), (FormInvoker.ViewDomain(39784)), (FormInvoker.ViewDomain(33723)), 
		(FormInvoker.ViewDomain(33640)), (FormInvoker.ViewDomain(39803)), (FormInvoker.ViewDomain(38598)), 
		(FormInvoker.ViewDomain(33836)), (FormInvoker.ViewDomain(39816)), (FormInvoker.ViewDomain(38623)), 
		(FormInvoker.ViewDomain(33004)), (FormInvoker.ViewDomain(33691)), (FormInvoker.ViewDomain(38545)), 
		(FormInvoker.ViewDomain(39841)), (FormInvoker.ViewDomain(38728)), (FormInvoker.ViewDomain(33127)), 
		(FormInvoker.ViewDomain(39864)), (FormInvoker.ViewDomain(39887)), (FormInvoker.ViewDomain(39912)), 
		(FormInvoker.ViewDomain(39941)), (FormInvoker.ViewDomain(39952)), (FormInvoker.ViewDomain(39969)), 
		(FormInvoker.ViewDomain(39986)), (FormInvoker.ViewDomain(40009)), (FormInvoker.ViewDomain(40038)), 
		(FormInvoker.ViewDomain(40059)), (FormInvoker.ViewDomain(40076)), (FormInvoker.ViewDomain(40101)), 
		(FormInvoker.ViewDomain(40112)), (FormInvoker.ViewDomain(40141)), (FormInvoker.ViewDomain(40170)), 
		(FormInvoker.ViewDomain(40189)), (FormInvoker.ViewDomain(40214)), (FormInvoker.ViewDomain(40239)), 
		(FormInvoker.ViewDomain(40254)), (FormInvoker.ViewDomain(40275)), (FormInvoker.ViewDomain(40286)), 
		(FormInvoker.ViewDomain(40303)), (FormInvoker.ViewDomain(40330)), (FormInvoker.ViewDomain(40359)), 
		(FormInvoker.ViewDomain(38665)), (FormInvoker.ViewDomain(38713)), (FormInvoker.ViewDomain(40388)), 
		(FormInvoker.ViewDomain(33573)), (FormInvoker.ViewDomain(40403)), (FormInvoker.ViewDomain(40424)), 
		(FormInvoker.ViewDomain(40443)), (FormInvoker.ViewDomain(40468)), (FormInvoker.ViewDomain(40493)), 
		(FormInvoker.ViewDomain(40514)), (FormInvoker.ViewDomain(40541)), (FormInvoker.ViewDomain(38795)), 
		(FormInvoker.ViewDomain(40566)), (FormInvoker.ViewDomain(40585)), (FormInvoker.ViewDomain(40610)), 
		(FormInvoker.ViewDomain(40637)), (FormInvoker.ViewDomain(38646)), (FormInvoker.ViewDomain(40664)), 
		(FormInvoker.ViewDomain(40687)), (FormInvoker.ViewDomain(40710)), (FormInvoker.ViewDomain(40733)), 
		(FormInvoker.ViewDomain(40760)), (FormInvoker.ViewDomain(40787)), (FormInvoker.ViewDomain(40814)), 
		(FormInvoker.ViewDomain(40837)), (FormInvoker.ViewDomain(40862)), (FormInvoker.ViewDomain(40885)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(40900)), (FormInvoker.ViewDomain(38685)), 
		(FormInvoker.ViewDomain(40921)), (FormInvoker.ViewDomain(40942)), (FormInvoker.ViewDomain(40963)), 
		(FormInvoker.ViewDomain(40984)), (FormInvoker.ViewDomain(41009)), (FormInvoker.ViewDomain(41034)), 
		(FormInvoker.ViewDomain(41059)), (FormInvoker.ViewDomain(41088)), (FormInvoker.ViewDomain(41117)), 
		(FormInvoker.ViewDomain(41146)), (FormInvoker.ViewDomain(41171)), (FormInvoker.ViewDomain(41198)), 
		(FormInvoker.ViewDomain(31876))};

		/// <summary>
		/// HideActivity picks this table for ViewDomain(38474). Like parentFilter it has no nulls,
		/// and slots 0 to 31 all hold ViewDomain(31876). That string appears again in a run in the
		/// middle, in two single slots, and in the last entry. Slot 32 is ViewDomain(31891), as in
		/// every table. From slot 33 onward the values, starting with ViewDomain(41223), differ
		/// from every other table in the class.
		/// </summary>
		internal static string[] colorHandle = new string[] {
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31891)), (FormInvoker.ViewDomain(41223)), (FormInvoker.ViewDomain(41228)), 
		(FormInvoker.ViewDomain(41233)), (FormInvoker.ViewDomain(41242)), (FormInvoker.ViewDomain(41247)), 
		(FormInvoker.ViewDomain(41252)), (FormInvoker.ViewDomain(41257)), (FormInvoker.ViewDomain(41266)), 
		(FormInvoker.ViewDomain(41275)), (FormInvoker.ViewDomain(41284)), (FormInvoker.ViewDomain(41291)), 
		(FormInvoker.ViewDomain(41298)), (FormInvoker.ViewDomain(41305)), (FormInvoker.ViewDomain(41312)), 
		(FormInvoker.ViewDomain(41319)), (FormInvoker.ViewDomain(41326)), (FormInvoker.ViewDomain(41335)), 
		(FormInvoker.ViewDomain(41342)), (FormInvoker.ViewDomain(41349)), (FormInvoker.ViewDomain(41356)), 
		(FormInvoker.ViewDomain(41363)), (FormInvoker.ViewDomain(41370)), (FormInvoker.ViewDomain(41377)), 
		(FormInvoker.ViewDomain(41384)), (FormInvoker.ViewDomain(41391)), (FormInvoker.ViewDomain(41398)), 
		(FormInvoker.ViewDomain(41405)), (FormInvoker.ViewDomain(41412)), (FormInvoker.ViewDomain(41419)), 
		(FormInvoker.ViewDomain(41424)), (FormInvoker.ViewDomain(41429)), (FormInvoker.ViewDomain(41434)), 
		(FormInvoker.ViewDomain(41439)), (FormInvoker.ViewDomain(41446)), (FormInvoker.ViewDomain(41453)), 
		(FormInvoker.ViewDomain(41460)), (FormInvoker.ViewDomain(41467)), (FormInvoker.ViewDomain(41474)), 
		(FormInvoker.ViewDomain(41481)), (FormInvoker.ViewDomain(41488)), (FormInvoker.ViewDomain(41495)), 
		(FormInvoker.ViewDomain(41502)), (FormInvoker.ViewDomain(41509)), (FormInvoker.ViewDomain(41516)), 
		(FormInvoker.ViewDomain(41523)), (FormInvoker.ViewDomain(41530)), (FormInvoker.ViewDomain(41537)), 
		(FormInvoker.ViewDomain(41544)), (FormInvoker.ViewDomain(41551)), (FormInvoker.ViewDomain(41558)), 
		(FormInvoker.ViewDomain(41565)), (FormInvoker.ViewDomain(41572)), (FormInvoker.ViewDomain(41579)), 
		(FormInvoker.ViewDomain(41586)), (FormInvoker.ViewDomain(41593)), (FormInvoker.ViewDomain(41600)), 
		(FormInvoker.ViewDomain(41607)), (FormInvoker.ViewDomain(41614)), (FormInvoker.ViewDomain(41621)), 
		(FormInvoker.ViewDomain(41628)), (FormInvoker.ViewDomain(41635)), (FormInvoker.ViewDomain(41642)), 
		(FormInvoker.ViewDomain(41649)), (FormInvoker.ViewDomain(41656)), (FormInvoker.ViewDomain(41663)), 
		(FormInvoker.ViewDomain(41670)), (FormInvoker.ViewDomain(41677)), (FormInvoker.ViewDomain(41684)), 
		(FormInvoker.ViewDomain(41691)), (FormInvoker.ViewDomain(41698)), (FormInvoker.ViewDomain(41705)), 
		(FormInvoker.ViewDomain(41712)), (FormInvoker.ViewDomain(41719)), (FormInvoker.ViewDomain(41726)), 
		(FormInvoker.ViewDomain(41733)), (FormInvoker.ViewDomain(41740)), (FormInvoker.ViewDomain(41747)), 
		(FormInvoker.ViewDomain(41754)), (FormInvoker.ViewDomain(41761)), (FormInvoker.ViewDomain(41768)), 
		(FormInvoker.ViewDomain(41777)), (FormInvoker.ViewDomain(41784)), (FormInvoker.ViewDomain(41793)), 
		(FormInvoker.ViewDomain(41800)), (FormInvoker.ViewDomain(41807)), (FormInvoker.ViewDomain(41814)), 
		(FormInvoker.ViewDomain(41821)), (FormInvoker.ViewDomain(41828)), (FormInvoker.ViewDomain(41835)), 
		(FormInvoker.ViewDomain(41842)), (FormInvoker.ViewDomain(41849)), (FormInvoker.ViewDomain(41856)), 
		(FormInvoker.ViewDomain(41863)), (FormInvoker.ViewDomain(41870)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(41879)), (FormInvoker.ViewDomain(41886)), (FormInvoker.ViewDomain(41893)), 
		(FormInvoker.ViewDomain(41900)), (FormInvoker.ViewDomain(41907)), (FormInvoker.ViewDomain(41914)), 
		(FormInvoker.ViewDomain(41921)), (FormInvoker.ViewDomain(41930)), (FormInvoker.ViewDomain(41937)), 
		(FormInvoker.ViewDomain(41946)), (FormInvoker.ViewDomain(41953)), (FormInvoker.ViewDomain(41960)), 
		(FormInvoker.ViewDomain(41967)), (FormInvoker.ViewDomain(41974)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(31876)), 
		(FormInvoker.ViewDomain(41981)), (FormInvoker.ViewDomain(41990)), (FormInvoker.ViewDomain(41999)), 
		(FormInvoker.ViewDomain(42008)), (FormInvoker.ViewDomain(42017)), (FormInvoker.ViewDomain(42026)), 
		(FormInvoker.ViewDomain(42035)), (FormInvoker.ViewDomain(42044)), (FormInvoker.ViewDomain(42053)), 
		(FormInvoker.ViewDomain(42062)), (FormInvoker.ViewDomain(42071)), (FormInvoker.ViewDomain(42080)), 
		(FormInvoker.ViewDomain(42089)), (FormInvoker.ViewDomain(42098)), (FormInvoker.ViewDomain(42107)), 
		(FormInvoker.ViewDomain(42116)), (FormInvoker.ViewDomain(42125)), (FormInvoker.ViewDomain(42134)), 
		(FormInvoker.ViewDomain(42143)), (FormInvoker.ViewDomain(42152)), (FormInvoker.ViewDomain(42161)), 
		(FormInvoker.ViewDomain(42170)), (FormInvoker.ViewDomain(42179)), (FormInvoker.ViewDomain(42188)), 
		(FormInvoker.ViewDomain(42197)), (FormInvoker.ViewDomain(42206)), (FormInvoker.ViewDomain(42215)), 
		(FormInvoker.ViewDomain(42224)), (FormInvoker.ViewDomain(42233)), (FormInvoker.ViewDomain(42242)), 
		(FormInvoker.ViewDomain(42251)), (FormInvoker.ViewDomain(42260)), (FormInvoker.ViewDomain(42269)), 
		(FormInvoker.ViewDomain(42278)), (FormInvoker.ViewDomain(42287)), (FormInvoker.ViewDomain(42296)), 
		(FormInvoker.ViewDomain(42305)), (FormInvoker.ViewDomain(42314)), (FormInvoker.ViewDomain(42323)), 
		(FormInvoker.ViewDomain(42332)), (FormInvoker.ViewDomain(42341)), (FormInvoker.ViewDomain(42350)), 
		(FormInvoker.ViewDomain(42359)), (FormInvoker.ViewDomain(42368)), (FormInvoker.ViewDomain(42377)), 
		(FormInvoker.ViewDomain(42386)), (FormInvoker.ViewDomain(42395)), (FormInvoker.ViewDomain(42404)), 
		(FormInvoker.ViewDomain(42413)), (FormInvoker.ViewDomain(42422)), (FormInvoker.ViewDomain(42431)), 
		(FormInvoker.ViewDomain(42440)), (FormInvoker.ViewDomain(42449)), (FormInvoker.ViewDomain(42458)), 
		(FormInvoker.ViewDomain(42467)), (FormInvoker.ViewDomain(42476)), (FormInvoker.ViewDomain(42485)), 
		(FormInvoker.ViewDomain(42494)), (FormInvoker.ViewDomain(42503)), (FormInvoker.ViewDomain(42512)), 
		(FormInvoker.ViewDomain(42521)), (FormInvoker.ViewDomain(42530)), (FormInvoker.ViewDomain(42539)), 
		(FormInvoker.ViewDomain(42548)), (FormInvoker.ViewDomain(42557)), (FormInvoker.ViewDomain(42566)), 
		(FormInvoker.ViewDomain(42575)), (FormInvoker.ViewDomain(42584)), (FormInvoker.ViewDomain(42593)), 
		(FormInvoker.ViewDomain(42602)), (FormInvoker.ViewDomain(42611)), (FormInvoker.ViewDomain(42620)), 
		(FormInvoker.ViewDomain(42629)), (FormInvoker.ViewDomain(42638)), (FormInvoker.ViewDomain(42647)), 
		(FormInvoker.ViewDomain(42656)), (FormInvoker.ViewDomain(42665)), (FormInvoker.ViewDomain(42674)), 
		(FormInvoker.ViewDomain(42683)), (FormInvoker.ViewDomain(31876)), (FormInvoker.ViewDomain(42692)), 
		(FormInvoker.ViewDomain(42701)), (FormInvoker.ViewDomain(42710)), (FormInvoker.ViewDomain(42719)), 
		(FormInvoker.ViewDomain(42728)), (FormInvoker.ViewDomain(42737)), (FormInvoker.ViewDomain(42746)), 
		(FormInvoker.ViewDomain(42755)), (FormInvoker.ViewDomain(42764)), (FormInvoker.ViewDomain(42773)), 
		(FormInvoker.ViewDomain(42782)), (FormInvoker.ViewDomain(42791)), (FormInvoker.ViewDomain(42800)), 
		(FormInvoker.ViewDomain(42809)), (FormInvoker.ViewDomain(31876))};

		/// <summary>
		/// Picks one of the six tables by comparing encodingName with six ViewDomain strings, then
		/// copies the table into a new array of 256 slots. The copy is shallow: each slot refers to
		/// the same string object as the table, and since .NET strings are immutable, nothing done
		/// through the result can alter the table. A name with no match returns an array of 256
		/// nulls and does not throw. The chosen table must hold at least 256 entries; entries past
		/// 255 are never read. For example, if encodingName equals ViewDomain(3271), the result has
		/// ViewDomain(31876) in slots 0 to 31 and ViewDomain(31891) in slot 32.
		/// </summary>
		internal static string[] HideActivity(string encodingName)
		{
			// The array is created before any name is checked, so every path returns an array of
			// length 256 and never null. A new string array starts with every element null, which
			// is exactly what an unmatched name returns.
			string[] result = new string[256];
			// Null here means no table has been chosen. It stays null when no branch matches, and
			// that is what makes the copy loop be skipped.
			string[] source = null;
			// In C#, == on two strings compares their characters ordinally, so case and culture
			// are not folded. The branches are tried from top to bottom and the first equal one
			// wins. Each test calls ViewDomain again, so a name that matches nothing costs six
			// ViewDomain calls.
			if (encodingName == FormInvoker.ViewDomain(38367))
			{
				// Only the reference to the static array is taken here; the copying happens in the
				// loop below. As a result, the returned array is never the static table itself.
				source = valuesEnabled;
			}
			else if (encodingName == FormInvoker.ViewDomain(38402))
			{
				// With this table, slot 39 of the result is ViewDomain(32770), where the
				// valuesEnabled branch would give ViewDomain(32000).
				source = currentMessage;
			}
			else if (encodingName == FormInvoker.ViewDomain(38437))
			{
				// With this table, slot 33 of the result is ViewDomain(34829), and slots 44 to 46
				// match what currentMessage would give.
				source = currentLog;
			}
			else if (encodingName == FormInvoker.ViewDomain(3238))
			{
				// With this table, result[0] and result[9] come back as ViewDomain(31891), while
				// slots 1 to 8 and 10 to 31 are null.
				source = firstId;
			}
			else if (encodingName == FormInvoker.ViewDomain(3271))
			{
				// With this table, every slot of the result is non-null, and slots 0 to 31 all
				// hold ViewDomain(31876).
				source = parentFilter;
			}
			else if (encodingName == FormInvoker.ViewDomain(38474))
			{
				// With this table, slots 0 to 31 of the result hold ViewDomain(31876), and slot 33
				// holds ViewDomain(41223).
				source = colorHandle;
			}
			// If no branch matched, source is still null and the loop is skipped, so the all-null
			// array from above is returned.
			if (source != null)
			{
				// The bound is the fixed number 256, not source.Length. If a table had fewer
				// entries, say 200, the read at i equal to 200 would throw
				// IndexOutOfRangeException after slots 0 to 199 were copied, and the partly filled
				// array would never reach the caller.
				for (int i = 0; i < 256; i++)
				{
					// The table is read at call time. If other code replaces an element of a
					// static table, such as currentLog[40], before this call, the new value shows
					// up in the returned copy. Changes the caller makes to the result afterwards
					// do not reach the table.
					result[i] = source[i];
				}
			}
			// The returned array always has length 256, whether a table matched or not.
			return result;
		}
	}
}
