/*
 * The private constructor makes the two static read-only fields the only instances, as distinct
 * objects that hold no data.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	sealed class TemplateAttribute
	{		
		private TemplateAttribute()
		{ }

		internal static readonly TemplateAttribute uriCollection = new TemplateAttribute();
		internal static readonly TemplateAttribute containerCache = new TemplateAttribute();
	}
}
