/*
 * Spreadsheet column kinds numbered 0 to 22 without gaps: the Client members take 0 to 6 and the
 * Device members take 7 to 22.
 */
namespace DataTypes.Enums
{
    public enum XLSTypes
    {
        ClientId = 0,
        ClientName = 1,
        ClientAddress = 2,
        ClientZipCode = 3,
        ClientCity = 4,
        ClientEmail = 5,
        ClientPhoneNumber = 6,
        DeviceId = 7,
        DeviceName = 8,
        DeviceManufacturer = 9,
        DeviceAutoprocedure = 10,
        DeviceCycle = 11,
        DeviceModel = 12,
        DeviceSerialNumer = 13,
        DeviceYearOfProduction = 14,
        DeviceClass = 15,
        DeviceVoltage = 16,
        DeviceTension = 17,
        DevicePower = 18,
        DeviceDescription = 19,
        DeviceDescription1 = 20,
        DeviceDescription2 = 21,
        DeviceDescription3 = 22,
    }
}
