namespace MVVM.Interfaces
{
    /// <summary>A row imported from an XLS file (ImportClient, ImportXLSDevice); its properties are compared by name.</summary>
    public interface IImportExcel
    {
    }
}
