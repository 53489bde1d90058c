using System.ComponentModel;

namespace Domain.entity
{
    /// <summary>
    /// Base of the LINQ to SQL entities: each one maps its own key and version column.
    /// </summary>
    public abstract class BasicEntity : INotifyPropertyChanged
    {
        public abstract int Id { get; set; }

        public abstract byte[] TimeStamp { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SendPropertyChanged(string propriedade)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        }

        protected void NotifyPropertyChanged(string propriedade) { SendPropertyChanged(propriedade); }
    }
}
