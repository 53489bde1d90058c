/*
 * A user; the session user's Nome becomes each sheet's author.
 */
using Domain.bo;

namespace Domain.Administracao
{
    public class UsuarioBO : BasicBO
    {
        public string Nome { get; set; }
    }
}
