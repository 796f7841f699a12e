/*
 * Each test replays a timed script of input lines through the host with Roteiro, then reads what
 * the game left behind. It checks the names drawn in GUI.drawn, the clips in AudioSource.played,
 * the loaded level, the Globais statics and the components fetched by object name with Script<T>.
 * Within a test, every later script line carries a later second than the ones before it, so the
 * scene keeps running from where the last call stopped. Ate only posts a neutral mouse line so the
 * frames run up to the given second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the scenes, each through the scenes the host builds and the game's scripts.</summary>
public class TesteCorrida : Visita
{
    [Fact]
    public void LoadingShowsProgressEasesTheLogoInAndLoadsTheSelection()
    {
        // By 0.5 s the loading text already reads 100%. The logo is still easing in: it sits above
        // -5 and is tilted between 5 and 20 degrees on both x and z.
        Roteiro("0.2 mouse 256 150", "0.5 mouse 256 150");
        Assert.Contains("\"100%\"", GUI.drawn);
        Transform logo = GameObject.Find("Logo").transform;
        Assert.True(logo.position.y > -5);
        Assert.InRange(logo.localEulerAngles.z, 5, 20);
        Assert.InRange(logo.localEulerAngles.x, 5, 20);
        // About half a second later the loader has moved on to the car selection.
        Ate(1.1f);
        Assert.Equal("SelectCar", Application.loadedLevelName);
    }

    [Fact]
    public void SelectionKeepsTheSecondCarAndItsColourAndLoadsTheRace()
    {
        Roteiro("4 mouse 557 555", "4.6 click 557 555");
        Assert.Contains("[corLegenda4]", GUI.drawn);
        // The clicks at 6 s and 12 s leave carId at 0; only the click at 13 s switches it to 1.
        Roteiro("6 click 98 561", "12 click 511 555");
        Assert.Equal(0, Globais.carId);
        Roteiro("13 click 970 546", "13.6 mouse 0 0");
        Assert.Equal(1, Globais.carId);
        // The colour is compared exactly, so the colour picked at 4.6 s has to survive the car
        // change and the load of "Game".
        Assert.Equal(new Color(0.576f, 0, 0, 0), Globais.carColor);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void CountdownReachesPlayAndFreesTheCarForTheCamera()
    {
        // At 9 s the countdown is still running, so the car is held kinematic; by 13 s the state
        // is PLAY and the car is released.
        Roteiro(Jogar, "9 mouse 0 0");
        Assert.True(Script<Rigidbody>("Car").isKinematic);
        Ate(13);
        Assert.Equal(Globais.PLAY, Script<GUIJogo>("Main Camera").estado);
        Assert.False(Script<Rigidbody>("Car").isKinematic);
        Assert.True(Script<SmoothFollow>("Main Camera").enabled);
        // The countdown plays five wait tones and then one go tone.
        Assert.Equal(5, AudioSource.played.Count(s => s == "audioLuzWait"));
        Assert.Contains("audioLuzGo", AudioSource.played);
    }

    [Fact]
    public void CarDrivesTurnsBrakesAndReversesOnItsWheels()
    {
        // The click at 4.6 s picks the colour that shows as all zeros in carColor. Full throttle
        // then runs from 13 s to 14 s.
        Roteiro("4.6 click 465 555", Jogar, "13 axis Vertical 1", "14 mouse 0 0");
        Car car = Script<Car>("Car");
        Assert.Equal(new Color(0, 0, 0, 0), Globais.carColor);
        Assert.True(car.motorSpeed > 10);
        Assert.True(car.transform.position.z > 5);
        // Driving straight must leave x at 0 to three decimals. The red flares stay off while
        // accelerating.
        Assert.Equal(0, car.transform.position.x, 3);
        Assert.False(Script<Renderer>("Flares_Red").enabled);

        // Half a second of full right steer must turn the yaw to between 5 and 90 degrees and
        // carry the car past x = 0.5.
        Roteiro("14 axis Horizontal 1", "14.5 mouse 0 0");
        Assert.InRange(car.transform.eulerAngles.y, 5, 90);
        Assert.True(car.transform.position.x > 0.5f);

        // Reversing the throttle lights the red flares at once. By 17 s the speed is negative, and
        // the white flares and the low engine sound are on.
        Roteiro("14.5 axis Vertical -1", "14.6 mouse 0 0");
        Assert.True(Script<Renderer>("Flares_Red").enabled);
        Ate(17);
        Assert.True(car.motorSpeed < 0);
        Assert.True(Script<Renderer>("Flares_White").enabled);
        Assert.True(Script<AudioSource>("engineLow").volume > 0);

        // A force of -10 times motorTorque must take exactly 10 off motorSpeed.
        float antes = car.motorSpeed;
        car.AddForceOnMotor(-10 * car.motorTorque);
        Assert.Equal(antes - 10, car.motorSpeed, 3);
        // The Turbo axis alone is enough to start the skid and its engine sound.
        Roteiro("17.1 axis Turbo 1", "17.2 mouse 0 0");
        Assert.True(car.derrapada);
        Assert.True(Script<AudioSource>("engineDerrapada").volume > 0);
        // SetShade(true) fades the wheel's red channel from 1 down to 0.4. At 17.3 s it is between
        // the two, and by 17.6 s it has settled at 0.4. SetShade(false) brings it back to 1 by 18
        // s.
        car.SetShade(true);
        Ate(17.3f);
        Assert.InRange(Script<Renderer>("WheelFL").material.color.r, 0.41f, 0.99f);
        Ate(17.6f);
        Assert.Equal(0.4f, Script<Renderer>("WheelFL").material.color.r, 3);
        car.SetShade(false);
        Ate(18);
        Assert.Equal(1, Script<Renderer>("WheelFL").material.color.r, 3);
    }

    [Fact]
    public void SecondCarGetsItsOwnMeshesAndEngine()
    {
        // After this selection the body mesh and the top speed of 200 belong to the second car.
        Roteiro("6 click 98 561", "12 click 970 546", "12.6 mouse 0 0");
        Assert.Equal("carroceriaSW", Script<MeshFilter>("207_HB_Carroceria").mesh.name);
        Assert.Equal(200, Script<Car>("Car").maxMotorSpeed);
        Correr(21.5f);
        // The click at 50 s starts the next race with the finished one as its ghost, and the ghost
        // uses the second car's own mesh.
        Roteiro("50 click 609 513", "50.6 mouse 0 0");
        Assert.Equal("ghostSW", Script<MeshFilter>("207_HB_Cor").mesh.name);
    }

    [Fact]
    public void ThreeLapsThroughTheCheckpointsGiveTheLapTimesAndResults()
    {
        Roteiro(Jogar);
        // Correr holds throttle and a half turn, which is enough to go round the ring. Lap 1 is
        // done by 30 s and lap 3 by 49 s.
        Correr(14.5f);
        Ate(30);
        Assert.Equal(1, Track.volta);
        Assert.Contains("audioParcial", AudioSource.played);
        Ate(49);
        Assert.Equal(3, Track.volta);
        Recorder recorder = Script<Recorder>("Car");
        string[] tela = GUI.drawn.ToArray();
        Assert.Contains("\"00:32.280\"", tela);
        // The recorded lap times are cumulative: totalTime equals thirdTime, so the third lap
        // shown on screen is thirdTime minus secondTime.
        Assert.Equal(recorder.thirdTime, recorder.totalTime);
        Assert.Equal("00:32.280", GUIJogo.FormatTime(recorder.totalTime));
        Assert.Contains("[finalLeft]", tela);
        Assert.Contains("\"" + GUIJogo.FormatTime(recorder.firstTime) + "\"", tela);
        Assert.Contains("\"" + GUIJogo.FormatTime(recorder.thirdTime - recorder.secondTime) + "\"", tela);
        // At the finish the car is made kinematic again.
        Assert.True(Script<Rigidbody>("Car").isKinematic);
    }

    [Fact]
    public void CheckpointsCountOnlyInOrder()
    {
        Roteiro(Jogar, "13 mouse 0 0");
        Track track = Script<Track>("Checkpoints");
        Checkpoint chegada = Script<Checkpoint>("Chegada"), um = Script<Checkpoint>("Checkpoint1"), dois = Script<Checkpoint>("Checkpoint2");
        // Only the order Checkpoint1, Checkpoint2, Chegada counts. Chegada on its own, and
        // Checkpoint2 before Checkpoint1, add nothing. The Chegada that skips Checkpoint2 is
        // ignored without undoing Checkpoint1, so Checkpoint2 and then Chegada still complete lap
        // 1.
        track.Check(chegada);
        track.Check(dois);
        track.Check(um);
        track.Check(chegada);
        Assert.Equal(0, Track.volta);
        track.Check(dois);
        track.Check(chegada);
        Assert.Equal(1, Track.volta);
        Assert.Equal(chegada.transform, track.UltimoPonto());
    }

    [Fact]
    public void FinishedRaceBecomesTheGhostOfTheNextWithItsHeartbeat()
    {
        Roteiro(Jogar);
        Correr(14.5f);
        // Reprisar copies the finished run into Globais.ghostReplay, which holds more than 300
        // frames, and copies its total time into ghostScore.
        Roteiro(Reprisar);
        Assert.True(Globais.ghostReplay.Length > 300);
        Assert.Equal(Script<Recorder>("Car").totalTime, Globais.ghostScore);
        // The same inputs fifteen seconds later make the car retrace the ghost. By 64 s the two
        // are less than 3 units apart.
        Correr(59.5f);
        Ate(64);
        Transform ghost = Script<Replay>("Ghost").body;
        Assert.InRange((ghost.position - GameObject.Find("Car").transform.position).magnitude, 0, 3);
        Assert.Contains("[desafiador]", GUI.drawn);
        Ate(85);
        Assert.Equal(2, Track.volta);
        // By 85 s the heartbeat sound is almost at full volume.
        Assert.True(Script<GUIJogo>("Main Camera").audioCoracao.volume > 0.9f);
    }

    [Fact]
    public void HudButtonsAndKeys()
    {
        // After the click and the shift+ctrl+alt+f chord, audio is paused and the FPS text is the
        // first thing drawn.
        Roteiro(Jogar, "13 click 948 557", "13.1 key left shift+left ctrl+left alt+f", "13.2 mouse 0 0");
        Assert.True(AudioListener.pause);
        Assert.Contains("[audioOff]", GUI.drawn);
        Assert.Contains("FPS", GUI.drawn[0]);
        Roteiro("13.3 click 910 565", "13.4 mouse 0 0");
        Assert.True(Script<MotionBlur>("Main Camera").enabled);

        // The "r" key and the click at 17 s each reload the level, so two loads are counted and
        // "Game" is loaded again.
        int cargas = 0;
        Engine.levelLoaded += (n, nome) => cargas++;
        Roteiro("14 key r", "17 click 875 560", "17.1 mouse 0 0");
        Assert.Equal(2, cargas);
        Assert.Equal("Game", Application.loadedLevelName);
        // Fullscreen is switched off again so that the screen width does not carry over.
        Script<GUIJogo>("Main Camera").SetFullscreen(true);
        Assert.Equal(Globais.fsWidth, Screen.width);
        Script<GUIJogo>("Main Camera").SetFullscreen(false);
        Roteiro("20 click 847 539", "20.1 mouse 0 0");
        Assert.Equal("SelectCar", Application.loadedLevelName);
    }

    [Fact]
    public void PropsBecomeBodiesAndSoundWhenHit()
    {
        // By 6 s "Game" has turned the props into bodies: the cone gets a mass of 2 and a convex
        // mesh collider, Peixe gets no collider, and Arbusto's collider is a trigger.
        Roteiro(Jogar, "6 mouse 0 0");
        GameObject cone = GameObject.Find("Cone");
        Assert.Equal(2, cone.rigidbody.mass);
        Assert.True(((MeshCollider)cone.collider).convex);
        Assert.Null(GameObject.Find("Peixe").collider);
        Assert.True(GameObject.Find("Arbusto").collider.isTrigger);
        Correr(14.5f);
        Ate(16);
        Assert.Contains("secoCollisionSound", AudioSource.played);
        Ate(19);
        Assert.Contains("barreira", AudioSource.played);
        Assert.InRange(Script<AudioSource>("barreira").volume, 1, 2);

        // The played list is cleared first, so only the two direct calls to the sensor count. The
        // object tagged Grade plays the metal sound, and the cone, once untagged, plays nothing.
        GameObject grade = new GameObject("Grade") { tag = "Grade" };
        GameObject.Find("Cone").tag = "Untagged";
        AudioSource.played.Clear();
        Script<CollisionSound>("Sensor").OnTriggerEnter(grade.AddComponent<Collider>());
        Script<CollisionSound>("Sensor").OnTriggerEnter(cone.collider);
        Assert.Equal(new[] { "metalCollisionSound" }, AudioSource.played);
    }

    [Fact]
    public void CarHeldAgainstTheWallIsPutBackAtItsLastCheckpoint()
    {
        // Throttle and then reverse back the car into the wall behind the start.
        Roteiro(Jogar, "13 axis Vertical 1", "13.6 axis Vertical -1", "14 mouse 0 0");
        Transform carro = GameObject.Find("Car").transform;
        // These loops step one frame at a time so the moments of contact and reset are caught to a
        // frame. Their Time.time limits end a run that never reaches the wall.
        while (carro.position.z > -17 && Time.time < 20)
            Engine.Frame(Host.Quadro);
        float encostou = Time.time;
        while (carro.position.z < 0 && Time.time < 30)
            Engine.Frame(Host.Quadro);
        // The car must be held for 2 to 2.2 s before it is moved back exactly onto Chegada with
        // its motor stopped.
        Assert.InRange(Time.time - encostou, 2, 2.2f);
        Assert.Equal(GameObject.Find("Chegada").transform.position, carro.position);
        Assert.Equal(0, Script<Car>("Car").motorSpeed);
    }
}
