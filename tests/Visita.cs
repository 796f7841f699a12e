using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh visit, driven as the host drives it: the game's statics as at load, a score
/// server of its own with three players, ana signed in, and level 0 loaded.
/// </summary>
public abstract class Visita : IDisposable
{
    // With the first car: "Game" loads at 5.5 s, the car is free from 13 s, three laps end by 48 s
    public const string Jogar = "5 click 970 546";
    public const string Reprisar = "50 click 609 513";
    static readonly (FieldInfo, object)[] inicio = typeof(Globais).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();
    protected ScoreServer servidor = new ScoreServer(Host.PortaLivre(), new Dictionary<int, string> { [1] = "ana", [2] = "bia", [3] = "zeca" });

    protected Visita()
    {
        foreach ((FieldInfo campo, object valor) in inicio)
            campo.SetValue(null, valor);
        ServerConnection.servlet = servidor.servlet;
        Globais.userId = 1;
        Globais.userName = "ana";
        Host.Iniciar(TextWriter.Null);
    }

    public void Dispose()
    {
        servidor.Stop();
        Assert.Empty(Engine.exceptions);
    }

    protected static void Roteiro(params string[] linhas) => Host.Executar(linhas, TextWriter.Null);

    /// <summary>Throttle and the steady turn round the ring, from the given second.</summary>
    protected static void Correr(float inicio) => Roteiro($"{inicio} axis Vertical 1", $"{inicio} axis Horizontal 0.5");

    protected static void Ate(float segundos) => Roteiro($"{segundos} mouse 0 0");

    protected static T Script<T>(string objeto) => GameObject.Find(objeto).GetComponent<T>();

    /// <summary>Runs one of ServerConnection's requests to its callback, outside any scene.</summary>
    protected static void Pedir(IEnumerator pedido)
    {
        while (pedido.MoveNext())
            Thread.Sleep(1);
    }
}
