namespace SeldaZo{internal class BitmapDictionary{public BitmapDictionary()
{}internal void ClonePlugin()
{}internal void RemoveMethod(double x, double y, int command)
{}private void QuoteTeltanex()
{}private void FreeBuilder(int value)
{}internal int LoadDisk(ref double x, ref double y)
{return 0;}}}
