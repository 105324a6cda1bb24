namespace MivaFen.Inspector
{
    /// <summary>
    /// The four quiet-zone margins of a barcode (AssemblyStream.ChangePath), one number per side,
    /// each settable on its own.
    /// </summary>
    public class PackageSet
    {
        public double ReplaceComponent { get; set; }

        public double AttachDrive { get; set; }

        public double ToggleDatabase { get; set; }

        public double EditConfig { get; set; }
    }
}
