/*
 * Holds a single boolean as an OptionsConverter element. The static constructor makes two shared
 * instances, false and true, which SaveEmulator and FindIcon hand out and recreate if null.
 * Changing the value through AddMethod calls EditStream. ToString and FormatTeltanex use the same
 * two texts, chosen by the value. IncreaseDockingPane always returns a new instance, never a
 * shared one.
 */
using System;

namespace MivaFen.Inspector
{
    public class StubResolver : OptionsConverter
    {
		private static StubResolver childVariable;
		private static StubResolver messageCollection;
		private bool lastPropStore;

		static StubResolver()
		{
			childVariable = new StubResolver(false);
			messageCollection = new StubResolver(true);
		}

		public StubResolver()
		{
			// Both constructors set lastUrl to ProcessDesigner.lockMap, as FileSettings does.
			lastUrl = ProcessDesigner.lockMap;
		}

		public StubResolver(bool lineAvailable)
			: this()
		{
			lastPropStore = lineAvailable;
		}

		public static StubResolver SaveEmulator
		{
			get
			{
				if (childVariable == null)
				{
					childVariable = new StubResolver(false);
				}
				return childVariable;
			}
		}

		public static StubResolver FindIcon
		{
			get
			{
				if (messageCollection == null)
				{
					messageCollection = new StubResolver(true);
				}
				return messageCollection;
			}
		}

		public bool AddMethod
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
				// EditStream runs after the new value is stored, even when that value equals the
				// old one.
				EditStream();
			}
		}

		public override string ToString()
		{
			return lastPropStore ? IconConverterContextEditor.NavigateXmlFile(33070) : IconConverterContextEditor.NavigateXmlFile(21705);
		}

		internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
		{
			BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, lastPropStore ? IconConverterContextEditor.NavigateXmlFile(33070) : IconConverterContextEditor.NavigateXmlFile(21705));
		}

		protected internal override bool CheckAddin(OptionsConverter lineAvailable)
		{
			StubResolver other = lineAvailable as StubResolver;
			if (other == null)
			{
				return false;
			}
			// Two instances are equal when their values match, so a copy made by
			// IncreaseDockingPane equals its source.
			return other.AddMethod == AddMethod; 
		}

		internal override OptionsConverter IncreaseDockingPane()
		{
			return new StubResolver(lastPropStore);
		}
	}
}
