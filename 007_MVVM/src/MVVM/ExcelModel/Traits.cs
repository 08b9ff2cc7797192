namespace DataTypes.Enums
{
    /// <summary>The TreeDetails-free traits of the XLS import: the names stored in the Tree row itself.</summary>
    public enum Traits
    {
        DeviceName,
        ClientName
    }
}
