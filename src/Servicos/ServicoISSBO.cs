/*
 * Holds a code and a description as two string properties whose setters store the new value and
 * call OnPropertyChanged only when it differs from the current one.
 */
using System;
using Domain.bo;


namespace Domain.Servicos
{
    public class ServicoISSBO : BasicBO
    {
        #region Declarações

        private string _codigo;
        private string _descricao;

        #endregion

        #region Propriedades

        public string Codigo
        {
            get => _codigo;
            set
            {
                // The static ordinal Equals treats two nulls as equal, so clearing an already null
                // value makes no call, while a change of letter case ("x" to "X") does.
                if (string.Equals(_codigo, value, StringComparison.Ordinal)) return;
                _codigo = value;
                OnPropertyChanged(NomesDePropriedades.Codigo);
            }
        }

        public string Descricao
        {
            get => _descricao;
            set
            {
                if (string.Equals(_descricao, value, StringComparison.Ordinal)) return;
                _descricao = value;
                OnPropertyChanged(NomesDePropriedades.Descricao);
            }
        }

        #endregion
    }
}
