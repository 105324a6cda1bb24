/*
 * Exposes one entry of the underlying dictionary as a string. The default constructor stores
 * SelectionLoader.categoryToken under the userDataPosition key. ClearResource reads the
 * categoryToken entry back as text and writes a new BuilderResolver on assignment.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	public class AspectTable : LineLayout
	{
		public AspectTable() : base(PathToken.categoryEnabled)
		{
			ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.categoryToken;
		}

		public AspectTable(string lineAvailable) : this()
		{
			ClearResource = lineAvailable;
		}

		internal AspectTable(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.categoryEnabled, lineAvailable, managerInitialized)
		{
		}

		public string ClearResource
		{
			get
			{
				string cleanPackageResult = "";
				// A byte payload in FindProcess takes precedence and is decoded as UTF-8;
				// otherwise AddMethod is returned. A missing entry, or one that is not a
				// BuilderResolver, yields the empty string.
				BuilderResolver builderResolver = ExitAssistant[SelectionLoader.categoryToken] as BuilderResolver;
				if (builderResolver != null)
				{
					if (builderResolver.FindProcess != null)
					{
						cleanPackageResult = System.Text.Encoding.UTF8.GetString(builderResolver.FindProcess, 0, builderResolver.FindProcess.Length);
					}
					else
					{
						cleanPackageResult = builderResolver.AddMethod;
					}
				}

				return cleanPackageResult;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				ExitAssistant[SelectionLoader.categoryToken] = new BuilderResolver(value);
			}
		}
	}
}
