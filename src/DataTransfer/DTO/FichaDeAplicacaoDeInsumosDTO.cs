/*
 * Carries an edited sheet: its header fields and its application lines. In Atualiza, as the tests
 * show, a line whose Id matches an application on the sheet keeps that object and updates it. A
 * line with Id 0 adds a new application, and applications left out of the list are removed.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// An input application sheet as the client sends it to FichaDeAplicacaoDeInsumosBO.Atualiza.
    /// </summary>
    public class FichaDeAplicacaoDeInsumosDTO
    {
        public DateTime? DataAtualizacao { get; set; }
        public DateTime DataDaAplicacao { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdFazenda { get; set; }
        public int IdLocalDeArmazenagem { get; set; }
        public string NomeDoAutor { get; set; }
        public byte[] TimeStamp { get; set; }
        /// <summary>
        /// Starts empty so callers can Add lines directly, as the tests do.
        /// </summary>
        public List<AplicacaoDTO> Aplicacoes { get; set; } = new List<AplicacaoDTO>();

        public class AplicacaoDTO
        {
            public int Id { get; set; }
            public decimal Area { get; set; }
            public decimal Dose { get; set; }
            public int IdFicha { get; set; }
            public int IdItemDeEstoque { get; set; }
            public int IdLavoura { get; set; }
            public decimal QuantidadeTotal { get; set; }
            public byte[] TimeStamp { get; set; }
        }
    }
}
