namespace JALBEREX.Common
{
    /// <summary>
    /// Fixed parameters of the application.
    /// </summary>
    public static class ParametroHelper
    {
        /// <summary>
        /// Branch code (cd_filial of settings.xml) whose data comes through the web API instead of
        /// the local database.
        /// </summary>
        public const int FILIAL_WEBSERVICE = 999;
    }
}
