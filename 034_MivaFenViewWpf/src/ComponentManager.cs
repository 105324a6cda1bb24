using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace MivaFen.View.Wpf
{
	[CompilerGenerated]
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	internal class ComponentManager
	{
		internal ComponentManager()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				ResourceManager result;
				if (object.ReferenceEquals(ComponentManager.resourceMan, null))
				{
					ResourceManager temp = new ResourceManager(ConfigStub.GetParam(5981), typeof(ComponentManager).Assembly);
					ComponentManager.resourceMan = temp;
					result = ComponentManager.resourceMan;
				}
				else
				{
					result = ComponentManager.resourceMan;
				}
				return result;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return ComponentManager.resourceCulture;
			}
			set
			{
				ComponentManager.resourceCulture = value;
			}
		}

		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;
	}
}
