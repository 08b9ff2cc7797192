namespace MVVM.CustomControls
{
    /// <summary>
    /// A name and its value for a report entry.
    /// </summary>
    public class RaportNameExtension
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
