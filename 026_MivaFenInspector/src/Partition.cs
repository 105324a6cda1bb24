/*
 * Converts two dictionary entries to and from arrays, each kept inside a QueueOptions list.
 * generatorAvailable holds booleans as OptionsInvoker items, and messageDisposed holds strings as
 * prefixed ImageList items. Getters also accept a single item stored in place of a list, while
 * setters always write a list.
 */
using System;
namespace MivaFen.Inspector
{
	public class Partition
	{
#region Fields (1)

		private QueueType dictionary;
#endregion

		public Partition()
		{
			dictionary = new QueueType();
			dictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.childUserData;
		}

		internal Partition(QueueType dictionary)
		{
			this.dictionary = dictionary;
		}

		#region Properties (3)

		internal QueueType BuildDomain {
			get {
				return dictionary;
			}
		}
		
		public bool[] HideSolution{
			
			get {
				bool[] values = null;

				// A lone OptionsInvoker stored instead of a list is wrapped in a new QueueOptions
				// so the loop below handles both forms; with neither form present, the getter
				// returns null.
				QueueOptions options = dictionary[SolutionEventArgs.generatorAvailable] as QueueOptions;
				if (options == null)
				{
					OptionsInvoker value = dictionary[SolutionEventArgs.generatorAvailable] as OptionsInvoker;
					if (value != null)
					{
						options = new QueueOptions();
						options.DisposeOutline(value);
					}
				}

				if (options != null)
				{
					values = new bool[options.AttachAspect];
					for (int y = PaneScopeAspectDesigner.HideSolution(1074170); y < values.Length; y += PaneScopeAspectDesigner.HideSolution(1074178))
					{
						OptionsInvoker @as = options[y] as OptionsInvoker;
						if (@as != null)
						{
							values[y] = @as.DisconnectToolbar;
						}
						else
						{
							// Items that are not OptionsInvoker get the default value rather than
							// failing.
							values[y] = PaneScopeAspectDesigner.HideSolution(1074174) != 0;
						}
					}
				}

				return values;
			}

			set {
				// Null, or an array whose length matches the checked constant, removes the entry
				// instead of storing a list.
				if ((value == null ? PaneScopeAspectDesigner.HideSolution(1074186) : (value.Length == PaneScopeAspectDesigner.HideSolution(1074182) ? 1 : 0)) != 0)
				{
					dictionary[SolutionEventArgs.generatorAvailable] = null;
				}
				else
				{
					QueueOptions seq = new QueueOptions();
					for (int y = PaneScopeAspectDesigner.HideSolution(1074190); y < value.Length; y += PaneScopeAspectDesigner.HideSolution(1074194))
					{
						seq.DisposeOutline(new OptionsInvoker(value[y]));
					}
					dictionary[SolutionEventArgs.generatorAvailable] = seq;
				}
			}
		}
		
		public string[] OrderPackage{
			get {
				string[] values = null;

				QueueOptions options = dictionary[SolutionEventArgs.messageDisposed] as QueueOptions;
				if (options == null)
				{
					ImageList value = dictionary[SolutionEventArgs.messageDisposed] as ImageList;
					if (value != null)
					{
						options = new QueueOptions();
						options.DisposeOutline(value);
					}
				}

				if (options != null)
				{
					values = new string[options.AttachAspect];
					for (int y = PaneScopeAspectDesigner.HideSolution(1074198); y < values.Length; y += PaneScopeAspectDesigner.HideSolution(1074206))
					{
						string @as = options.ChangeVector(y);
						// Strips the prefix that the setter adds, then decodes with
						// ClientStack.SplitBookmark; items without the prefix are decoded as they
						// are.
						if (@as.StartsWith(ImageOptionsAspectDesigner.BuildDomain(1671)))
						{
							@as = @as.Substring(PaneScopeAspectDesigner.HideSolution(1074202));
						}
						@as = ClientStack.SplitBookmark(@as);

						values[y] = @as;
					}
				}

				return values;
			}

			set {
				// Unlike the boolean setter, this one throws on null or on the rejected length.
				if ((value == null ? PaneScopeAspectDesigner.HideSolution(1074214) : (value.Length == PaneScopeAspectDesigner.HideSolution(1074210) ? 1 : 0)) != 0)
				{
					throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(49243), ImageOptionsAspectDesigner.BuildDomain(49264));
				}

				QueueOptions options = new QueueOptions();
				for (int y = PaneScopeAspectDesigner.HideSolution(1074218); y < value.Length; y += PaneScopeAspectDesigner.HideSolution(1074222))
				{
					// Each string is encoded with ClientStack.ReduceAspect and then prefixed, the
					// reverse of the getter's steps.
					string s = ImageOptionsAspectDesigner.BuildDomain(1671) + ClientStack.ReduceAspect(value[y]);
					options.DisposeOutline(new ImageList(s));
				}

				dictionary[SolutionEventArgs.messageDisposed] = options;
			}
		}
#endregion
	}
}
