using System;

namespace MobileDataTransfer
{
    /// <summary>
    /// One input application recorded on a mobile device.
    /// </summary>
    public class AplicacaoDeInsumoMDTO
    {
        public decimal Area { get; set; }
        public DateTime Data { get; set; }
        public decimal Dose { get; set; }
        public int IdItemDeEstoque { get; set; }
        public int IdLavoura { get; set; }
        public int IdLocalDeArmazenagem { get; set; }
        public decimal QuantidadeTotal { get; set; }
    }
}
