/*
 * Plain data holder for one imported client row; every property is a string, and the importer
 * fills unmapped optional fields with an empty string.
 */
using MVVM.Interfaces;

namespace MVVM.ExcelModel
{
    public class ImportClient : IImportExcel
    {
        public string ClientId { get; set; }

        public string ClientName { get; set; }

        public string ClientAddress { get; set; }

        public string ClientZipCode { get; set; }

        public string ClientCity { get; set; }

        public string ClientEmail { get; set; }

        public string ClientPhoneNumber { get; set; }
    }
}
