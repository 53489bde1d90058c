namespace Domain.entity
{
    /// <summary>
    /// The names that PropertyChanged carries, each equal to its property's name.
    /// </summary>
    public static class PropertyNames
    {
        public const string Id = "Id";
        public const string TimeStamp = "TimeStamp";
        public const string Nome = "Nome";
        public const string DiasInicial = "DiasInicial";
        public const string DiasFinal = "DiasFinal";
    }
}
