using System.ComponentModel;

namespace Hermes
{
    /// <summary>
    /// One recipient's row in SmsWindow's list. Status changes as the send goes on, so it tells
    /// the list.
    /// </summary>
    public class SmsSendingStatus : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string status;

        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string Mobile { get; set; }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Status"));
            }
        }
    }
}
