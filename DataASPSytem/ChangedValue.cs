/*
 * Holds a selected minimum and maximum as strings, and raises PropertyChanged on every assignment
 * so that WPF bindings to SelectMinValue or SelectMaxValue refresh whenever either one is set.
 */
using System.ComponentModel;

namespace DataASPSytem
{
    public class ChangedValue : INotifyPropertyChanged
    {
        private string _selectMinValue = string.Empty;
        private string _selectMaxValue = string.Empty;
        public event PropertyChangedEventHandler PropertyChanged;
        public string SelectMinValue
        {
            get { return _selectMinValue; }
            set
            {
                _selectMinValue = value;
                OnPropertyChanged("SelectMinValue");
            }
        }

        public string SelectMaxValue
        {
            get { return _selectMaxValue; }
            set
            {
                _selectMaxValue = value;
                OnPropertyChanged("SelectMaxValue");
            }
        }

        public void OnPropertyChanged(string name)
        {
            // The event is null until a handler subscribes, so nothing is raised when there are no
            // listeners.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
