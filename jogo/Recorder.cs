/*
 * Records the player's car during a run and manages the ghost that the Replay component shows.
 * StartRecording resets the timers, starts the ghost playback and asks the server for a score row.
 * FixedUpdate then samples body and wheel poses every currentInterval seconds. SetSubscore stores
 * the lap split times. FinishRecording takes a last sample and uploads the times. If the run beat
 * the ghost, it also makes the run the new ghost, both in Globais and on the server. The static
 * fields and Globais carry the ghost and score state between scene loads, and each server callback
 * sets Globais.estado to ERRO when it fails.
 */
using System;
using System.IO;
using System.Globalization;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Samples the car's body and wheel poses at a fixed interval during a run and keeps the fastest
/// run as the ghost.
/// </summary>
[Serializable]
public class Recorder : MonoBehaviour
{
    /// <summary>
    /// Stays null until StartRecording creates it, and FixedUpdate records nothing while it is
    /// null.
    /// </summary>
    private Array transformArray = null;
    /// <summary>
    /// Seconds between samples, so 0.1 gives about ten per second. SetGhost and ReplayCallback
    /// overwrite it with the ghost's interval, and StartRecording copies it into currentInterval,
    /// so a new recording is spaced like the loaded ghost.
    /// </summary>
    public float updateInterval = 0.1f;
    private float currentInterval;
    /// <summary>
    /// Counts down to the next sample. Setting it to 0 makes the next FixedUpdate sample at once.
    /// </summary>
    private float timeleft;
    public float firstTime;
    public float secondTime;
    public float thirdTime;
    public float totalTime;
    public GUIJogo menu;
    public bool resetXForm = false;
    /// <summary>
    /// After this many seconds no more samples are stored, but totalTime keeps counting.
    /// </summary>
    public float timeLimit = 120f;

    /// <summary>
    /// For these statics, -1 means no best time or no ghost. For ghostScore, -2 (set by
    /// WaitForGhost) means a ghost is being fetched. FinishRecording replaces the ghost on -1 and
    /// never replaces it on -2.
    /// </summary>
    public static float bestTime = -1;
    public static float ghostScore = -1;
    public static float ghostSubscore1 = -1;
    public static float ghostSubscore2 = -1;
    public static int ghostCarId = -1;

    /// <summary>
    /// The server's id for this run, filled in by CreateScoreRowCallback and used later by
    /// UpdateScoreRow and SetGhost. It stays -1 until the reply arrives.
    /// </summary>
    public static int scoreId = -1;
    /// <summary>
    /// Set to true by FinishRecording and cleared only when UpdateScoreRowCallback gets a non-empty
    /// reply.
    /// </summary>
    public static bool locked = false;

    private ReplayObject aux1;

    private float index;
    private float sec;

    public Transform body;
    public Transform wheelFL;
    public Transform wheelFR;
    public Transform wheelBL;
    public Transform wheelBR;

    /// <summary>
    /// The Replay component that shows the ghost car. Both StartRecording and FinishRecording
    /// dereference it.
    /// </summary>
    public Replay replay = null;
    private bool ghost = false;

    public void Start()
    {
        this.resetXForm = false;
        Globais.turbo = Globais.turboMax;
        // Restores a ghost that an earlier run left in Globais, so reloading the scene keeps the
        // same opponent.
        if (Globais.ghostReplay != null && Globais.ghostReplay.Length > 0)
        {
            SetGhost(Globais.ghostSubscore1, Globais.ghostSubscore2, Globais.ghostScore, Globais.ghostCarId, Globais.ghostInterval, Globais.ghostReplay);
        }
        menu.MelhorVolta(Recorder.bestTime);
    }

    public void WaitForGhost()
    {
        Recorder.ghostScore = -2;
        this.replay.StopReplay();
    }

    public void SetGhost(float subscore1, float subscore2, float score, int carId, float ghostInterval , ReplayObject[] ghostReplay)
    {
        Recorder.ghostScore = score;
        Recorder.ghostSubscore1 = subscore1;
        Recorder.ghostSubscore2 = subscore2;
        Recorder.ghostCarId = carId;
        // When the stored ghost is the player's own, its score is also their best lap time.
        if(Globais.userName == Globais.ghostName && ghostReplay != null && ghostReplay.Length > 0)
        {
            Recorder.bestTime = Recorder.ghostScore;
        }
        currentInterval = ghostInterval;
        this.updateInterval = currentInterval;

        // Only a non-negative score loads frames. Both -1 and -2 report no ghost to the menu.
        if (Recorder.ghostScore >= 0)
        {
            replay.SetReplay(ghostReplay, currentInterval);
            menu.BaixouGhost(Recorder.ghostScore);
        }
        else
        {
            //tem que baixar um ghost novo
            menu.BaixouGhost(-1);
        }
    }

    /// <summary>
    /// The first 4 bytes hold the score as a float and the next 4 the sample interval, both read
    /// with the machine's byte order. ReplaySerializer decodes frames from the rest, starting at
    /// offset 8. A 100-byte reply, for example, yields frames from 92 bytes. A reply shorter than 8
    /// bytes is ignored.
    /// </summary>
    public void ReplayCallback(byte[] res, string err)
    {
        if (err != null)
        {
            Debug.Log("ERROR: " + err);
            Globais.estado = Globais.ERRO;
        }
        else if (res.Length >= 8)
        {
            byte[] scoreBytes = new byte[4];
            byte[] intervalBytes = new byte[4];

            MemoryStream mStream = new MemoryStream(res, 0, 8);

            mStream.Read(scoreBytes, 0, 4);
            mStream.Read(intervalBytes, 0, 4);

            Recorder.ghostScore = BitConverter.ToSingle(scoreBytes, 0);
            if (Globais.userName == Globais.ghostName)
            {
                // Exactly 8 bytes carries a score but no frames, so that case does not count as a
                // best time.
                if (res.Length > 8)
                {
                    Recorder.bestTime = Recorder.ghostScore;
                }
            }
            currentInterval = BitConverter.ToSingle(intervalBytes, 0);
            this.updateInterval = currentInterval;
            replay.SetReplay(ReplaySerializer.ReplayObjectArrayFromByteArray(res, 8, (res.Length - 8)), currentInterval);
        }

    }

    public void FixedUpdate()
    {
        // Recording runs only after StartRecording has made the array and while the car is not
        // kinematic.
        if (transformArray != null && !this.rigidbody.isKinematic)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so with 0.02 s steps and a
            // 0.1 interval a sample lands about every fifth step.
            timeleft -= Time.deltaTime;
            totalTime += Time.deltaTime;

            // Record:
            if (timeleft <= 0)
            {
                // Past timeLimit, timeleft is no longer reset, so every later step skips the
                // sample.
                if(totalTime <= timeLimit)
                {
                    aux1 = new ReplayObject();
                    aux1.Assign(this.body.position, this.body.rotation, this.wheelFL.position, this.wheelFL.rotation,
                        this.wheelFR.position, this.wheelFR.rotation, this.wheelBL.position, this.wheelBL.rotation,
                        this.wheelBR.position, this.wheelBR.rotation);
                    transformArray.Add(aux1);

                    // The timer is reset to the full interval rather than adding the overshoot, so
                    // the spacing between samples never drops below one interval.
                    timeleft = currentInterval;
                }


            }

            // Heartbeat effect. During lap 2, while a ghost exists and the player is still under
            // its time, the sound gets louder as the ghost gets closer. The distance is squared,
            // so 10000 and 2500 mean 100 and 50 units. At 30 units the value is 900, which gives
            // volume 0.91 and pitch 1.64.
            if (Track.volta == 2 && Recorder.ghostScore > 0)
            {
                if (totalTime < Recorder.ghostScore)
                {
                    float distance = (replay.body.position - this.gameObject.transform.position).sqrMagnitude;
                    if (distance < 10000)
                    {
                        menu.audioCoracao.volume = 1 - distance / 10000;
                        if (distance < 2500)
                        {
                            menu.audioCoracao.pitch = 2 - distance / 2500;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The server replies with the new row id as text. An empty reply counts as an error, and text
    /// that is not a number makes Convert throw.
    /// </summary>
    public void CreateScoreRowCallback(String resultado, String erro)
    {
        if (erro != null)
        {
            Globais.estado = Globais.ERRO;
        }
        else if (resultado.Length <= 0)
        {
            Globais.estado = Globais.ERRO;
        }
        else
        {
            Recorder.scoreId = Convert.ToInt32(resultado, CultureInfo.InvariantCulture);
        }
    }

    public void UpdateScoreRowCallback(String resultado, String erro)
    {
        if (erro != null)
        {
            Globais.estado = Globais.ERRO;
        }
        else if (resultado.Length > 0)
        {
            Recorder.locked = false;
        }
        else
        {
            Globais.estado = Globais.ERRO;
        }
    }

    /// <summary>
    /// Only the first field of the ';'-separated reply is parsed and passed to the menu.
    /// LiberaRestart runs on success and on failure alike.
    /// </summary>
    public void SetGhostCallback(String resultado, String erro)
    {
        if (erro != null)
        {
            Globais.estado = Globais.ERRO;
        }
        else if (resultado.Length > 0)
        {
            menu.RegistrouVolta(Convert.ToInt32(resultado.Split(";"[0])[0], CultureInfo.InvariantCulture));
            this.resetXForm = false;
        }
        else
        {
            Globais.estado = Globais.ERRO;
        }
        menu.LiberaRestart();
    }

    /// <summary>
    /// totalTime is cumulative, so each lap's time is the difference from the previous split. For
    /// example, splits at 40 and 85 show 45 for lap 2. Lap numbers other than 1 to 3 are ignored.
    /// </summary>
    public void SetSubscore(int lap)
    {
        switch (lap)
        {
            case 1:
                firstTime = totalTime;
                menu.voltaCompleta(lap, firstTime);
                break;
            case 2:
                secondTime = totalTime;
                menu.voltaCompleta(lap, secondTime - firstTime);
                break;
            case 3:
                thirdTime = totalTime;
                menu.voltaCompleta(lap, thirdTime - secondTime);
                break;
        }
    }

    public void StartRecording()
    {
        Globais.turbo = Globais.turboMax;
        currentInterval = updateInterval;
        transformArray = new Array();
        timeleft = 0;
        firstTime = 0;
        secondTime = 0;
        totalTime = 0;
        if (replay != null)
            ghost = true;
        replay.StartReplay();
        // Runs as a coroutine, so scoreId is set only later, by the callback.
        StartCoroutine(ServerConnection.CreateScoreRow(Globais.userId, Globais.carId, CreateScoreRowCallback));
    }

    // Stop recording and keep the best record as ghost
    public void FinishRecording()
    {
        // Forces one last sample so the final pose is recorded; totalTime stays at the time the
        // last lap ended.
        float tempo = totalTime;
        timeleft = 0;
        FixedUpdate();
        totalTime = tempo;
        // The upload happens only when StartRecording found a Replay assigned.
        if (ghost)
        {
            menu.TerminouVolta(totalTime);
            Recorder.locked = true;
            menu.feedbackIda = null;
            // Sends firstTime and secondTime as splits with totalTime as the final time, so
            // thirdTime is not sent.
            StartCoroutine(ServerConnection.UpdateScoreRow(Globais.userId, Recorder.scoreId, firstTime, secondTime, totalTime, UpdateScoreRowCallback));
            StartCoroutine(ServerConnection.GetStats(Globais.userId, menu.StatsCallbackIda));
            menu.LiberaRestart();

            // The run becomes the ghost when there was none, or when it is faster than a ghost
            // that is not still being fetched.
            if (Recorder.ghostScore == -1 || (totalTime < Recorder.ghostScore && Recorder.ghostScore != -2))
            {
                ReplayObject[] arr = (ReplayObject[])transformArray.ToBuiltin(typeof(ReplayObject));
                replay.SetReplay(arr, currentInterval);
                ghostScore = totalTime;
                ghostSubscore1 = firstTime;
                ghostSubscore2 = secondTime;
                ghostCarId = Globais.carId;
                Globais.ghostName = Globais.userName;
                // Kept in Globais so that Start in the next scene load restores this run as the
                // ghost.
                Globais.ghostReplay = arr;
                Globais.ghostInterval = this.currentInterval;
                Globais.ghostScore = ghostScore;
                Globais.ghostSubscore1 = firstTime;
                Globais.ghostSubscore2 = secondTime;
                Globais.ghostCarId = ghostCarId;
                // Stays true until SetGhostCallback confirms the upload.
                this.resetXForm = true;
                StartCoroutine(ServerConnection.SetGhost(Globais.userId, Recorder.scoreId, currentInterval, arr, menu.SetGhostProgressCallback, SetGhostCallback));

                menu.BaixouGhostFinal(totalTime);
            }
        }
        // StopReplay also moves the ghost's transforms to the origin.
        replay.StopReplay();
        menu.JogarNovamente();
    }

    public void Main()
    {
    }
}
