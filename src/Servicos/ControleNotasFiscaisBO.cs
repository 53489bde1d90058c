/*
 * Holds six values for one IdEmpresa: a TipoDeNota and Serie string plus three integer counters
 * for the last note, last RPS and last RPS batch. Each setter compares the incoming value with the
 * stored one, returns early if they match, and otherwise stores it and calls OnPropertyChanged
 * with the matching NomesDePropriedades name.
 */
using System;
using Domain.bo;


namespace Domain.Servicos
{
    public class ControleNotasFiscaisBO : BasicBO
    {
        #region Declarações

        /// <summary>
        /// Within this class these fields are written only by their property setters, so every
        /// change passes through the equality check first.
        /// </summary>
        private int _idEmpresa;
        private string _tipoDeNota;
        private string _serie;
        private int _numeroDaUltimaNota;
        private int _numeroDoUltimoRPS;
        private int _numeroDoUltimoLoteDeRPS;

        #endregion

        #region Propriedades

        public int IdEmpresa
        {
            get => _idEmpresa;
            set
            {
                // The early return means assigning 5 twice in a row stores and notifies once, not
                // twice.
                if (_idEmpresa == value) return;
                _idEmpresa = value;
                OnPropertyChanged(NomesDePropriedades.IdEmpresa);
            }
        }

        public string TipoDeNota
        {
            get => _tipoDeNota;
            set
            {
                // Ordinal comparison is exact per character: "A1" to "a1" counts as a change and
                // notifies, while null to null is equal and returns without a call.
                if (string.Equals(_tipoDeNota, value, StringComparison.Ordinal)) return;
                _tipoDeNota = value;
                OnPropertyChanged(NomesDePropriedades.TipoDeNota);
            }
        }

        public string Serie
        {
            get => _serie;
            set
            {
                if (string.Equals(_serie, value, StringComparison.Ordinal)) return;
                _serie = value;
                OnPropertyChanged(NomesDePropriedades.Serie);
            }
        }

        public int NumeroDaUltimaNota
        {
            get => _numeroDaUltimaNota;
            set
            {
                if (_numeroDaUltimaNota == value) return;
                _numeroDaUltimaNota = value;
                OnPropertyChanged(NomesDePropriedades.NumeroDaUltimaNota);
            }
        }

        public int NumeroDoUltimoRPS
        {
            get => _numeroDoUltimoRPS;
            set
            {
                if (_numeroDoUltimoRPS == value) return;
                _numeroDoUltimoRPS = value;
                OnPropertyChanged(NomesDePropriedades.NumeroDoUltimoRPS);
            }
        }

        public int NumeroDoUltimoLoteDeRPS
        {
            get => _numeroDoUltimoLoteDeRPS;
            set
            {
                // Only the value is checked here; any int, including zero or a smaller number than
                // before, is accepted and notified.
                if (_numeroDoUltimoLoteDeRPS == value) return;
                _numeroDoUltimoLoteDeRPS = value;
                OnPropertyChanged(NomesDePropriedades.NumeroDoUltimoLoteDeRPS);
            }
        }

        #endregion
    }
}
