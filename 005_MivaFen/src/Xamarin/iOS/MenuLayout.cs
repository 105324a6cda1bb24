/*
 * Bundles a SolutionResolver, DriveResolver, OtfFont and an int with two strategy objects. Its two
 * queries are forwarded to those strategies, and the MenuLayout passes itself so each strategy can
 * read the bundled state through the getters. CommandSettings and DiskProvider are base strategies
 * that answer false with zero outputs. ComponentStream and TemplateService route to a stored
 * CommandEventArgs, while ConnectionToken and NetworkToken route to static ProjectCollection
 * methods.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class MenuLayout
	{
		private SolutionResolver activeValues;
		private DriveResolver urlDisposed;
		private MivaFen.Graphics.Fonts.Otf.OtfFont keywordsMap;
		private int versionSet;
		private MenuLayout.CommandSettings valuesLength;
		private MenuLayout.DiskProvider nextData;
		internal SolutionResolver OpenPlugin
		{
			get
			{
				return this.activeValues;
			}
		}
		internal DriveResolver ReplaceToolbar
		{
			get
			{
				return this.urlDisposed;
			}
		}
		internal MivaFen.Graphics.Fonts.Otf.OtfFont OpenContext
		{
			get
			{
				return this.keywordsMap;
			}
		}
		internal int RemoveDirectory
		{
			get
			{
				return this.versionSet;
			}
		}
		/// <summary>
		/// References are stored as given, without null checks. A null strategy makes the matching
		/// query throw NullReferenceException on its first call.
		/// </summary>
		internal MenuLayout(SolutionResolver activeValues, DriveResolver urlDisposed, MivaFen.Graphics.Fonts.Otf.OtfFont keywordsMap, int versionSet, MenuLayout.CommandSettings valuesLength, MenuLayout.DiskProvider nextData
			)
		{
			this.activeValues = activeValues;
			this.urlDisposed = urlDisposed;
			this.keywordsMap = keywordsMap;
			this.versionSet = versionSet;
			this.valuesLength = valuesLength;
			this.nextData = nextData;
		}
		/// <summary>
		/// The result and both outputs come from whichever CommandSettings subclass was supplied.
		/// </summary>
		internal bool ShowActivity(int activeValues, out int urlDisposed, out int keywordsMap)
		{
			return this.valuesLength.TestLine(this, activeValues, out urlDisposed, out keywordsMap);
		}
		/// <summary>
		/// Same forwarding for the DiskProvider strategy, which takes two inputs and yields one
		/// output.
		/// </summary>
		internal bool FindXmlFile(int activeValues, int urlDisposed, out int keywordsMap)
		{
			return this.nextData.TestLine(this, activeValues, urlDisposed, out keywordsMap);
		}

		internal class CommandSettings
		{
			public CommandSettings()
			{
			}

			/// <summary>
			/// Default answer: no match, with both outputs 0.
			/// </summary>
			internal virtual bool TestLine(MenuLayout activeValues, int urlDisposed, out int keywordsMap, out int versionSet)
			{
				keywordsMap = 0;
				versionSet = 0;
				return false;
			}
		}

		internal class ComponentStream : MenuLayout.CommandSettings
		{
			private CommandEventArgs activeValues;
			internal ComponentStream(CommandEventArgs activeValues)
			{
				this.activeValues = activeValues;
			}

			/// <summary>
			/// The parameter activeValues shadows the field here. this.activeValues is the stored
			/// CommandEventArgs, while the parameter is the calling MenuLayout.
			/// </summary>
			internal override bool TestLine(MenuLayout activeValues, int urlDisposed, out int keywordsMap, out int versionSet)
			{
				return this.activeValues.ReplaceTextFile(activeValues, urlDisposed, out keywordsMap, out versionSet);
			}
		}

		internal class ConnectionToken : MenuLayout.CommandSettings
		{
			internal ConnectionToken()
			{
			}

			internal override bool TestLine(MenuLayout activeValues, int urlDisposed, out int keywordsMap, out int versionSet)
			{
				return ProjectCollection.ExtractDeployment(activeValues, urlDisposed, out keywordsMap, out versionSet);
			}
		}

		internal class DiskProvider
		{
			public DiskProvider()
			{
			}

			/// <summary>
			/// Default answer: no match, with the output 0.
			/// </summary>
			internal virtual bool TestLine(MenuLayout activeValues, int urlDisposed, int keywordsMap, out int versionSet)
			{
				versionSet = 0;
				return false;
			}
		}

		internal class TemplateService : MenuLayout.DiskProvider
		{
			private CommandEventArgs activeValues;
			internal TemplateService(CommandEventArgs activeValues)
			{
				this.activeValues = activeValues;
			}

			/// <summary>
			/// As in ComponentStream, this.activeValues is the stored CommandEventArgs and the
			/// parameter is the calling MenuLayout.
			/// </summary>
			internal override bool TestLine(MenuLayout activeValues, int urlDisposed, int keywordsMap, out int versionSet)
			{
				return this.activeValues.PrintAssembly(activeValues, urlDisposed, keywordsMap, out versionSet);
			}
		}

		internal class NetworkToken : MenuLayout.DiskProvider
		{
			internal NetworkToken()
			{
			}

			internal override bool TestLine(MenuLayout activeValues, int urlDisposed, int keywordsMap, out int versionSet)
			{
				return ProjectCollection.CheckTextFile(activeValues, urlDisposed, keywordsMap, out versionSet);
			}
		}
	}
}
