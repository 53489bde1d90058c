using Domain.bo;
using Domain.ContabilidadeGerencial;

namespace Domain.PlanejamentoAgricola
{
    /// <summary>
    /// A crop field of one company, crop year, season and farm.
    /// </summary>
    public class LavouraBO : BasicBO
    {
        public string Descricao { get; set; }
        public int IdEmpresa { get; set; }
        public int IdCentroDeCusto { get; set; }
        public CentroDeCustoBO CentroDeCusto { get; set; }
        public int IdAnoAgricola { get; set; }
        public string Safra { get; set; }
        public int IdFazenda { get; set; }
    }
}
