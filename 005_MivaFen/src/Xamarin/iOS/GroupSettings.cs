/*
 * Extends PackageTable with two int properties and three methods: OpenServer returns a
 * TemplateAttribute, the same type that BatchBuildGroup and EditStub take together with a
 * SymbolHelper.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface GroupSettings : PackageTable
	{
		int EnablePackage
		{
			get;
		}

		int ShowResource
		{
			get;
		}

		TemplateAttribute OpenServer(int optionsToken, int variableHandle);

		SymbolHelper BatchBuildGroup(int optionsToken, int variableHandle, int nodeSet, TemplateAttribute reasonPosition, SymbolHelper idHeader);

		SymbolHelper EditStub(int optionsToken, int variableHandle, int nodeSet, TemplateAttribute reasonPosition, SymbolHelper idHeader);
	}
}
