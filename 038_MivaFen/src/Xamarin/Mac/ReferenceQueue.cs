/*
 * Applies a lookup step when the value from SortDeployment is found in source.IncreaseSymbol.
 * ProcessTeltanex 1 uses the single FormQueue of a GroupSet source, and 2 uses the FormQueue at
 * the found index of a ContextEventArgs source. Both run ResourceResolver.SearchFunction on
 * ExtractRegistry[RemoveIcon], then advance RemoveIcon by one and return true.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ReferenceQueue : WindowQueue
	{
		private Assembly source;

		internal ReferenceQueue(Assembly source) : base(ActionProvider.InsertToolbox(82671))
		{
			this.source = source;
		}


		/// <summary>
		/// Returns false when the current glyph is not in the source's coverage, or when
		/// ProcessTeltanex is neither 1 nor 2.
		/// </summary>
		public override bool Attach(OutlineConverter converter)
		{
			ActivitySettings settings = converter.PublishDomain;
			int index = source.IncreaseSymbol.ListPackage(settings.SortDeployment().CheckServer);
			if (index == -1)
			{
				return false;
			}
			if (source.ProcessTeltanex == 1)
			{
				return CheckServer(converter);
			}
			if (source.ProcessTeltanex == 2)
			{
				return UpdateEditor(converter, index);
			}
			return false;
		}


		private bool CheckServer(OutlineConverter converter)
		{
			ActivitySettings settings = converter.PublishDomain;
			// The cast throws InvalidCastException if source is not a GroupSet.
			FormQueue queue = ((GroupSet) source).ViewAspect;
			bool found = ResourceResolver.SearchFunction(converter, queue, settings.ExtractRegistry[settings.RemoveIcon]);
			ActivitySettings target = settings;
			int current = settings.RemoveIcon;
			target.RemoveIcon = current + 1;
			return true;
		}


		private bool UpdateEditor(OutlineConverter converter, int index)
		{
			ActivitySettings settings = converter.PublishDomain;
			ContextEventArgs args = (ContextEventArgs) source;
			// An index found in coverage but past UncheckStore returns false before RemoveIcon is
			// advanced.
			if (index >= args.UncheckStore.Length)
			{
				return false;
			}
			FormQueue queue = args.UncheckStore[index];
			bool found = ResourceResolver.SearchFunction(converter, queue, settings.ExtractRegistry[settings.RemoveIcon]);
			ActivitySettings target = settings;
			int current = settings.RemoveIcon;
			target.RemoveIcon = current + 1;
			return true;
		}
	}
}
