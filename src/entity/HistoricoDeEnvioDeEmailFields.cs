namespace Domain.entity
{
    /// <summary>
    /// The names that PropertyChanged carries, each equal to its property's name.
    /// </summary>
    public static class HistoricoDeEnvioDeEmailFields
    {
        public const string Id = "Id";
        public const string TimeStamp = "TimeStamp";
        public const string IdUsuario = "IdUsuario";
        public const string IdObjeto = "IdObjeto";
        public const string NomeDoUsuario = "NomeDoUsuario";
        public const string Classe = "Classe";
        public const string Email = "Email";
    }
}
