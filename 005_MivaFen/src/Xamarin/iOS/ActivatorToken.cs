/*
 * Lookup type codes one through eight, which TemplateScope matches when picking a subtable parser
 * and a ToString label.
 */
namespace MivaFen.Xamarin.iOS
{
	class ActivatorToken
	{
		internal const ushort activeValues = 1;
		internal const ushort urlDisposed = 2;
		internal const ushort keywordsMap = 3;
		internal const ushort versionSet = 4;
		internal const ushort valuesLength = 5;
		internal const ushort nextData = 6;
		internal const ushort variable = 7;
		internal const ushort handlerInstance = 8;
	}
}
