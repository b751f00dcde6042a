namespace JALBEREX.Api.Client.Proxy
{
    public class AutomacaoProxy : ClientBase
    {
        public AutomacaoProxy() : base($"{ClientConfig.BASEURL}automacao") { }
    }
}
