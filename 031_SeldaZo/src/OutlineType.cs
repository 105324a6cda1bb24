/*
 * Loads an assembly that is carried as a manifest resource of the executing assembly. The static
 * constructor registers both resolve handlers before it calls Assembly.Load on the name "simple
 * name + '&'". A failed lookup of that name is then served by CloseAssistant, which transforms the
 * resource bytes through ImageTree.FormatAssistant. ResolveNode later answers resource lookups
 * from the loaded assembly.
 */
namespace SeldaZo
{
	internal class OutlineType
	{
		/// <summary>
		/// Set once by the static constructor and read by ResolveNode.
		/// </summary>
		private static readonly System.Reflection.Assembly item;

		static OutlineType()
		{
			System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(ResolveNode);
			System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(CloseAssistant);
			System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			var strName = LoadImage(executingAssembly);
			item = System.Reflection.Assembly.Load(strName);
		}

		public OutlineType()
		{
		}

		/// <summary>
		/// The body is empty. Calling it only makes sure the static constructor, and so the handler
		/// registration, has run.
		/// </summary>
		internal static void EnableMenuItem()
		{
		}

		/// <summary>
		/// Answers only names that begin with the computed "&amp;" name. For any other request it
		/// returns null, so the request goes to other resolvers.
		/// </summary>
		private static System.Reflection.Assembly CloseAssistant(object item, System.ResolveEventArgs arrInputOutput)
		{
			System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			var strName = LoadImage(executingAssembly);
			if (arrInputOutput.Name.StartsWith(strName))
			{
				var stream = executingAssembly.GetManifestResourceStream(strName);
				byte[] buffer;
				buffer = ImageTree.FormatAssistant(97L, stream);
				return System.Reflection.Assembly.Load(buffer);
			}

			return null;
		}

		/// <summary>
		/// Cuts the full name at the first comma, which drops the version, culture and key, then
		/// appends '&amp;'. For example, "Foo, Version=..." becomes "Foo&amp;".
		/// </summary>
		private static string LoadImage(System.Reflection.Assembly item)
		{
			var strName = item.FullName;
			int num = strName.IndexOf(',');
			if (num >= 0)
				strName = strName.Substring(0, num);

			return string.Concat(strName, '&');
		}

		/// <summary>
		/// Returns the loaded assembly only if it lists a manifest resource with exactly the
		/// requested name. Otherwise, including when nothing is loaded, it returns null.
		/// </summary>
		private static System.Reflection.Assembly ResolveNode(object item, System.ResolveEventArgs arrInputOutput)
		{
			if (OutlineType.item != null)
			{
				foreach (string _ltemp_ in OutlineType.item.GetManifestResourceNames())
					if (_ltemp_ == arrInputOutput.Name)
						return OutlineType.item;

				return null;
			}

			return OutlineType.item;
		}
	}
}
