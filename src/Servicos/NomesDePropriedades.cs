namespace Domain.Servicos
{
    /// <summary>
    /// The names that PropertyChanged carries, each equal to its property's name.
    /// </summary>
    public static class NomesDePropriedades
    {
        public const string IdEmpresa = "IdEmpresa";
        public const string TipoDeNota = "TipoDeNota";
        public const string Serie = "Serie";
        public const string NumeroDaUltimaNota = "NumeroDaUltimaNota";
        public const string NumeroDoUltimoRPS = "NumeroDoUltimoRPS";
        public const string NumeroDoUltimoLoteDeRPS = "NumeroDoUltimoLoteDeRPS";
        public const string Codigo = "Codigo";
        public const string Descricao = "Descricao";
    }
}
