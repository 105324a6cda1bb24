/*
 * Builds one matcher for each entry of a CommandSerializer, choosing the matcher type by the
 * entry's LoadImage code, and reports whether any matcher accepts a builder. Index queries go
 * straight to the wrapped data.
 */
namespace MivaFen.Xamarin.Android
{
	internal class OptionsInfo : QueueSerializer
	{
		private OptionsInvoker[] matchers;

		public OptionsInfo(CommandSerializer data)
		{
			logID = data;
			matchers = new OptionsInvoker[data.ClearMethod.Length];
			for (int i = 0; i < matchers.Length; i++)
			{
				switch (data.ClearMethod[i].LoadImage)
				{
				case 1:
					matchers[i] = new DeploymentDictionary((ContextInvoker)data.ClearMethod[i]);
					break;
				case 2:
					matchers[i] = new DomainEditor((TemplateLoader)data.ClearMethod[i]);
					break;
				case 3:
					matchers[i] = new TeltanexSite((LineCollection)data.ClearMethod[i]);
					break;
				case 4:
					matchers[i] = new NetworkAttribute((AspectSet)data.ClearMethod[i]);
					break;
				case 5:
					matchers[i] = new FunctionManager((DirectorySettings)data.ClearMethod[i]);
					break;
				case 6:
					matchers[i] = new ReferenceToken((XmlFileEditor)data.ClearMethod[i]);
					break;
				case 7:
					matchers[i] = new EmulatorScope((AspectStream)data.ClearMethod[i]);
					break;
				case 8:
					// Code 8 gets its matcher through ConfigResolver.Find instead of constructing
					// a new one.
					matchers[i] = ConfigResolver.Find((TextFileProvider)data.ClearMethod[i]);
					break;
				case 9:
					// Code 9 ignores the entry and builds its matcher from a fixed encoded string.
					matchers[i] = new NetworkDesigner(PaneSettings.FormatMethod(81525));
					break;
				}
			}
		}

		internal override bool FormatMethod(BuilderType builder)
		{
			bool result = false;
			// Matchers are tried in array order, and the loop stops at the first one that returns
			// true. With no entries, the result stays false.
			for (int i = 0; i < this.matchers.Length; i++)
			{
				result = this.matchers[i].ExitConfig(builder);
				if (result)
				{
					break;
				}
			}
			return result;
		}

		internal override bool EditActivator(int index)
		{
			return logID.CloneOutline(index);
		}
	}
}
