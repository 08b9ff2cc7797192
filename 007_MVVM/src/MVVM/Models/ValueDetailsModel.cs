/*
 * Builds the display rows for one measured value from its stored value details. Set ValueExtended
 * first, then call InitDetails, which reads the details from the database and replaces Details
 * with a new collection. Rows alternate between light gray and white, and the key and value cells
 * of each row take opposite colours.
 */
using Database;
using DataTypes.Enums;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Dictionary;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace MVVM.Models
{
    public class ValueDetailsModel : ObservableObject
    {
        #region Filds
        private ObservableCollection<KeyValuePair> _details;
        private ValueExtended _valueExtended;
        #endregion

        #region Constructor
        public ValueDetailsModel()
        {
        }
        #endregion

        #region Properties
        public ValueExtended ValueExtended
        {
            get => _valueExtended;
            set => SetProperty(ref _valueExtended, value);
        }

        public ObservableCollection<KeyValuePair> Details
        {
            get => _details;
            set => SetProperty(ref _details, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Needs ValueExtended to be set. If it is null, the query throws while filtering; the
        /// exception is only logged, and Details keeps its previous collection.
        /// </summary>
        public void InitDetails()
        {
            try
            {
                using (var dbClient = new DatabaseConnection())
                {

                    var details = dbClient.DbClient.ClientControllerManager.ValueDetailsControllers.GetValueDetails().Where(x => x.ValueId == _valueExtended.Id).ToArray();
                    var secondWarningIndex = 0;
                    // A new collection is assigned rather than clearing the old one, so the
                    // property setter notifies bindings of the replacement.
                    Details = new ObservableCollection<KeyValuePair>();
                    // Both colours are swapped before each row is added, so the first row has a
                    // white key cell and a light gray value cell.
                    var ColorKey = Brushes.LightGray;
                    var ColorValue = Brushes.White;
                    for (int i = 0; i < details.Length; i++)
                    {
                        if (details[i].Key == "VIS_Values")
                        {
                            // Newlines are first turned into NUL characters so that only the
                            // (char)1 and (char)2 separators split the text. The parts are then
                            // read in pairs of basis text and numeric verdict. For example, A,
                            // sep1, 1, sep2, B, sep1, 2 gives ["A","1","B","2"].
                            string[] arrayValues = details[i].Value.Replace('\n', '\0').Replace((char)1, '\n').Replace((char)2, '\n').Split('\n');
                            // Steps two parts at a time and stops before an unpaired last part, so
                            // the empty part after a trailing separator is skipped.
                            for (int j = 0; j < arrayValues.Length - 1; j += 2)
                            {
                                ColorKey = ColorKey == Brushes.White ? Brushes.LightGray : Brushes.White;
                                ColorValue = ColorValue == Brushes.White ? Brushes.LightGray : Brushes.White;
                                // The verdict part is parsed as Int16 and cast to EVALUATION.
                                // Non-numeric text throws and ends the build through the outer
                                // catch, leaving the rows already added in Details.
                                Details.Add(new KeyValuePair()
                                {
                                    Value = VerdictDictionary.GetValueName((EVALUATION)Convert.ToInt16(arrayValues[j + 1])),
                                    BackColorKey = ColorKey,
                                    BackColorValue = ColorValue,
                                    Basis = arrayValues[j],
                                    Subscript = ""
                                });
                            }
                        }
                        else
                        {
                            ColorKey = ColorKey == Brushes.White ? Brushes.LightGray : Brushes.White;
                            ColorValue = ColorValue == Brushes.White ? Brushes.LightGray : Brushes.White;
                            // VAL_Verdict rows get a localized key label. Other keys leave Key
                            // unset and show only the basis and subscript.
                            if (details[i].Key == "VAL_Verdict")
                            {
                                Details.Add(new KeyValuePair()
                                {
                                    Key = ValueDetailsDictionary.GetValueDetailsName((VALUE_DETAILS_TYPES)Enum.Parse(typeof(VALUE_DETAILS_TYPES), details[i].Key)),
                                    Value = VerdictDictionary.GetValueName((EVALUATION)Convert.ToInt16(details[i].Value)),
                                    BackColorKey = ColorKey,
                                    BackColorValue = ColorValue,
                                    Basis = ValueDictionary.GetBasis(ValueDetailsDictionary.GetValueDetailsNameWithIndex(details[i].Key.ParseEnum<VALUE_DETAILS_TYPES>())),
                                    Subscript = ValueDictionary.GetSubscript(ValueDetailsDictionary.GetValueDetailsNameWithIndex(details[i].Key.ParseEnum<VALUE_DETAILS_TYPES>()))
                                });
                            }
                            else
                            {
                                // Other keys are formatted together with a VAL_Verdict entry
                                // chosen by secondWarningIndex. If the details contain no
                                // VAL_Verdict entry, the indexing throws and the build stops at
                                // this row.
                                Details.Add(new KeyValuePair()
                                {
                                    Value = ValueDetailsDictionary.ValueDetalisDictionary(details[i], details.Where(x => x.Key == "VAL_Verdict").ToList()[secondWarningIndex]),
                                    BackColorKey = ColorKey,
                                    BackColorValue = ColorValue,
                                    Basis = ValueDictionary.GetBasis(ValueDetailsDictionary.GetValueDetailsNameWithIndex(details[i].Key.ParseEnum<VALUE_DETAILS_TYPES>())),
                                    Subscript = ValueDictionary.GetSubscript(ValueDetailsDictionary.GetValueDetailsNameWithIndex(details[i].Key.ParseEnum<VALUE_DETAILS_TYPES>()))
                                });
                                if (details[i].Key == "VAL_Verdict")
                                    secondWarningIndex++;
                            }

                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }
        /// <summary>
        /// Calls OnClosedWindow; Details and ValueExtended are left as they are.
        /// </summary>
        public void Close()
        {
            OnClosedWindow();
        }
        #endregion
    }
}
