/*
 * A plain holder of five internal int fields, with no methods or constructor.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.IO;

namespace MivaFen.Wpf
{
	internal  class VectorSettings
	{
		internal int handlerHeader;
		internal int timerID;
		internal int uriMap;
		internal int reasonHeader;
		internal int messageToken;
	}
}
