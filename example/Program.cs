// The host: does the engine's part for the game. It registers the three scenes, loads level 0 and
// runs frames of 1/60 s, playing a script of "<seconds> <action>" lines (seconds of frames run, which
// the game's time scale does not slow). It starts the stand-in score server on this machine unless
// --servlet names another, and signs in the first of its players, as the hosting page would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class Host
{
    public const float Quadro = 1 / 60f;

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: Host SCRIPT [ID=NAME ...] [--servlet URL]");
            return 2;
        }
        int i = Array.IndexOf(args, "--servlet");
        Dictionary<int, string> jogadores = ScoreServer.Players(args.Skip(1).Where(a => a.Contains('=')));
        if (jogadores.Count == 0)
            jogadores[1] = "jogador";
        ServerConnection.servlet = i > 0 ? args[i + 1] : new ScoreServer(PortaLivre(), jogadores).servlet;
        Globais.userId = jogadores.Keys.First();
        Globais.userName = jogadores[Globais.userId];
        Iniciar(Console.Out);
        Executar(File.ReadAllLines(args[0]), Console.Out);
        return 0;
    }

    public static int PortaLivre()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int porta = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return porta;
    }

    /// <summary>Registers the scenes and loads level 0, printing each level load.</summary>
    public static void Iniciar(TextWriter saida)
    {
        Engine.Reset();
        Cenas.Registrar();
        Engine.levelLoaded = (n, nome) => saida.WriteLine($"[{Time.realtimeSinceStartup:0.00}] level {n} \"{nome}\"");
        Application.LoadLevel(0);
        Engine.Frame(0);
    }

    /// <summary>Plays the script, from the frames already run, to its end or to quit.</summary>
    public static void Executar(IEnumerable<string> roteiro, TextWriter saida)
    {
        foreach (string linha in roteiro.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
        {
            string[] partes = linha.Split(' ', 2);
            float quando = float.Parse(partes[0], CultureInfo.InvariantCulture);
            while (Time.realtimeSinceStartup + Quadro / 2 < quando)
                Engine.Frame(Quadro);
            if (!Agir(partes[1], saida))
                return;
        }
    }

    static bool Agir(string acao, TextWriter saida)
    {
        string[] p = acao.Split(' ');
        Func<int, float> numero = k => float.Parse(p[k], CultureInfo.InvariantCulture);
        switch (p[0])
        {
            case "axis":
                Input.SetAxis(p[1], numero(2));
                break;
            case "key":
                Input.PressKeys(acao.Substring(4).Split('+'));
                break;
            case "mouse":
                Input.MoveMouse(numero(1), numero(2));
                break;
            case "click":
                Input.Click(numero(1), numero(2));
                break;
            case "type":
                Input.Type(acao.Substring(5));
                break;
            case "user":
                Globais.userId = (int)numero(1);
                Globais.userName = p[2];
                break;
            case "screen":
                Tela(saida);
                break;
            case "quit":
                return false;
            default:
                throw new FormatException("unknown action: " + acao);
        }
        return true;
    }

    /// <summary>Prints the scene, what the last GUI pass drew, the sounds played since the last print and the car.</summary>
    static void Tela(TextWriter saida)
    {
        saida.WriteLine($"[{Time.realtimeSinceStartup:0.00}] screen: level {Application.loadedLevel} \"{Application.loadedLevelName}\"");
        saida.WriteLine("  gui: " + string.Join(" ", GUI.drawn));
        saida.WriteLine("  sounds: " + string.Join(" ", AudioSource.played) + (AudioListener.pause ? " (paused)" : ""));
        AudioSource.played.Clear();
        GameObject carro = GameObject.Find("Car");
        if (carro)
            saida.WriteLine($"  car: at {carro.transform.position} speed {((Car)carro.GetComponent("Car")).motorSpeed:0.0}");
    }
}
