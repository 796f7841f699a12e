// The game's three scenes, built in code with just the objects, names, tags, components and
// references that the scripts look up or that Unity's inspector hands them. Art, sound and GUI
// styles that no script creates are blank placeholders named after their field.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene from code. Registrar hands Engine one builder per scene. Each builder makes
/// objects with Objeto, adds components with Com and sets their references in Com's lambda, which
/// runs right after the component is added. Preencher then fills only the public fields still null,
/// so anything a lambda set is kept. Where scripts point at each other, the later one is added
/// after what it needs and the back reference is assigned afterwards. Some objects are found again
/// by name with GameObject.Find, so their names and nesting must stay as built.
/// </summary>
public static class Cenas
{
    /// <summary>The size of the placeholder images whose size the GUI layout reads; others are 64x64.</summary>
    static readonly Dictionary<string, (int, int)> tamanhos = new Dictionary<string, (int, int)>
    {
        // Keys are matched against the exact field name, so a renamed field falls back to 64x64; a
        // Texture2D field named finalUpload becomes 512x128.
        ["textoSelecione"] = (512, 128), ["nomeSW"] = (256, 64), ["nomeHB"] = (256, 64),
        ["trocaSW"] = (176, 78), ["trocaHB"] = (176, 78), ["cores"] = (256, 128), ["corSelecionada"] = (34, 34),
        ["parcialVerde"] = (256, 128), ["parcialVermelha"] = (256, 128), ["finalTop"] = (512, 128),
        ["finalLeft"] = (512, 256), ["finalRight"] = (512, 256), ["finalLuzVerde"] = (32, 32),
        ["finalLuzVermelha"] = (32, 32), ["finalUpload"] = (512, 128), ["finalUploadBarra"] = (256, 32),
        ["finalHome"] = (256, 128), ["jogarFumaca"] = (256, 128), ["rankingFechar"] = (64, 20),
    };

    /// <summary>Registers the scenes in Unity's order: 0 loading, 1 "SelectCar", 2 "Game".</summary>
    public static void Registrar()
    {
        // RegisterScene appends, so call order sets the level numbers that LoadLevel(int) uses;
        // moving a line renumbers the scenes.
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("SelectCar", SelectCar);
        Engine.RegisterScene("Game", Game);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and z are relative to pai, or to the world when
    /// pai is null; height is always 0.
    /// </summary>
    static GameObject Objeto(string nome, Transform pai = null, float x = 0, float z = 0)
    {
        GameObject g = new GameObject(nome);
        g.transform.parent = pai;
        g.transform.localPosition = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>
    /// ajuste runs before the caller gets the component back, and the return value lets calls nest
    /// inside one another.
    /// </summary>
    static T Com<T>(GameObject g, Action<T> ajuste = null) where T : Component
    {
        T c = g.AddComponent<T>();
        ajuste?.Invoke(c);
        return c;
    }

    static AudioSource Som(string nome, Transform pai, bool emLoop = false)
    {
        // Each source gets its own child object named after the sound, so several sources under
        // one parent stay apart.
        AudioSource s = Com<AudioSource>(Objeto(nome, pai), a => a.loop = emLoop);
        // Play On Awake, as set in the inspector
        if (emLoop)
            s.Play();
        return s;
    }

    /// <summary>Fills the fields of a script left unassigned with blank placeholders.</summary>
    static T Preencher<T>(T script) where T : Component
    {
        // With no binding flags GetFields lists only public fields; int or float fields are boxed,
        // never null, so they are never touched.
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.GetValue(script) != null)
                continue;
            (int w, int h) = tamanhos.TryGetValue(f.Name, out var t) ? t : (64, 64);
            // Fields of any other type, such as Transform or Renderer, stay null unless a lambda
            // set them.
            if (f.FieldType == typeof(Texture2D))
                f.SetValue(script, new Texture2D(w, h) { name = f.Name });
            else if (f.FieldType == typeof(GUIStyle))
                f.SetValue(script, new GUIStyle());
            else if (f.FieldType == typeof(Mesh))
                f.SetValue(script, new Mesh { name = f.Name });
            else if (f.FieldType == typeof(Material))
                f.SetValue(script, new Material { name = f.Name });
            else if (f.FieldType == typeof(PhysicMaterial))
                f.SetValue(script, new PhysicMaterial { name = f.Name });
            else if (f.FieldType == typeof(AudioSource))
                f.SetValue(script, Som(f.Name, script.transform));
        }
        return script;
    }

    static void Loading()
    {
        GameObject logo = Objeto("Logo");
        logo.transform.position = new Vector3(0, -5, 10);
        Preencher(Com<LoadingInterface>(Objeto("Loading"), l => l.logo = logo.transform));
    }

    static void SelectCar()
    {
        Com<GUITexture>(Objeto("GUIPreto"));
        GameObject carros = Objeto("Carros");
        // The cars sit 5 units apart along z, at -2.5 and 2.5, both under Carros.
        GameObject car1 = Objeto("207_HB", carros.transform, 0, -2.5f);
        GameObject car2 = Objeto("207_SW", carros.transform, 0, 2.5f);
        Preencher(Com<SelectCar>(Objeto("SelectCar"), s =>
        {
            s.carros = carros.transform;
            s.car1 = car1.transform;
            s.car2 = car2.transform;
            s.body0 = Com<Renderer>(Objeto("Body", car1.transform));
            s.body1 = Com<Renderer>(Objeto("Body", car2.transform));
        }));
    }

    static void Game()
    {
        Com<GUITexture>(Objeto("GUIPreto"));
        Objeto("SpawnPointNormal");
        // The lights below are parented through GameObject.Find("Efeitos"), so this object must
        // keep that name.
        Com<Projector>(Objeto("Projector", Objeto("Shadow", Objeto("Efeitos").transform).transform));

        // A wall behind the spawn point, for backing into
        Com<Collider>(Objeto("Muro", null, -3, -20), c => c.size = new Vector3(7, 3, 1));

        // Scenery: props that Quebravel turns into bodies and SemColisao strips or makes triggers
        GameObject cenario = Objeto("Cenario");
        Preencher(Com<Quebravel>(cenario));
        Com<SemColisao>(cenario);
        Com<MeshCollider>(Objeto("Cone", null, 1.5f, 14), c => c.gameObject.tag = "Cone");
        Com<Collider>(Objeto("Peixe", null, 1, 20), c => c.gameObject.tag = "SemColisao");
        Com<Collider>(Objeto("Arbusto", null, -20, 20), c => c.gameObject.tag = "ColisaoTrigger");
        Com<Collider>(Objeto("limite", null, 56, 55), c => { c.isTrigger = true; c.size = new Vector3(10, 3, 6); });

        // The player's car
        GameObject carro = Objeto("Car");
        // Wheel.FixedUpdate returns at once while the body is kinematic, so the car cannot move
        // until a script clears isKinematic.
        Com<Rigidbody>(carro, r => r.isKinematic = true);
        Com<Collider>(carro, c => c.size = new Vector3(2, 1.5f, 2));
        // Car's body is looked up below by the path Graphics/BodyGroup/Body, so these names and
        // this nesting must match it.
        Transform grupo = Objeto("BodyGroup", Objeto("Graphics", carro.transform).transform).transform;
        foreach (string parte in new[] { "207_HB_Carroceria", "207_HB_Transp", "Body", "Flares_Red", "Flares_White" })
        {
            GameObject g = Objeto(parte, grupo);
            Com<MeshFilter>(g);
            Com<Renderer>(g);
        }
        Transform[] rodas = new Transform[4];
        string[] nomes = { "WheelFL", "WheelFR", "WheelBL", "WheelBR" };
        for (int i = 0; i < 4; i++)
            rodas[i] = Objeto(nomes[i], carro.transform, i % 2 == 0 ? -0.8f : 0.8f, i < 2 ? 1.3f : -1.3f).transform;
        Car car = Com<Car>(carro, c =>
        {
            // Looping sources play as soon as Som makes them, so all four engine sounds start when
            // the scene is built.
            c.engineLow = Som("engineLow", carro.transform, true);
            c.engineMedium = Som("engineMedium", carro.transform, true);
            c.engineHigh = Som("engineHigh", carro.transform, true);
            c.engineDerrapada = Som("engineDerrapada", carro.transform, true);
            c.wheelFL = rodas[0];
            c.wheelFR = rodas[1];
            c.wheelBL = rodas[2];
            c.wheelBR = rodas[3];
            c.wheelRenderer = Com<Renderer>(rodas[0].gameObject);
            c.body = GameObject.Find("Graphics/BodyGroup/Body").renderer;
            c.frontWheelSteering = true;
            c.rearWheelDrive = true;
            c.minSteeringAngle = 8;
            c.maxSteeringAngle = 30;
            c.highSpeed = 10;
            c.motorMass = 1;
            c.motorDrag = 2;
            c.maxAcceleration = 25;
            c.maxMotorSpeed = 55;
            c.minTorque = 150;
            c.maxTorque = 300;
            c.centerOfMass = new Vector3(0, -0.3f, 0);
        });
        // After the Car, so that each fixed step the car sets the wheels' speed before they drive
        foreach (Transform roda in rodas)
            Com<Wheel>(roda.gameObject);
        GameObject sensor = Objeto("Sensor", carro.transform);
        // The 3 by 2 by 3 box shares the car's centre and reaches past its 2 by 1.5 by 2 collider
        // on every side.
        Com<Collider>(sensor, c => { c.isTrigger = true; c.size = new Vector3(3, 2, 3); });
        Preencher(Com<CollisionSound>(sensor));
        Preencher(Com<CollisionBarreiras>(sensor, b => b.car = car));

        // The ghost, with its body and wheels apart for Replay to place
        GameObject ghost = Objeto("Ghost");
        // The body part hangs under GhostBody, while the four ghost wheels are direct children of
        // Ghost, so body and wheels are placed separately.
        Replay replay = Com<Replay>(ghost, r => r.body = Objeto("GhostBody", ghost.transform).transform);
        GameObject cor = Objeto("207_HB_Cor", replay.body);
        Com<MeshFilter>(cor);
        Renderer[] rodasGhost = new Renderer[4];
        for (int i = 0; i < 4; i++)
            rodasGhost[i] = Com<Renderer>(Objeto("Ghost" + nomes[i], ghost.transform), r => r.enabled = false);
        replay.wheelFL = rodasGhost[0].transform;
        replay.wheelFR = rodasGhost[1].transform;
        replay.wheelBL = rodasGhost[2].transform;
        replay.wheelBR = rodasGhost[3].transform;

        // Track: a ring to the right, 56 units from its centre (56, -3); the finish line (index 0) is
        // just ahead of the spawn point and checkpoints 1 and 2 are the ring's east and south,
        // so that a lap runs through 1 and 2 and back through the line
        GameObject checkpoints = Objeto("Checkpoints");
        // Each point is 56 from the centre (56, -3): Checkpoint1 at (112, -3) is 56 east,
        // Checkpoint2 at (56, -59) is 56 south, and the line at (0, 4) is 7 ahead of the ring's
        // west point (0, -3). Array order matches each index.
        Checkpoint[] pontos =
        {
            Ponto("Chegada", checkpoints.transform, 0, 0, 4, 0, 32, 4),
            Ponto("Checkpoint1", checkpoints.transform, 1, 112, -3, 180, 20, 20),
            Ponto("Checkpoint2", checkpoints.transform, 2, 56, -59, 270, 20, 20),
        };
        pontos[0].finishLine = true;

        Recorder recorder = Com<Recorder>(carro, r =>
        {
            r.body = carro.transform;
            r.wheelFL = rodas[0];
            r.wheelFR = rodas[1];
            r.wheelBL = rodas[2];
            r.wheelBR = rodas[3];
            r.replay = replay;
        });
        // Track needs the recorder, and the car and RestartWhenStuck need the track, so each is
        // added after what it points to.
        Track track = Com<Track>(checkpoints, t => t.recorder = recorder);
        car.track = track;
        Com<RestartWhenStuck>(carro, r => r.track = track);

        // Camera, with the HUD
        GameObject camera = Objeto("Main Camera");
        Com<MotionBlur>(camera);
        // Engine only starts and updates enabled scripts, so SmoothFollow does nothing until a
        // script enables it.
        Com<SmoothFollow>(camera, s => { s.target = carro.transform; s.enabled = false; });
        Renderer[] luzes = new Renderer[5];
        for (int i = 0; i < 5; i++)
            luzes[i] = Com<Renderer>(Objeto("Luz" + (i + 1), GameObject.Find("Efeitos").transform));
        GUIJogo gui = Preencher(Com<GUIJogo>(camera, g =>
        {
            g.semaforoTampao1 = luzes[0];
            g.semaforoTampao2 = luzes[1];
            g.semaforoTampao3 = luzes[2];
            g.semaforoTampao4 = luzes[3];
            g.semaforoTampao5 = luzes[4];
            g.ghostBody = Com<Renderer>(cor, r => r.enabled = false);
            g.ghostRodaEF = rodasGhost[0];
            g.ghostRodaDF = rodasGhost[1];
            g.ghostRodaET = rodasGhost[2];
            g.ghostRodaDT = rodasGhost[3];
            g.gamePlayer = g.gamePlayerType = carro;
            g.ghostPlayer = ghost;
            g.target = carro.transform;
            g.car = car;
            g.desafio = replay;
            g.recorder = recorder;
            g.musica = Som("musica", camera.transform, true);
            // the heartbeat loops silent until the ghost is close
            g.audioCoracao = Som("audioCoracao", camera.transform, true);
            g.audioCoracao.volume = 0;
        }));
        // GUIJogo is added after the recorder and the track, so their references to it can be set
        // only now.
        recorder.menu = gui;
        track.gui = gui;
    }

    static Checkpoint Ponto(string nome, Transform pai, int indice, float x, float z, float angulo, float largura, float fundo)
    {
        GameObject g = Objeto(nome, pai, x, z);
        g.transform.rotation = Quaternion.Euler(0, angulo, 0);
        // The box is width by 4 by depth in the point's own axes, so the rotation turns it; at
        // angle 0 the finish line's 32 runs along x.
        Com<Collider>(g, c => { c.isTrigger = true; c.size = new Vector3(largura, 4, fundo); });
        return Com<Checkpoint>(g, c => c.index = indice);
    }
}
