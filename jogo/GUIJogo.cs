/*
 * Runs the race scene's screen flow and HUD. A state value in estado steps through a black
 * fade-in, a five-light start countdown, a GO light and an interface fade, with Update and the
 * GUIFade coroutine taking turns to move it, and the car gets physics at the end of that chain.
 * OnGUI draws the speedometer and option buttons, minimap, lap list, split panel, challenge field
 * and end-of-race panels; most of their slide and fade positions come from vTweenScale slots eased
 * by the FTweenScaleN coroutines, which are started by name through the two delayed launchers.
 * Public methods take lap events, race results, upload progress and server replies and turn them
 * into the strings and flags that OnGUI shows. Restarts either reload the scene or, when the
 * recorder allows resetting in place, request the player's own replay as the new ghost.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System;

[System.Serializable]
public class GUIJogo : MonoBehaviour
{
    /// <summary>
    /// OnGUI picks the audio icon, on or off, from this value, and a click flips it through
    /// SetAudio, which also sets AudioListener.pause to its opposite.
    /// </summary>
    private static bool comAudio = true;
    /// <summary>
    /// Read by OnGUI to choose between the blurOn and blurOff icons; SetBlur stores it and toggles
    /// the camera's MotionBlur behaviour to match.
    /// </summary>
    private static bool blur = false;
    /// <summary>
    /// Update flips this with Shift plus Ctrl or Cmd plus Alt plus F, and OnGUI then shows fpsText
    /// centred at the top of the screen.
    /// </summary>
    public static bool showFPS = false;
    /// <summary>
    /// The five light covers are switched off one per countdown step, cover 1 at the first light
    /// through cover 5 at the last, and all five come back on at the GO step.
    /// </summary>
    public Renderer semaforoTampao1;
    public Renderer semaforoTampao2;
    public Renderer semaforoTampao3;
    public Renderer semaforoTampao4;
    public Renderer semaforoTampao5;
    /// <summary>
    /// The ghost car's body and its four wheel renderers are switched on at the GO step of the
    /// countdown, so the ghost appears when the race starts.
    /// </summary>
    public Renderer ghostBody;
    public Renderer ghostRodaDF;
    public Renderer ghostRodaDT;
    public Renderer ghostRodaEF;
    public Renderer ghostRodaET;
    /// <summary>
    /// Its volume is set to 0 when the third lap ends, while the game-over and split sounds play.
    /// </summary>
    public AudioSource musica;
    public AudioSource audioGameOver;
    public AudioSource audioCoracao;
    public AudioSource audioLuzGo;
    public AudioSource audioLuzWait;
    public AudioSource audioParcial;
    public AudioSource audioClick;
    public AudioSource audioOver;
    public GameObject gamePlayer;
    public GameObject ghostPlayer;
    public Mesh carroceriaSW;
    public Mesh transparenteSW;
    public Mesh bodySW;
    public Mesh redSW;
    public Mesh whiteSW;
    public Mesh ghostSW;
    public Material materialReflectiveSW;
    public Material materialTranparenteSW;
    public Material materialCarPaintSW;
    public Material sombraSW;
    

    /// <summary>
    /// Current step of the scene's state machine, holding one of the Globais state constants. Start
    /// sets FADING_PLAY, Update and GUIFade advance it, and OnGUI decides what to draw from it. It
    /// is separate from Globais.estado, which OnGUI checks only for the error screen.
    /// </summary>
    public int estado;
    public Texture2D imgPreta;
    public Texture2D img3;
    public Texture2D img2;
    public Texture2D img1;
    public Texture2D imgAcelera;
    public Texture2D aviso;
    public Texture2D velocimetroBg;
    public Texture2D velocimetroPonteiro;


    
    /// <summary>
    /// Degrees the minimap is turned around its centre (128, 128); the car markers are drawn inside
    /// the same rotation, so they stay in place on the map.
    /// </summary>
    public float rotacaoMapa = 45f * -1;
    
    public Texture2D blurOn;
    public Texture2D blurOff;
    public Texture2D blurOver;
    public Texture2D fullscreenOn;
    public Texture2D fullscreenOff;
    public Texture2D fullscreenOver;
    public Texture2D home;
    public Texture2D homeOver;
    public Texture2D restart;
    public Texture2D restartOver;
    public Texture2D audioOn;
    public Texture2D audioOff;
    public Texture2D audioOverImg;
    public Texture2D tempoVolta1;
    public Texture2D tempoVolta2;
    public Texture2D tempoVolta3;
    public Texture2D parcialVerde;
    public Texture2D parcialVermelha;
    public Texture2D tempoRecordPessoal;
    public Texture2D tempoDesafiado;
    public Texture2D tempoBuscaRecord;
    public Texture2D tempoBuscaInfo;
    public Texture2D finalTop;
    public Texture2D finalLeft;
    public Texture2D finalRight;
    public Texture2D finalLuzVerde;
    public Texture2D finalLuzVermelha;
    public Texture2D finalUpload;
    public Texture2D finalUploadBarra;
    public Texture2D finalHome;
    public Texture2D jogarFumaca;
    public Texture2D jogarRoda;
    public Texture2D jogarTexto;
    public Texture2D mapa;
    public Texture2D largada;
    public Texture2D jogador;
    public Texture2D desafiador;
    public Texture2D rankingLinha;
    public Texture2D rankingFechar;
    public GUIStyle btnStyle;
    public GUIStyle GuiStyleMenuE;
    public GUIStyle GuiStyleMenuD;
    public GUIStyle GuiStyleMenuVelocidade;
    public GUIStyle GuiStyleMenuBig;
    public GUIStyle GuiStyleMenuMedia;
    public GUIStyle GuiStyleMenuAmareloE;
    public GUIStyle splashInfo;
    /// <summary>
    /// Source of the speed shown on the dial and of the player's minimap position. Start raises its
    /// engine figures for car 1, and voltaCompleta turns off its engine sound loops on the last
    /// lap.
    /// </summary>
    public Car car;
    /// <summary>
    /// Its body's position is plotted on the minimap as the challenger marker whenever
    /// Recorder.ghostScore is not -1.
    /// </summary>
    public Replay desafio;
    /// <summary>
    /// Text of the challenge field, capped at maxLenghtInput characters. Besides typing,
    /// BaixouGhost and BaixouGhostFinal set it to the ghost's or the player's name, and Update sets
    /// it to "Carregando" while a replay downloads.
    /// </summary>
    private string Desafiar = string.Empty;
    /// <summary>
    /// Set by RankCallback once the ranking has arrived and been parsed, and cleared when a new
    /// request starts or the list is closed; together with estadoDesafiar it decides whether the
    /// list is drawn.
    /// </summary>
    private bool RankingRetorno = false;
    private string Scores;
    /// <summary>
    /// Flat list of ranking fields, three per record, filled by RankCallback; OnGUI shows the first
    /// and second field of each record.
    /// </summary>
    private UnityScript.Lang.Array Registros;
    /// <summary>
    /// Set by Enter on the current ghost's name in Update and cleared by the ranking close button.
    /// </summary>
    private bool estadoDesafiar = false;
    private int maxLenghtInput = 10;
    /// <summary>
    /// True while the challenge field has focus. While set, Time.timeScale is held at 0, the R
    /// restart key is ignored and Enter is handled by Update.
    /// </summary>
    public bool foco = false;
    /// <summary>
    /// Base opacity for the whole GUI and for the black overlay. GUIFade moves it only in the
    /// FADING_PLAY_OUT, IN_5 and INTERFACE_IN states.
    /// </summary>
    private float guiAlpha = 1;
    /// <summary>
    /// Seconds between FPS text updates; accum and frames collect samples until timeleft runs out.
    /// </summary>
    private int fpsUpdateInterval = 1;
    private float accum = 0.0f;
    private int frames = 0;
    private float timeleft;
    private string fpsText = string.Empty;
    /// <summary>
    /// Running time of the lap in progress, rebuilt on every Update from the recorder's totals.
    /// </summary>
    private string voltaAtual;
    /// <summary>
    /// volta1 to volta3 hold the finished lap times as text, written by voltaCompleta for laps 1 to
    /// 3.
    /// </summary>
    private string volta1 = "00:00.000";
    private string volta2 = "00:00.000";
    private string volta3 = "00:00.000";
    private string recordPessoal = "00:00.000";
    private string recordGhost = "00:00.000";
    /// <summary>
    /// Total race time text shown large in the right result panel, set by TerminouVolta.
    /// </summary>
    private String feedbackVoltaAtual = "00:00.000";
    /// <summary>
    /// Signed difference to the ghost, such as "-00:01.750", set by TerminouVolta.
    /// </summary>
    private String feedbackDiferenca = "00:00.000";
    /// <summary>
    /// Ranking position shown in the result panel, where zero or less shows "----"; set by
    /// StatsCallbackIda or RegistrouVolta.
    /// </summary>
    private int feedbackPosicao = 0;
    /// <summary>
    /// Set to currentInterval by TerminouVolta. While it is above zero the result panels are drawn
    /// and the R key is ignored; the restart button sets it back to 0.
    /// </summary>
    private float timeVolta = 0;
    /// <summary>
    /// Seconds the split panel stays up; loaded with currentInterval by voltaCompleta and counted
    /// down in OnGUI.
    /// </summary>
    private float timeParcial = 0;
    /// <summary>
    /// Duration in seconds used both for the split-panel timer and for timeVolta.
    /// </summary>
    private float currentInterval = 10; 
    /// <summary>
    /// Outcome against the ghost from TerminouVolta: -1 when beaten or when there was no ghost
    /// time, 1 when not beaten, 0 before any result. The result buttons show while it is 0 or 1, or
    /// once JogarNovamenteFlag is set.
    /// </summary>
    private int melhorouTempo = 0;
    /// <summary>
    /// Time scale captured in Start; every button or key that resumes play or leaves the scene
    /// writes it back, because a focused challenge field sets the scale to 0.
    /// </summary>
    public float lastTimeScale;
    private int framesPerSecond = 30;
    /// <summary>
    /// Set by LiberaRestart, RegistrouVolta or the upload button; it lets the result buttons show
    /// even when melhorouTempo is -1.
    /// </summary>
    private bool JogarNovamenteFlag = false;
    /// <summary>
    /// Supplies totalTime, firstTime and secondTime for the lap texts and splits, and resetXForm
    /// and WaitForGhost for restarts in place.
    /// </summary>
    public Recorder recorder;
    /// <summary>
    /// Start position that the minimap offsets are measured from; the Y field holds the world Z
    /// coordinate.
    /// </summary>
    private float posicaoCarInicialX = 0;
    private float posicaoCarInicialY = 0;
    /// <summary>
    /// Vertical push in pixels for the challenge field and ranking list: 30 when another player's
    /// ghost is loaded, so they sit below the DESAFIADO panel, and 0 otherwise.
    /// </summary>
    private float offSetDesafio = 0f;

    // NOVA INTERFACE
    public string[] feedbackIda;
    /// <summary>
    /// Upload progress from SetGhostProgressCallback, read by OnGUI as 0 to 1 to slide the bar.
    /// </summary>
    private float barProgress = 0f;
    /// <summary>
    /// forca is the spin speed of the wheel image on the play-again button, and rotacaoRoda its
    /// accumulated angle in degrees.
    /// </summary>
    private float forca = 0;
    private float rotacaoRoda = 0;
    /// <summary>
    /// Hover flags, one per animated control: set when the hover-in tween starts and cleared when
    /// the hover-out tween starts, so each tween launches once per hover instead of on every OnGUI
    /// call.
    /// </summary>
    private bool bAlphaContinuar = false;
    private bool bAlphaInfo = false;
    private bool bAlphaIco1 = false;
    private bool bAlphaIco2 = false;
    private bool bAlphaIco3 = false;
    private bool bAlphaIco4 = false;
    private bool bAlphaIco5 = false;
    /// <summary>
    /// Set when a split panel is shown and cleared when its slide-out starts, so the slide-out runs
    /// once per split.
    /// </summary>
    private bool bTerminouParcial = false;
    private bool bMostraTempoDesafiado = false;
    /// <summary>
    /// Set by TerminouVolta on a new personal best, or when no best exists, to draw the upload
    /// panel and its button.
    /// </summary>
    private bool bMostraUpload = false;
    /// <summary>
    /// Set by TerminouVolta when another player's ghost was raced, to draw the DESAFIADO panel with
    /// the ghost's time.
    /// </summary>
    private bool bMostraDesafiado = false;
    /// <summary>
    /// Slot roles as drawn by OnGUI: 0 to 2 lap rows, 7 to 11 hover labels, 12 split panel, 13 HUD
    /// alpha, 16 play-again smoke, 17 to 19 result panels, 21 upload panel, 22 result buttons. The
    /// slots hold boxed floats, so every read needs a (float) cast.
    /// </summary>
    private UnityScript.Lang.Array vTweenScale;
    float distance = 15.0f;
    float x = 0.0f;
    int y = 30;
    /// <summary>
    /// JogarNovamente points this at gamePlayerType's transform.
    /// </summary>
    public Transform target;
    public GameObject gamePlayerType;
    /// <summary>
    /// Receives the value of fades that nothing draws, so GUIFade works as a plain timer in those
    /// states.
    /// </summary>
    float fadeTimer = 0;



    /// <summary>
    /// Expects "position;time" separated by ';'. The position is stored and the time is replaced in
    /// place by its formatted text. An empty result leaves feedbackIda as it was, and fewer than
    /// two fields throws.
    /// </summary>
    public void StatsCallbackIda(string resultado, string erro)
    {
        // A null erro marks success; otherwise the error is only printed and no field changes.
        if (erro == null)
        {
            if (resultado.Length > 0)
            {
                // ";"[0] is the char ';', so the char overload of Split is used. Example: "4;83.5"
                // gives { "4", "83.5" }.
                feedbackIda = resultado.Split(";"[0]);
                // Parsing uses the invariant culture so a '.' decimal separator from the server
                // parses the same on any client locale.
                feedbackIda[1] = FormatTime(Convert.ToSingle(feedbackIda[1], CultureInfo.InvariantCulture));
                // Continuing the example, feedbackIda becomes { "4", "01:23.500" } and
                // feedbackPosicao becomes 4, which OnGUI shows in the result panel.
                feedbackPosicao = Convert.ToInt32(feedbackIda[0], CultureInfo.InvariantCulture);
            }
        }
        else
        {
            print("erro: " + erro);
        }
    }

    /// <summary>
    /// Needs an object named "Main Camera" with a MotionBlur behaviour, looked up by name on every
    /// call; Start calls this at scene load as well as on each click.
    /// </summary>
    public void SetBlur(bool b)
    {
        blur = b;
        if (b)
        {
            ((Behaviour)GameObject.Find("Main Camera").GetComponent("MotionBlur")).enabled = true;
        }
        else
        {
            ((Behaviour)GameObject.Find("Main Camera").GetComponent("MotionBlur")).enabled = false;
        }
    }

    /// <summary>
    /// AudioListener.pause pauses every audio source in the scene at once, so music, engine and
    /// interface sounds are muted together.
    /// </summary>
    public void SetAudio(bool b)
    {
        comAudio = b;
        if (b)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
    }

    /// <summary>
    /// Switches between the Globais full-screen size and the windowed web size; the third argument
    /// of Screen.SetResolution selects full-screen mode.
    /// </summary>
    public void SetFullscreen(bool fs)
    {
        if (fs)
        {
            Screen.SetResolution(Globais.fsWidth, Globais.fsHeight, true);
        }
        else
        {
            Screen.SetResolution(Globais.webWidth, Globais.webHeight, false);
        }
    }
    
    /// <summary>
    /// Runs a coroutine by name after a delay. parameters is { delaySeconds, { coroutineName,
    /// argsArray } }, and the inner array is copied into an object[] because the named coroutines
    /// take object[].
    /// </summary>
    public IEnumerator WaitAndStartCoroutine(object parameters)
    {
        object[] args = (object[])parameters;
        // WaitForSeconds counts scaled time, so while the challenge field holds Time.timeScale at
        // 0 a delayed tween does not start until time resumes.
        yield return new WaitForSeconds((float)args[0]);
        object[] call = (object[])args[1];
        string name = (string)call[0];
        // The callers pass a float[]; reading it as System.Array takes any array type element by
        // element and boxes each float.
        System.Array values = (System.Array)call[1];
        object[] innerParams = new object[values.Length];
        for(int i = 0; i < values.Length; i++){ // faz uma cópia do array parameters, apenas os parâmetros direcionados à função chamada.
            innerParams[i] = values.GetValue(i);
        }
        // StartCoroutine(string, object) passes a single argument, so the copied object[] arrives
        // as the whole parameters array of the FTweenScaleN coroutine, which reads [0] as the
        // target value and [1] as the duration.
        StartCoroutine(name, innerParams);
    }
    
    /// <summary>
    /// Same as WaitAndStartCoroutine, but first stops any running coroutine of the same name.
    /// Otherwise two tweens would write the same vTweenScale slot at once on quick hover changes.
    /// </summary>
    public IEnumerator WaitStopAndStartCoroutine(object parameters)
    {
        object[] args = (object[])parameters;
        yield return new WaitForSeconds((float)args[0]);
        object[] call = (object[])args[1];
        string name = (string)call[0];
        System.Array values = (System.Array)call[1];
        object[] innerParams = new object[values.Length];
        for(int i = 0; i < values.Length; i++){ // faz uma cópia do array parameters, apenas os parâmetros direcionados à função chamada.
            innerParams[i] = values.GetValue(i);
        }
        // StopCoroutine by name only stops coroutines that were started by name, which holds
        // because every tween here is started by string.
        StopCoroutine(name);
        StartCoroutine(name, innerParams);
    }
    

    /// <summary>
    /// Scene setup. It swaps meshes and materials for car 1, sets up the tween slots, records the
    /// start position for the minimap, and enters the first fade state.
    /// </summary>
    public void Start()
    {
        // Only a ghost belonging to someone else counts as a challenger. Racing your own replay
        // does not show the "DESAFIADO" panel.
        if( Recorder.ghostScore != -1 && Globais.ghostName != Globais.userName)
        {
            bMostraTempoDesafiado = true;
        }
        // Globais.carId 1 selects the alternative body: five meshes, three materials and the
        // shadow projector material are swapped before the race.
        if (Globais.carId == 1)
        {
            ((MeshFilter)GameObject.Find("Graphics/BodyGroup/207_HB_Carroceria").GetComponent(typeof(MeshFilter))).mesh = carroceriaSW;
            ((MeshFilter)GameObject.Find("Graphics/BodyGroup/207_HB_Transp").GetComponent(typeof(MeshFilter))).mesh = transparenteSW;
            ((MeshFilter)GameObject.Find("Graphics/BodyGroup/Body").GetComponent(typeof(MeshFilter))).mesh = bodySW;
            ((MeshFilter)GameObject.Find("Graphics/BodyGroup/Flares_Red").GetComponent(typeof(MeshFilter))).mesh = redSW;
            ((MeshFilter)GameObject.Find("Graphics/BodyGroup/Flares_White").GetComponent(typeof(MeshFilter))).mesh = whiteSW;
            GameObject.Find("Graphics/BodyGroup/207_HB_Carroceria").renderer.material = materialReflectiveSW;
            GameObject.Find("Graphics/BodyGroup/207_HB_Transp").renderer.material = materialTranparenteSW;
            GameObject.Find("Graphics/BodyGroup/Body").renderer.material = materialCarPaintSW;
            ((Projector)GameObject.Find("Efeitos/Shadow/Projector").GetComponent("Projector")).material = sombraSW;
            // Car 1 also gets its own engine figures, not only its own look.
            car.motorMass = 1.7f;
            car.maxMotorSpeed = 200;
        }
        // The ghost car gets the alternative mesh from its own car id, independently of the
        // player's choice.
        if(Globais.ghostCarId == 1) ((MeshFilter)GameObject.Find("207_HB_Cor").GetComponent(typeof(MeshFilter))).mesh = ghostSW;
        
        // The colour is set after the material swap so car 1's new paint material receives it;
        // setting it first would colour the material that was replaced.
        GameObject.Find("Graphics/BodyGroup/Body").renderer.material.color = Globais.carColor;
        vTweenScale = new UnityScript.Lang.Array();
        // vTweenScale holds the animation progress values 0..1, one per FTweenScaleN coroutine.
        // Slots 0 to 25 must exist before OnGUI casts them to float.
        for (int i = 0; i <= 25; i++)
        {
            vTweenScale[i] = 0.0f;
        }
        // Slot 16 starts half-visible, the idle alpha of the play-again smoke. Slot 13, the main
        // HUD alpha, starts fully on.
        vTweenScale[16] = 0.5f;
        vTweenScale[13] = 1f;
        feedbackIda = null;
        // Same test as at the top of Start: a ghost with a score that belongs to another player.
        if( Recorder.ghostScore != -1 && Globais.ghostName != Globais.userName)
        {
            offSetDesafio = 30;
        } else {
            offSetDesafio = 0;
        }
        // Minimap positions are offsets from this starting point in world X and Z.
        posicaoCarInicialX = car.transform.position.x;
        // Captured at load, so the start mark at (73, 144) on the minimap is where the car began.
        posicaoCarInicialY = car.transform.position.z;
        // The play-again wheel and the result flag start fresh for each race.
        rotacaoRoda = 0;
        JogarNovamenteFlag = false;

        // The first Update turns this into FADING_PLAY_OUT with a 2-second fade of the black
        // overlay from opaque to clear.
        estado = Globais.FADING_PLAY;
        // comAudio and blur are static, so the player's choices outlive a scene reload and are
        // reapplied here.
        SetAudio(comAudio);
        SetBlur(blur);
        // Saved so that leaving or restarting from a paused or slowed state puts time scale back.
        lastTimeScale = Time.timeScale;
    }

    /// <summary>
    /// Immediate-mode GUI, called several times per frame, so it only draws and reads clicks. State
    /// changes go through coroutines and Update.
    /// </summary>
    public void OnGUI()
    {
        // An off-screen dummy text field named "nada" gives GUI.FocusControl a target that takes
        // focus off any real field.
        GUI.SetNextControlName("nada");
        GUI.TextField(new Rect(-100, -100, 100, 15), string.Empty, 0, GuiStyleMenuE);

        // The counter is drawn before the alpha is set below, so it shows at whatever alpha
        // GUI.color already has.
        if (showFPS)
        {
            GUI.Label(new Rect(Screen.width / 2 - 50, 0, 100, 20), (fpsText + " FPS"));
        }

        // guiAlpha drives the black fade and the HUD, so the color is reset to it after each block
        // that changes alpha.
        Color guiColor = GUI.color;
        guiColor.a = guiAlpha;
        GUI.color = guiColor;
        // Speedometer and buttons are hidden during the error screen and the black fades.
        if (Globais.estado != Globais.ERRO && estado != Globais.FADING_PLAY && estado != Globais.FADING_PLAY_OUT && estado != Globais.FADING_GAME_OVER)
        {
            // While the interface is fading in the buttons show fully; after that they follow the
            // HUD alpha in slot 13.
            if (estado == Globais.INTERFACE_IN)
            {
                guiColor = GUI.color;
                guiColor.a = 1;
                GUI.color = guiColor;
            }
            else if(guiAlpha == 1)
            {
                guiColor = GUI.color;
                // During IN_5 guiAlpha is still rising from 0, so the buttons take that alpha
                // instead of slot 13; once guiAlpha reaches 1, slot 13 rules.
                guiColor.a = (float)vTweenScale[13];
                GUI.color = guiColor;
            }
            // The group is anchored 233 px from the right and 235 px from the bottom; everything
            // up to EndGroup uses coordinates inside this 256 by 256 box and is clipped to it.
            GUI.BeginGroup(new Rect(Screen.width - 233, Screen.height - 235, 256, 256));
            GUI.DrawTexture(new Rect(0, 0, 256, 256), velocimetroBg);
            // Pivot in group coordinates around which the needle texture turns.
            Vector2 pivot = new Vector2(119, 105);
            // The needle sweeps 270 degrees, about 73 speed units at 3.7 degrees each.
            // rotacaoPonteiro runs from 90 down to -180. The rotation is undone right after the draw
            // so it does not skew later controls.
            float rotacaoPonteiro = 90 - Mathf.Clamp(Mathf.Abs(car.motorSpeed) * 3.7f, 0, 270);
            GUIUtility.RotateAroundPivot(rotacaoPonteiro * -1, pivot);
            // Example: motorSpeed 20 gives 20 × 3.7 = 74 degrees of sweep and rotacaoPonteiro 16,
            // so the texture turns by -16 degrees, and the label reads floor(20 × 3.05) = 61. From
            // about 73 upward the needle stays at the clamp while the number keeps rising.
            GUI.DrawTexture(new Rect(55, 41, 64, 64), velocimetroPonteiro);
            GUIUtility.RotateAroundPivot(rotacaoPonteiro, pivot);
            // The shown number uses another factor, 3.05, so the dial and the number do not scale
            // alike.
            GUI.Label(new Rect(80, 123, 75, 60), ("" + Mathf.Floor(Mathf.Abs(car.motorSpeed) * 3.05f)), GuiStyleMenuVelocidade);

            // Each button is invisible, with btnStyle and empty content, and takes the clicks; the
            // icon texture is drawn over it afterwards.
            if (GUI.Button(new Rect(46, 164, 20, 20), new GUIContent(""), btnStyle))
            {
                // Time.timeScale is global and persists across scene loads, so it is put back
                // before loading.
                Time.timeScale = lastTimeScale;
                audioClick.Play();
                Application.LoadLevel("SelectCar");
            }
            GUI.DrawTexture(new Rect(40, 158, 32, 32), home);
            // Hover effects react only when the HUD is fully visible. Each flag keeps the hover
            // sound and tween from restarting on every OnGUI call.
            if (new Rect(46, 164, 20, 20).Contains(Event.current.mousePosition) && (float)vTweenScale[13] == 1f)
            {
                // The hover-in tween starts only when the label is not already fully shown and no
                // hover-in for this icon is under way.
                if ((float)vTweenScale[7] < 1 && !bAlphaIco1)
                {
                    audioOver.Play();
                    bAlphaIco1 = true;
                    // Hover-in eases slot 7 to 1 over 0.5 s with no delay;
                    // WaitStopAndStartCoroutine first stops any fade-out still running on that
                    // slot.
                    StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale7", new float[] { 1f, 0.5f } } });
                }
            }
            else if ((float)vTweenScale[7] > 0 && bAlphaIco1)
            {
                // Clearing the flag here makes the hover-out tween start once per hover.
                bAlphaIco1 = false;
                StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale7", new float[] { 0f, 0.5f } } });
            }
            // The hover label's alpha is the slot value alone and replaces the HUD alpha, so the
            // label stays hidden at 0 whatever the HUD opacity.
            guiColor = GUI.color;
            guiColor.a = (float)vTweenScale[7];
            GUI.color = guiColor;
            GUI.DrawTexture(new Rect(3, 181, 64, 16), homeOver);



            // Before each icon the base alpha is rebuilt with the same rule: guiAlpha, then 1
            // during INTERFACE_IN, or slot 13 when guiAlpha is 1.
            guiColor = GUI.color;
            guiColor.a = guiAlpha;
            GUI.color = guiColor;
            if (estado == Globais.INTERFACE_IN)
            {
                guiColor = GUI.color;
                guiColor.a = 1;
                GUI.color = guiColor;
            }
            else if(guiAlpha == 1)
            {
                guiColor = GUI.color;
                guiColor.a = (float)vTweenScale[13];
                GUI.color = guiColor;
            }

            // Restart button: unlike the R key and the play-again button, it reloads the scene and
            // does not use the in-place replay reset.
            if (GUI.Button(new Rect(74, 185, 20, 20), new GUIContent(""), btnStyle))
            {
                Time.timeScale = lastTimeScale;
                audioClick.Play();
                timeVolta = 0;
                Application.LoadLevel("Game");
            }
            GUI.DrawTexture(new Rect(68, 179, 32, 32), restart);
            // Same hover pattern as the home icon, on slot 8 and bAlphaIco2.
            if (new Rect(74, 185, 20, 20).Contains(Event.current.mousePosition) && (float)vTweenScale[13] == 1f)
            {
                if ((float)vTweenScale[8] < 1 && !bAlphaIco2)
                {
                    audioOver.Play();
                    bAlphaIco2 = true;
                    StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale8", new float[] { 1f, 0.5f } } });
                }
            }
            else if ((float)vTweenScale[8] > 0 && bAlphaIco2)
            {
                bAlphaIco2 = false;
                StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale8", new float[] { 0f, 0.5f } } });
            }
            guiColor = GUI.color;
            guiColor.a = (float)vTweenScale[8];
            GUI.color = guiColor;
            GUI.DrawTexture(new Rect(44, 204, 64, 16), restartOver);
            

            guiColor = GUI.color;
            guiColor.a = guiAlpha;
            GUI.color = guiColor;
            if (estado == Globais.INTERFACE_IN)
            {
                guiColor = GUI.color;
                guiColor.a = 1;
                GUI.color = guiColor;
            }
            else if(guiAlpha == 1)
            {
                guiColor = GUI.color;
                guiColor.a = (float)vTweenScale[13];
                GUI.color = guiColor;
            }
            

            // The icon shows the current blur state and a click switches it; both branches use one
            // rect, so one button exists per OnGUI call.
            if (blur)
            {
                if (GUI.Button(new Rect(109, 190, 20, 20), new GUIContent(""), btnStyle))
                {
                    audioClick.Play();
                    SetBlur(false);
                }
                GUI.DrawTexture(new Rect(103, 184, 32, 32), blurOn);
            }
            else
            {
                if (GUI.Button(new Rect(109, 190, 20, 20), new GUIContent(""), btnStyle))
                {
                    audioClick.Play();
                    SetBlur(true);
                }
                GUI.DrawTexture(new Rect(103, 184, 32, 32), blurOff);
            }
            // Same hover pattern, on slot 9 and bAlphaIco3.
            if (new Rect(109, 190, 20, 20).Contains(Event.current.mousePosition) && (float)vTweenScale[13] == 1f)
            {
                if ((float)vTweenScale[9] < 1 && !bAlphaIco3)
                {
                    audioOver.Play();
                    bAlphaIco3 = true;
                    StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale9", new float[] { 1f, 0.5f } } });
                }
            }
            else if ((float)vTweenScale[9] > 0 && bAlphaIco3)
            {
                bAlphaIco3 = false;
                StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale9", new float[] { 0f, 0.5f } } });
            }
            guiColor = GUI.color;
            guiColor.a = (float)vTweenScale[9];
            GUI.color = guiColor;
            GUI.DrawTexture(new Rect(89, 212, 64, 16), blurOver);


            guiColor = GUI.color;
            guiColor.a = guiAlpha;
            GUI.color = guiColor;
            if (estado == Globais.INTERFACE_IN)
            {
                guiColor = GUI.color;
                guiColor.a = 1;
                GUI.color = guiColor;
            }
            else if(guiAlpha == 1)
            {
                guiColor = GUI.color;
                guiColor.a = (float)vTweenScale[13];
                GUI.color = guiColor;
            }

            // The audio toggle follows the blur layout and reads comAudio.
            if (comAudio)
            {
                if (GUI.Button(new Rect(147, 182, 20, 20), new GUIContent(""), btnStyle))
                {
                    audioClick.Play();
                    SetAudio(false);
                }
                GUI.DrawTexture(new Rect(141, 176, 32, 32), audioOn);
            }
            else
            {
                if (GUI.Button(new Rect(147, 182, 20, 20), new GUIContent(""), btnStyle))
                {
                    audioClick.Play();
                    SetAudio(true);
                }
                GUI.DrawTexture(new Rect(141, 176, 32, 32), audioOff);
            }
            // Same hover pattern, on slot 10 and bAlphaIco4.
            if (new Rect(147, 182, 20, 20).Contains(Event.current.mousePosition) && (float)vTweenScale[13] == 1f)
            {
                if ((float)vTweenScale[10] < 1 && !bAlphaIco4)
                {
                    audioOver.Play();
                    bAlphaIco4 = true;
                    StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale10", new float[] { 1f, 0.5f } } });
                }
            }
            else if ((float)vTweenScale[10] > 0 && bAlphaIco4)
            {
                bAlphaIco4 = false;
                StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale10", new float[] { 0f, 0.5f } } });
            }
            guiColor = GUI.color;
            guiColor.a = (float)vTweenScale[10];
            GUI.color = guiColor;
            GUI.DrawTexture(new Rect(129, 202, 64, 16), audioOverImg);


            guiColor = GUI.color;
            guiColor.a = guiAlpha;
            GUI.color = guiColor;
            if (estado == Globais.INTERFACE_IN)
            {
                guiColor = GUI.color;
                guiColor.a = 1;
                GUI.color = guiColor;
            }
            else if(guiAlpha == 1)
            {
                guiColor = GUI.color;
                guiColor.a = (float)vTweenScale[13];
                GUI.color = guiColor;
            }

            GUI.DrawTexture(new Rect(167, 160, 32, 32), fullscreenOn);
            // The fullscreen hover test uses the icon's inner 20 by 20 area, 6 px inside the 32 px
            // texture, and drives slot 11 with bAlphaIco5.
            if (new Rect(173, 166, 20, 20).Contains(Event.current.mousePosition) && (float)vTweenScale[13] == 1f)
            {
                if ((float)vTweenScale[11] < 1 && !bAlphaIco5)
                {
                    audioOver.Play();
                    bAlphaIco5 = true;
                    StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale11", new float[] { 1f, 0.5f } } });
                }
            }
            else if ((float)vTweenScale[11] > 0 && bAlphaIco5)
            {
                bAlphaIco5 = false;
                StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale11", new float[] { 0f, 0.5f } } });
            }
            guiColor = GUI.color;
            guiColor.a = (float)vTweenScale[11];
            GUI.color = guiColor;
            GUI.DrawTexture(new Rect(168, 185, 64, 16), fullscreenOver);

            guiColor = GUI.color;
            guiColor.a = guiAlpha;
            GUI.color = guiColor;

            // Closing the group here ends the clipping; the alpha reset after it gives the
            // following blocks guiAlpha again.
            GUI.EndGroup();


            guiColor = GUI.color;
            guiColor.a = guiAlpha;
            GUI.color = guiColor;

        }
        
        
        if (Globais.estado == Globais.ERRO)
        {
            // The error screen ignores any fade and draws at full opacity. Example for the warning
            // image below: on a 2048 by 1024 window it is drawn from (-528, -80) at 3104 by 1184.
            guiColor = GUI.color;
            guiColor.a = 1;
            GUI.color = guiColor;
            // Stretches the warning image beyond the screen edges, scaling a 1024x512 layout to
            // the window.
            GUI.DrawTexture(new Rect(-264 * (Screen.width / 1024f), -40 * (Screen.height / 512f), Screen.width + (264 * 2 * (Screen.width / 1024f)), Screen.height + (40 * 2 * (Screen.height / 512f))), aviso);
            // The home image is centred horizontally 38 px from the top, and the button over it
            // uses the same rect.
            GUI.DrawTexture(new Rect(Screen.width / 2 - finalHome.width / 2, 38, finalHome.width, finalHome.height), finalHome);
            if (GUI.Button(new Rect(Screen.width / 2 - finalHome.width / 2, 38, finalHome.width, finalHome.height), new GUIContent(""), btnStyle))
            {
                audioClick.Play();
                // The global state goes to LOADING before the SelectCar scene loads.
                Globais.estado = Globais.LOADING;
                Application.LoadLevel("SelectCar");
            }
        }
        else
        {
            // A 2048 square of black covers any screen size during the fades; its opacity is
            // guiAlpha.
            if (estado == Globais.FADING_PLAY || estado == Globais.FADING_PLAY_OUT || estado == Globais.FADING_GAME_OVER)
            {
                GUI.DrawTexture(new Rect(0, 0, 2048, 2048), imgPreta);
            }
            else if (estado == Globais.IN_5 ||
                     estado == Globais.OUT_5 ||
                     estado == Globais.CHANGE_5 ||
                     estado == Globais.IN_4 ||
                     estado == Globais.OUT_4 ||
                     estado == Globais.CHANGE_4 ||
                     estado == Globais.IN_3 ||
                     estado == Globais.OUT_3 ||
                     estado == Globais.CHANGE_3 ||
                     estado == Globais.IN_2 ||
                     estado == Globais.OUT_2 ||
                     estado == Globais.CHANGE_2 ||
                     estado == Globais.IN_1 ||
                     estado == Globais.OUT_1 ||
                     estado == Globais.CHANGE_1 ||
                     estado == Globais.IN_GO ||
                     estado == Globais.OUT_GO ||
                     estado == Globais.CHANGE_GO
                )
            {
                // During the starting lights nothing more of the GUI is drawn.
                return;
            }
            else if (estado == Globais.INTERFACE_IN || estado == Globais.PLAY)
            {
                // timeVolta is set once the final lap ends, and the result panels show while it is
                // above zero.
                if (timeVolta > 0)
                {
                    // The DESAFIADO panel drops from above the screen as slot 17 goes from 0 to 1,
                    // starting 1 s after the last lap.
                    if (bMostraDesafiado)
                    {
                        // Panels slide in from off-screen: at progress 0 they sit a full size
                        // outside, at 1 in place.
                        GUI.DrawTexture(new Rect(Screen.width / 2 - finalTop.width / 2, ((finalTop.height * -1) + finalTop.height * (float)vTweenScale[17]) - 29, finalTop.width, finalTop.height), finalTop);
                        GUI.Label(new Rect(Screen.width / 2 - finalTop.width / 2 + 47, ((finalTop.height * -1) + finalTop.height * (float)vTweenScale[17]) + 41, 200, 18), ("DESAFIADO         " + FormatTime(Recorder.ghostScore)), GuiStyleMenuE);
                    }
                    // Tempo da última volta
                    GUI.DrawTexture(new Rect(0 - finalLeft.width + finalLeft.width * (float)vTweenScale[18] - 101, Screen.height / 2 - (finalLeft.height / 2) - 27, finalLeft.width, finalLeft.height), finalLeft);
                    // The three lap times ride with the left panel, 30 px apart.
                    GUI.Label(new Rect(0 - finalLeft.width + finalLeft.width * (float)vTweenScale[18] + 195, Screen.height / 2 - 53, 200, 20), volta1, GuiStyleMenuMedia);
                    GUI.Label(new Rect(0 - finalLeft.width + finalLeft.width * (float)vTweenScale[18] + 195, Screen.height / 2 - 23, 200, 20), volta2, GuiStyleMenuMedia);
                    GUI.Label(new Rect(0 - finalLeft.width + finalLeft.width * (float)vTweenScale[18] + 195, Screen.height / 2 + 7, 200, 20), volta3, GuiStyleMenuMedia);

                    // The right panel's x works out to Screen.width + 23 - finalRight.width ×
                    // progress, so at 0 it lies just off the right edge and at 1 its right side
                    // ends 23 px past the edge.
                    GUI.DrawTexture(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - finalRight.width + 23, Screen.height / 2 - (finalRight.height / 2) - 27, finalRight.width, finalRight.height), finalRight);
                    GUI.Label(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - 398, Screen.height / 2 - 71, 200, 50), feedbackVoltaAtual, GuiStyleMenuBig);
                    // The difference row appears only when a ghost was loaded.
                    if (Recorder.ghostScore != -1)
                    {
                        GUI.Label(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - 397, Screen.height / 2 - 12, 250, 20), "DIFERENÇA", GuiStyleMenuE);
                        GUI.Label(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - 255, Screen.height / 2 - 12, 80, 20), feedbackDiferenca, GuiStyleMenuD);
                    }
                    GUI.Label(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - 397, Screen.height / 2 + 15, 250, 20), "POSIÇÃO ATUAL", GuiStyleMenuE);
                    GUI.DrawTexture(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - 214, Screen.height / 2 - (finalLuzVermelha.height / 2) - 62, finalLuzVermelha.width, finalLuzVermelha.height), finalLuzVermelha);
                    // The position is written with invariant digits; zero or less means no
                    // position has been received yet.
                    GUI.Label(new Rect(finalRight.width - finalRight.width * (float)vTweenScale[19] + Screen.width - 235, Screen.height / 2 + 15, 60, 20), feedbackPosicao > 0 ? feedbackPosicao.ToString(CultureInfo.InvariantCulture) : "----", GuiStyleMenuD);

                    // Botões de Melhorar Tempo
                    if (melhorouTempo >= 0 || JogarNovamenteFlag)
                    {
                        // These buttons fade with slot 22, which rises 0.5 s after the upload
                        // panel slides away, after an upload click or LiberaRestart.
                        guiColor = GUI.color;
                        guiColor.a = (float)vTweenScale[22];
                        GUI.color = guiColor;

                        // The home image sits left of centre, and its click rect is inset from the
                        // texture on every side.
                        GUI.DrawTexture(new Rect(Screen.width / 2 - 237, Screen.height - 144, finalHome.width, finalHome.height), finalHome);
                        if (GUI.Button(new Rect(Screen.width / 2 - 184, Screen.height - 116, finalHome.width - 106, finalHome.height - 56), new GUIContent(""), btnStyle))
                        {
                            audioClick.Play();
                            Application.LoadLevel("SelectCar");
                        }
                        // The play-again click area is 166 by 86 px, right of centre.
                        if (GUI.Button(new Rect(Screen.width / 2 + 14, Screen.height - 130, 166, 86), new GUIContent(""), btnStyle))
                        {
                            audioClick.Play();
                            // With resetXForm the race is redone in place by reloading the
                            // player's own replay as ghost. A ghostScore of -2 blocks that.
                            // Otherwise the scene is reloaded.
                            if (recorder.resetXForm)
                            {
                                if (Recorder.ghostScore != -2)
                                {
                                    // As with every replay request here, WaitForGhost is called on
                                    // the recorder before the request starts, and the reply goes
                                    // to Globais.GhostCallback.
                                    recorder.WaitForGhost();
                                    Globais.ghostName = Globais.userName;
                                    StartCoroutine(ServerConnection.GetReplay(Globais.ghostName, Globais.GhostCallback));
                                }
                            }
                            else
                            {
                                Application.LoadLevel("Game"); // gambiarra de botão superraro
                            }
                        }

                        if (new Rect(Screen.width / 2 + 14, Screen.height - 130, 166, 86).Contains(Event.current.mousePosition) && (float)vTweenScale[22] == 1f)
                        {
                            // Hovering the play-again button builds up spin on the wheel image.
                            // The 0.99 damping keeps it spinning down after the pointer leaves.
                            forca = forca + 0.002f;
                            // Hover-in raises the smoke slot 16 to 1 over 0.5 s.
                            if ((float)vTweenScale[16] < 1 && !bAlphaContinuar)
                            {
                                audioOver.Play();
                                bAlphaContinuar = true;
                                StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale16", new float[] { 1f, 0.5f } } });
                            }
                        }
                        else if ((float)vTweenScale[16] > 0.5f && bAlphaContinuar)
                        {
                            bAlphaContinuar = false;
                            // Hover-out returns the smoke to its idle 0.5, not to 0, which is why
                            // the test above uses 0.5.
                            StartCoroutine("WaitStopAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale16", new float[] { 0.5f, 0.5f } } });
                        }
                        // The damping and the angle update run on every OnGUI call, not once per
                        // frame, so the spin rate depends on how many GUI events a frame receives.
                        forca = forca * 0.99f;
                        // Example: one hovered call gives forca = 0.002 × 0.99 = 0.00198 and a
                        // turn of 0.198 degrees; steady hovering settles near forca 0.198, about
                        // 19.8 degrees per call.
                        rotacaoRoda = rotacaoRoda - (forca * 100);
                        // The pivot is the centre of the 128 px wheel texture drawn next, and the
                        // rotation is undone right after the draw.
                        Vector2 piv = new Vector2(Screen.width / 2 + 74 + 64, Screen.height - 155 + 64);
                        GUIUtility.RotateAroundPivot(rotacaoRoda * -1, piv);
                        GUI.DrawTexture(new Rect(Screen.width / 2 + 74, Screen.height - 155, 128, 128), jogarRoda);
                        GUIUtility.RotateAroundPivot(rotacaoRoda, piv);

                        // Above 0.5 on slot 22 the smoke takes slot 16's alpha; while the buttons
                        // are still fading in below that, it keeps slot 22's alpha.
                        if ((float)vTweenScale[22] == 1f)
                        {
                            guiColor = GUI.color;
                            guiColor.a = (float)vTweenScale[16];
                            GUI.color = guiColor;
                        }
                        else if ((float)vTweenScale[22] > 0.5f)
                        {
                            guiColor = GUI.color;
                            guiColor.a = (float)vTweenScale[16];
                            GUI.color = guiColor;
                        }
                        GUI.DrawTexture(new Rect(Screen.width / 2 - 63, Screen.height - 154, jogarFumaca.width, jogarFumaca.height), jogarFumaca);
                        // The text image always follows the button alpha in slot 22.
                        guiColor = GUI.color;
                        guiColor.a = (float)vTweenScale[22];
                        GUI.color = guiColor;
                        GUI.DrawTexture(new Rect(Screen.width / 2 - 63, Screen.height - 154, 256, 128), jogarTexto);


                        guiColor = GUI.color;
                        guiColor.a = guiAlpha;
                        GUI.color = guiColor;
                    }

                    // Upload    
                    if (bMostraUpload)
                    {
                        // A click on the upload button slides the upload panel out and, 0.5 s
                        // later, fades the result buttons in, the same sequence as LiberaRestart.
                        if (GUI.Button(new Rect(Screen.width / 2 + 64, Screen.height - 154, 131, 24), new GUIContent(""), btnStyle))
                        {
                            audioClick.Play();
                            StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale21", new float[] { 0f, 0.5f } } });
                            StartCoroutine("WaitAndStartCoroutine", new object[] { 0.5f, new object[] { "FTweenScale22", new float[] { 1f, 0.5f } } });
                            JogarNovamenteFlag = true;
                        }
                        // The panel rises from below as slot 21 goes from 0 to 1; at 0 it sits a
                        // full panel height lower.
                        GUI.DrawTexture(new Rect(Screen.width / 2 - finalUpload.width / 2, finalUpload.height - (finalUpload.height * (float)vTweenScale[21]) + Screen.height - 205, finalUpload.width, finalUpload.height), finalUpload);
                        // The group is 13 px narrower and 6 px shorter than the bar texture and
                        // clips the bar drawn inside it.
                        GUI.BeginGroup(new Rect(Screen.width / 2 - (finalUploadBarra.width / 2) - 67, finalUpload.height - (finalUpload.height * (float)vTweenScale[21]) + Screen.height - 155, finalUploadBarra.width - 13, finalUploadBarra.height - 6));
                        // The upload bar slides left to right as barProgress goes 0..1, clipped by
                        // the group.
                        GUI.Label(new Rect((-finalUploadBarra.width - 6) + (barProgress * finalUploadBarra.width), -6, finalUploadBarra.width, finalUploadBarra.height + 50), finalUploadBarra);
                        // Example for the bar: at barProgress 0.5 its left edge is at -6 minus
                        // half its width, so about half of the bar shows inside the clip.
                        GUI.EndGroup();
                    }
                }
                // The rest of the HUD is drawn only while slot 13 is above 0; the last lap eases
                // it to 0, leaving the result panels on their own.
                if ((float)vTweenScale[13] > 0)
                {
                    if (guiAlpha == 1)
                    {
                        guiColor = GUI.color;
                        guiColor.a = (float)vTweenScale[13];
                        GUI.color = guiColor;
                    }
                    // Mapa
                    GUI.BeginGroup(new Rect(-35, Screen.height - 286, 256, 256));
                    // The pivot is the centre of the 256 by 256 map group, which sits 35 px past
                    // the left screen edge.
                    Vector2 piv = new Vector2(128, 128);
                    GUIUtility.RotateAroundPivot(rotacaoMapa, piv);
                    GUI.DrawTexture(new Rect(0, 0, 256, 256), mapa);
                    // The start marker sits at (73, 144). Example for the player marker below: 10
                    // world units in +X and +Z from the start place it at (69.8, 147.3) before the
                    // map rotation.
                    GUI.Label(new Rect(73, 144, 16, 16), largada);
                    // Minimap scale is 0.32 per world X and 0.33 per world Z around the start mark
                    // at (73, 144). X is mirrored, and the whole map is turned by rotacaoMapa.
                    GUI.Label(new Rect(73 + ((posicaoCarInicialX - car.transform.position.x) * 0.32f), 144 + ((posicaoCarInicialY * -1 + car.transform.position.z) * 0.33f), 16, 16), jogador);
                    // The challenger marker uses the same mapping with desafio.body's position.
                    if (Recorder.ghostScore != -1)
                    {
                        GUI.Label(new Rect(73 + ((posicaoCarInicialX - desafio.body.transform.position.x) * 0.32f), 144 + ((posicaoCarInicialY * -1 + desafio.body.transform.position.z) * 0.33f), 16, 16), desafiador);
                    }
                    // Undoing the rotation before EndGroup keeps the lap list and later controls
                    // upright.
                    GUIUtility.RotateAroundPivot(rotacaoMapa * -1, piv);
                    GUI.EndGroup();

                    // Voltas
                    GUI.BeginGroup(new Rect(13, 13, 256, 256));
                    // Each lap row slides in from 128 px to the left as its slot rises;
                    // DisparaInterface starts row 0, 1 or 2.
                    GUI.DrawTexture(new Rect(-128 + (128 * (float)vTweenScale[0]), 0, 128, 32), tempoVolta1);
                    // Example: after two completed laps, rows 1 and 2 show volta1 and volta2, and
                    // row 3 shows the running voltaAtual.
                    if (Track.volta == 0)
                    {
                        GUI.Label(new Rect(-128 + (128 * (float)vTweenScale[0]) + 48, 4, 100, 50), voltaAtual, GuiStyleMenuE);
                    }
                    else
                    {
                        GUI.Label(new Rect(-128 + (128 * (float)vTweenScale[0]) + 48, 4, 100, 50), volta1, GuiStyleMenuE);
                    }
                    if (Track.volta > 0)
                    {
                        GUI.DrawTexture(new Rect(-128 + (128 * (float)vTweenScale[1]), 30, 128, 32), tempoVolta2);
                        if (Track.volta == 1)
                        {
                            GUI.Label(new Rect(-128 + (128 * (float)vTweenScale[1]) + 48, 34, 100, 50), voltaAtual, GuiStyleMenuE);
                        }
                        else
                        {
                            GUI.Label(new Rect(-128 + (128 * (float)vTweenScale[1]) + 48, 34, 100, 50), volta2, GuiStyleMenuE);
                        }
                    }
                    if (Track.volta > 1)
                    {
                        GUI.DrawTexture(new Rect(-128 + (128 * (float)vTweenScale[2]), 60, 128, 32), tempoVolta3);
                        if (Track.volta == 2)
                        {
                            GUI.Label(new Rect(-128 + (128 * (float)vTweenScale[2]) + 48, 64, 100, 50), voltaAtual, GuiStyleMenuE);
                        }
                        else
                        {
                            GUI.Label(new Rect(-128 + (128 * (float)vTweenScale[2]) + 48, 64, 100, 50), volta3, GuiStyleMenuE);
                        }
                    }
                    GUI.EndGroup();

                    // Parcial
                    GUI.BeginGroup(new Rect(Screen.width / 2 - parcialVerde.width / 2, 0, parcialVerde.width, parcialVerde.height));
                    // The split panel is drawn only while slot 12 is above 0; voltaCompleta raises
                    // it on laps 1 and 2.
                    if ((float)vTweenScale[12] > 0)
                    {
                        // Split panel: green with "-" when the ghost's split was slower than the
                        // player's, red with "+" otherwise. A ghost subscore of -1 means no split
                        // to compare.
                        if (Track.volta == 1 && Globais.ghostSubscore1 != -1)
                        {
                            // A larger ghost split means the player was faster. Example:
                            // ghostSubscore1 31.25 and firstTime 30.0 draw the green panel with "-
                            // 00:01.250".
                            if (Globais.ghostSubscore1 > recorder.firstTime)
                            {
                                GUI.DrawTexture(new Rect(0, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]), parcialVerde.width, parcialVerde.height), parcialVerde);
                                GUI.Label(new Rect(33, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]) + 58, 196, 50), "- " + FormatTime(Mathf.Abs(Globais.ghostSubscore1 - recorder.firstTime)), GuiStyleMenuBig);
                            }
                            else
                            {
                                GUI.DrawTexture(new Rect(0, ((parcialVermelha.height * -1) + parcialVermelha.height * (float)vTweenScale[12]), parcialVerde.width, parcialVerde.height), parcialVermelha);
                                GUI.Label(new Rect(33, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]) + 58, 196, 50), "+ " + FormatTime(Mathf.Abs(Globais.ghostSubscore1 - recorder.firstTime)), GuiStyleMenuBig);
                            }
                        }
                        else if (Globais.ghostSubscore2 != -1 )
                        {
                            // Any lap value other than 1 compares the second split with
                            // recorder.secondTime.
                            if (Globais.ghostSubscore2 > recorder.secondTime)
                            {
                                GUI.DrawTexture(new Rect(0, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]), parcialVerde.width, parcialVerde.height), parcialVerde);
                                GUI.Label(new Rect(33, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]) + 58, 196, 50), "- " + FormatTime(Mathf.Abs(Globais.ghostSubscore2 - recorder.secondTime)), GuiStyleMenuBig);
                            }
                            else
                            {
                                GUI.DrawTexture(new Rect(0, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]), parcialVerde.width, parcialVerde.height), parcialVermelha);
                                GUI.Label(new Rect(33, ((parcialVerde.height * -1) + parcialVerde.height * (float)vTweenScale[12]) + 58, 196, 50), "+ " + FormatTime(Mathf.Abs(Globais.ghostSubscore2 - recorder.secondTime)), GuiStyleMenuBig);
                            }
                        }
                        // Counts down only while the panel is visible. When it runs out, the panel
                        // slides away once.
                        timeParcial = timeParcial - Time.deltaTime;
                    }
                    if (timeParcial <= 0 && bTerminouParcial)
                    {
                        // The slide-out eases slot 12 back to 0 over 1 s, and the panel is drawn
                        // until the slot reaches 0.
                        StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale12", new float[] { 0f, 1f } } });
                        bTerminouParcial = false;
                    }
                    GUI.EndGroup();

                    // The challenge field, in the right-hand column: a player's name, and Enter (in
                    // Update) races against that player's ghost. Its focus stops time.
                    GUI.SetNextControlName("desafiar");
                    // The field sits at the top right, lowered by offSetDesafio, and
                    // maxLenghtInput limits the typed name to 10 characters.
                    Desafiar = GUI.TextField(new Rect(Screen.width - 200, 10 + offSetDesafio, 190, 20), Desafiar, maxLenghtInput, GuiStyleMenuAmareloE);
                    // The foco test makes this run once per focus. With Time.timeScale at 0,
                    // physics, scaled coroutine delays and the Time.deltaTime timers all stop
                    // while the player types.
                    if (!foco && GUI.GetNameOfFocusedControl() == "desafiar")
                    {
                        foco = true;
                        Time.timeScale = 0;
                    }
                    // The ranking asked for by Enter on the current ghost's name, under the field
                    if (estadoDesafiar && RankingRetorno)
                    {
                        // Integer division leaves out trailing fields that do not make a full
                        // record. Example: 9 fields draw 3 rows at y 40, 60 and 80, plus
                        // offSetDesafio.
                        for (int i = 0; i < Registros.length / 3; i++)
                        {
                            GUI.DrawTexture(new Rect(Screen.width - 205, 40 + offSetDesafio + i * 20, 200, 20), rankingLinha);
                            GUI.Label(new Rect(Screen.width - 200, 40 + offSetDesafio + i * 20, 120, 20), (string)Registros[i * 3], GuiStyleMenuE);
                            GUI.Label(new Rect(Screen.width - 80, 40 + offSetDesafio + i * 20, 75, 20), (string)Registros[i * 3 + 1], GuiStyleMenuD);
                        }
                        // The close button sits right under the last row; with 3 rows it is at y
                        // 100 plus offSetDesafio.
                        Rect fechar = new Rect(Screen.width - 205, 40 + offSetDesafio + (Registros.length / 3) * 20, rankingFechar.width, rankingFechar.height);
                        GUI.DrawTexture(fechar, rankingFechar);
                        if (GUI.Button(fechar, new GUIContent(""), btnStyle))
                        {
                            audioClick.Play();
                            estadoDesafiar = false;
                            RankingRetorno = false;
                            // Moving focus to the off-screen "nada" field takes the keyboard off
                            // the challenge field.
                            GUI.FocusControl("nada");
                            foco = false;
                            Time.timeScale = lastTimeScale;
                        }
                    }

                    // While the text field has focus, a large transparent button catches clicks
                    // outside the right-hand column to drop focus and resume time.
                    if (foco && (!estadoDesafiar || !RankingRetorno))
                    {
                        // The catcher covers everything left of the 210 px right-hand column. It
                        // is skipped while the ranking list is open, and then the list's close
                        // button resumes play.
                        if (GUI.Button(new Rect(0, 0, Screen.width - 210, Screen.height), new GUIContent(""), GuiStyleMenuE))
                        {
                            audioClick.Play();
                            GUI.FocusControl("nada");
                            foco = false;
                            Time.timeScale = lastTimeScale;
                        }
                    }
                    guiColor = GUI.color;
                    guiColor.a = guiAlpha;
                    GUI.color = guiColor;
                }
            }
        }
    }
    /// <summary>
    /// Points target at gamePlayerType's transform and removes this object's SmoothFollow
    /// component, looked up by its type name.
    /// </summary>
    public void JogarNovamente()
    {
        this.target = this.gamePlayerType.transform;
        Destroy(this.GetComponent("SmoothFollow"));
    }

    /// <summary>
    /// qual is the lap just completed, 1 to 3. Laps 1 and 2 show the split panel for
    /// currentInterval seconds. Lap 3 stops the engine loops, fades the HUD out, and slides the
    /// result panels in 0.2 s apart after a 1 s delay.
    /// </summary>
    public void voltaCompleta(int qual, float tempo)
    {
        // Values of qual other than 1 to 3 do nothing.
        switch (qual)
        {
            case 1:
                // The split panel slides in over 1 s, and OnGUI picks its contents from
                // Track.volta.
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale12", new float[] { 1f, 1f } } });
                audioParcial.Play();
                // This flag arms the one-time slide-out for when timeParcial runs out.
                bTerminouParcial = true;
                volta1 = FormatTime(tempo);
                // The countdown only runs while slot 12 is above 0 and time is scaled, so time
                // spent typing in the challenge field extends it.
                timeParcial = currentInterval;
                break;
            case 2:
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale12", new float[] { 1f, 1f } } });
                audioParcial.Play();
                bTerminouParcial = true;
                volta2 = FormatTime(tempo);
                timeParcial = currentInterval;
                break;
            case 3:
                // Turning looping off lets the engine sounds end instead of being cut.
                car.engineLow.loop = false;
                car.engineMedium.loop = false;
                car.engineHigh.loop = false;
                car.engineDerrapada.loop = false;
                audioParcial.Play();
                audioGameOver.Play();
                musica.volume = 0;
                // Slots 0 to 13 all go to 0, so the HUD gated on slot 13 stops drawing and any
                // hover label vanishes; slots 4 and 5 follow 0.2 and 0.4 s later.
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale0", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale1", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale2", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale3", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.2f, new object[] { "FTweenScale4", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.4f, new object[] { "FTweenScale5", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale6", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale7", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale8", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale9", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale10", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale11", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale12", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale13", new float[] { 0f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 1.0f, new object[] { "FTweenScale17", new float[] { 1f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 1.2f, new object[] { "FTweenScale18", new float[] { 1f, 0.5f } } });
                StartCoroutine("WaitAndStartCoroutine", new object[] { 1.4f, new object[] { "FTweenScale19", new float[] { 1f, 0.5f } } });
                // volta3 is shown once the left result panel slides in.
                volta3 = FormatTime(tempo);
                break;
        }
    }

    /// <summary>
    /// Stores the progress drawn by the upload bar, where 0 is empty and 1 is full.
    /// </summary>
    public void SetGhostProgressCallback(float fProgress)
    {
        barProgress = fProgress;
    }

    /// <summary>
    /// The ranking string is flat triples separated by ';'. Only the middle field of each triple,
    /// the time, is reformatted. Example: "ana;61.5;x" with 3 fields gives 1 record and turns
    /// "61.5" into "01:01.500". Leftover fields beyond a multiple of three are kept as they are.
    /// </summary>
    public void RankCallback(string resultado, string erro)
    {
        // On error the old Registros and RankingRetorno stay as they were and only the message is
        // printed.
        if (erro == null)
        {
            Scores = resultado;
            // Split returns a string[], which is stored in the UnityScript Array so the indexing
            // and length below work on it.
            Registros = Scores.Split(";"[0]);
            for (int i = 0; i < Registros.length / 3; i++)
            {
                // Example: "ana;61.5;x;bia;75.25;y" gives two records, and fields 1 and 4 become
                // "01:01.500" and "01:15.250".
                Registros[i * 3 + 1] = FormatTime(Convert.ToSingle(Registros[i * 3 + 1], CultureInfo.InvariantCulture));
            }
            // RankingRetorno is set last, so the list appears only after every time is formatted.
            RankingRetorno = true;
        }
        else
        {
            print("erro: " + erro);
        }
    }

    /// <summary>
    /// sucesso is the downloaded ghost's time, or -1 on failure. On failure it falls back to
    /// downloading the player's own replay, unless that is already the ghost.
    /// </summary>
    public void BaixouGhost(float sucesso)
    {
        // -1 is the failure value; any other number is the ghost's time.
        if (sucesso != -1)
        {
            // During play, a newly arrived ghost takes the same branch as the R key: with
            // resetXForm it requests the player's own replay, otherwise it reloads the scene.
            if (estado == Globais.PLAY)
            {
                if (recorder.resetXForm)
                {
                    if (Recorder.ghostScore != -2)
                    {
                        recorder.WaitForGhost();
                        Globais.ghostName = Globais.userName;
                        StartCoroutine(ServerConnection.GetReplay(Globais.ghostName, Globais.GhostCallback));
                    }
                }
                else
                {
                    Application.LoadLevel("Game"); // gambiarra de botão superraro
                }
            }
            // The field then shows the ghost's name, and recordGhost holds its formatted time.
            Desafiar = Globais.ghostName;
            recordGhost = FormatTime(sucesso);
        }
        else
        {
            // The fallback asks for the player's own replay only after another player's download
            // failed; a failed own replay ends here, so failures do not repeat.
            if (Globais.ghostName != Globais.userName)
            {
                Globais.ghostName = Globais.userName;
                recorder.WaitForGhost();
                StartCoroutine(ServerConnection.GetReplay(Globais.ghostName, Globais.GhostCallback));
            }
            // After a failure the challenge field shows the player's own name.
            Desafiar = Globais.userName;
        }
    }

    /// <summary>
    /// Like BaixouGhost, but with a challenger's ghost during play the scene reloads right away.
    /// </summary>
    public void BaixouGhostFinal(float sucesso)
    {
        if (sucesso != -1)
        {
            // Only another player's ghost reloads the scene during play; with the player's own
            // ghost no reload happens.
            if (estado == Globais.PLAY && Globais.ghostName != Globais.userName)
            {
                Application.LoadLevel("Game"); // gambiarra de botão superraro
            }
            // As in BaixouGhost, the field and recordGhost take the ghost's name and time.
            Desafiar = Globais.ghostName;
            recordGhost = FormatTime(sucesso);
        }
        else
        {
            if (Globais.ghostName != Globais.userName)
            {
                Globais.ghostName = Globais.userName;
                recorder.WaitForGhost();
                StartCoroutine(ServerConnection.GetReplay(Globais.ghostName, Globais.GhostCallback));
            }
            Desafiar = Globais.userName;
        }
    }

    /// <summary>
    /// Called at race end. It starts the result timer, offers upload when this is a new personal
    /// best (or none existed), and compares the time with the ghost.
    /// </summary>
    public void TerminouVolta(float tempo)
    {
        // timeVolta now holds 10, which shows the result panels and blocks the R key.
        timeVolta = currentInterval;
        feedbackVoltaAtual = FormatTime(tempo);
        if (Recorder.ghostScore != -1 && Globais.ghostName != Globais.userName)
        {
            bMostraDesafiado = true;
        }
        // Recorder.bestTime -1 stands for no stored best. Example: bestTime 100 and totalTime 95.5
        // show the upload panel.
        if (Recorder.bestTime == -1 || recorder.totalTime < Recorder.bestTime)
        {
            bMostraUpload = true;
            StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale21", new float[] { 1f, 0.5f } } });
        }
        // Only a positive ghost time is compared, so -1 and -2 fall to the else branch. A result
        // of -1 keeps the result buttons hidden until JogarNovamenteFlag is set.
        if (Recorder.ghostScore > 0)
        {
            // -1 means the ghost was beaten, and a tie counts as not beaten.
            melhorouTempo = tempo < Recorder.ghostScore ? -1 : 1;
            // Example: tempo 95.5 against a ghost of 97.25 gives melhorouTempo -1 and
            // "-00:01.750"; tempo 97.25 against 95.5 gives 1 and "+00:01.750".
            feedbackDiferenca = (melhorouTempo >= 0 ? "+" : "-") + FormatTime(Mathf.Abs(tempo - Globais.ghostScore));
        }
        else
        {
            // Without a ghost time the race counts as an improvement, and the difference shown is
            // the whole time.
            melhorouTempo = -1;
            feedbackDiferenca = ("-" + FormatTime(tempo));
        }
    }

    /// <summary>
    /// Slides the upload panel out over 0.5 s and then fades the result buttons in; the flag keeps
    /// them shown even when the ghost was beaten.
    /// </summary>
    public void LiberaRestart()
    {
        StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale21", new float[] { 0f, 0.5f } } });
        StartCoroutine("WaitAndStartCoroutine", new object[] { 0.5f, new object[] { "FTweenScale22", new float[] { 1f, 0.5f } } });
        JogarNovamenteFlag = true;
    }

    /// <summary>
    /// posicaoNova replaces the position shown in the result panel, and the result buttons are
    /// allowed to show.
    /// </summary>
    public void RegistrouVolta(int posicaoNova)
    {
        JogarNovamenteFlag = true;
        feedbackPosicao = posicaoNova;
    }

    /// <summary>
    /// A negative time means no personal record yet.
    /// </summary>
    public void MelhorVolta(float tempo)
    {
        if (tempo < 0)
        {
            recordPessoal = "00:00.000";
        }
        else
        {
            recordPessoal = FormatTime(tempo);
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss.fff, truncating to whole milliseconds rather than rounding.
    /// Example: 83.4567 gives 01:23.456. Minutes wrap every hour, so 3725 s shows as 02:05.000. A
    /// negative input gives negative parts.
    /// </summary>
    public static string FormatTime(float t)
    {
        // % 3600 drops whole hours before dividing by 60, and the int cast truncates toward zero.
        int minutes = (int)((t % 3600) / 60);
        float seconds = (Mathf.Floor((t % 60) * 1000)) / 1000;
        // The invariant culture keeps the '.' fixed on every locale, and "00.000" pads the seconds
        // to two digits, so 5.25 becomes "05.250".
        return minutes.ToString("00", CultureInfo.InvariantCulture) + ":" + seconds.ToString("00.000", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs every frame. It refreshes the running lap text, handles the hidden FPS toggle and the
    /// restart and enter keys, averages the FPS, and advances the countdown states.
    /// </summary>
    public void Update()
    {
        // Track.volta counts completed laps. The current lap time is total time minus the split at
        // the end of the previous lap. Example: total 95.2 with secondTime 61.0 shows 00:34.200.
        if (Track.volta == 0)
        {
            voltaAtual = FormatTime(recorder.totalTime);
        }
        else if (Track.volta == 1)
        {
            voltaAtual = FormatTime(recorder.totalTime - recorder.firstTime);
        }
        else
        {
            voltaAtual = FormatTime(recorder.totalTime - recorder.secondTime);
        }
        // The FPS counter only toggles on F while Shift, Ctrl or Cmd, and Alt are all held.
        if (Input.GetKeyDown("f"))
        {
            // The key checks nest, so F alone or with only some of the modifiers does nothing.
            if (Input.GetKey("left shift") || Input.GetKey("right shift"))
            {
                if (Input.GetKey("left cmd") || Input.GetKey("right cmd") || Input.GetKey("left ctrl") || Input.GetKey("right ctrl"))
                {
                    if (Input.GetKey("left alt") || Input.GetKey("right alt"))
                    {
                        showFPS = !showFPS;
                    }
                }
            }
        }
        // Restart by key is blocked while the text field has focus, so typing an r cannot restart
        // the race. It is also blocked while the result timer timeVolta is still above zero.
        if (Input.GetKeyDown("r") && !foco && timeVolta <= 0)
        {
            // Same restart branch as the play-again button and BaixouGhost.
            if (recorder.resetXForm)
            {
                if (Recorder.ghostScore != -2)
                {
                    recorder.WaitForGhost();
                    Globais.ghostName = Globais.userName;
                    StartCoroutine(ServerConnection.GetReplay(Globais.ghostName, Globais.GhostCallback));
                }
            }
            else
            {
                Application.LoadLevel("Game"); // gambiarra de botão superraro
            }
        }
        // If the typed name equals the current ghost, the ranking is fetched. Otherwise the typed
        // name's replay is downloaded and Desafiar is set to "Carregando" until the download
        // returns.
        if (Input.GetKeyDown("return") && foco)
        {
            audioClick.Play();
            if (Desafiar == Globais.ghostName)
            {
                // RankingRetorno is reset so the old list stays hidden until RankCallback delivers
                // the new one.
                estadoDesafiar = true;
                RankingRetorno = false;
                StartCoroutine(ServerConnection.GetRanking(RankCallback));
            }
            else
            {
                // Time resumes before the download starts; WaitForGhost is called first,
                // Globais.ghostName takes the typed name, and the reply goes to
                // Globais.GhostCallback.
                Time.timeScale = lastTimeScale;
                recorder.WaitForGhost();
                Globais.ghostName = Desafiar;
                StartCoroutine(ServerConnection.GetReplay(Globais.ghostName, Globais.GhostCallback));
                Desafiar = "Carregando";
            }
        }
        // Sums instantaneous fps weighted by timeScale, then averages them over fpsUpdateInterval
        // seconds. timeleft starts at zero, so the first frame publishes a one-sample value.
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            fpsText = string.Empty + (accum / frames).ToString("f2");
            // Example: at a steady 60 fps and timeScale 1 the average is "60.00"; at timeScale 0.5
            // it shows "30.00".
            timeleft = fpsUpdateInterval;
            accum = 0.0f;
            frames = 0;
        }
        // Each branch below moves estado to an in-progress state and starts a fade, so it runs
        // once per step; GUIFade moves estado on when the fade ends.
        if (estado == Globais.FADING_PLAY)
        {
            estado = Globais.FADING_PLAY_OUT;
            StartCoroutine(GUIFade(1, 0, 2));
        }
        else if (estado == Globais.ESTADO_5)
        {
            // From here to PLAY the chain runs six IN and OUT pairs of 0.4 s each and a 0.5 s
            // interface fade, about 5.3 s plus a frame per step, after the 2 s opening fade.
            estado = Globais.IN_5;
            StartCoroutine(GUIFade(0, 1, 0.4f));
        }
        else if (estado == Globais.CHANGE_5)
        {
            // Each CHANGE step switches off one light cover and plays the wait sound before the
            // fade-out step.
            semaforoTampao1.enabled = false;
            audioLuzWait.Play();
            estado = Globais.OUT_5;
            StartCoroutine(GUIFade(1, 0, 0.4f));
        }
        else if (estado == Globais.ESTADO_4)
        {
            estado = Globais.IN_4;
            StartCoroutine(GUIFade(0, 1, 0.4f));
        }
        else if (estado == Globais.CHANGE_4)
        {
            audioLuzWait.Play();
            semaforoTampao2.enabled = false;
            estado = Globais.OUT_4;
            StartCoroutine(GUIFade(1, 0, 0.4f));
        }
        else if (estado == Globais.ESTADO_3)
        {
            estado = Globais.IN_3;
            StartCoroutine(GUIFade(0, 1, 0.4f));
        }
        else if (estado == Globais.CHANGE_3)
        {
            audioLuzWait.Play();
            semaforoTampao3.enabled = false;
            estado = Globais.OUT_3;
            StartCoroutine(GUIFade(1, 0, 0.4f));
        }
        else if (estado == Globais.ESTADO_2)
        {
            estado = Globais.IN_2;
            StartCoroutine(GUIFade(0, 1, 0.4f));
        }
        else if (estado == Globais.CHANGE_2)
        {
            audioLuzWait.Play();
            semaforoTampao4.enabled = false;
            estado = Globais.OUT_2;
            StartCoroutine(GUIFade(1, 0, 0.4f));
        }
        else if (estado == Globais.ESTADO_1)
        {
            estado = Globais.IN_1;
            StartCoroutine(GUIFade(0, 1, 0.4f));
        }
        else if (estado == Globais.CHANGE_1)
        {
            audioLuzWait.Play();
            semaforoTampao5.enabled = false;
            estado = Globais.OUT_1;
            StartCoroutine(GUIFade(1, 0, 0.4f));
        }
        else if (estado == Globais.ESTADO_GO)
        {
            estado = Globais.IN_GO;
            StartCoroutine(GUIFade(0, 1, 0.4f));
        }
        else if (estado == Globais.CHANGE_GO)
        {
            audioLuzGo.Play();
            // At GO all five covers come back on together, with the go sound.
            semaforoTampao1.enabled = true;
            semaforoTampao2.enabled = true;
            semaforoTampao3.enabled = true;
            semaforoTampao4.enabled = true;
            semaforoTampao5.enabled = true;
            // The ghost car is shown only from this step, so it is hidden during the countdown.
            ghostBody.enabled = true;
            ghostRodaDF.enabled = true;
            ghostRodaDT.enabled = true;
            ghostRodaEF.enabled = true;
            ghostRodaET.enabled = true;
            estado = Globais.OUT_GO;
            StartCoroutine(GUIFade(1, 0, 0.4f));
        }
        else if (estado == Globais.INTERFACE)
        {
            // The interface fades guiAlpha in over 0.5 s, while slots 3, 4 and 5 rise at 0.5, 0.7
            // and 0.9 s, 0.2 s apart.
            estado = Globais.INTERFACE_IN;
            StartCoroutine(GUIFade(0, 1f, 0.5f));
            StartCoroutine("WaitAndStartCoroutine", new object[] { 0.5f, new object[] { "FTweenScale3", new float[] { 1f, 1f } } });
            StartCoroutine("WaitAndStartCoroutine", new object[] { 0.7f, new object[] { "FTweenScale4", new float[] { 1f, 1f } } });
            StartCoroutine("WaitAndStartCoroutine", new object[] { 0.9f, new object[] { "FTweenScale5", new float[] { 1f, 1f } } });
        }
    }

    /// <summary>
    /// Fades from start to end over length seconds, then advances the countdown state machine one
    /// step. Only INTERFACE_IN, FADING_PLAY_OUT and IN_5 drive guiAlpha; every other state fades
    /// fadeTimer, which nothing draws, so those steps act as pure timers of the same length.
    /// Example: GUIFade(0, 1, 0.4f) at 60 fps adds 1 / 0.4 / 60 ≈ 0.0417 per frame and finishes in
    /// about 24 frames.
    /// </summary>
    public IEnumerator GUIFade(float start, float end, float length)
    {
        if (estado == Globais.INTERFACE_IN || estado == Globais.FADING_PLAY_OUT || estado == Globais.IN_5)
        {
            // The start value is written first, so a fade always begins from start, not from where
            // an earlier fade stopped.
            guiAlpha = start;
            // Exact float comparison is reliable here because Mathf.Clamp pins the value to end
            // once it overshoots. A length of zero makes the step infinite, and the clamp then
            // snaps to end on the first frame.
            while (guiAlpha != end)
            {
                guiAlpha = Mathf.Clamp(guiAlpha + (((end - start) * (1 / length)) * Time.deltaTime), start > end ? end : start, start > end ? start : end);
                yield return null;
            }
            guiAlpha = end;
        }
        else
        {
            // The same fade on fadeTimer, which only spends the time.
            fadeTimer = start;
            while (fadeTimer != end)
            {
                fadeTimer = Mathf.Clamp(fadeTimer + (((end - start) * (1 / length)) * Time.deltaTime), start > end ? end : start, start > end ? start : end);
                yield return null;
            }
            fadeTimer = end;
        }

        // The transitions below chain with Update: Update turns ESTADO_n into IN_n and CHANGE_n
        // into OUT_n, each starting a fade, and this method turns IN_n into CHANGE_n and OUT_n
        // into the next ESTADO. Changing one branch without the matching Update branch stalls the
        // countdown.
        if (estado == Globais.FADING_PLAY_OUT)
        {
            // After the opening black fade the first light step begins.
            estado = Globais.ESTADO_5;
        }
        else if (estado == Globais.IN_5)
        {
            estado = Globais.CHANGE_5;
        }
        else if (estado == Globais.OUT_5)
        {
            estado = Globais.ESTADO_4;
        }
        else if (estado == Globais.IN_4)
        {
            estado = Globais.CHANGE_4;
        }
        else if (estado == Globais.OUT_4)
        {
            estado = Globais.ESTADO_3;
        }
        else if (estado == Globais.IN_3)
        {
            estado = Globais.CHANGE_3;
        }
        else if (estado == Globais.OUT_3)
        {
            estado = Globais.ESTADO_2;
        }
        else if (estado == Globais.IN_2)
        {
            estado = Globais.CHANGE_2;
        }
        else if (estado == Globais.OUT_2)
        {
            estado = Globais.ESTADO_1;
        }
        else if (estado == Globais.IN_1)
        {
            estado = Globais.CHANGE_1;
        }
        else if (estado == Globais.OUT_1)
        {
            estado = Globais.ESTADO_GO;
        }
        else if (estado == Globais.IN_GO)
        {
            estado = Globais.CHANGE_GO;
        }
        else if (estado == Globais.OUT_GO)
        {
            // After the GO light the interface step follows, which Update picks up on its next
            // call.
            estado = Globais.INTERFACE;
        }
        else if (estado == Globais.INTERFACE_IN)
        {
            // Only here, after the interface has faded in, does the car get physics and the camera
            // start following. Reaching PLAY any other way leaves the car kinematic.
            car.rigidbody.isKinematic = false;
            ((Behaviour)GameObject.Find("Main Camera").GetComponent("SmoothFollow")).enabled = true;
            estado = Globais.PLAY;
            distance = 30;
            y = 3;
            x = 112;
        }
    }
    /// <summary>
    /// Fades the GUIPreto overlay's alpha from start to end over length seconds, keeping it black.
    /// </summary>
    public IEnumerator SomeTampao(float start, float end, float length)
    {
        // Needs an object named "GUIPreto" with a GUITexture, found by name each time the
        // coroutine starts.
        GUITexture guiPreto = (GUITexture)GameObject.Find("GUIPreto").GetComponent(typeof(GUITexture));
        float alpha = start;
        Color tempColor = guiPreto.color;
        tempColor.a = alpha;
        guiPreto.color = tempColor;
        // The loop tests the texture's own alpha, which the clamp pins to end, so it stops.
        while (guiPreto.color.a != end)
        {
            alpha = Mathf.Clamp(guiPreto.color.a + (((end - start) * (1 / length)) * Time.deltaTime), start > end ? end : start, start > end ? start : end);
            // The colour is forced to black on every frame, and only the alpha comes from the
            // fade. Example: SomeTampao(1, 0, 2) lowers the alpha by 0.5 per second, about 0.0083
            // per frame at 60 fps.
            guiPreto.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
        guiPreto.color = new Color(0, 0, 0, end);
    }

    /// <summary>
    /// volta selects which lap row, 0 to 2, slides into the lap list.
    /// </summary>
    public void DisparaInterface(int volta)
    {
        // Values other than 0 to 2 start nothing, and each row slides in over 1 s.
        switch (volta)
        {
            case 0:
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale0", new float[] { 1f, 1f } } });
                break;
            case 1:
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale1", new float[] { 1f, 1f } } });
                break;
            case 2:
                StartCoroutine("WaitAndStartCoroutine", new object[] { 0.0f, new object[] { "FTweenScale2", new float[] { 1f, 1f } } });
                break;
        }
    }

    /// <summary>
    /// The FTweenScaleN coroutines are alike: each eases slot N from its current value to
    /// parameters[0] over parameters[1] seconds with EaseInOutQuart. The clamp stops overshoot and
    /// the last assignment makes the end value exact. They are started by name, so renaming one
    /// breaks its string callers.
    /// </summary>
    protected IEnumerator FTweenScale0(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        // Starting from the slot's current value lets an interrupted tween continue without a
        // jump.
        float start = (float)vTweenScale[0];
        float currentTime = 0.0f;
        // A length of 0 skips the loop, and the end value is set at once.
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            // Called with elapsed time, start, change and duration; on the last frame currentTime
            // can pass length, and the clamp keeps the value within start..end.
            vTweenScale[0] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[0] = end;
    }

    /// <summary>
    /// Slot 1 slides the second lap row; DisparaInterface(1) raises it and the last lap lowers it.
    /// </summary>
    protected IEnumerator FTweenScale1(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[1];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[1] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[1] = end;
    }

    /// <summary>
    /// Slot 2 slides the third lap row; DisparaInterface(2) raises it and the last lap lowers it.
    /// </summary>
    protected IEnumerator FTweenScale2(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[2];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[2] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[2] = end;
    }


    /// <summary>
    /// Slot 3 rises 0.5 s into the INTERFACE step and falls when the last lap ends.
    /// </summary>
    protected IEnumerator FTweenScale3(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[3];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[3] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[3] = end;
    }

    /// <summary>
    /// Slot 4 rises 0.7 s into the INTERFACE step and falls 0.2 s after the last lap ends.
    /// </summary>
    protected IEnumerator FTweenScale4(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[4];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[4] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[4] = end;
    }

    /// <summary>
    /// Slot 5 rises 0.9 s into the INTERFACE step and falls 0.4 s after the last lap ends.
    /// </summary>
    protected IEnumerator FTweenScale5(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[5];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[5] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[5] = end;
    }

    /// <summary>
    /// Slot 6 is lowered to 0 when the last lap ends.
    /// </summary>
    protected IEnumerator FTweenScale6(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[6];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[6] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[6] = end;
    }

    /// <summary>
    /// Slot 7 is the home icon's hover label alpha: 1 on hover, 0 when the pointer leaves, 0.5 s
    /// each way.
    /// </summary>
    protected IEnumerator FTweenScale7(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[7];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[7] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[7] = end;
    }

    /// <summary>
    /// Slot 8 is the restart icon's hover label alpha, driven like slot 7.
    /// </summary>
    protected IEnumerator FTweenScale8(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[8];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[8] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[8] = end;
    }

    /// <summary>
    /// Slot 9 is the blur icon's hover label alpha, driven like slot 7.
    /// </summary>
    protected IEnumerator FTweenScale9(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[9];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[9] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[9] = end;
    }

    /// <summary>
    /// Slot 10 is the audio icon's hover label alpha, driven like slot 7.
    /// </summary>
    protected IEnumerator FTweenScale10(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[10];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[10] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[10] = end;
    }

    /// <summary>
    /// Slot 11 is the fullscreen icon's hover label alpha, driven like slot 7.
    /// </summary>
    protected IEnumerator FTweenScale11(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[11];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[11] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[11] = end;
    }

    /// <summary>
    /// Slot 12 slides the split panel: in over 1 s on laps 1 and 2, out over 1 s when timeParcial
    /// expires, and out over 0.5 s at the last lap.
    /// </summary>
    protected IEnumerator FTweenScale12(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[12];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[12] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[12] = end;
    }

    /// <summary>
    /// Slot 13 is the HUD alpha: it starts at 1 and eases to 0 at the last lap. The hover tests in
    /// OnGUI need it exactly 1, which the final assignment provides.
    /// </summary>
    protected IEnumerator FTweenScale13(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[13];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[13] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[13] = end;
    }

    protected IEnumerator FTweenScale14(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[14];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[14] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[14] = end;
    }

    protected IEnumerator FTweenScale15(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[15];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[15] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[15] = end;
    }

    /// <summary>
    /// Slot 16 is the smoke alpha on the play-again button, moving between an idle 0.5 and 1 on
    /// hover.
    /// </summary>
    protected IEnumerator FTweenScale16(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[16];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[16] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[16] = end;
    }

    /// <summary>
    /// Slot 17 drops the DESAFIADO panel, starting 1 s after the last lap.
    /// </summary>
    protected IEnumerator FTweenScale17(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[17];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[17] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[17] = end;
    }

    /// <summary>
    /// Slot 18 slides in the left result panel with the lap times, starting 1.2 s after the last
    /// lap.
    /// </summary>
    protected IEnumerator FTweenScale18(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[18];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[18] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[18] = end;
    }

    /// <summary>
    /// Slot 19 slides in the right result panel with total time, difference and position, starting
    /// 1.4 s after the last lap.
    /// </summary>
    protected IEnumerator FTweenScale19(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[19];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[19] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[19] = end;
    }

    protected IEnumerator FTweenScale20(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[20];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[20] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[20] = end;
    }

    /// <summary>
    /// Slot 21 moves the upload panel: TerminouVolta raises it on a new best, and the upload click
    /// or LiberaRestart lowers it.
    /// </summary>
    protected IEnumerator FTweenScale21(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[21];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[21] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[21] = end;
    }

    /// <summary>
    /// Slot 22 is the result buttons' alpha; the play-again hover test needs it exactly 1, which
    /// the final assignment provides.
    /// </summary>
    protected IEnumerator FTweenScale22(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[22];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[22] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[22] = end;
    }

    protected IEnumerator FTweenScale23(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[23];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[23] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[23] = end;
    }

    protected IEnumerator FTweenScale24(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[24];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[24] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[24] = end;
    }

    protected IEnumerator FTweenScale25(object[] parameters)
    {
        float end = (float)parameters[0];
        float length = (float)parameters[1];
        float start = (float)vTweenScale[25];
        float currentTime = 0.0f;
        while (currentTime < length)
        {
            currentTime += Time.deltaTime;
            vTweenScale[25] = Mathf.Clamp(Equations.EaseInOutQuart(currentTime, start, end - start, length), start > end ? end : start, start > end ? start : end);
            yield return null;
        }
        vTweenScale[25] = end;
    }
}
