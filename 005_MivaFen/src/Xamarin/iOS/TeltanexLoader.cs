namespace MivaFen.Xamarin.iOS
{
    partial class TeltanexLoader
    {
    }
}
