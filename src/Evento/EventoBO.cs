using Domain.bo;

namespace Domain.Evento
{
    /// <summary>
    /// Tells the origin of a stock movement whose value changed, so that it can be posted again.
    /// </summary>
    public class EventoBO : BasicBO
    {
        public string Origem { get; set; }
        public int IdOrigem { get; set; }
    }
}
