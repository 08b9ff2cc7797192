/*
 * Record of one measured value: its type, date, the tested value and its limit as text, a verdict,
 * an id, and Subscript and Basis strings. Each property is stored through SetProperty; the values
 * stay strings, so no parsing, unit handling or comparison of ValueTested with ValueLimited
 * happens here.
 */
using Helpers;
using System;

namespace MVVM.CustomControls
{
    public class ValueExtended : ObservableObject
    {
        private string _type;
        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        /// <summary>
        /// Date holds DateTime.MinValue until assigned, since DateTime is a value type.
        /// </summary>
        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        private string _valueTested;
        public string ValueTested
        {
            get { return _valueTested; }
            set { SetProperty(ref _valueTested, value); }
        }

        private string _valueLimited;
        public string ValueLimited
        {
            get { return _valueLimited; }
            set { SetProperty(ref _valueLimited, value); }
        }

        private string _verdict;
        public string Verdict
        {
            get { return _verdict; }
            set { SetProperty(ref _verdict, value); }
        }

        private int _id;
        public int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private string _subscript;
        public string Subscript
        {
            get { return _subscript; }
            set { SetProperty(ref _subscript, value); }
        }

        private string _basis;
        public string Basis
        {
            get { return _basis; }
            set { SetProperty(ref _basis, value); }
        }
    }
}
