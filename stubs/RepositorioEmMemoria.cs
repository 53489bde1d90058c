// Stand-in for the program's data layer: an in-memory IRepositorio for the example and the tests.
// It keeps in lists the records it is given and answers each look-up from them; null when absent.
using System.Collections.Generic;
using System.Linq;
using Domain.Administracao;
using Domain.Estoques;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;

namespace Stubs
{
    public class RepositorioEmMemoria : IRepositorio, IRepositorioAnosAgricolas, IRepositorioLavouras,
        IRepositorioItensDeEstoque, IRepositorioUsuarios
    {
        public UsuarioBO UsuarioDaSessao { get; set; }
        public List<AnoAgricolaBO> AnosAgricolasCadastrados { get; } = new List<AnoAgricolaBO>();
        public List<LavouraBO> LavourasCadastradas { get; } = new List<LavouraBO>();
        public List<ItemDeEstoqueBO> ItensCadastrados { get; } = new List<ItemDeEstoqueBO>();

        public IRepositorioAnosAgricolas AnosAgricolas => this;
        public IRepositorioLavouras Lavouras => this;
        public IRepositorioItensDeEstoque ItensDeEstoque => this;
        public IRepositorioUsuarios Usuarios => this;

        AnoAgricolaBO IRepositorioAnosAgricolas.Consulta(int id) => AnosAgricolasCadastrados.FirstOrDefault(a => a.Id == id);

        LavouraBO IRepositorioLavouras.Consulta(int id) => LavourasCadastradas.FirstOrDefault(l => l.Id == id);

        public List<LavouraBO> ListaLavouras(IEnumerable<int> ids) => LavourasCadastradas.Where(l => ids.Contains(l.Id)).ToList();

        ItemDeEstoqueBO IRepositorioItensDeEstoque.Consulta(int id) => ItensCadastrados.FirstOrDefault(i => i.Id == id);

        public UsuarioBO ConsultaUsuarioDaSessao() => UsuarioDaSessao;
    }
}
