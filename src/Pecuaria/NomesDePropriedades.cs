namespace Domain.Pecuaria
{
    /// <summary>
    /// The names that PropertyChanged carries, each equal to its property's name.
    /// </summary>
    public static class NomesDePropriedades
    {
        public const string IdAnimal = "IdAnimal";
        public const string DataDaCobertura = "DataDaCobertura";
        public const string NomeDoTouro = "NomeDoTouro";
        public const string IdPesagemVacinacao = "IdPesagemVacinacao";
    }
}
