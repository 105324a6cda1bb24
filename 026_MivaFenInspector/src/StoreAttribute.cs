/*
 * Maps caller-chosen names to WindowLoader values in a QueueType dictionary, storing each under an
 * encoded key made of a prefix plus ClientStack.ReduceAspect of the name. OrderPackage reverses
 * that encoding to list the stored names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace MivaFen.Inspector
{
	public class StoreAttribute
	{
#region Fields (1)

		private QueueType dictionary;
#endregion

		public StoreAttribute()
		{
			dictionary = new QueueType();
			dictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.logMap;
		}

		internal StoreAttribute(QueueType dictionary)
		{
			this.dictionary = dictionary;
		}

		#region Indexers (1)

		[IndexerName("HideSolution")]
		public WindowLoader this[string name] {
			get {		  
				// Null or empty names throw before any key is built.
				if (string.IsNullOrEmpty(name))
				{
					throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(49011), ImageOptionsAspectDesigner.BuildDomain(49036));
				}
				name = ImageOptionsAspectDesigner.BuildDomain(1671) + ClientStack.ReduceAspect(name);
				return this.dictionary[name];
			}

			set {
				if (string.IsNullOrEmpty(name))
				{
					throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(49011), ImageOptionsAspectDesigner.BuildDomain(49036));
				}
				// One reserved name is refused; the check uses the raw name, before encoding.
				if (name == ImageOptionsAspectDesigner.BuildDomain(2176))
				{
					throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(49113), ImageOptionsAspectDesigner.BuildDomain(49011));
				}
				name = ImageOptionsAspectDesigner.BuildDomain(1671) + ClientStack.ReduceAspect(name);

				// A null value removes the key with JoinForm instead of storing null.
				if (value != null)
				{
					this.dictionary[name] = value;
				}
				else
				{
					this.dictionary.JoinForm(name);
				}
			}
		}

		#endregion

		#region Properties (2)

		internal QueueType BuildDomain {
			get {
				return dictionary;
			}
		}
		
		public string[]OrderPackage{
			get {
				List<string> valuesStatus = new List<string>();

				string[] connectionNames = dictionary.SelectProcess;

				for (int i = PaneScopeAspectDesigner.HideSolution(1074022); i < connectionNames.Length; i += PaneScopeAspectDesigner.HideSolution(1074030))
				{
					// Skips one fixed key, then cuts off the leading characters and decodes the
					// rest with ClientStack.SplitBookmark.
					if (connectionNames[i] != ImageOptionsAspectDesigner.BuildDomain(30265))
					{
						string hc = ClientStack.SplitBookmark(connectionNames[i].Substring(PaneScopeAspectDesigner.HideSolution(1074026)));
						valuesStatus.Add(hc);
					}
				}

				return valuesStatus.ToArray();
			}
		}
#endregion
	}
}
