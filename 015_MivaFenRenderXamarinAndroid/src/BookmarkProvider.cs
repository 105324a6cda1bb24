/*
 * Holds two long values and a long array behind read/write properties that store and return
 * exactly what they are given, with no checks.
 */
namespace MivaFen.Render.Xamarin.Android
{
internal class BookmarkProvider
{
private long firstValue;
private long secondValue;
private long[] values;
public BookmarkProvider()
{
}
internal long EditImage
{
get
{
return this.firstValue;
}
set
{
this.firstValue = value;
}
}
internal long RemoveDomain
{
get
{
return this.secondValue;
}
set
{
this.secondValue = value;
}
}
internal long[] IncreaseAssistant
{
get
{
return this.values;
}
set
{
this.values = value;
}
}
}
}
