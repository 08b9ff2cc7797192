/*
 * Button sets for message popups, numbered 0 to 6 without gaps.
 */
namespace DataTypes.Enums
{
	public enum MESSAGE_POPUP_TYPES
	{
		Ok = 0,
		OK_Cancel = 1,
		Yes_No = 2,
        Download_Cancel = 3,
        SendNoticifations = 4,
        StopTest = 5
        , StopSearching = 6
    }
}
