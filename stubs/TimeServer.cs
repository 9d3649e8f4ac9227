// Small working replacement for the maker's time endpoint (PostRequest.getCurrenTime):
// an HttpListener on 127.0.0.1 at the port its caller picks, answering each GET with
// code 200 and the current time in milliseconds since 1970, computed at each request.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Stubs
{
    public class TimeServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public TimeServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                long ms = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                byte[] body = Encoding.UTF8.GetBytes("{\"code\":200,\"status\":\"success\",\"msg\":\"ok\",\"data\":{\"time\":\"" + ms + "\"}}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
