namespace DataTypes.Enums
{
    public enum TREE_DETAILS_CLIENT_TYPES
    {
        Default = -1,
        Address = 7,
        ZipCode = 8,
        City = 9,
        PhoneNumber = 10,
        Email = 11,
        ContactPerson = 12,
        Description = 19,
        Country = 25,
        LegalForm = 27,
        IdVAT = 36
    }

    public enum TREE_DETAILS_LOCALIZATION_TYPES
    {
        Default = -1,
        Address = 7,
        ZipCode = 8,
        City = 9,
        PhoneNumber = 10,
        Email = 11,
        ContactPerson = 12,
        TestInterval = 14,
        NominalI = 15,
        NominalV = 16,
        NominalP = 17,
        Description = 19,
        Country = 25,
        Manufacturer = 27,
        SerialNumber = 28,
        MadeYear = 29,
        Model = 30,
        DeviceClass = 26,
        IdVAT = 36        
    }

    public enum TREE_DETAILS_DEVICE_TYPES
    {
        Default = -1,
        ContactPerson = 12,
        DeviceMedicalClass = 13,
        TestInterval = 14,
        NominalI = 15,
        NominalV = 16,
        NominalP = 17,
        Date = 18,
        Description = 19,
        Custom1 = 20,
        Custom2 = 21,
        Custom3 = 22,
        AutoTestMethod = 23,
        XMLData = 24,
        Image = 25,
        DeviceClass = 26,
        Manufacturer = 27,
        SerialNumber = 28,
        MadeYear = 29,
        Model = 30,

        //Raports
        DateOfNextTest = 100,
        ExportDate = 101,
    }
}
