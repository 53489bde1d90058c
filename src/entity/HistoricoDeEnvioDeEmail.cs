/*
 * Maps the LINQ to SQL table HistoricoDeEnvioDeEmail onto a BasicEntity subclass with seven
 * backing fields. Each property setter returns early when the new value equals the stored one.
 * Otherwise it stores the value and calls NotifyPropertyChanged with the matching
 * HistoricoDeEnvioDeEmailFields member, so only real changes are reported.
 */
using System;

namespace Domain.entity
{
    [System.Data.Linq.Mapping.Table(Name = @"HistoricoDeEnvioDeEmail")]
    public class HistoricoDeEnvioDeEmail : BasicEntity
    {
        private int _Id;
        private byte[] _TimeStamp;
        private int _IdUsuario;
        private int _IdObjeto;
        private string _NomeDoUsuario;
        private string _Classe;
        private string _Email;
        /// <summary>
        /// IsDbGenerated makes LINQ to SQL leave Id out of inserts and read back the value the
        /// database assigns.
        /// </summary>
        [System.Data.Linq.Mapping.Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Skipping equal values keeps reassignment from raising a change notification.
                if (_Id == value)
                {
                    return;
                }
                _Id = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.Id);
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL use this column alone for optimistic concurrency checks on
        /// update and delete.
        /// </summary>
        [System.Data.Linq.Mapping.Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                // The static Equals compares arrays by reference, so a new array with identical
                // bytes still counts as a change and notifies.
                if (Equals(_TimeStamp, value))
                {
                    return;
                }
                _TimeStamp = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.TimeStamp);
            }
        }
        [System.Data.Linq.Mapping.Column]
        public int IdUsuario
        {
            get
            {
                return _IdUsuario;
            }
            set
            {
                if (_IdUsuario == value)
                {
                    return;
                }
                _IdUsuario = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.IdUsuario);
            }
        }

        [System.Data.Linq.Mapping.Column]
        public int IdObjeto
        {
            get
            {
                return _IdObjeto;
            }
            set
            {
                if (_IdObjeto == value)
                {
                    return;
                }
                _IdObjeto = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.IdObjeto);
            }
        }

        [System.Data.Linq.Mapping.Column]
        public string NomeDoUsuario
        {
            get
            {
                return _NomeDoUsuario;
            }
            set
            {
                // Ordinal comparison is case-sensitive, so "a" to "A" notifies, and null differs
                // from an empty string.
                if (string.Equals(_NomeDoUsuario, value, StringComparison.Ordinal))
                {
                    return;
                }
                _NomeDoUsuario = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.NomeDoUsuario);
            }
        }

        [System.Data.Linq.Mapping.Column]
        public string Classe
        {
            get
            {
                return _Classe;
            }
            set
            {
                if (string.Equals(_Classe, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Classe = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.Classe);
            }
        }

        [System.Data.Linq.Mapping.Column]
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                if (string.Equals(_Email, value, StringComparison.Ordinal))
                {
                    return;
                }
                // The field is written before notifying, so handlers that read Email see the new
                // value.
                _Email = value;
                NotifyPropertyChanged(HistoricoDeEnvioDeEmailFields.Email);
            }
        }
    }
}
