namespace MivaFen.Inspector
{
	/// <summary>
	/// One entry of the fixed state table of the adaptive binary arithmetic decoder. Entries are
	/// built only by the static constructor and are shared by every user of the type, so the shared
	/// objects must not be used to hold per-decode state.
	/// </summary>
	class MqState
	{
		/// <summary>
		/// Set once in the constructor and never changed afterwards. All entries come from the same
		/// static table, so every reader sees the same value.
		/// </summary>
		public readonly uint probability;
		public readonly uint mps;
		/// <summary>
		/// Successor entry, resolved by index after the whole table exists. It holds the table slot
		/// named by nextMpsIndex.
		/// </summary>
		public MqState nextMps;
		/// <summary>
		/// Second successor entry, resolved the same way from nextLpsIndex.
		/// </summary>
		public MqState nextLps;
		/// <summary>
		/// Raw table index behind nextMps. It is kept apart from the reference because the
		/// target entry may not have been built yet when this entry is created.
		/// </summary>
		private readonly int nextMpsIndex;
		private readonly int nextLpsIndex;
		/// <summary>
		/// The whole state table, indexed by state number. It is assigned before the linking loop
		/// runs, because that loop resolves indices through this field rather than through the
		/// local array.
		/// </summary>
		public static readonly MqState[] states;
		/// <summary>
		/// Builds the table in two passes. The first pass creates every entry with its successor
		/// indices held as plain integers. The second pass turns those integers into references. A
		/// single pass would not work, because an entry can point forward to a slot that is still
		/// null at that moment.
		/// </summary>
		static MqState()
		{
			// The table size and every slot, value and index below come from SaveLine. Slots not
			// assigned here stay null, and any slot that is later named as a successor must be
			// assigned. If not, the linking loop stores a null successor, or throws when it reads
			// a null entry.
			MqState[] array = new MqState[PaneManagerContextEditor.SaveLine(2719259)];
			// Each entry takes its two unsigned values and then its two successor indices, in that
			// order. Swapping the last two arguments swaps the two successors without any error
			// being raised.
			array[PaneManagerContextEditor.SaveLine(2719263)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719267), (uint)PaneManagerContextEditor.SaveLine(2719271), PaneManagerContextEditor.SaveLine(2719275), PaneManagerContextEditor.SaveLine(2719279));
			array[PaneManagerContextEditor.SaveLine(2719283)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719287), (uint)PaneManagerContextEditor.SaveLine(2719291), PaneManagerContextEditor.SaveLine(2719295), PaneManagerContextEditor.SaveLine(2719299));
			array[PaneManagerContextEditor.SaveLine(2719303)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719307), (uint)PaneManagerContextEditor.SaveLine(2719311), PaneManagerContextEditor.SaveLine(2719315), PaneManagerContextEditor.SaveLine(2719319));
			array[PaneManagerContextEditor.SaveLine(2719323)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719327), (uint)PaneManagerContextEditor.SaveLine(2719331), PaneManagerContextEditor.SaveLine(2719335), PaneManagerContextEditor.SaveLine(2719339));
			array[PaneManagerContextEditor.SaveLine(2719343)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719347), (uint)PaneManagerContextEditor.SaveLine(2719351), PaneManagerContextEditor.SaveLine(2719355), PaneManagerContextEditor.SaveLine(2719359));
			array[PaneManagerContextEditor.SaveLine(2719363)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719367), (uint)PaneManagerContextEditor.SaveLine(2719371), PaneManagerContextEditor.SaveLine(2719375), PaneManagerContextEditor.SaveLine(2719379));
			array[PaneManagerContextEditor.SaveLine(2719383)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719387), (uint)PaneManagerContextEditor.SaveLine(2719391), PaneManagerContextEditor.SaveLine(2719395), PaneManagerContextEditor.SaveLine(2719399));
			array[PaneManagerContextEditor.SaveLine(2719403)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719407), (uint)PaneManagerContextEditor.SaveLine(2719411), PaneManagerContextEditor.SaveLine(2719415), PaneManagerContextEditor.SaveLine(2719419));
			array[PaneManagerContextEditor.SaveLine(2719423)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719427), (uint)PaneManagerContextEditor.SaveLine(2719431), PaneManagerContextEditor.SaveLine(2719435), PaneManagerContextEditor.SaveLine(2719439));
			array[PaneManagerContextEditor.SaveLine(2719443)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719447), (uint)PaneManagerContextEditor.SaveLine(2719451), PaneManagerContextEditor.SaveLine(2719455), PaneManagerContextEditor.SaveLine(2719459));
			array[PaneManagerContextEditor.SaveLine(2719463)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719467), (uint)PaneManagerContextEditor.SaveLine(2719471), PaneManagerContextEditor.SaveLine(2719475), PaneManagerContextEditor.SaveLine(2719479));
			array[PaneManagerContextEditor.SaveLine(2719483)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719487), (uint)PaneManagerContextEditor.SaveLine(2719491), PaneManagerContextEditor.SaveLine(2719495), PaneManagerContextEditor.SaveLine(2719499));
			array[PaneManagerContextEditor.SaveLine(2719503)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719507), (uint)PaneManagerContextEditor.SaveLine(2719511), PaneManagerContextEditor.SaveLine(2719515), PaneManagerContextEditor.SaveLine(2719519));
			array[PaneManagerContextEditor.SaveLine(2719523)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719527), (uint)PaneManagerContextEditor.SaveLine(2719531), PaneManagerContextEditor.SaveLine(2719535), PaneManagerContextEditor.SaveLine(2719539));
			array[PaneManagerContextEditor.SaveLine(2719543)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719547), (uint)PaneManagerContextEditor.SaveLine(2719551), PaneManagerContextEditor.SaveLine(2719555), PaneManagerContextEditor.SaveLine(2719559));
			array[PaneManagerContextEditor.SaveLine(2719563)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719567), (uint)PaneManagerContextEditor.SaveLine(2719571), PaneManagerContextEditor.SaveLine(2719575), PaneManagerContextEditor.SaveLine(2719579));
			array[PaneManagerContextEditor.SaveLine(2719583)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719587), (uint)PaneManagerContextEditor.SaveLine(2719591), PaneManagerContextEditor.SaveLine(2719595), PaneManagerContextEditor.SaveLine(2719599));
			array[PaneManagerContextEditor.SaveLine(2719603)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719607), (uint)PaneManagerContextEditor.SaveLine(2719611), PaneManagerContextEditor.SaveLine(2719615), PaneManagerContextEditor.SaveLine(2719619));
			array[PaneManagerContextEditor.SaveLine(2719623)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719627), (uint)PaneManagerContextEditor.SaveLine(2719631), PaneManagerContextEditor.SaveLine(2719635), PaneManagerContextEditor.SaveLine(2719639));
			array[PaneManagerContextEditor.SaveLine(2719643)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719647), (uint)PaneManagerContextEditor.SaveLine(2719651), PaneManagerContextEditor.SaveLine(2719655), PaneManagerContextEditor.SaveLine(2719659));
			array[PaneManagerContextEditor.SaveLine(2719663)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719667), (uint)PaneManagerContextEditor.SaveLine(2719671), PaneManagerContextEditor.SaveLine(2719675), PaneManagerContextEditor.SaveLine(2719679));
			array[PaneManagerContextEditor.SaveLine(2719683)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719687), (uint)PaneManagerContextEditor.SaveLine(2719691), PaneManagerContextEditor.SaveLine(2719695), PaneManagerContextEditor.SaveLine(2719699));
			array[PaneManagerContextEditor.SaveLine(2719703)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719707), (uint)PaneManagerContextEditor.SaveLine(2719711), PaneManagerContextEditor.SaveLine(2719715), PaneManagerContextEditor.SaveLine(2719719));
			array[PaneManagerContextEditor.SaveLine(2719723)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719727), (uint)PaneManagerContextEditor.SaveLine(2719731), PaneManagerContextEditor.SaveLine(2719735), PaneManagerContextEditor.SaveLine(2719739));
			array[PaneManagerContextEditor.SaveLine(2719743)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719747), (uint)PaneManagerContextEditor.SaveLine(2719751), PaneManagerContextEditor.SaveLine(2719755), PaneManagerContextEditor.SaveLine(2719759));
			array[PaneManagerContextEditor.SaveLine(2719763)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719767), (uint)PaneManagerContextEditor.SaveLine(2719771), PaneManagerContextEditor.SaveLine(2719775), PaneManagerContextEditor.SaveLine(2719779));
			array[PaneManagerContextEditor.SaveLine(2719783)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719787), (uint)PaneManagerContextEditor.SaveLine(2719791), PaneManagerContextEditor.SaveLine(2719795), PaneManagerContextEditor.SaveLine(2719799));
			array[PaneManagerContextEditor.SaveLine(2719803)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719807), (uint)PaneManagerContextEditor.SaveLine(2719811), PaneManagerContextEditor.SaveLine(2719815), PaneManagerContextEditor.SaveLine(2719819));
			array[PaneManagerContextEditor.SaveLine(2719823)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719827), (uint)PaneManagerContextEditor.SaveLine(2719831), PaneManagerContextEditor.SaveLine(2719835), PaneManagerContextEditor.SaveLine(2719839));
			array[PaneManagerContextEditor.SaveLine(2719843)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719847), (uint)PaneManagerContextEditor.SaveLine(2719851), PaneManagerContextEditor.SaveLine(2719855), PaneManagerContextEditor.SaveLine(2719859));
			array[PaneManagerContextEditor.SaveLine(2719863)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719867), (uint)PaneManagerContextEditor.SaveLine(2719871), PaneManagerContextEditor.SaveLine(2719875), PaneManagerContextEditor.SaveLine(2719879));
			array[PaneManagerContextEditor.SaveLine(2719883)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719887), (uint)PaneManagerContextEditor.SaveLine(2719891), PaneManagerContextEditor.SaveLine(2719895), PaneManagerContextEditor.SaveLine(2719899));
			array[PaneManagerContextEditor.SaveLine(2719903)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719907), (uint)PaneManagerContextEditor.SaveLine(2719911), PaneManagerContextEditor.SaveLine(2719915), PaneManagerContextEditor.SaveLine(2719919));
			array[PaneManagerContextEditor.SaveLine(2719923)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719927), (uint)PaneManagerContextEditor.SaveLine(2719931), PaneManagerContextEditor.SaveLine(2719935), PaneManagerContextEditor.SaveLine(2719939));
			array[PaneManagerContextEditor.SaveLine(2719943)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719947), (uint)PaneManagerContextEditor.SaveLine(2719951), PaneManagerContextEditor.SaveLine(2719955), PaneManagerContextEditor.SaveLine(2719959));
			array[PaneManagerContextEditor.SaveLine(2719963)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719967), (uint)PaneManagerContextEditor.SaveLine(2719971), PaneManagerContextEditor.SaveLine(2719975), PaneManagerContextEditor.SaveLine(2719979));
			array[PaneManagerContextEditor.SaveLine(2719983)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2719987), (uint)PaneManagerContextEditor.SaveLine(2719991), PaneManagerContextEditor.SaveLine(2719995), PaneManagerContextEditor.SaveLine(2719999));
			array[PaneManagerContextEditor.SaveLine(2720003)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720007), (uint)PaneManagerContextEditor.SaveLine(2720011), PaneManagerContextEditor.SaveLine(2720015), PaneManagerContextEditor.SaveLine(2720019));
			array[PaneManagerContextEditor.SaveLine(2720023)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720027), (uint)PaneManagerContextEditor.SaveLine(2720031), PaneManagerContextEditor.SaveLine(2720035), PaneManagerContextEditor.SaveLine(2720039));
			array[PaneManagerContextEditor.SaveLine(2720043)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720047), (uint)PaneManagerContextEditor.SaveLine(2720051), PaneManagerContextEditor.SaveLine(2720055), PaneManagerContextEditor.SaveLine(2720059));
			array[PaneManagerContextEditor.SaveLine(2720063)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720067), (uint)PaneManagerContextEditor.SaveLine(2720071), PaneManagerContextEditor.SaveLine(2720075), PaneManagerContextEditor.SaveLine(2720079));
			array[PaneManagerContextEditor.SaveLine(2720083)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720087), (uint)PaneManagerContextEditor.SaveLine(2720091), PaneManagerContextEditor.SaveLine(2720095), PaneManagerContextEditor.SaveLine(2720099));
			array[PaneManagerContextEditor.SaveLine(2720103)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720107), (uint)PaneManagerContextEditor.SaveLine(2720111), PaneManagerContextEditor.SaveLine(2720115), PaneManagerContextEditor.SaveLine(2720119));
			array[PaneManagerContextEditor.SaveLine(2720123)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720127), (uint)PaneManagerContextEditor.SaveLine(2720131), PaneManagerContextEditor.SaveLine(2720135), PaneManagerContextEditor.SaveLine(2720139));
			array[PaneManagerContextEditor.SaveLine(2720143)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720147), (uint)PaneManagerContextEditor.SaveLine(2720151), PaneManagerContextEditor.SaveLine(2720155), PaneManagerContextEditor.SaveLine(2720159));
			array[PaneManagerContextEditor.SaveLine(2720163)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720167), (uint)PaneManagerContextEditor.SaveLine(2720171), PaneManagerContextEditor.SaveLine(2720175), PaneManagerContextEditor.SaveLine(2720179));
			array[PaneManagerContextEditor.SaveLine(2720183)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720187), (uint)PaneManagerContextEditor.SaveLine(2720191), PaneManagerContextEditor.SaveLine(2720195), PaneManagerContextEditor.SaveLine(2720199));
			array[PaneManagerContextEditor.SaveLine(2720203)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720207), (uint)PaneManagerContextEditor.SaveLine(2720211), PaneManagerContextEditor.SaveLine(2720215), PaneManagerContextEditor.SaveLine(2720219));
			array[PaneManagerContextEditor.SaveLine(2720223)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720227), (uint)PaneManagerContextEditor.SaveLine(2720231), PaneManagerContextEditor.SaveLine(2720235), PaneManagerContextEditor.SaveLine(2720239));
			array[PaneManagerContextEditor.SaveLine(2720243)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720247), (uint)PaneManagerContextEditor.SaveLine(2720251), PaneManagerContextEditor.SaveLine(2720255), PaneManagerContextEditor.SaveLine(2720259));
			array[PaneManagerContextEditor.SaveLine(2720263)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720267), (uint)PaneManagerContextEditor.SaveLine(2720271), PaneManagerContextEditor.SaveLine(2720275), PaneManagerContextEditor.SaveLine(2720279));
			array[PaneManagerContextEditor.SaveLine(2720283)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720287), (uint)PaneManagerContextEditor.SaveLine(2720291), PaneManagerContextEditor.SaveLine(2720295), PaneManagerContextEditor.SaveLine(2720299));
			array[PaneManagerContextEditor.SaveLine(2720303)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720307), (uint)PaneManagerContextEditor.SaveLine(2720311), PaneManagerContextEditor.SaveLine(2720315), PaneManagerContextEditor.SaveLine(2720319));
			array[PaneManagerContextEditor.SaveLine(2720323)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720327), (uint)PaneManagerContextEditor.SaveLine(2720331), PaneManagerContextEditor.SaveLine(2720335), PaneManagerContextEditor.SaveLine(2720339));
			array[PaneManagerContextEditor.SaveLine(2720343)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720347), (uint)PaneManagerContextEditor.SaveLine(2720351), PaneManagerContextEditor.SaveLine(2720355), PaneManagerContextEditor.SaveLine(2720359));
			array[PaneManagerContextEditor.SaveLine(2720363)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720367), (uint)PaneManagerContextEditor.SaveLine(2720371), PaneManagerContextEditor.SaveLine(2720375), PaneManagerContextEditor.SaveLine(2720379));
			array[PaneManagerContextEditor.SaveLine(2720383)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720387), (uint)PaneManagerContextEditor.SaveLine(2720391), PaneManagerContextEditor.SaveLine(2720395), PaneManagerContextEditor.SaveLine(2720399));
			array[PaneManagerContextEditor.SaveLine(2720403)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720407), (uint)PaneManagerContextEditor.SaveLine(2720411), PaneManagerContextEditor.SaveLine(2720415), PaneManagerContextEditor.SaveLine(2720419));
			array[PaneManagerContextEditor.SaveLine(2720423)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720427), (uint)PaneManagerContextEditor.SaveLine(2720431), PaneManagerContextEditor.SaveLine(2720435), PaneManagerContextEditor.SaveLine(2720439));
			array[PaneManagerContextEditor.SaveLine(2720443)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720447), (uint)PaneManagerContextEditor.SaveLine(2720451), PaneManagerContextEditor.SaveLine(2720455), PaneManagerContextEditor.SaveLine(2720459));
			array[PaneManagerContextEditor.SaveLine(2720463)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720467), (uint)PaneManagerContextEditor.SaveLine(2720471), PaneManagerContextEditor.SaveLine(2720475), PaneManagerContextEditor.SaveLine(2720479));
			array[PaneManagerContextEditor.SaveLine(2720483)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720487), (uint)PaneManagerContextEditor.SaveLine(2720491), PaneManagerContextEditor.SaveLine(2720495), PaneManagerContextEditor.SaveLine(2720499));
			array[PaneManagerContextEditor.SaveLine(2720503)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720507), (uint)PaneManagerContextEditor.SaveLine(2720511), PaneManagerContextEditor.SaveLine(2720515), PaneManagerContextEditor.SaveLine(2720519));
			array[PaneManagerContextEditor.SaveLine(2720523)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720527), (uint)PaneManagerContextEditor.SaveLine(2720531), PaneManagerContextEditor.SaveLine(2720535), PaneManagerContextEditor.SaveLine(2720539));
			array[PaneManagerContextEditor.SaveLine(2720543)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720547), (uint)PaneManagerContextEditor.SaveLine(2720551), PaneManagerContextEditor.SaveLine(2720555), PaneManagerContextEditor.SaveLine(2720559));
			array[PaneManagerContextEditor.SaveLine(2720563)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720567), (uint)PaneManagerContextEditor.SaveLine(2720571), PaneManagerContextEditor.SaveLine(2720575), PaneManagerContextEditor.SaveLine(2720579));
			array[PaneManagerContextEditor.SaveLine(2720583)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720587), (uint)PaneManagerContextEditor.SaveLine(2720591), PaneManagerContextEditor.SaveLine(2720595), PaneManagerContextEditor.SaveLine(2720599));
			array[PaneManagerContextEditor.SaveLine(2720603)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720607), (uint)PaneManagerContextEditor.SaveLine(2720611), PaneManagerContextEditor.SaveLine(2720615), PaneManagerContextEditor.SaveLine(2720619));
			array[PaneManagerContextEditor.SaveLine(2720623)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720627), (uint)PaneManagerContextEditor.SaveLine(2720631), PaneManagerContextEditor.SaveLine(2720635), PaneManagerContextEditor.SaveLine(2720639));
			array[PaneManagerContextEditor.SaveLine(2720643)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720647), (uint)PaneManagerContextEditor.SaveLine(2720651), PaneManagerContextEditor.SaveLine(2720655), PaneManagerContextEditor.SaveLine(2720659));
			array[PaneManagerContextEditor.SaveLine(2720663)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720667), (uint)PaneManagerContextEditor.SaveLine(2720671), PaneManagerContextEditor.SaveLine(2720675), PaneManagerContextEditor.SaveLine(2720679));
			array[PaneManagerContextEditor.SaveLine(2720683)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720687), (uint)PaneManagerContextEditor.SaveLine(2720691), PaneManagerContextEditor.SaveLine(2720695), PaneManagerContextEditor.SaveLine(2720699));
			array[PaneManagerContextEditor.SaveLine(2720703)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720707), (uint)PaneManagerContextEditor.SaveLine(2720711), PaneManagerContextEditor.SaveLine(2720715), PaneManagerContextEditor.SaveLine(2720719));
			array[PaneManagerContextEditor.SaveLine(2720723)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720727), (uint)PaneManagerContextEditor.SaveLine(2720731), PaneManagerContextEditor.SaveLine(2720735), PaneManagerContextEditor.SaveLine(2720739));
			array[PaneManagerContextEditor.SaveLine(2720743)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720747), (uint)PaneManagerContextEditor.SaveLine(2720751), PaneManagerContextEditor.SaveLine(2720755), PaneManagerContextEditor.SaveLine(2720759));
			array[PaneManagerContextEditor.SaveLine(2720763)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720767), (uint)PaneManagerContextEditor.SaveLine(2720771), PaneManagerContextEditor.SaveLine(2720775), PaneManagerContextEditor.SaveLine(2720779));
			array[PaneManagerContextEditor.SaveLine(2720783)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720787), (uint)PaneManagerContextEditor.SaveLine(2720791), PaneManagerContextEditor.SaveLine(2720795), PaneManagerContextEditor.SaveLine(2720799));
			array[PaneManagerContextEditor.SaveLine(2720803)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720807), (uint)PaneManagerContextEditor.SaveLine(2720811), PaneManagerContextEditor.SaveLine(2720815), PaneManagerContextEditor.SaveLine(2720819));
			array[PaneManagerContextEditor.SaveLine(2720823)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720827), (uint)PaneManagerContextEditor.SaveLine(2720831), PaneManagerContextEditor.SaveLine(2720835), PaneManagerContextEditor.SaveLine(2720839));
			array[PaneManagerContextEditor.SaveLine(2720843)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720847), (uint)PaneManagerContextEditor.SaveLine(2720851), PaneManagerContextEditor.SaveLine(2720855), PaneManagerContextEditor.SaveLine(2720859));
			array[PaneManagerContextEditor.SaveLine(2720863)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720867), (uint)PaneManagerContextEditor.SaveLine(2720871), PaneManagerContextEditor.SaveLine(2720875), PaneManagerContextEditor.SaveLine(2720879));
			array[PaneManagerContextEditor.SaveLine(2720883)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720887), (uint)PaneManagerContextEditor.SaveLine(2720891), PaneManagerContextEditor.SaveLine(2720895), PaneManagerContextEditor.SaveLine(2720899));
			array[PaneManagerContextEditor.SaveLine(2720903)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720907), (uint)PaneManagerContextEditor.SaveLine(2720911), PaneManagerContextEditor.SaveLine(2720915), PaneManagerContextEditor.SaveLine(2720919));
			array[PaneManagerContextEditor.SaveLine(2720923)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720927), (uint)PaneManagerContextEditor.SaveLine(2720931), PaneManagerContextEditor.SaveLine(2720935), PaneManagerContextEditor.SaveLine(2720939));
			array[PaneManagerContextEditor.SaveLine(2720943)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720947), (uint)PaneManagerContextEditor.SaveLine(2720951), PaneManagerContextEditor.SaveLine(2720955), PaneManagerContextEditor.SaveLine(2720959));
			array[PaneManagerContextEditor.SaveLine(2720963)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720967), (uint)PaneManagerContextEditor.SaveLine(2720971), PaneManagerContextEditor.SaveLine(2720975), PaneManagerContextEditor.SaveLine(2720979));
			array[PaneManagerContextEditor.SaveLine(2720983)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2720987), (uint)PaneManagerContextEditor.SaveLine(2720991), PaneManagerContextEditor.SaveLine(2720995), PaneManagerContextEditor.SaveLine(2720999));
			array[PaneManagerContextEditor.SaveLine(2721003)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721007), (uint)PaneManagerContextEditor.SaveLine(2721011), PaneManagerContextEditor.SaveLine(2721015), PaneManagerContextEditor.SaveLine(2721019));
			array[PaneManagerContextEditor.SaveLine(2721023)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721027), (uint)PaneManagerContextEditor.SaveLine(2721031), PaneManagerContextEditor.SaveLine(2721035), PaneManagerContextEditor.SaveLine(2721039));
			array[PaneManagerContextEditor.SaveLine(2721043)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721047), (uint)PaneManagerContextEditor.SaveLine(2721051), PaneManagerContextEditor.SaveLine(2721055), PaneManagerContextEditor.SaveLine(2721059));
			array[PaneManagerContextEditor.SaveLine(2721063)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721067), (uint)PaneManagerContextEditor.SaveLine(2721071), PaneManagerContextEditor.SaveLine(2721075), PaneManagerContextEditor.SaveLine(2721079));
			array[PaneManagerContextEditor.SaveLine(2721083)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721087), (uint)PaneManagerContextEditor.SaveLine(2721091), PaneManagerContextEditor.SaveLine(2721095), PaneManagerContextEditor.SaveLine(2721099));
			array[PaneManagerContextEditor.SaveLine(2721103)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721107), (uint)PaneManagerContextEditor.SaveLine(2721111), PaneManagerContextEditor.SaveLine(2721115), PaneManagerContextEditor.SaveLine(2721119));
			array[PaneManagerContextEditor.SaveLine(2721123)] = new MqState((uint)PaneManagerContextEditor.SaveLine(2721127), (uint)PaneManagerContextEditor.SaveLine(2721131), PaneManagerContextEditor.SaveLine(2721135), PaneManagerContextEditor.SaveLine(2721139));
			// Publishing the array before linking lets the loop below use states. Readers
			// outside this constructor cannot see the table in its half-linked state, because the
			// runtime finishes the static constructor before any other code can use the type.
			states = array;
			// This local alias points at the same array, not a copy. Links written through it are
			// therefore visible through states.
			MqState[] array2 = states;
			// The start index and the step both come from SaveLine. Only the entries this loop
			// visits get their successor references. Any entry it skips keeps null successors.
			for (int i = PaneManagerContextEditor.SaveLine(2721143); i < array2.Length; i += PaneManagerContextEditor.SaveLine(2721147))
			{
				// If this slot was never filled, the field reads on the next lines throw a
				// NullReferenceException.
				MqState state = array2[i];
				// A successor index outside the array throws an IndexOutOfRangeException here. Any
				// exception thrown inside a static constructor surfaces as a
				// TypeInitializationException, and after that the type cannot be used for the rest
				// of the application domain.
				state.nextMps = states[state.nextMpsIndex];
				// Both links are set independently. An entry may therefore name the same slot
				// twice, or name itself, and the loop accepts either.
				state.nextLps = states[state.nextLpsIndex];
			}
		}
		/// <summary>
		/// The last two parameters are integer indices into states, not references. They are
		/// stored in nextMpsIndex and nextLpsIndex, and the reference fields nextMps and nextLps
		/// are filled in later by the static constructor. The
		/// constructor is private, so no entry can be made outside the table.
		/// </summary>
		private MqState(uint probability, uint mps, int nextMpsIndex, int nextLpsIndex)
		{
			this.probability = probability;
			this.mps = mps;
			// The index is stored now and resolved later, because the target slot may not have
			// been built yet.
			this.nextMpsIndex = nextMpsIndex;
			this.nextLpsIndex = nextLpsIndex;
		}
	}
}
