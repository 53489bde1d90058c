/*
 * Checks, with xUnit, the input application sheet over the in-memory repository. The tests cover
 * grouping mobile applications into sheets, editing from a DTO, and how applications follow their
 * sheet's Id and Repositorio. They also cover stock withdrawal and its valuation, accounting per
 * company, and look-ups that throw on absent keys. Repositorio builds fresh data for each test,
 * and FichaSalva yields one sheet with the keys a save would give. Every failure is a plain
 * Exception, matched by its message.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.PlanejamentoAgricola;
using MobileDataTransfer;
using Stubs;
using Xunit;
using Aplicacao = Domain.ControleAgricola.FichaDeAplicacaoDeInsumosBO.Aplicacao;

namespace Tests
{
    public class FichaDeAplicacaoDeInsumosTests
    {
        // Fields 1 and 2 (companies 1 and 2) share farm 1; field 3 is on farm 2. UREIA has no cost account.
        internal static RepositorioEmMemoria Repositorio()
        {
            // Id 5 is the IdUsuario expected on a stock SAIDA, and the Nome is expected as every
            // sheet's author.
            var repositorio = new RepositorioEmMemoria { UsuarioDaSessao = new UsuarioBO { Id = 5, Nome = "JOÃO" } };
            repositorio.AnosAgricolasCadastrados.Add(new AnoAgricolaBO { Id = 1, AnoFormatado = "2026/2027" });
            // CentroDeCusto's own Id stays 0, so the cost center 11 expected on field 1's debits
            // comes from IdCentroDeCusto, while unit 101 comes from CentroDeCusto.IdUnidade.
            foreach (var (id, empresa, fazenda) in new[] { (1, 1, 1), (2, 2, 1), (3, 1, 2) })
                repositorio.LavourasCadastradas.Add(new LavouraBO { Id = id, Descricao = "TALHÃO " + id, IdEmpresa = empresa,
                    IdFazenda = fazenda, IdAnoAgricola = 1, Safra = "VERÃO", IdCentroDeCusto = 10 + id,
                    CentroDeCusto = new CentroDeCustoBO { IdUnidade = 100 + id } });
            repositorio.ItensCadastrados.Add(new ItemDeEstoqueBO { Id = 1, Nome = "GLIFOSATO",
                GrupoDeEstoque = new GrupoDeEstoqueBO { IdContaContabil = 1131, IdCustoDespesa = 4101 } });
            // Stock account 1132 is set, so UREIA can be drawn from stock; only posting its cost
            // is expected to fail.
            repositorio.ItensCadastrados.Add(new ItemDeEstoqueBO { Id = 2, Nome = "UREIA",
                GrupoDeEstoque = new GrupoDeEstoqueBO { IdContaContabil = 1132 } });
            return repositorio;
        }

        static AplicacaoDeInsumoMDTO Movel(int lavoura, int item, decimal quantidade, int dia = 2) => new AplicacaoDeInsumoMDTO
        {
            Data = new DateTime(2026, 11, dia), IdLavoura = lavoura, IdItemDeEstoque = item, IdLocalDeArmazenagem = 1, QuantidadeTotal = quantidade
        };

        // One sheet from CriaFichas, with the keys that saving gives it.
        static FichaDeAplicacaoDeInsumosBO FichaSalva(RepositorioEmMemoria repositorio, params AplicacaoDeInsumoMDTO[] aplicacoes)
        {
            var ficha = Assert.Single(new FichaDeAplicacaoDeInsumosFactory().CriaFichas(repositorio, aplicacoes));
            // Set after creation, like a save, so the applications take IdFicha 9 and the stock
            // SAIDA carries document number Ficha 9.
            ficha.Id = 9;
            foreach (var aplicacao in ficha.Aplicacoes) aplicacao.Id = ficha.Aplicacoes.IndexOf(aplicacao) + 1;
            return ficha;
        }

        /// <summary>
        /// The ENTRADA is dated 1 Nov, before the 2 Nov withdrawals, so ordering by DataReferencia
        /// values each SAIDA against it.
        /// </summary>
        static FichaDeEstoqueBO Estoque(RepositorioEmMemoria repositorio, int item, decimal quantidade, decimal valor) => new FichaDeEstoqueBO
        {
            IdItemDeEstoque = item, Repositorio = repositorio,
            Itens = { new FichaDeEstoqueBO.Item { Natureza = "ENTRADA", DataReferencia = new DateTime(2026, 11, 1), QuantidadeMovimento = quantidade, ValorMovimento = valor } }
        };

        [Fact]
        public void CriaFichasAgrupaPorDataEFazendaComOAutorDaSessao()
        {
            var repositorio = Repositorio();
            var fichas = new FichaDeAplicacaoDeInsumosFactory().CriaFichas(repositorio,
                new[] { Movel(1, 1, 10m), Movel(2, 2, 20m), Movel(3, 1, 30m), Movel(1, 1, 40m, dia: 3), Movel(99, 1, 50m) });

            // Field 99 is not in the repository, so its 50 is in no sheet. On 2 Nov, fields 1 and
            // 2 on farm 1 give 10 and 20, and field 3 on farm 2 gives 30. Field 1 on 3 Nov forms
            // its own sheet with 40.
            Assert.Equal(new[] { "2/1:10,20", "2/2:30", "3/1:40" }, fichas.Select(f => string.Format("{0}/{1}:{2}",
                f.DataDaAplicacao.Day, f.IdFazenda, string.Join(",", f.Aplicacoes.Select(a => a.QuantidadeTotal)))));
            Assert.All(fichas, f => Assert.Equal("JOÃO", f.NomeDoAutor));
            Assert.All(fichas.SelectMany(f => f.Aplicacoes), a => Assert.Same(repositorio, a.Repositorio));

            repositorio.UsuarioDaSessao = null;
            var erro = Assert.Throws<Exception>(() => new FichaDeAplicacaoDeInsumosFactory().CriaFichas(repositorio, new[] { Movel(1, 1, 10m) }));
            Assert.Equal("Usuário não encontrado!", erro.Message);
        }

        [Fact]
        public void AtualizaMantemAtualizaRemoveEAdicionaAplicacoes()
        {
            var repositorio = Repositorio();
            var ficha = FichaSalva(repositorio, Movel(1, 1, 10m), Movel(1, 1, 20m));
            var (mantida, removida) = (ficha.Aplicacoes[0], ficha.Aplicacoes[1]);
            var dto = new FichaDeAplicacaoDeInsumosDTO { NomeDoAutor = "ANA", IdFazenda = 1, IdAnoAgricola = 1, DataDaAplicacao = new DateTime(2026, 11, 4) };
            // Id 1 matches mantida, which stays the same object and changes to item 2 and 15.
            dto.Aplicacoes.Add(new FichaDeAplicacaoDeInsumosDTO.AplicacaoDTO { Id = 1, IdLavoura = 1, IdItemDeEstoque = 2, QuantidadeTotal = 15m });
            dto.Aplicacoes.Add(new FichaDeAplicacaoDeInsumosDTO.AplicacaoDTO { IdLavoura = 2, IdItemDeEstoque = 1, QuantidadeTotal = 5m });

            ficha.Atualiza(dto);
            // The new Id reaches the kept and the added applications as IdFicha 10. removida keeps
            // 9 because it no longer follows the sheet.
            ficha.Id = 10;

            Assert.Equal("ANA", ficha.NomeDoAutor);
            Assert.Equal(4, ficha.DataDaAplicacao.Day);
            Assert.Same(mantida, ficha.Aplicacoes[0]);
            Assert.Equal(new[] { "2:15", "1:5" }, ficha.Aplicacoes.Select(a => a.IdItemDeEstoque + ":" + a.QuantidadeTotal));
            Assert.All(ficha.Aplicacoes, a => Assert.Equal(10, a.IdFicha));
            Assert.Same(repositorio, ficha.Aplicacoes[1].Repositorio);
            Assert.Equal(9, removida.IdFicha);

            // A sheet not yet saved: its applications all still have Id 0.
            var nova = Assert.Single(new FichaDeAplicacaoDeInsumosFactory().CriaFichas(repositorio, new[] { Movel(1, 1, 10m), Movel(2, 2, 20m) }));
            // No existing application has Id 1, so neither is kept; the result is still the DTO's
            // two lines in order.
            nova.Atualiza(dto);
            Assert.Equal(new[] { "2:15", "1:5" }, nova.Aplicacoes.Select(a => a.IdItemDeEstoque + ":" + a.QuantidadeTotal));
        }

        [Fact]
        public void AplicacoesSeguemIdERepositorioDaFichaAteSeremRemovidas()
        {
            var repositorio = Repositorio();
            // Items 1, 2, 1; IdsItensDeEstoque is expected to list each product once, in
            // first-seen order.
            var aplicacoes = new[] { new Aplicacao { IdItemDeEstoque = 1 }, new Aplicacao { IdItemDeEstoque = 2 }, new Aplicacao { IdItemDeEstoque = 1 } };
            var ficha = new FichaDeAplicacaoDeInsumosBO { Id = 3 };

            ficha.AdicionaAplicacoes(aplicacoes);
            Assert.All(aplicacoes, a => Assert.Equal(3, a.IdFicha));
            Assert.Equal(new[] { 1, 2 }, ficha.IdsItensDeEstoque);

            // Id 4 and the repository reach the attached applications. After RemoveAplicacoes, Id
            // 5 and null do not, so IdFicha stays 4 and the repository stays in place.
            ficha.Id = 4;
            ficha.Repositorio = repositorio;
            ficha.RemoveAplicacoes();
            ficha.Id = 5;
            ficha.Repositorio = null;

            Assert.Empty(ficha.Aplicacoes);
            Assert.All(aplicacoes, a => Assert.Equal(4, a.IdFicha));
            Assert.All(aplicacoes, a => Assert.Same(repositorio, a.Repositorio));
        }

        [Fact]
        public void BaixaEstoquesValoraAplicacoesPeloMovimentoDeSaida()
        {
            var repositorio = Repositorio();
            // Average cost: GLIFOSATO 2500 / 100 × 30 = 750.00, and UREIA 3000 / 1000 × 200 =
            // 600.00. Each application yields one event named by its Id.
            var ficha = FichaSalva(repositorio, Movel(1, 1, 30m), Movel(2, 2, 200m));
            var estoques = new[] { Estoque(repositorio, 1, 100m, 2500m), Estoque(repositorio, 2, 1000m, 3000m) };

            var eventos = ficha.BaixaEstoques(estoques);

            Assert.Equal(new[] { 750m, 600m }, ficha.Aplicacoes.Select(a => a.ValorTotal));
            Assert.Equal(new[] { "AplicacaoDeInsumos 1", "AplicacaoDeInsumos 2" }, eventos.Select(e => e.Origem + " " + e.IdOrigem));
            var saida = estoques[0].Itens[1];
            // The history joins the field's Descricao and the crop year's AnoFormatado, and the
            // user is session user 5.
            Assert.Equal(new object[] { "SAIDA", 30m, "APLICAÇÃO NA LAVOURA TALHÃO 1 SAFRA 2026/2027", "Ficha 9", 5 },
                new object[] { saida.Natureza, saida.QuantidadeMovimento, saida.Historico, saida.NumeroDocumento, saida.IdUsuario });
        }

        [Fact]
        public void BaixaEstoquesRecusaProdutoSemFichaEJuntaAsFalhasDeTodasAsFichas()
        {
            var repositorio = Repositorio();
            var ficha = FichaSalva(repositorio, Movel(1, 1, 30m), Movel(2, 2, 200m));

            var semFicha = Assert.Throws<Exception>(() => ficha.BaixaEstoques(new[] { Estoque(repositorio, 1, 100m, 2500m) }));
            Assert.Equal("Ficha de estoque do produto 2 não encontrada!", semFicha.Message);

            // Both cards are short (30 > 10, 200 > 100). One message line is expected per failing
            // product, so both failures are reported together.
            var estoques = new[] { Estoque(repositorio, 1, 10m, 250m), Estoque(repositorio, 2, 100m, 300m) };
            var erro = Assert.Throws<Exception>(() => ficha.BaixaEstoques(estoques));
            Assert.Equal(2, erro.Message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Contains("GLIFOSATO", erro.Message);
            Assert.Contains("UREIA", erro.Message);
        }

        [Fact]
        public void ContabilizaUmLancamentoPorEmpresaComCreditoPorContaEDebitoPorAplicacao()
        {
            var ficha = FichaSalva(Repositorio(), Movel(1, 1, 3m), Movel(1, 1, 2m), Movel(2, 1, 1m));
            foreach (var (aplicacao, valor) in ficha.Aplicacoes.Zip(new[] { 100m, 50m, 30m }, (a, v) => (a, v))) aplicacao.ValorTotal = valor;

            var lancamentos = ficha.Contabiliza();

            // Fields 1, 1, 2 give company 1 100 + 50 = 150 and company 2 30, with one lancamento
            // per company.
            Assert.Equal(new[] { "1:150", "2:30" }, lancamentos.Select(l => l.IdEmpresa + ":" + l.Valor));
            // Company 1's single credit sums both applications on stock account 1131. Each
            // application gets its own debit on 4101 with its quantity, cost center 11 and unit
            // 101.
            var credito = Assert.Single(lancamentos[0].Creditos);
            Assert.Equal(new object[] { 1131, 150m }, new object[] { credito.IdContaContabil, credito.ValorCredito });
            Assert.Equal(new[] { "4101:100:3:11:101", "4101:50:2:11:101" }, lancamentos[0].Partidas.Where(p => p.ValorDebito > 0).Select(p =>
                string.Join(":", p.IdContaContabil, p.ValorDebito, p.Quantidade, p.IdCentroDeCustos, p.IdUnidadeDeNegocios)));
        }

        [Fact]
        public void ContabilizaRecusaGrupoSemContaDeCustos()
        {
            var ficha = FichaSalva(Repositorio(), Movel(1, 2, 3m));

            var erro = Assert.Throws<Exception>(() => ficha.Contabiliza());

            Assert.Equal("Conta de custos de UREIA não parametrizada!", erro.Message);
        }

        [Fact]
        public void ConsultasRecarregamAoMudarOIdERecusamOQueNaoExiste()
        {
            var ficha = FichaSalva(Repositorio(), Movel(1, 1, 3m));
            var aplicacao = ficha.Aplicacoes[0];
            Assert.Equal("2026/2027", ficha.AnoAgricola.AnoFormatado);
            Assert.Equal("TALHÃO 1", aplicacao.Lavoura.Descricao);
            Assert.Equal("GLIFOSATO", aplicacao.ItemDeEstoque.Nome);

            // Each key change must drop the cached object; the next access looks up 99, finds
            // nothing and throws.
            ficha.IdAnoAgricola = 99;
            aplicacao.IdLavoura = 99;
            aplicacao.IdItemDeEstoque = 99;

            Assert.Equal("Ano agrícola não encontrado!", Assert.Throws<Exception>(() => ficha.AnoAgricola).Message);
            Assert.Equal("Lavoura não encontrada!", Assert.Throws<Exception>(() => aplicacao.Lavoura).Message);
            Assert.Equal("Item de estoque não encontrado!", Assert.Throws<Exception>(() => aplicacao.ItemDeEstoque).Message);
        }
    }
}
