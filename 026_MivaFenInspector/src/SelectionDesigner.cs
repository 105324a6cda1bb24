namespace MivaFen.Inspector
{
	public class RegistryStream : ConditionDictionary
	{
		/// <summary>
		/// Creates an instance of the <see cref="RegistryStream"/> class.
		/// </summary>
		public RegistryStream()
		{
		}
		
		/// <summary>
		/// Creates an instance of the <see cref="RegistryStream"/> class.
		/// </summary>
		/// <param name="lineAvailable">The value passed to the base class.</param>
		public RegistryStream(string lineAvailable) : base(lineAvailable)
		{
		}
		
		protected override void RegisterProcess()
		{
			base.RegisterProcess();
			
			// Nonzero table values read as true, zero as false.
			generatorID = PaneManagerContextEditor.SaveLine(1288692) != 0;
			@lock = PaneManagerContextEditor.SaveLine(1288696) != 0;
			// The array length and the index written below both come from the table, so the index
			// must be less than the length or the write throws.
			var versions = new int[PaneManagerContextEditor.SaveLine(1288700)];
			versions[PaneManagerContextEditor.SaveLine(1288704)] = PaneManagerContextEditor.SaveLine(1288708);
			versionInitialized = versions;
			namesID = PaneManagerContextEditor.SaveLine(1288712);
			syncObjectEnabled = PaneManagerContextEditor.SaveLine(1288716);
		}
	}
	
	public class SelectionDesigner : ConditionDictionary
	{
		/// <summary>
		/// Creates an instance of the <see cref="SelectionDesigner"/> class.
		/// </summary>
		public SelectionDesigner()
		{
		}
		
		/// <summary>
		/// Creates an instance of the <see cref="SelectionDesigner"/> class.
		/// </summary>
		/// <param name="lineAvailable">The value passed to the base class.</param>
		public SelectionDesigner(string lineAvailable) : base(lineAvailable)
		{
		}
		
		protected override void RegisterProcess()
		{
			base.RegisterProcess();
			
			generatorID = PaneManagerContextEditor.SaveLine(1288720) != 0;
			@lock = PaneManagerContextEditor.SaveLine(1288724) != 0;
			var versions = new int[PaneManagerContextEditor.SaveLine(1288728)];
			versions[PaneManagerContextEditor.SaveLine(1288732)] = PaneManagerContextEditor.SaveLine(1288736);
			versionInitialized = versions;
			namesID = PaneManagerContextEditor.SaveLine(1288740);
			syncObjectEnabled = PaneManagerContextEditor.SaveLine(1288744);
		}
		
		protected override string AttachStream()
		{
		    return string.Empty;
		}
		
		protected override string ChangeMemory(string lineAvailable)
		{
			var stringBuilder = new System.Text.StringBuilder();
			
			// Copies characters from the start index up to, but not including, the end index,
			// stepping by the stride value; all three come from the table. The end index must not
			// exceed the line length, or indexing throws.
			for (var i = PaneManagerContextEditor.SaveLine(1288748); i < PaneManagerContextEditor.SaveLine(1288760); i += PaneManagerContextEditor.SaveLine(1288756))
			{
				// Subtracting the table offset is done in int arithmetic; a result below zero
				// wraps when cast to char, so the offset must not exceed the smallest character in
				// range.
				var c = lineAvailable[i] - PaneManagerContextEditor.SaveLine(1288752);
				stringBuilder.Append((char)c);
			}
			
			stringBuilder.Append(captionDisposed);
			// Substring throws if the table index is past the end of the line; an index equal to
			// the length appends nothing.
			stringBuilder.Append(lineAvailable.Substring(PaneManagerContextEditor.SaveLine(1288764)));
		
			return stringBuilder.ToString();
		}
	}
}
