/*
 * Reads a count-prefixed list of 16-bit offsets, measured from the stream position on entry, then
 * seeks to each offset and parses one GroupStack-derived entry there. The parser depends on which
 * context argument is non-null. An ImageEditor takes priority and produces RegistryList entries.
 * Otherwise a TreeNodeConverter produces AddinToken entries. With both null, the entry array stays
 * full of nulls. The stream is left wherever the last entry parse stopped.
 */
namespace MivaFen.Wpf
{
	internal class ActionInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort lastUrl;

		private ushort[] cancelInitialized;

		private GroupStack[] firstName;

		internal ActionInvoker()
		{
		}

		internal ushort IncreaseWindow
		{
			get
			{
				return this.lastUrl;
			}
			set
			{
				this.lastUrl = value;
			}
		}

		internal ushort[] OpenTeltanex
		{
			get
			{
				return this.cancelInitialized;
			}
			set
			{
				this.cancelInitialized = value;
			}
		}

		internal GroupStack[] AttachForm
		{
			get
			{
				return this.firstName;
			}
			set
			{
				this.firstName = value;
			}
		}

		/// <summary>
		/// A positive optionsCollection is a declared byte length that marks the table invalid if
		/// it would run past the stream end, but parsing still continues. For example, position 100
		/// with length 50 in a 120-byte stream gives IsValid false.
		/// </summary>
		internal static ActionInvoker EnableFunction(System.IO.Stream valuesEnabled, int optionsCollection, ImageEditor currentMessage, TreeNodeConverter currentLog)
		{
			long position = valuesEnabled.Position;
			ActionInvoker actionInvoker = new ActionInvoker();
			if (optionsCollection > 0)
			{
				actionInvoker.IsValid = position + (long)optionsCollection <= valuesEnabled.Length;
			}
			actionInvoker.lastUrl = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref actionInvoker.isValid);
			actionInvoker.cancelInitialized = new ushort[actionInvoker.lastUrl];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, actionInvoker.cancelInitialized, ref actionInvoker.isValid);
			// Allocated even when no parser runs, so AttachForm is never null after EnableFunction
			// returns.
			actionInvoker.firstName = new GroupStack[actionInvoker.lastUrl];
			if (currentMessage == null)
			{
				if (currentLog != null)
				{
					for (int i = 0; i < actionInvoker.lastUrl; i++)
					{
						// Offsets are relative to the table start captured on entry, not to the
						// current position, and an offset of 0 is not skipped here.
						long pagePrevious = valuesEnabled.Seek(position + (long)actionInvoker.cancelInitialized[i], System.IO.SeekOrigin.Begin);
						actionInvoker.firstName[i] = AddinToken.EnableFunction(valuesEnabled, 0, currentLog);
					}
				}
			}
			else
			{
				for (int j = 0; j < actionInvoker.lastUrl; j++)
				{
					long num = valuesEnabled.Seek(position + (long)actionInvoker.cancelInitialized[j], System.IO.SeekOrigin.Begin);
					actionInvoker.firstName[j] = RegistryList.EnableFunction(valuesEnabled, 0, currentMessage);
				}
			}
			return actionInvoker;
		}
	}
}
