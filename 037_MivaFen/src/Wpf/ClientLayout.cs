namespace MivaFen.Wpf
{
    partial class ClientLayout
    {
    }
}
