using DataTypes;
using MVVM.WindowService;
using System.Linq;
namespace MVVM.Validations
{
    /// <summary>
    /// Klasa rozszerzajaca walidacji
    /// </summary>
    public class FieldValidationExtension
    {
        /// <summary>
        /// Sluzy do pokazania wiadomosci (zamkniecie popupu po wcisnieciu przycisku ok)
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        protected void Message(string title, string content)
        {
            MessagePopupWindow msg = new MessagePopupWindow(title, content, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
            msg.ShowDialog();
        }

        /// <summary>
        /// Sluzy do weryfikacji "shortname" czyli pola "ID" zarowno dla lokalizacji oraz urzadzenia
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineShortName(int length)
        {
            if (length <= FieldValidationConstants.MaxDeviceIdCharactersLenght && length >= FieldValidationConstants.MinDeviceIdCharactersLength)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sluzy do weryfikacji "Name" czyli pola "Nazwa" dla lokalizacji
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineLocalizationShortName(int length)
        {
            if (length <= FieldValidationConstants.MaxLocalizationNameCharactersLength && length >= FieldValidationConstants.MinLocalizationNameCharactersLength)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sluzy do weryfikacji czy w ID urzadzenia/lokalizacji wystepuja niedozwolone znaki "/" oraz "\" 
        /// </summary>
        /// <param name="shortName"></param>
        /// <returns></returns>
        public bool ExamineNotAllowedCharacter(string shortName)
        {
            if (shortName.Contains('/') || shortName.Contains('\\'))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Sluzy do weryfikacji "Name" czyli pola "Nazwa" dla urzadzenia
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool ExamineName(int length)
        {
            return (length > FieldValidationConstants.MaxDeviceNameCharactersLenght);
        }
    }
}
