/*
 * The tests run against the score server that Visita starts for each test, with three players and
 * ana signed in. Semear seeds runs through the same ServerConnection requests the game uses, each
 * run to completion by Pedir. The race then plays through the scripts, and the server is queried
 * afterwards to see what the game stored.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scores, ghosts, challenges and the ranking, through the game's scripts and ServerConnection.</summary>
public class TesteOnline : Visita
{
    /// <summary>A finished run of the player's, sent as the game sends it.</summary>
    static void Semear(int userId, float score)
    {
        // The server returns the new row's id as text. The update sends a third and two thirds of
        // the score as subtimes, and the ghost has five frames.
        string linha = null;
        Pedir(ServerConnection.CreateScoreRow(userId, 1, (r, e) => linha = r));
        int id = int.Parse(linha);
        Pedir(ServerConnection.UpdateScoreRow(userId, id, score / 3, score * 2 / 3, score, (r, e) => Assert.Null(e)));
        ReplayObject[] frames = Enumerable.Range(0, 5).Select(i => new ReplayObject { p = new Vector3(i, 0, i) }).ToArray();
        Pedir(ServerConnection.SetGhost(userId, id, 0.5f, frames, p => { }, (r, e) => Assert.Null(e)));
    }

    [Fact]
    public void FinishedRaceKeepsItsRowUploadsItsGhostAndShowsItsPosition()
    {
        // bia's seeded row takes the first id, so the row for ana's run, which exists by 16 s,
        // gets id 2.
        Semear(2, 30);
        Roteiro(Jogar);
        Correr(14.5f);
        Ate(16);
        Assert.Equal(2, Recorder.scoreId);
        Ate(49);
        // ana's 32.28 s comes behind bia's 30 s, so the position shown is 2. The upload bar is
        // drawn, and the recorder is unlocked once the upload ends.
        Assert.Contains("\"2\"", GUI.drawn);
        Assert.Contains("[finalUploadBarra]", GUI.drawn);
        Assert.False(Recorder.locked);

        string ranking = null, estatistica = null, nome = null;
        Pedir(ServerConnection.GetUserName(2, (r, e) => nome = r));
        Assert.Equal("bia", nome);
        byte[] ghost = null;
        Pedir(ServerConnection.GetRanking((r, e) => ranking = r));
        Pedir(ServerConnection.GetStats("ana", (r, e) => estatistica = r));
        Pedir(ServerConnection.GetReplay(1, (r, e) => ghost = r));
        // The ranking puts bia's 30 before ana's 32.28.
        Assert.Matches(@"^bia;30;1;ana;32\.28\d*;0$", ranking);
        Assert.StartsWith("2;32.", estatistica);
        // The stored ghost has an 8-byte header that begins with the total time as a float,
        // followed by 140 bytes per frame.
        Assert.Equal(Script<Recorder>("Car").totalTime, BitConverter.ToSingle(ghost, 0));
        Assert.Equal(8 + 140 * Globais.ghostReplay.Length, ghost.Length);
    }

    [Fact]
    public void ChallengeByNameBringsThatPlayersGhostIntoTheRace()
    {
        Semear(2, 30);
        // Clicking the name field pauses the game with timeScale 0 while it has focus.
        Roteiro(Jogar, "13 click 919 20", "13.1 screen");
        Assert.True(Script<GUIJogo>("Main Camera").foco);
        Assert.Equal(0, Time.timeScale);
        int cargas = 0;
        Engine.levelLoaded += (n, nome) => cargas++;
        // Entering bia's name loads the level once, resumes time and brings in bia's seeded ghost
        // of 30 s and five frames. Its first subscore is -1.
        Roteiro("13.2 type bia", "13.3 key return", "13.5 mouse 0 0");
        Assert.Equal(1, cargas);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("bia", Globais.ghostName);
        Assert.Equal(30, Recorder.ghostScore);
        Assert.Equal(5, Globais.ghostReplay.Length);
        Assert.Equal(-1, Globais.ghostSubscore1);
    }

    [Fact]
    public void EnterOnTheGhostsOwnNameShowsTheRankingUntilClosed()
    {
        Semear(2, 30);
        Semear(1, 40);
        // The first enter, on ana, loads ana's ghost. The second enter at 22 s, on the ghost's own
        // name, opens the ranking instead and keeps the game paused.
        Roteiro(Jogar, "13 click 919 20", "13.2 type ana", "13.3 key return", "22 click 919 20", "22.2 key return", "22.3 mouse 0 0");
        Assert.Equal("ana", Globais.ghostName);
        string[] tela = GUI.drawn.ToArray();
        int bia = Array.IndexOf(tela, "\"bia\""), ana = Array.IndexOf(tela, "\"ana\"");
        Assert.True(bia > 0 && ana > bia);
        // bia comes before ana in the ranking, and bia's time is drawn right after her name.
        Assert.Equal("\"00:30.000\"", tela[bia + 1]);
        Assert.Equal(0, Time.timeScale);
        // The close click removes the ranking lines and resumes time.
        Roteiro("22.4 click 851 90", "22.5 mouse 0 0");
        Assert.DoesNotContain("[rankingLinha]", GUI.drawn);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NameWithNoGhostFallsBackToThePlayersOwn()
    {
        Semear(1, 40);
        // zeca has no stored ghost, so the player's own 40 s run is used instead.
        Roteiro(Jogar, "13 click 919 20", "13.2 type zeca", "13.3 key return", "13.5 mouse 0 0");
        Assert.Equal("ana", Globais.ghostName);
        Assert.Equal(40, Recorder.ghostScore);
        Assert.Equal(5, Globais.ghostReplay.Length);
    }

    [Fact]
    public void ServerOutOfReachShowsTheErrorScreenWithItsHomeButton()
    {
        // The servlet is pointed at a port with nothing listening.
        ServerConnection.servlet = "http://127.0.0.1:" + Host.PortaLivre() + "/Score";
        Roteiro(Jogar);
        Correr(13);
        Ate(14);
        // By 14 s the failed request has switched the game to the error state with its warning.
        Assert.Equal(Globais.ERRO, Globais.estado);
        Assert.Contains("[aviso]", GUI.drawn);
        // The button on the error screen goes back to car selection and resets the state to
        // LOADING.
        Roteiro("14.5 click 512 102", "14.6 mouse 0 0");
        Assert.Equal("SelectCar", Application.loadedLevelName);
        Assert.Equal(Globais.LOADING, Globais.estado);
    }
}
