/*
 * Bundles a ToolboxInfo, a FormScope, an OtfFont and an int into one context object. It answers
 * two queries by handing itself to two pluggable strategy objects chosen at construction. File and
 * DeviceProvider are the base strategies and report no result. ControlEventArgs and
 * ReferenceLayout forward to a StoreOptions instance, while NetworkScope and BuilderResolver
 * forward to static ProjectConverter methods. Because the context object is passed along, a
 * strategy can read the font, the form and the other values through the getters here.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class AssemblyAttribute
	{
		private ToolboxInfo activeOptions;
		private FormScope parentFilter;
		private OtfFont messageCount;
		private int cancelID;
		private File versionPosition;
		private DeviceProvider pathSet;

		/// <summary>
		/// The last two arguments decide how RebuildSolution and DisableComponent answer. Both are
		/// stored as given, so a null one makes the matching call throw.
		/// </summary>
		internal AssemblyAttribute( ToolboxInfo updateOptions, FormScope addOptions, OtfFont createOptions, int deleteOptions, File changeOptions, DeviceProvider readOptions )
		{
			this.activeOptions = updateOptions;
			this.parentFilter = addOptions;
			this.messageCount = createOptions;
			this.cancelID = deleteOptions;
			this.versionPosition = changeOptions;
			this.pathSet = readOptions;
		}
		internal ToolboxInfo BuildAspect
		{
			get
			{
				return this.activeOptions;
			}
		}

		internal FormScope CheckVector
		{
			get
			{
				return this.parentFilter;
			}
		}

		internal OtfFont NavigateGroup
		{
			get
			{
				return this.messageCount;
			}
		}

		internal int FindPane
		{
			get
			{
				return this.cancelID;
			}
		}


		/// <summary>
		/// Delegates to the File strategy, which fills both out values; the base File sets them to
		/// 0 and returns false.
		/// </summary>
		internal bool RebuildSolution( int updateOptions, out int addOptions, out int createOptions )
		{
			return this.versionPosition.ClearVector( this, updateOptions, out addOptions, out createOptions );
		}

		/// <summary>
		/// Same pattern with the DeviceProvider strategy, which takes two inputs and fills one out
		/// value.
		/// </summary>
		internal bool DisableComponent( int updateOptions, int addOptions, out int createOptions )
		{
			return this.pathSet.ClearVector( this, updateOptions, addOptions, out createOptions );
		}
		/// <summary>
		/// Default strategy for the two-output query; it clears both outputs and returns false
		/// unless a subclass overrides it.
		/// </summary>
		internal class File
		{
			internal virtual bool ClearVector( AssemblyAttribute updateOptions, int addOptions, out int createOptions, out int deleteOptions )
			{
				createOptions = 0;
				deleteOptions = 0;
				return false;
			}
		}
		internal class ControlEventArgs : File
		{
			private StoreOptions activeOptions;
			internal ControlEventArgs( StoreOptions updateOptions )
			{
				this.activeOptions = updateOptions;
			}

			internal override bool ClearVector( AssemblyAttribute updateOptions, int addOptions, out int createOptions, out int deleteOptions )
			{
				return this.activeOptions.RegisterMenuItem( updateOptions, addOptions, out createOptions, out deleteOptions );
			}
		}

		internal class NetworkScope : File
		{
			internal NetworkScope()
			{
			}

			internal override bool ClearVector( AssemblyAttribute updateOptions, int addOptions, out int createOptions, out int deleteOptions )
			{
				return ProjectConverter.CheckDomain( updateOptions, addOptions, out createOptions, out deleteOptions );
			}
		}

		/// <summary>
		/// Default for the single-output query: it clears the output and returns false.
		/// </summary>
		internal class DeviceProvider
		{
			internal virtual bool ClearVector( AssemblyAttribute updateOptions, int addOptions, int createOptions, out int deleteOptions )
			{
				deleteOptions = 0;
				return false;
			}
		}

		internal class ReferenceLayout : DeviceProvider
		{
			private StoreOptions activeOptions;
			internal ReferenceLayout( StoreOptions updateOptions )
			{
				this.activeOptions = updateOptions;
			}

			internal override bool ClearVector( AssemblyAttribute updateOptions, int addOptions, int createOptions, out int deleteOptions )
			{
				return this.activeOptions.ListTreeNode( updateOptions, addOptions, createOptions, out deleteOptions );
			}
		}

		internal class BuilderResolver : DeviceProvider
		{
			internal BuilderResolver()
			{
			}

			internal override bool ClearVector( AssemblyAttribute updateOptions, int addOptions, int createOptions, out int deleteOptions )
			{
				return ProjectConverter.ClearMenu( updateOptions, addOptions, createOptions, out deleteOptions );
			}
		}
	}
}
