using System;
using System.Collections.Generic;
using System.Linq;
using Domain.bo;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// An accounting entry of one company, with its debit and credit partidas.
    /// </summary>
    public class LancamentoContabilBO : BasicBO
    {
        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdEmpresa { get; set; }
        public int IdOrigem { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public decimal Valor { get; set; }
        public List<Partida> Partidas { get; } = new List<Partida>();

        /// <summary>
        /// The partidas with no debit: a credit is often added at 0 and raised afterwards.
        /// </summary>
        public IEnumerable<Partida> Creditos
        {
            get { return Partidas.Where(p => p.ValorDebito == 0m); }
        }

        public void AdicionaPartida(Partida partida)
        {
            Partidas.Add(partida);
        }

        public class Partida
        {
            public int IdContaContabil { get; set; }
            public decimal ValorCredito { get; set; }
            public decimal ValorDebito { get; set; }
            public int IdCentroDeCustos { get; set; }
            public int IdUnidadeDeNegocios { get; set; }
            public decimal Quantidade { get; set; }
        }
    }
}
