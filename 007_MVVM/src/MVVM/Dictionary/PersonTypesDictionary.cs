/*
 * Gives the display label for a person type: fixed text for Undefined and Admin, and a localized
 * resource string for the other named types.
 */
using DataTypes;
using DataTypes.Enums;
using LangDictionary.Properties;

namespace MVVM.Dictionary
{
    public static class PersonTypesDictionary
    {
        public static string GetPersonTypeName(PERSON_TYPES personType)
        {
            switch (personType)
            {
                case PERSON_TYPES.Undefined:
                    return "---";
                case PERSON_TYPES.Admin:
                    return "Admin";
                case PERSON_TYPES.User:
                    return LangDictionary.Properties.Resource.User;
                case PERSON_TYPES.Inspector:
                    return LangDictionary.Properties.Resource.Inspector;
                case PERSON_TYPES.Person:
                    return LangDictionary.Properties.Resource.ContactPerson;
                // Values with no case yield null, unlike the "---" returned for Undefined, so
                // callers must handle both.
                default:
                    return null;
            }
        }
    }
}
