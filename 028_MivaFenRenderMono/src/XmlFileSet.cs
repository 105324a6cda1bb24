/*
 * Extends DatabaseEventArgs by passing the two doubles to the base constructor and storing the int
 * in pathToken; reasonCount can refer to another XmlFileSet.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Content;
namespace MivaFen.Render.Mono
{
	internal class XmlFileSet : DatabaseEventArgs
	{
		internal int pathToken;
		internal XmlFileSet reasonCount;
		/// <summary>
		/// XmlFileSet constructor
		/// </summary>
		internal XmlFileSet(double previousName, double idInstance, int variableCache)
			: base(previousName, idInstance)
		{
			pathToken = variableCache;
		}
	}
}
