/*
 * Presents a QueueType dictionary as typed properties. The QueueEditor enum is converted to and
 * from strings through a static name table whose positions match the enum's numeric values. Other
 * properties wrap values in ConnectionLayout, OptionsInvoker or ControlConverter on write and read
 * them back with typed lookups that take a default.
 */
using System;
namespace MivaFen.Inspector
{
	public class DiskConverter
	{
#region Fields (2)

		/// <summary>
		/// Filled once by the static constructor; a QueueEditor value is an index into this array.
		/// </summary>
		private static string[] names;
		
		private QueueType dictionary;
#endregion

		static DiskConverter()
		{
			string[] values = new string[PaneScopeAspectDesigner.HideSolution(1073778)];
			values[PaneScopeAspectDesigner.HideSolution(1073782)] = ImageOptionsAspectDesigner.BuildDomain(2131);
			values[PaneScopeAspectDesigner.HideSolution(1073786)] = ImageOptionsAspectDesigner.BuildDomain(30028);
			values[PaneScopeAspectDesigner.HideSolution(1073790)] = ImageOptionsAspectDesigner.BuildDomain(22421);
			values[PaneScopeAspectDesigner.HideSolution(1073794)] = ImageOptionsAspectDesigner.BuildDomain(2003);
			values[PaneScopeAspectDesigner.HideSolution(1073798)] = ImageOptionsAspectDesigner.BuildDomain(2025);
			values[PaneScopeAspectDesigner.HideSolution(1073802)] = ImageOptionsAspectDesigner.BuildDomain(1817);
			values[PaneScopeAspectDesigner.HideSolution(1073806)] = ImageOptionsAspectDesigner.BuildDomain(1790);
			values[PaneScopeAspectDesigner.HideSolution(1073810)] = ImageOptionsAspectDesigner.BuildDomain(48849);
			names = values;
		}

		public DiskConverter()
		{
			dictionary = new QueueType();
			// New instances are tagged under childContainer with captionCache.
			dictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.captionCache;
		}
		
		internal DiskConverter(QueueType dictionary)
		{
			this.dictionary = dictionary;
		}

#region Properties (6)

		internal QueueType HideSolution {
			get {
				return dictionary;
			}
		}
		
		public QueueEditor OrderPackage{
			
			get {
				// A missing entry yields the default. A string that is not in names makes
				// Array.IndexOf return -1, which is cast to QueueEditor as it is.
				QueueEditor at = (QueueEditor)PaneScopeAspectDesigner.HideSolution(1073750);

				string patternWarning = dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(1979), null);
				if (patternWarning != null)
				{
					int m=Array.IndexOf<string>(names,patternWarning);
					at = (QueueEditor)m;	
				}

				return at;
			}
			
			set {
				// Values below the lower bound throw here. A value past the end of names makes the
				// array access throw IndexOutOfRangeException.
				if ((int)value < PaneScopeAspectDesigner.HideSolution(1073754))
				{
					throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(2176), ImageOptionsAspectDesigner.BuildDomain(48701));
				}

				string valueId = names[(int)value];
				dictionary[SolutionEventArgs.pathID] = SolutionEventArgs.PublishMethod(valueId);
			}
		}
		
		public string Publish {
			get {
				return dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(22421), null);
			}
			
			set {
				// Null is rejected, and so is a string whose length matches the checked constant,
				// before the entry is replaced.
				if ((value == null ? PaneScopeAspectDesigner.HideSolution(1073762) : (value.Length == PaneScopeAspectDesigner.HideSolution(1073758) ? 1 : 0)) != 0)
				{
					throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(2036), ImageOptionsAspectDesigner.BuildDomain(48780));
				}
				dictionary[SolutionEventArgs.firstVariable] = new ControlConverter(value);
			}
		}
		
		public int ReduceAspect{
			get {
				return dictionary.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(14649), PaneScopeAspectDesigner.HideSolution(1073766));
			}
			
			set {
				// The number is wrapped in a ConnectionLayout, and the booleans below in
				// OptionsInvoker, before storing.
				dictionary[SolutionEventArgs.messageEnabled] = new ConnectionLayout(value);
			}
		}
		
		public bool SplitBookmark{
			get {
				return dictionary.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(48839), PaneScopeAspectDesigner.HideSolution(1073770) != 0);
			}
			
			set {
				dictionary[SolutionEventArgs.optionsToken] = new OptionsInvoker(value);
			}
		}
		
		public bool Join{
			get {
				return dictionary.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(48844), PaneScopeAspectDesigner.HideSolution(1073774) != 0);
			}
			
			set {
				dictionary[SolutionEventArgs.currentCategory] = new OptionsInvoker(value);
			}
		}
#endregion
	}
}
