using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Mono
{
	/// <summary>
	/// Adds two boolean flags to TeltanexType and has no other behaviour.
	/// </summary>
	internal class BuilderLoader : TeltanexType
	{
		bool cloneSymbol;
		bool connectAspect;

		internal BuilderLoader(PdfCosDictionary dictionary) : base(dictionary) {

		}
		internal bool CloneSymbol {
			get {
				return cloneSymbol;
			}
			set {
				cloneSymbol = value;
			}
		}
		internal bool ConnectAspect {
			get {
				return connectAspect;
			}
			set {
				connectAspect = value;
			}
		}
	}
}
