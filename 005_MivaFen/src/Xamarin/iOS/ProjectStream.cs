/*
 * Holds three static lookup tables that map a leading code plus a sequence of following codes to a
 * single result code. Each ResourceCollection groups a list of DeviceQueue entries under one
 * leading code, and each entry pairs the codes that must follow with the result for that sequence.
 * The first table has one-code sequences under many leading codes and the second a single group
 * with one-code sequences. The third is a single group whose sequences are two codes long.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ProjectStream
	{
		/// <summary>
		/// Leading codes here run in ascending order from 65169 to 65268, while the entries within
		/// a group are not sorted. For example, under leading code 65170 the entry for following
		/// code 65254 holds result 64621. Groups 65169 and 65175 list the same following codes in
		/// the same order, 65250, 65252, 65184, 65188, 65192, but with different results.
		/// </summary>
		internal static ResourceCollection[] sessionCount = new ResourceCollection[] {
			new ResourceCollection(65169, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65250 }, 64520),
				new DeviceQueue(new int[] { 65252 }, 64671),
				new DeviceQueue(new int[] { 65184 }, 64668),
				new DeviceQueue(new int[] { 65188 }, 64669),
				new DeviceQueue(new int[] { 65192 }, 64670)}),
			new ResourceCollection(65170, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65198 }, 64618),
				new DeviceQueue(new int[] { 65254 }, 64621),
				new DeviceQueue(new int[] { 65266 }, 64623)}),
			new ResourceCollection(65175, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65250 }, 64526),
				new DeviceQueue(new int[] { 65252 }, 64676),
				new DeviceQueue(new int[] { 65184 }, 64673),
				new DeviceQueue(new int[] { 65188 }, 64674),
				new DeviceQueue(new int[] { 65192 }, 64675)}),
			new ResourceCollection(65176, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65198 }, 64624),
				new DeviceQueue(new int[] { 65254 }, 64627),
				new DeviceQueue(new int[] { 65266 }, 64629)}),
			new ResourceCollection(65179, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65250 }, 64530)}),	
			new ResourceCollection(65183, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65252 }, 64680)}),
			new ResourceCollection(65187, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65252 }, 64682)}),
			new ResourceCollection(65191, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65252 }, 64684)}),
			new ResourceCollection(65203, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65252 }, 64688)}),
			new ResourceCollection(65207, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65252 }, 64816)}),	
			new ResourceCollection(65235, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65266 }, 64562)}),
			new ResourceCollection(65247, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65182 }, 64575),
				new DeviceQueue(new int[] { 65184 }, 64713),
				new DeviceQueue(new int[] { 65186 }, 64576),
				new DeviceQueue(new int[] { 65188 }, 64714),
				new DeviceQueue(new int[] { 65190 }, 64577),
				new DeviceQueue(new int[] { 65192 }, 64715),
				new DeviceQueue(new int[] { 65250 }, 64578),
				new DeviceQueue(new int[] { 65252 }, 64716),
				new DeviceQueue(new int[] { 65266 }, 64580),
				new DeviceQueue(new int[] { 65260 }, 64717),
				new DeviceQueue(new int[] { 65154 }, 65269),
				new DeviceQueue(new int[] { 65156 }, 65271),
				new DeviceQueue(new int[] { 65160 }, 65273),
			   	new DeviceQueue(new int[] { 65166 }, 65275)}),
			new ResourceCollection(65248, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65264 }, 64646),
				new DeviceQueue(new int[] { 65154 }, 65270),
				new DeviceQueue(new int[] { 65156 }, 65272),
				new DeviceQueue(new int[] { 65160 }, 65274),
				new DeviceQueue(new int[] { 65166 }, 65276)}),
			new ResourceCollection(65251, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65184 }, 64718),
				new DeviceQueue(new int[] { 65188 }, 64719),
				new DeviceQueue(new int[] { 65192 }, 64720),
			   	new DeviceQueue(new int[] { 65252 }, 64721)}),
			new ResourceCollection(65255, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65250 }, 64590),
				new DeviceQueue(new int[] { 65252 }, 64725),
				new DeviceQueue(new int[] { 65184 }, 64722),
			   	new DeviceQueue(new int[] { 65188 }, 64723)}),
			new ResourceCollection(65256, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65266 }, 64655)}),
			new ResourceCollection(65267, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65184 }, 64730),
				new DeviceQueue(new int[] { 65188 }, 64731),
				new DeviceQueue(new int[] { 65192 }, 64732),
			   	new DeviceQueue(new int[] { 65252 }, 64733)}),
			new ResourceCollection(65268, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65198 }, 64657),
			   	new DeviceQueue(new int[] { 65254 }, 64660)})};
		
		/// <summary>
		/// A single group keyed by 1617, holding five one-code entries whose codes sit in a much
		/// lower range than those of the other two tables.
		/// </summary>
		internal static ResourceCollection[] activePath = new ResourceCollection[] {
			new ResourceCollection(1617, new DeviceQueue[] {
				new DeviceQueue(new int[] { 1612 }, 64606),
				new DeviceQueue(new int[] { 1614 }, 64608),
				new DeviceQueue(new int[] { 1615 }, 64609),
				new DeviceQueue(new int[] { 1616 }, 64610),
			 	new DeviceQueue(new int[] { 1611 }, 62190)})};

		/// <summary>
		/// Also keyed by 65247, like a group in the first table, but each entry here needs two
		/// following codes in order; for example, 65252 then 65188 gives 64904.
		/// </summary>
		internal static ResourceCollection[] filterInitialized = new ResourceCollection[] {
			new ResourceCollection(65247, new DeviceQueue[] {
				new DeviceQueue(new int[] { 65252, 65188 }, 64904),
				new DeviceQueue(new int[] { 65248, 65258 }, 61953),
				new DeviceQueue(new int[] { 65252, 65184 }, 61969)})};

		/// <summary>
		/// Entry of a group: the ordered codes that must follow the group's leading code, and the
		/// result they produce.
		/// </summary>
		internal class DeviceQueue
		{
			private int[] followingChars;
			private int ligature;

			internal DeviceQueue(int[] followingChars, int ligature)
			{
				this.followingChars = followingChars;
				this.ligature = ligature;
			}

			/// <summary>
			/// Returns the stored array itself, not a copy, so writing into it changes the shared
			/// static table; AttachServer below returns the result code.
			/// </summary>
			internal int[] UncheckTemplate
			{
				get { return this.followingChars; }
			}

			internal int AttachServer
			{
				get { return this.ligature; }
			}
		}

		/// <summary>
		/// One group of a table: UncheckTemplate returns the leading code shared by its entries,
		/// and AttachServer returns the entries array itself.
		/// </summary>
		internal class ResourceCollection
		{
			private int leadingChar;
			private DeviceQueue[] entries;

			internal ResourceCollection(int leadingChar, DeviceQueue[] entries)
			{
				this.leadingChar = leadingChar;
				this.entries = entries;
			}

			internal int UncheckTemplate
			{
				get { return this.leadingChar; }
			}

			internal DeviceQueue[] AttachServer
			{
				get { return this.entries; }
			}
		}
	}
}
