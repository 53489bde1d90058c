using System.Collections.Generic;
using Domain.Administracao;
using Domain.Estoques;
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    /// <summary>
    /// The data layer, handed in by the library's caller. A look-up returns null when nothing is found.
    /// </summary>
    public interface IRepositorio
    {
        IRepositorioAnosAgricolas AnosAgricolas { get; }
        IRepositorioLavouras Lavouras { get; }
        IRepositorioItensDeEstoque ItensDeEstoque { get; }
        IRepositorioUsuarios Usuarios { get; }
    }

    public interface IRepositorioAnosAgricolas
    {
        AnoAgricolaBO Consulta(int id);
    }

    public interface IRepositorioLavouras
    {
        LavouraBO Consulta(int id);
        List<LavouraBO> ListaLavouras(IEnumerable<int> ids);
    }

    public interface IRepositorioItensDeEstoque
    {
        ItemDeEstoqueBO Consulta(int id);
    }

    public interface IRepositorioUsuarios
    {
        UsuarioBO ConsultaUsuarioDaSessao();
    }
}
