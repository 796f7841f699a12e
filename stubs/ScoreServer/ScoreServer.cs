// Stand-in for the game's score server, the servlet that ServerConnection talks to. It listens on
// 127.0.0.1 at a port it is given, keeps every score row in memory, and answers only from what it
// was sent. Its players (id=name pairs) come from its arguments, as the site's sign-in hands them in.
// The request signature ("manjento") is not checked: this stand-in has no secret key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Answers each request on a background thread. Atender reads the body, then, under a lock on the
/// rows, Responder finds the caller by userId or else by a matching userName, picks that caller's
/// row named by scoreId, and switches on action. An unknown action, or an update or setGhost with
/// no such row, gives status 400 with an empty body. Row ids count from 1 in creation order.
/// getBestReplay with no ghost sends score -1, interval 0 and no frames.
/// </summary>
public class ScoreServer
{
    class Linha
    {
        public int id, userId, carId;
        public float subscore1 = -1, subscore2 = -1, score = -1, intervalo;
        public byte[] frames;
    }

    readonly HttpListener ouvinte = new HttpListener();
    readonly Dictionary<int, string> jogadores;
    readonly List<Linha> linhas = new List<Linha>();

    /// <summary>The address to give ServerConnection.servlet.</summary>
    public readonly string servlet;

    public ScoreServer(int port, IDictionary<int, string> players)
    {
        jogadores = new Dictionary<int, string>(players);
        servlet = "http://127.0.0.1:" + port + "/Score";
        ouvinte.Prefixes.Add("http://127.0.0.1:" + port + "/");
        ouvinte.Start();
        new Thread(Ouvir) { IsBackground = true }.Start();
    }

    /// <summary>Players as "id=name" arguments.</summary>
    public static Dictionary<int, string> Players(IEnumerable<string> args) => args
        .Select(a => a.Split('=', 2)).ToDictionary(p => int.Parse(p[0], CultureInfo.InvariantCulture), p => p[1]);

    public static void Main(string[] args)
    {
        ScoreServer s = new ScoreServer(int.Parse(args[0], CultureInfo.InvariantCulture), Players(args.Skip(1)));
        Console.WriteLine("score server at " + s.servlet);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop() => ouvinte.Close();

    void Ouvir()
    {
        while (ouvinte.IsListening)
        {
            try
            {
                Atender(ouvinte.GetContext());
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // stopped, or the client went away
            }
        }
    }

    void Atender(HttpListenerContext c)
    {
        HttpListenerRequest r = c.Request;
        MemoryStream corpo = new MemoryStream();
        r.InputStream.CopyTo(corpo);
        Func<string, string> campo = n => r.QueryString[n] ?? r.Headers[n];
        byte[] resposta;
        lock (linhas)
            resposta = Responder(campo, corpo.ToArray());
        c.Response.StatusCode = resposta == null ? 400 : 200;
        c.Response.OutputStream.Write(resposta ?? new byte[0]);
        c.Response.Close();
    }

    static float Numero(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static string Texto(float f) => f.ToString(CultureInfo.InvariantCulture);

    byte[] Responder(Func<string, string> campo, byte[] corpo)
    {
        int? usuario = campo("userId") != null ? int.Parse(campo("userId"), CultureInfo.InvariantCulture)
            : jogadores.Where(j => j.Value == campo("userName")).Select(j => (int?)j.Key).FirstOrDefault();
        Linha linha = campo("scoreId") == null ? null
            : linhas.FirstOrDefault(l => l.id == int.Parse(campo("scoreId"), CultureInfo.InvariantCulture) && l.userId == usuario);
        switch (campo("action"))
        {
            case "createScoreRow":
                linha = new Linha { id = linhas.Count + 1, userId = usuario.Value, carId = int.Parse(campo("carId"), CultureInfo.InvariantCulture) };
                linhas.Add(linha);
                return Encoding.UTF8.GetBytes(linha.id.ToString(CultureInfo.InvariantCulture));
            case "updateScoreRow" when linha != null:
                linha.subscore1 = Numero(campo("subscore1"));
                linha.subscore2 = Numero(campo("subscore2"));
                linha.score = Numero(campo("score"));
                return Encoding.UTF8.GetBytes(linha.id.ToString(CultureInfo.InvariantCulture));
            case "setGhost" when linha != null:
                linha.intervalo = Numero(campo("replayInterval"));
                linha.frames = corpo;
                return Encoding.UTF8.GetBytes(Estatistica(linha.userId));
            case "getUserName":
                return Encoding.UTF8.GetBytes(jogadores.GetValueOrDefault(usuario ?? -1, ""));
            case "getStats":
                return Encoding.UTF8.GetBytes(usuario == null ? "" : Estatistica(usuario.Value));
            case "getBestReplay":
                Linha ghost = linhas.Where(l => l.userId == usuario && l.frames != null && l.score >= 0).OrderBy(l => l.score).FirstOrDefault();
                MemoryStream m = new MemoryStream();
                m.Write(BitConverter.GetBytes(ghost?.score ?? -1f));
                m.Write(BitConverter.GetBytes(ghost?.intervalo ?? 0f));
                m.Write(ghost?.frames ?? new byte[0]);
                return m.ToArray();
            case "getRanking":
                return Encoding.UTF8.GetBytes(string.Join(";", Ranking().Select(l => jogadores.GetValueOrDefault(l.userId, "") + ";" + Texto(l.score) + ";" + l.carId)));
        }
        return null;
    }

    /// <summary>Each player's best row with a time, fastest first.</summary>
    IEnumerable<Linha> Ranking() => linhas.Where(l => l.score >= 0).GroupBy(l => l.userId)
        .Select(g => g.OrderBy(l => l.score).First()).OrderBy(l => l.score);

    /// <summary>"position;time" of the player's best in the ranking; empty with no time yet.</summary>
    string Estatistica(int userId)
    {
        List<Linha> ranking = Ranking().ToList();
        int i = ranking.FindIndex(l => l.userId == userId);
        return i < 0 ? "" : (i + 1) + ";" + Texto(ranking[i].score);
    }
}
