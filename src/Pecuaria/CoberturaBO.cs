/*
 * Holds four values whose setters store a new value and call OnPropertyChanged with a name from
 * NomesDePropriedades, but only when it differs from the stored one, so assigning the same value
 * again raises no notification.
 */
using System;
using Domain.bo;

namespace Domain.Pecuaria
{
    public class CoberturaBO : BasicBO
    {
        private int _idAnimal;
        private DateTime _dataDaCobertura;
        private string _nomeDoTouro;
        private int? _idPesagemVacinacao;

        public int IdAnimal
        {
            get => _idAnimal;
            set
            {
                if (_idAnimal == value) return;

                _idAnimal = value;
                OnPropertyChanged(NomesDePropriedades.IdAnimal);
            }
        }

        public DateTime DataDaCobertura
        {
            get => _dataDaCobertura;
            set
            {
                // DateTime.Equals compares ticks only, so a value differing just in Kind counts as
                // unchanged and raises nothing.
                if (_dataDaCobertura.Equals(value)) return;

                _dataDaCobertura = value;
                OnPropertyChanged(NomesDePropriedades.DataDaCobertura);
            }
        }

        public string NomeDoTouro
        {
            get => _nomeDoTouro;
            set
            {
                // Ordinal comparison treats a case-only change as a change, and null differs from
                // an empty string.
                if (String.Equals(_nomeDoTouro, value, StringComparison.Ordinal)) return;

                _nomeDoTouro = value;
                OnPropertyChanged(NomesDePropriedades.NomeDoTouro);
            }
        }

        public int? IdPesagemVacinacao
        {
            get => _idPesagemVacinacao;
            set
            {
                // Lifted comparison treats null and null as equal, while null versus 0 counts as a
                // change.
                if (_idPesagemVacinacao == value) return;

                _idPesagemVacinacao = value;
                OnPropertyChanged(NomesDePropriedades.IdPesagemVacinacao);
            }
        }
    }
}
