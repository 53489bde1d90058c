/*
 * Models an input-application sheet that groups per-field applications of stock items under one
 * application date, agricultural year, farm and storage location, and turns them into stock issues
 * and accounting entries. The factory builds sheets from mobile DTOs by joining each application
 * to its field and grouping them; Atualiza refreshes a sheet from a DTO and reuses saved
 * applications by Id. BaixaEstoques posts one outgoing stock movement per application and copies
 * each movement's value into the application's ValorTotal, which Contabiliza then credits and
 * debits, so the stock step comes first. Each application subscribes to the sheet's
 * PropertyChanged, and FichaChanged copies the sheet's Id and Repositorio into it.
 */
using Domain.bo;
using Domain.Evento;
using DataTransfer.DTO;
using MobileDataTransfer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;
using Domain.Administracao;
using Domain.Estoques;

namespace Domain.ControleAgricola
{
    public class FichaDeAplicacaoDeInsumosBO : BasicBO
    {
        private int idAnoAgricola;
        /// <summary>
        /// Cached year, loaded on first read of AnoAgricola and dropped whenever IdAnoAgricola
        /// changes.
        /// </summary>
        private AnoAgricolaBO anoAgricola;
        private int idFazenda;
        private int idLocalDeArmazenagem;
        private DateTime dataDaAplicacao;
        private string nomeDoAutor;
        private DateTime? dataAtualizacao;

        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                // Both the navigation property and the Id are marked modified, and the cache is
                // cleared so the next AnoAgricola read reloads the new year.
                if (idAnoAgricola != value)
                {
                    idAnoAgricola = value;
                    SetModified(Propriedades.AnoAgricola);
                    SetModified(Propriedades.IdAnoAgricola);
                    anoAgricola = null;
                }
            }
        }

        public int IdFazenda
        {
            get { return idFazenda; }
            set
            {
                if (idFazenda != value)
                {
                    idFazenda = value;
                    SetModified(Propriedades.IdFazenda);
                }
            }
        }

        public int IdLocalDeArmazenagem
        {
            get { return idLocalDeArmazenagem; }
            set
            {
                if (idLocalDeArmazenagem != value)
                {
                    idLocalDeArmazenagem = value;
                    SetModified(Propriedades.IdLocalDeArmazenagem);
                }
            }
        }

        public DateTime DataDaAplicacao
        {
            get { return dataDaAplicacao; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind is
                // not treated as a change.
                if (!DateTime.Equals(dataDaAplicacao, value))
                {
                    dataDaAplicacao = value;
                    SetModified(Propriedades.DataDaAplicacao);
                }
            }
        }

        public string NomeDoAutor
        {
            get { return nomeDoAutor; }
            set
            {
                // The static String.Equals is ordinal and accepts nulls, so null to null is no
                // change but null to an empty string is.
                if (!String.Equals(nomeDoAutor, value))
                {
                    nomeDoAutor = value;
                    SetModified(Propriedades.NomeDoAutor);
                }
            }
        }


        public DateTime? DataAtualizacao
        {
            get { return dataAtualizacao; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a value as
                // different.
                if (!Nullable.Equals(dataAtualizacao, value))
                {
                    dataAtualizacao = value;
                    SetModified(Propriedades.DataAtualizacao);
                }
            }
        }

        /// <summary>
        /// The list is created once and never replaced; add through AdicionaAplicacao so each entry
        /// gets the sheet's Id, repository and change subscription.
        /// </summary>
        public List<Aplicacao> Aplicacoes { get; } = new List<Aplicacao>();

        public List<int> IdsItensDeEstoque
        {
            get
            {
                if (Aplicacoes != null)
                {
                    // Distinct keeps the first occurrence, e.g. applications of items 5, 7 and 5
                    // give [5, 7].
                    return Aplicacoes.Select(a => a.IdItemDeEstoque).Distinct().ToList();
                }
                else
                {
                    return new List<int>();
                }
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                // Lazy load; requires repositorio to be set, and throws when the repository has no
                // year for idAnoAgricola.
                if (anoAgricola != null) return anoAgricola;
                anoAgricola = repositorio.AnosAgricolas.Consulta(idAnoAgricola);
                if (anoAgricola == null) throw new Exception("Ano agrícola não encontrado!");
                anoAgricola.Repositorio = repositorio;
                return anoAgricola;
            }
        }


        public void AdicionaAplicacao(Aplicacao aplicacao)
        {
            // On an unsaved sheet this Id is still the default, so IdFicha is refreshed later
            // through FichaChanged when the sheet raises an "Id" change.
            aplicacao.IdFicha = this.Id;
            this.Aplicacoes.Add(aplicacao);
            aplicacao.Repositorio = this.repositorio;
            // Adding the same instance twice lists it twice and subscribes it twice.
            this.PropertyChanged += aplicacao.FichaChanged;
        }

        public void AdicionaAplicacoes(IEnumerable<Aplicacao> aplicacoes)
        {
            foreach (var aplicacao in aplicacoes)
            {
                AdicionaAplicacao(aplicacao);
            }
        }

        public void RemoveAplicacoes()
        {
            // Unsubscribing before Clear stops detached applications from receiving later Id or
            // Repositorio changes of this sheet.
            foreach (var aplicacao in Aplicacoes)
            {
                this.PropertyChanged -= aplicacao.FichaChanged;
            }
            Aplicacoes.Clear();
        }


        public void Atualiza(FichaDeAplicacaoDeInsumosDTO fichaDTO)
        {
            this.DataAtualizacao = fichaDTO.DataAtualizacao;
            this.DataDaAplicacao = fichaDTO.DataDaAplicacao;
            // Setters mark a property modified only when the value actually differs, so an
            // unchanged DTO leaves these fields unmodified.
            this.IdAnoAgricola = fichaDTO.IdAnoAgricola;
            this.IdFazenda = fichaDTO.IdFazenda;
            this.IdLocalDeArmazenagem = fichaDTO.IdLocalDeArmazenagem;
            this.NomeDoAutor = fichaDTO.NomeDoAutor;
            this.TimeStamp = fichaDTO.TimeStamp;

            // Saved applications are indexed by Id before being detached so that ones already on
            // the sheet are reused and updated in place. Unsaved ones all still carry Id 0 and are
            // left out, so DTOs with Id 0 or an Id not seen before get a new Aplicacao.
            var dicApls = Aplicacoes.Where(a => a.Id != 0).ToDictionary(a => a.Id);

            RemoveAplicacoes();

            foreach (var aplicacaoDTO in fichaDTO.Aplicacoes)
            {
                // Example: the sheet holds saved Ids 3 and 4 plus one unsaved; a DTO with Ids 3
                // and 0 reuses 3, creates a new one for 0, and 4 and the unsaved one are dropped
                // because the list was cleared.
                var aplicacao = dicApls.ContainsKey(aplicacaoDTO.Id) ? dicApls[aplicacaoDTO.Id] : new Aplicacao();
                aplicacao.Area = aplicacaoDTO.Area;
                aplicacao.Dose = aplicacaoDTO.Dose;
                // This DTO value does not last, since AdicionaAplicacao below overwrites IdFicha
                // with this sheet's Id.
                aplicacao.IdFicha = aplicacaoDTO.IdFicha;
                aplicacao.IdItemDeEstoque = aplicacaoDTO.IdItemDeEstoque;
                aplicacao.IdLavoura = aplicacaoDTO.IdLavoura;
                aplicacao.QuantidadeTotal = aplicacaoDTO.QuantidadeTotal;
                aplicacao.TimeStamp = aplicacaoDTO.TimeStamp;
                AdicionaAplicacao(aplicacao);
            }
        }

        /// <summary>
        /// Appends one outgoing item per application to the stock sheet of its item, recalculates
        /// every stock sheet, and returns the events they produce; one stock sheet per item is
        /// expected.
        /// </summary>
        public List<EventoBO> BaixaEstoques(IEnumerable<FichaDeEstoqueBO> fichasDeEstoque)
        {
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            // ToDictionary throws on two stock sheets with the same IdItemDeEstoque.
            var dicFichasDeEstoque = fichasDeEstoque.ToDictionary(f => f.IdItemDeEstoque);
            foreach (var apl in this.Aplicacoes)
            {
                // Items for applications handled earlier in this loop are already appended to
                // their stock sheets when this throws.
                if (!dicFichasDeEstoque.ContainsKey(apl.IdItemDeEstoque))
                    throw new Exception(String.Format("Ficha de estoque do produto {0} não encontrada!", apl.IdItemDeEstoque));
                var ficha = dicFichasDeEstoque[apl.IdItemDeEstoque];
                // Measure and volume both use the item's own unit, with multiple 1 and one volume,
                // so QuantidadeMovimento is the application's total quantity in that unit.
                var item = new FichaDeEstoqueBO.Item
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = this.DataDaAplicacao,
                    Historico = "APLICAÇÃO NA LAVOURA " + apl.Lavoura.Descricao + " SAFRA " + AnoAgricola.AnoFormatado,
                    IdItemDeEstoque = apl.IdItemDeEstoque,
                    IdOrigem = apl.Id,
                    IdUnidadeDeMedida = ficha.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = ficha.ItemDeEstoque.IdUnidade,
                    IdUsuario = usuario.Id,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = 1,
                    NumeroDocumento = string.Format("Ficha {0}", Id),
                    Origem = "AplicacaoDeInsumos",
                    QuantidadeMovimento = apl.QuantidadeTotal,
                    Repositorio = repositorio
                };
                ficha.Itens.Add(item);
            }

            var xMsgs = new StringBuilder();
            var eventosBO = new List<EventoBO>();
            foreach (var ficha in dicFichasDeEstoque.Values)
            {
                try
                {
                    // Each sheet is recalculated even if an earlier one failed, so all errors are
                    // collected and reported together.
                    var eventos = ficha.Recalcula();
                    if (eventos.Any())
                        eventosBO.AddRange(eventos);
                }
                catch (Exception e)
                {
                    xMsgs.AppendLine(e.Message);
                }
            }
            if (xMsgs.Length > 0)
                throw new Exception(xMsgs.ToString());

            foreach (var apl in this.Aplicacoes)
            {
                // Searches the recalculated sheet for the movement written above and copies its
                // ValorMovimento into the application, which Contabiliza uses as the amount.
                var movto = dicFichasDeEstoque[apl.IdItemDeEstoque].Itens.FirstOrDefault(
                    i => i.Origem == "AplicacaoDeInsumos" && i.IdOrigem == apl.Id);
                if (movto == null)
                    throw new Exception("Movimento de estoque não encontrado!");
                apl.ValorTotal = movto.ValorMovimento;
            }

            return eventosBO;
        }

        /// <summary>
        /// Builds one accounting entry per company of the applications' fields; each entry credits
        /// the stock group accounts and debits each application to its group's cost account.
        /// </summary>
        public List<LancamentoContabilBO> Contabiliza()
        {
            var dicLancs = new Dictionary<int, LancamentoContabilBO>();

            foreach (var aplicacao in this.Aplicacoes)
            {
                LancamentoContabilBO lancto;
                // Entries are keyed by the field's company, so applications on fields of different
                // companies never share an entry.
                if (dicLancs.ContainsKey(aplicacao.Lavoura.IdEmpresa))
                {
                    lancto = dicLancs[aplicacao.Lavoura.IdEmpresa];
                }
                else
                {
                    lancto = new LancamentoContabilBO
                    {
                        DataReferencia = this.DataDaAplicacao,
                        Historico = string.Format("APLICAÇÃO DE INSUMOS EM LAVOURAS CONFORME FICHA DE APLICAÇÃO NÚMERO {0}", this.Id),
                        IdAnoAgricola = this.IdAnoAgricola,
                        IdEmpresa = aplicacao.Lavoura.IdEmpresa,
                        IdOrigem = this.Id,
                        NumeroDocumento = String.Format("Ficha {0}", this.Id),
                        Origem = "FichaDeAplicacaoDeInsumos",
                        Valor = 0m
                    };
                    dicLancs.Add(aplicacao.Lavoura.IdEmpresa, lancto);
                }


                // Credits are merged per stock group account. Example: two applications of the
                // same group in company 1 worth 100 and 50 give one credit of 150, two debits of
                // 100 and 50, and Valor 150.
                var credito = lancto.Creditos.FirstOrDefault(p => p.IdContaContabil == aplicacao.ItemDeEstoque.GrupoDeEstoque.IdContaContabil);
                if (credito == null)
                {
                    credito = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = aplicacao.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                        ValorCredito = 0m
                    };
                    lancto.AdicionaPartida(credito);
                }
                credito.ValorCredito += aplicacao.ValorTotal;
                lancto.Valor += aplicacao.ValorTotal;

                // The credit for this application is already added when this throws, but the
                // entries live only in the local dictionary and nothing is returned.
                if (!aplicacao.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                    throw new Exception("Conta de custos de " + aplicacao.ItemDeEstoque.Nome + " não parametrizada!");

                // Debits are not merged: each application gets its own debit carrying the field's
                // cost center, that center's unit and the applied quantity.
                var debito = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = aplicacao.Lavoura.IdCentroDeCusto,
                    IdUnidadeDeNegocios = aplicacao.Lavoura.CentroDeCusto.IdUnidade,
                    IdContaContabil = aplicacao.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    Quantidade = aplicacao.QuantidadeTotal,
                    ValorDebito = aplicacao.ValorTotal
                };
                lancto.AdicionaPartida(debito);
            }

            return dicLancs.Values.ToList();
        }

        /// <summary>
        /// One line of a sheet: a stock item applied to a field, with dose, area, total quantity
        /// and the value set by BaixaEstoques.
        /// </summary>
        public class Aplicacao : BasicBO
        {
            private int idFicha;
            private int idLavoura;
            private int idItemDeEstoque;
            private LavouraBO lavoura;
            private ItemDeEstoqueBO itemDeEstoque;
            private decimal dose;
            private decimal area;
            private decimal quantidadeTotal;
            private decimal valorTotal;

            public int IdFicha
            {
                get { return idFicha; }
                set
                {
                    if (idFicha != value)
                    {
                        idFicha = value;
                        SetModified(Propriedades.IdFicha);
                    }
                }
            }

            public int IdItemDeEstoque
            {
                get { return idItemDeEstoque; }
                set
                {
                    if (idItemDeEstoque != value)
                    {
                        idItemDeEstoque = value;
                        // Marks both the navigation property and the Id modified and clears the
                        // cached item so ItemDeEstoque reloads.
                        SetModified(Propriedades.ItemDeEstoque);
                        SetModified(Propriedades.IdItemDeEstoque);
                        itemDeEstoque = null;
                    }
                }
            }

            public int IdLavoura
            {
                get { return idLavoura; }
                set
                {
                    if (idLavoura != value)
                    {
                        idLavoura = value;
                        // Same pattern as IdItemDeEstoque: the cached field is cleared so Lavoura
                        // reloads for the new Id.
                        SetModified(Propriedades.Lavoura);
                        SetModified(Propriedades.IdLavoura);
                        lavoura = null;
                    }
                }
            }

            public decimal Dose
            {
                get { return dose; }
                set
                {
                    if (!decimal.Equals(dose, value))
                    {
                        dose = value;
                        SetModified(Propriedades.Dose);
                    }
                }
            }

            public decimal Area
            {
                get { return area; }
                set
                {
                    if (!decimal.Equals(area, value))
                    {
                        area = value;
                        SetModified(Propriedades.Area);
                    }
                }
            }

            public decimal QuantidadeTotal
            {
                get { return quantidadeTotal; }
                set
                {
                    if (!decimal.Equals(quantidadeTotal, value))
                    {
                        quantidadeTotal = value;
                        SetModified(Propriedades.QuantidadeTotal);
                    }
                }
            }

            public decimal ValorTotal
            {
                get { return valorTotal; }
                set
                {
                    if (!decimal.Equals(valorTotal, value))
                    {
                        valorTotal = value;
                        SetModified(Propriedades.ValorTotal);
                    }
                }
            }
            /// <summary>
            /// Lazy load through repositorio; throws when the field is not found. Used for company,
            /// cost center and stock history text.
            /// </summary>
            public LavouraBO Lavoura
            {
                get
                {
                    if (lavoura != null) return lavoura;
                    lavoura = repositorio.Lavouras.Consulta(idLavoura);
                    if (lavoura == null) throw new Exception("Lavoura não encontrada!");
                    lavoura.Repositorio = repositorio;
                    return lavoura;
                }
            }
            /// <summary>
            /// Lazy load through repositorio; throws when the item is not found. Contabiliza reads
            /// the stock group accounts from it.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null) return itemDeEstoque;
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
                    if (itemDeEstoque == null) throw new Exception("Item de estoque não encontrado!");
                    itemDeEstoque.Repositorio = repositorio;
                    return itemDeEstoque;
                }
            }

            /// <summary>
            /// Handler attached by AdicionaAplicacao; sender is the owning sheet, and only "Id" and
            /// "Repositorio" changes are copied down, all others are ignored.
            /// </summary>
            public void FichaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdFicha = (sender as FichaDeAplicacaoDeInsumosBO).Id;
                        break;
                    case "Repositorio":
                        this.repositorio = (sender as FichaDeAplicacaoDeInsumosBO).Repositorio;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Turns mobile application records into new, unsaved sheets, one per distinct header.
    /// </summary>
    public class FichaDeAplicacaoDeInsumosFactory
    {
        /// <summary>
        /// Applications are inner-joined to their fields, so records whose field is not returned by
        /// ListaLavouras are left out of every sheet.
        /// </summary>
        public List<FichaDeAplicacaoDeInsumosBO> CriaFichas(IRepositorio repositorio, IEnumerable<AplicacaoDeInsumoMDTO> aplicacoes)
        {
            var fichas = new List<FichaDeAplicacaoDeInsumosBO>();

            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            // Fails before any lookup, since the user's name becomes the author of every sheet.
            if (usuario == null) throw new Exception("Usuário não encontrado!");

            var idLavouras = aplicacoes.Select(a => a.IdLavoura).Distinct().ToList();
            var lavouras = repositorio.Lavouras.ListaLavouras(idLavouras);

            // The key also holds Safra, which the sheet does not store: two crops of the same
            // year, farm, date and location give two sheets with identical headers. Data is
            // compared to the tick, so different times on one day also split groups.
            var grupos = aplicacoes.Join(lavouras, a => a.IdLavoura, l => l.Id,
                (aplicacao, lavoura) =>
                new
                {
                    aplicacao.Area,
                    aplicacao.Data,
                    aplicacao.Dose,
                    aplicacao.IdItemDeEstoque,
                    aplicacao.IdLavoura,
                    aplicacao.IdLocalDeArmazenagem,
                    aplicacao.QuantidadeTotal,
                    lavoura.IdAnoAgricola,
                    lavoura.Safra,
                    lavoura.IdFazenda
                }).ToLookup(a => new {
                    a.Data,
                    a.IdAnoAgricola,
                    a.Safra,
                    a.IdFazenda,
                    a.IdLocalDeArmazenagem
                });

            foreach (var grupo in grupos)
            {
                var fichaBO = new FichaDeAplicacaoDeInsumosBO
                {
                    DataAtualizacao = DateTime.Today,
                    DataDaAplicacao = grupo.Key.Data,
                    IdAnoAgricola = grupo.Key.IdAnoAgricola,
                    IdFazenda = grupo.Key.IdFazenda,
                    IdLocalDeArmazenagem = grupo.Key.IdLocalDeArmazenagem,
                    NomeDoAutor = usuario.Nome,
                    Repositorio = repositorio
                };
                fichas.Add(fichaBO);
                foreach (var apl in grupo)
                {
                    var aplicacaoBO = new FichaDeAplicacaoDeInsumosBO.Aplicacao
                    {
                        Area = apl.Area,
                        Dose = apl.Dose,
                        IdItemDeEstoque = apl.IdItemDeEstoque,
                        IdLavoura = apl.IdLavoura,
                        QuantidadeTotal = apl.QuantidadeTotal
                    };
                    // The sheet is unsaved here, so each application starts with IdFicha at the
                    // sheet's default Id until an "Id" change reaches FichaChanged.
                    fichaBO.AdicionaAplicacao(aplicacaoBO);
                }
            }
            return fichas;
        }
    }
}
