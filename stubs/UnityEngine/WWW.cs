// Stand-in for Unity: WWW, doing real HTTP (GET, or POST with a body and headers). Requests go out
// one after another in the order they were made, and the frame that made them waits for their
// answers, so a reply always arrives at the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        static Task fila = Task.CompletedTask;
        static readonly List<Task> pendentes = new List<Task>();
        volatile bool feito;
        byte[] resposta = new byte[0];
        string erro;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            HttpRequestMessage pedido = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                pedido.Content = new ByteArrayContent(postData);
                pedido.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                foreach (DictionaryEntry h in headers)
                    if ((string)h.Key == "Content-Type")
                        pedido.Content.Headers.ContentType = MediaTypeHeaderValue.Parse((string)h.Value);
                    else
                        pedido.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
            }
            fila = fila.ContinueWith(_ => Enviar(pedido)).Unwrap();
            pendentes.Add(fila);
        }

        async Task Enviar(HttpRequestMessage pedido)
        {
            try
            {
                HttpResponseMessage r = await cliente.SendAsync(pedido);
                resposta = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode)
                    erro = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                erro = e.Message;
            }
            feito = true;
        }

        internal static void EsperarTodos()
        {
            Task.WaitAll(pendentes.ToArray());
            pendentes.Clear();
        }

        public bool isDone => feito;
        /// <summary>
        /// Only 0 or 1 here, while Unity's WWW reports fractions in between as the download runs.
        /// </summary>
        public float progress => feito ? 1 : 0;
        public string error => feito ? erro : null;
        public byte[] bytes => resposta;
        public string data => Encoding.UTF8.GetString(resposta);

        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }
}
