/*
 * Checks stock-card recalculation: exits get the running average cost, only exits whose value
 * changes yield an event carrying their origin, and an exit above the balance throws. Movimento
 * uses the day as both the November reference date and IdOrigem, while DataEHora differs only by
 * hour.
 */
using System;
using Domain.Estoques;
using Xunit;

namespace Tests
{
    public class FichaDeEstoqueTests
    {
        static FichaDeEstoqueBO.Item Movimento(string natureza, int dia, int hora, decimal quantidade, decimal valor = 0m) =>
            new FichaDeEstoqueBO.Item
            {
                Natureza = natureza, DataReferencia = new DateTime(2026, 11, dia), DataEHora = new DateTime(2026, 12, 1, hora, 0, 0),
                QuantidadeMovimento = quantidade, ValorMovimento = valor, Origem = "AplicacaoDeInsumos", IdOrigem = dia
            };

        [Fact]
        public void RecalculaValoraSaidasAoCustoMedioPorDataEHoraEDaEventoSoDasQueMudaram()
        {
            var saida = Movimento("SAIDA", 2, 10, 4m);
            var saidaJaValorada = Movimento("SAIDA", 3, 8, 2m, 23.33m);
            // Sorted by reference date, then hour, entries of 3 for 30 and 3 for 40 give 6 for 70,
            // so 4 out costs 46.67 and leaves 2 for 23.33, matching the preset exit.
            var ficha = new FichaDeEstoqueBO
            {
                Itens = { saida, Movimento("ENTRADA", 2, 9, 3m, 40m), saidaJaValorada, Movimento("ENTRADA", 1, 11, 3m, 30m) }
            };

            var evento = Assert.Single(ficha.Recalcula());

            Assert.Equal(46.67m, saida.ValorMovimento);
            Assert.Equal(23.33m, saidaJaValorada.ValorMovimento);
            Assert.Equal("AplicacaoDeInsumos", evento.Origem);
            Assert.Equal(2, evento.IdOrigem);
            // Nothing changed since the previous pass, so a rerun yields no events.
            Assert.Empty(ficha.Recalcula());
        }

        [Fact]
        public void RecalculaRecusaSaidaAcimaDoSaldoNomeandoProdutoEData()
        {
            var repositorio = FichaDeAplicacaoDeInsumosTests.Repositorio();
            var ficha = new FichaDeEstoqueBO { IdItemDeEstoque = 1, Repositorio = repositorio,
                Itens = { Movimento("ENTRADA", 1, 8, 2m, 10m), Movimento("SAIDA", 5, 8, 3m) } };

            // A balance of 2 cannot cover an exit of 3 on 5 November, the date the message must
            // show as 05/11/2026.
            var erro = Assert.Throws<Exception>(() => ficha.Recalcula());

            Assert.Contains("GLIFOSATO", erro.Message);
            Assert.Contains("05/11/2026", erro.Message);
        }
    }
}
