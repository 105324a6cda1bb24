/*
 * Extends ImageInfo with a stored string (PrintView) and overrides its hooks to assemble output
 * strings. RegisterProcess fills variableCache with ServerScope entries read from fixed-size
 * records. ListXmlFile and AttachSelection join looked-up strings, windowInstance, logAvailable
 * and runs of a repeated character taken from RebuildConnection's result.
 */
namespace MivaFen.Inspector
{
	public class AddinAttribute : ImageInfo
	{

		private string windowInstance;

		/// <summary>
		/// The two constructors differ only in which lookup sets variableHandle and whether
		/// lineAvailable goes to the base.
		/// </summary>
		public AddinAttribute()
		{
			variableHandle = PaneManagerContextEditor.SaveLine(1288684) != 0;
		}

		public AddinAttribute(string lineAvailable) : base(lineAvailable)
		{
			variableHandle = PaneManagerContextEditor.SaveLine(1288688) != 0;
		}

		public string PrintView
		{
			get
			{
				return windowInstance;
			}
			set
			{
				windowInstance = value;
			}
		}

		protected override void RegisterProcess()
		{
			// The base runs first, so any values it gave timerEnabled or activeLog are replaced
			// below.
			base.RegisterProcess();

			timerEnabled = (char)PaneManagerContextEditor.SaveLine(1286216);
			activeLog = IconConverterContextEditor.NavigateXmlFile(54077);

			const int firstEntry = 1286220;
			const int entryLength = 23;
			const int entryCount = 105;

			for (var i = 0; i < entryCount; i++)
			{
				// Record i starts 23 units after record i-1. For example, i = 1 starts at 1286243
				// and the last, i = 104, starts at 1288612. Fields sit at offsets 0, 4, 8 and 12,
				// and the data bytes start at offset 16.
				var entry = firstEntry + i * entryLength;
				var cache = variableCache;
				var key = PaneManagerContextEditor.SaveLine(entry);
				var symbol = PaneManagerContextEditor.SaveLine(entry + 4);
				var code = PaneManagerContextEditor.SaveLine(entry + 8);
				var data = new byte[PaneManagerContextEditor.SaveLine(entry + 12)];
				PaneManagerContextEditor.ToggleDatabase(data, entry + 16);
				cache[(char)key] = new ServerScope((char)symbol, code, data);
			}
		}

		protected override string ChangeMemory(string lineAvailable)
		{
			// A null windowInstance or argument concatenates as empty.
			return IconConverterContextEditor.NavigateXmlFile(54304) + windowInstance + lineAvailable;
		}

		protected override string ListXmlFile()
		{
			var a = "";

			// The last part stays empty unless currentPropStore is set and RebuildConnection
			// returns non-null.
			if (currentPropStore)
			{
				var b = RebuildConnection();

				if (b != null)
					a = new string(b[PaneManagerContextEditor.SaveLine(1288636)], PaneManagerContextEditor.SaveLine(1288640));
			}

			// The array size and slot positions come from lookups. Any unassigned slot stays null,
			// which string.Concat treats as empty.
			var parts = new string[PaneManagerContextEditor.SaveLine(1288644)];
			parts[PaneManagerContextEditor.SaveLine(1288648)] = IconConverterContextEditor.NavigateXmlFile(54738);
			parts[PaneManagerContextEditor.SaveLine(1288652)] = windowInstance;
			parts[PaneManagerContextEditor.SaveLine(1288656)] = IconConverterContextEditor.NavigateXmlFile(33820);
			parts[PaneManagerContextEditor.SaveLine(1288660)] = logAvailable;
			parts[PaneManagerContextEditor.SaveLine(1288664)] = a;
			return string.Concat(parts);
		}

		protected override string AttachSelection()
		{
			// Each padding run is empty when its character is zero or namesLength is false.
			var a = !(timerEnabled != 0 && namesLength) ? "" : new string(timerEnabled, PaneManagerContextEditor.SaveLine(1288668));
			var b = !(parentManager != 0 && namesLength)
				? ""
				: new string(parentManager, PaneManagerContextEditor.SaveLine(1288672));
			var featurePost = RebuildConnection();
			var resProfile = new string(featurePost[PaneManagerContextEditor.SaveLine(1288676)], PaneManagerContextEditor.SaveLine(1288680));
			// Through ChangeMemory the result is a, a looked-up prefix, windowInstance,
			// logAvailable, resProfile, then b.
			var d = a + ChangeMemory(logAvailable + resProfile) + b;
			return d;
		}
	}
}
