/*
 * Holds data for one tree header, storing ID, Name and Header in backing fields that are written
 * through the inherited SetProperty.
 */
using Helpers;

namespace MVVM.CustomControls
{
    public class TreeHeader : ObservableObject
    {
        /// <summary>
        /// Plain int field, separate from the string ID property: nothing here keeps the two in
        /// step, and writes to it skip SetProperty.
        /// </summary>
        public int Id;
        private string _id;
        public string ID
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }
        /// <summary>
        /// Public field with no setter, so changes to it skip SetProperty.
        /// </summary>
        public string clientFileName;
        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private string _header;
        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }
    }
}
