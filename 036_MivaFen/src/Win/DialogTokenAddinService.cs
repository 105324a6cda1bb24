/*
 * Holds five internal integer fields and has no methods or logic.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core.Cos;


namespace MivaFen.Win
{
	internal class DialogTokenAddinService
	{
		internal int uriHeader;

		internal int keywordsCollection;

		internal int versionToken;

		internal int dataHeader;

		internal int currentCaption;
	}
}
