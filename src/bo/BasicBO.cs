using System.ComponentModel;
using Domain.interfaces;

namespace Domain.bo
{
    /// <summary>
    /// Base of every business object. Id and Repositorio notify when they change, which is how a
    /// sheet hands them on to its applications (see FichaChanged).
    /// </summary>
    public abstract class BasicBO : INotifyPropertyChanged
    {
        private int id;
        protected IRepositorio repositorio;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    SetModified("Id");
                }
            }
        }

        public IRepositorio Repositorio
        {
            get { return repositorio; }
            set
            {
                if (repositorio != value)
                {
                    repositorio = value;
                    SetModified("Repositorio");
                }
            }
        }

        public byte[] TimeStamp { get; set; }

        protected void SetModified(string propriedade)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        }

        protected void notificarmudanca(string propriedade) { SetModified(propriedade); }

        protected void OnPropertyChanged(string propriedade) { SetModified(propriedade); }
    }
}
