using System;
using System.Collections.Generic;
using System.Linq;
using Domain.bo;
using Domain.Evento;

namespace Domain.Estoques
{
    /// <summary>
    /// The stock card of one product: its incoming and outgoing movements, valued at average cost.
    /// </summary>
    public class FichaDeEstoqueBO : BasicBO
    {
        private ItemDeEstoqueBO itemDeEstoque;

        public int IdItemDeEstoque { get; set; }

        public List<Item> Itens { get; } = new List<Item>();

        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque != null) return itemDeEstoque;
                itemDeEstoque = repositorio.ItensDeEstoque.Consulta(IdItemDeEstoque);
                if (itemDeEstoque == null) throw new Exception("Item de estoque não encontrado!");
                itemDeEstoque.Repositorio = repositorio;
                return itemDeEstoque;
            }
        }

        /// <summary>
        /// Walks the movements by DataReferencia, then DataEHora. An ENTRADA adds its quantity and
        /// value to the balance; a SAIDA is valued at the balance's average cost and lowers it.
        /// Returns one event for each movement whose value changed. Throws when a SAIDA is above
        /// the balance.
        /// </summary>
        public List<EventoBO> Recalcula()
        {
            var eventos = new List<EventoBO>();
            decimal saldoQuantidade = 0m, saldoValor = 0m;
            foreach (var item in Itens.OrderBy(i => i.DataReferencia).ThenBy(i => i.DataEHora))
            {
                if (item.Natureza == "ENTRADA")
                {
                    saldoQuantidade += item.QuantidadeMovimento;
                    saldoValor += item.ValorMovimento;
                }
                else if (item.Natureza == "SAIDA")
                {
                    if (item.QuantidadeMovimento > saldoQuantidade)
                        throw new Exception(String.Format("Saldo insuficiente de {0} em {1:dd/MM/yyyy}!", ItemDeEstoque.Nome, item.DataReferencia));
                    var valor = saldoQuantidade == 0m ? 0m
                        : Math.Round(saldoValor / saldoQuantidade * item.QuantidadeMovimento, 2);
                    if (item.ValorMovimento != valor)
                    {
                        item.ValorMovimento = valor;
                        eventos.Add(new EventoBO { Origem = item.Origem, IdOrigem = item.IdOrigem });
                    }
                    saldoQuantidade -= item.QuantidadeMovimento;
                    saldoValor -= valor;
                }
            }
            return eventos;
        }

        /// <summary>
        /// One stock movement; Origem and IdOrigem tell what posted it.
        /// </summary>
        public class Item : BasicBO
        {
            public DateTime DataEHora { get; set; }
            public DateTime DataReferencia { get; set; }
            public string Historico { get; set; }
            public int IdItemDeEstoque { get; set; }
            public int IdOrigem { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            public int IdUnidadeDeVolume { get; set; }
            public int IdUsuario { get; set; }
            public decimal Multiplo { get; set; }
            public string Natureza { get; set; }
            public int NumeroDeVolumes { get; set; }
            public string NumeroDocumento { get; set; }
            public string Origem { get; set; }
            public decimal QuantidadeMovimento { get; set; }
            public decimal ValorMovimento { get; set; }
        }
    }
}
