/*
 * Runs the sheet workflow end to end over in-memory data. It registers a session user, a crop
 * year, two fields and two products with their group accounts, and opens one stock card per
 * product. It then turns three mobile applications into sheets and gives them keys. For each sheet
 * it withdraws stock, posts the accounting and prints the sheet, its applications, its entries and
 * the events. All sheets share the same stock cards, so a later sheet draws from what earlier ones
 * left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.PlanejamentoAgricola;
using MobileDataTransfer;
using Stubs;

namespace Example
{
    /// <summary>
    /// Makes input application sheets from mobile applications, draws their products out of stock
    /// and posts their accounting, over the in-memory data layer of stubs/.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // CriaFichas takes each sheet's author from this session user and throws without one,
            // as the tests check.
            var repositorio = new RepositorioEmMemoria { UsuarioDaSessao = new UsuarioBO { Id = 1, Nome = "MARIA" } };
            repositorio.AnosAgricolasCadastrados.Add(new AnoAgricolaBO { Id = 1, AnoFormatado = "2026/2027" });
            for (var i = 1; i <= 2; i++)
            {
                // Both fields are on farm 1 but in companies 1 and 2, so the two 2 Nov
                // applications share one sheet yet post two entries.
                repositorio.LavourasCadastradas.Add(new LavouraBO
                {
                    Id = i, Descricao = "TALHÃO " + i, IdEmpresa = i, IdCentroDeCusto = 10 + i,
                    CentroDeCusto = new CentroDeCustoBO { Id = 10 + i, IdUnidade = 100 + i },
                    IdAnoAgricola = 1, Safra = "VERÃO", IdFazenda = 1
                });
            }
            // 1131 is the stock account credited and 4101 the cost account debited for this
            // product.
            repositorio.ItensCadastrados.Add(new ItemDeEstoqueBO { Id = 1, Nome = "GLIFOSATO", IdUnidade = 1,
                GrupoDeEstoque = new GrupoDeEstoqueBO { Id = 1, IdContaContabil = 1131, IdCustoDespesa = 4101 } });
            repositorio.ItensCadastrados.Add(new ItemDeEstoqueBO { Id = 2, Nome = "UREIA", IdUnidade = 2,
                GrupoDeEstoque = new GrupoDeEstoqueBO { Id = 2, IdContaContabil = 1132, IdCustoDespesa = 4102 } });

            // Each stock card opens with an incoming movement: 100 L for 2,500.00 and 1,000 kg for 3,000.00.
            var fichasDeEstoque = new[] { new { Id = 1, Quantidade = 100m, Valor = 2500m }, new { Id = 2, Quantidade = 1000m, Valor = 3000m } }
                .Select(e => new FichaDeEstoqueBO
                {
                    Id = e.Id, IdItemDeEstoque = e.Id, Repositorio = repositorio,
                    Itens = { new FichaDeEstoqueBO.Item { DataReferencia = new DateTime(2026, 10, 1), Natureza = "ENTRADA",
                        QuantidadeMovimento = e.Quantidade, ValorMovimento = e.Valor, Origem = "NotaFiscal", IdOrigem = e.Id } }
                }).ToList();

            // Grouping by date and farm gives two sheets: 2 Nov with both fields, and 9 Nov with
            // UREIA on field 1.
            var aplicacoes = new List<AplicacaoDeInsumoMDTO>
            {
                new AplicacaoDeInsumoMDTO { Data = new DateTime(2026, 11, 2), IdLavoura = 1, IdItemDeEstoque = 1, IdLocalDeArmazenagem = 1, Area = 20m, Dose = 1.5m, QuantidadeTotal = 30m },
                new AplicacaoDeInsumoMDTO { Data = new DateTime(2026, 11, 2), IdLavoura = 2, IdItemDeEstoque = 2, IdLocalDeArmazenagem = 1, Area = 40m, Dose = 5m, QuantidadeTotal = 200m },
                new AplicacaoDeInsumoMDTO { Data = new DateTime(2026, 11, 9), IdLavoura = 1, IdItemDeEstoque = 2, IdLocalDeArmazenagem = 1, Area = 20m, Dose = 10m, QuantidadeTotal = 200m }
            };
            var fichas = new FichaDeAplicacaoDeInsumosFactory().CriaFichas(repositorio, aplicacoes);

            // Saving gives the sheets and their applications their keys; here, as the data layer would.
            var idAplicacao = 0;
            foreach (var ficha in fichas)
            {
                // Sheet keys 1 and 2; a sheet hands its Id on to its applications as IdFicha.
                ficha.Id = fichas.IndexOf(ficha) + 1;
                // Application keys run across sheets, 1 to 3, and become the IdOrigem of the stock
                // events.
                foreach (var aplicacao in ficha.Aplicacoes) aplicacao.Id = ++idAplicacao;
            }

            foreach (var ficha in fichas)
            {
                // Each application is valued at average cost: GLIFOSATO 2500 / 100 × 30 = 750.00,
                // UREIA 3000 / 1000 × 200 = 600.00, and the second sheet's UREIA 2400 / 800 × 200
                // = 600.00.
                var eventos = ficha.BaixaEstoques(fichasDeEstoque);
                // Runs after BaixaEstoques because it posts each application's ValorTotal, one
                // entry per company: sheet 1 gives 750.00 and 600.00.
                var lancamentos = ficha.Contabiliza();
                Console.WriteLine("Ficha {0} de {1:dd/MM/yyyy}, safra {2}, autor {3}", ficha.Id, ficha.DataDaAplicacao, ficha.AnoAgricola.AnoFormatado, ficha.NomeDoAutor);
                foreach (var aplicacao in ficha.Aplicacoes)
                    Console.WriteLine("  Aplicação {0}: {1} {2} {3} -> ValorTotal {4:N2}", aplicacao.Id, aplicacao.Lavoura.Descricao, aplicacao.QuantidadeTotal, aplicacao.ItemDeEstoque.Nome, aplicacao.ValorTotal);
                foreach (var lancamento in lancamentos)
                {
                    Console.WriteLine("  Lançamento da empresa {0}, valor {1:N2}", lancamento.IdEmpresa, lancamento.Valor);
                    foreach (var partida in lancamento.Partidas)
                        Console.WriteLine("    conta {0}: débito {1:N2} crédito {2:N2}", partida.IdContaContabil, partida.ValorDebito, partida.ValorCredito);
                }
                foreach (var evento in eventos)
                    Console.WriteLine("  Evento: {0} {1}", evento.Origem, evento.IdOrigem);
            }
        }
    }
}
