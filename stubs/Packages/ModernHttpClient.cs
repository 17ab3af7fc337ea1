// Stand-in for the ModernHttpClient package: the platform's own HTTP handler.
namespace ModernHttpClient
{
    public class NativeMessageHandler : System.Net.Http.HttpClientHandler
    {
    }
}
