/*
 * Builds a list of checkable Bank entries from bank numbers, with an "All" entry first. Close and
 * OK both only call OnClosedWindow, so neither one reads the check states itself.
 */
using DataTypes;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MVVM.Models
{
    public class SelectMoreDataToImportModel : ObservableObject
    {
        List<Bank> _bankList;

        public SelectMoreDataToImportModel(List<int> numberOfbanks)
        {

            InitializeBankList(numberOfbanks);

        }

        public List<Bank> BankList
        {
            get => _bankList;
            set => SetProperty(ref _bankList, value);
        }


        public void Close()
        {
            OnClosedWindow();
        }

        public void OK()
        {
            OnClosedWindow();
        }

        /// <summary>
        /// If the input is null or empty, BankList stays unset (null). Duplicates are removed in
        /// first-seen order, so {3, 1, 3} gives "All", "Bank 3", "Bank 1", all unchecked.
        /// </summary>
        void InitializeBankList(List<int> numbersOfbanks)
        {
            if (numbersOfbanks != null && numbersOfbanks.Count > 0)
            {
                numbersOfbanks = numbersOfbanks.Distinct().ToList();
                BankList = new List<Bank>();
                // The "All" entry is always at index 0, ahead of the numbered banks.
                BankList.Add(new Bank() { Name = Resource.All, IsChecked = false });
                for (int i = 0; i < numbersOfbanks.Count; i++)
                {
                    BankList.Add(new Bank() { Name = Resource.Bank + " " + numbersOfbanks[i].ToString(), IsChecked = false });
                }
            }
        }
    }
}
