/*
 * A search result row holding the client id and name, the device name and short name, and the
 * client file name.
 */
namespace MVVM.CustomControls
{
    public class SearchedItem
    {
        public string ClientID { get; set; }
        
        public string ClientName { get; set; }
        
        public string DeviceName { get; set; }
        
        public string DeviceShortName { get; set; }
        
        public string ClientfileName { get; set; }
    }
}
