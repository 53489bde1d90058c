using Domain.bo;

namespace Domain.Estoques
{
    /// <summary>
    /// A stock group: its stock account and the cost account its products are charged to.
    /// </summary>
    public class GrupoDeEstoqueBO : BasicBO
    {
        public int IdContaContabil { get; set; }
        public int? IdCustoDespesa { get; set; }
    }
}
