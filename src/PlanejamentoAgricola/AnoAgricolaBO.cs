/*
 * A crop year whose AnoFormatado appears in stock withdrawal histories.
 */
using Domain.bo;

namespace Domain.PlanejamentoAgricola
{
    public class AnoAgricolaBO : BasicBO
    {
        public string AnoFormatado { get; set; }
    }
}
