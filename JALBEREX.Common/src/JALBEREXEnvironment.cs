namespace JALBEREX.Common
{
    /// <summary>
    /// Session data passed to the repositories: current screen, user and app version.
    /// </summary>
    public class JALBEREXEnvironment
    {
        public string ViewName { get; set; }
        public string CdUsuario { get; set; }
        public string NmUsuario { get; set; }
        public string ClientVersion { get; set; }
    }
}
