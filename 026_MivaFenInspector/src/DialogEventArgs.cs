/*
 * Wraps an AddinHelper map and exposes four of its entries, keyed by SelectionLoader fields, as
 * typed properties. The public constructor seeds the entries for parentSyncObject and
 * parentVariable, while the internal one adopts an existing map so property writes go straight
 * into it. Strings are stored as BuilderResolver and the bool as StubResolver. The NavigateXmlFile
 * property hands the map to TextFileScope, which mirrors it into its list.
 */
using System;
namespace MivaFen.Inspector
{
	public class DialogEventArgs
	{
		private AddinHelper lineAvailable;
		public DialogEventArgs()
		{
			lineAvailable = new AddinHelper();
			lineAvailable[SelectionLoader.parentSyncObject] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(50394));
			lineAvailable[SelectionLoader.parentVariable] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(50407));
		}
		internal DialogEventArgs(AddinHelper lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}
		internal AddinHelper NavigateXmlFile
		{
			get
			{
				return lineAvailable;
			}
		}
		public string SaveLine
		{
			get
			{
				return lineAvailable.CleanPackage(SelectionLoader.parentSyncObject, null);
			}
			set
			{
				// Empty is rejected as well as null, so this entry can never be cleared;
				// ReplaceComponent, by contrast, stores null when given null.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(50310));
				}
				lineAvailable[SelectionLoader.parentSyncObject] = new BuilderResolver(value);
			}
		}
		public OptionsConverter RebuildAddin
		{
			get
			{
				return lineAvailable[SelectionLoader.parentVariable];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(50351));
				}
				lineAvailable[SelectionLoader.parentVariable] = value;
			}
		}
		public string ReplaceComponent
		{
			get
			{
				return lineAvailable.CleanPackage(SelectionLoader.uriCache, null);
			}
			set
			{
				lineAvailable[SelectionLoader.uriCache] = ((value == null) ? null : new BuilderResolver(value));
			}
		}
		public bool AttachDrive
		{
			get
			{
				return lineAvailable.SaveMemory(SelectionLoader.childWrapper, PaneManagerContextEditor.SaveLine(1075083) != 0);
			}
			set
			{
				lineAvailable[SelectionLoader.childWrapper] = new StubResolver(value);
			}
		}
	}
}
