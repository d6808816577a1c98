namespace Welmetro.CrossCutting
{
    /// <summary>
    /// Every DAL call reads DefaultConnection, so it must be set before the first query.
    /// </summary>
    public static class AppSettings
    {
        // Cadena de conexión, la asigna el programa que inicia (API)
        public static string DefaultConnection { get; set; }
    }
}
