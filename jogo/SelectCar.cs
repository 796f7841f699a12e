/*
 * Runs a car selection screen: a fade from black, a menu drawn with immediate-mode GUI where the
 * player swaps between two car models and picks one of five body colors, and a fade out that
 * stores the choice in Globais and loads the "Game" scene. Update, GUIFade and the play button
 * move estado through INTRO, FADING_INTRO, FADING_MENU, FADING_MENU_IN, FADING_MENU_OUT and GAME,
 * and OnGUI draws according to that state. The menu's tweens are coroutines started by name
 * through WaitAndStartCoroutine or WaitStopAndStartCoroutine. The F* coroutines each write one
 * slot of vTweenScale, which OnGUI reads on every call as an alpha, slide or scale factor.
 * FixedUpdate spins whichever car is active, and TweenRotationY turns the car rig when the player
 * swaps cars.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SelectCar : MonoBehaviour {
	public AudioSource audioClick;
	public AudioSource audioOver;
	/// <summary>
	/// Screen state, holding one of the Globais constants; OnGUI chooses what to draw from it.
	/// </summary>
	public int estado;
	public Texture2D imgPreta;
	public Texture2D textoSelecione;
	public Texture2D nomeSW;
	public Texture2D nomeHB;
	public Texture2D trocaSW;
	public Texture2D trocaHB;
	public Texture2D cores;
	public Texture2D corSelecionada;
	public Texture2D corLegenda1;
	public Texture2D corLegenda2;
	public Texture2D corLegenda3;
	public Texture2D corLegenda4;
	public Texture2D corLegenda5;
	/// <summary>
	/// Hover latches for the five color buttons. Each is set when the pointer enters its button and
	/// starts the legend growing, and cleared when the pointer leaves, so the sound and the tween
	/// start once per entry rather than on every OnGUI call.
	/// </summary>
	public bool bCorLegenda1 = false;
	public bool bCorLegenda2 = false;
	public bool bCorLegenda3 = false;
	public bool bCorLegenda4 = false;
	public bool bCorLegenda5 = false;
	/// <summary>
	/// Latch for the swap label's hover sound, so audioOver plays once per entry.
	/// </summary>
	public bool tocaAudioTroca = false;
	public Texture2D jogarFumaca;
	public Texture2D jogarRoda;
	public Texture2D jogarTexto;
	public Transform carros;
	public Transform car1;
	public Transform car2;
	public GUIStyle fundoCampoRankStyleE;
	
	/// <summary>
	/// Alpha written into GUI.color as the base for everything OnGUI draws; GUIFade animates it
	/// between 0 and 1.
	/// </summary>
	private float guiAlpha = 1;
	
	/// <summary>
	/// Active car: 0 and 1 are the two cars with their colors editable, 3 means a swap from 0 to 1
	/// is under way and 2 a swap from 1 to 0; TweenRotationY sets 1 or 0 when the rig's turn ends.
	/// Color clicks, the swap button and the play button act only while it is 0 or 1.
	/// </summary>
	private int selectedCar = 0;
	/// <summary>
	/// Spin speeds in degrees per FixedUpdate step for car1 and car2, zeroed whenever a
	/// TweenRotationY runs to its end.
	/// </summary>
	private float forca1 = 0;
	private float forca2 = 0;
	/// <summary>
	/// Spin speed of the play wheel, raised while the pointer is over the play button and decayed
	/// on every OnGUI call.
	/// </summary>
	private float forca = 0;
	/// <summary>
	/// Horizontal offsets of the five color buttons inside the cores texture. The same numbers are
	/// written literally in the ret1..ret5 rectangles, so changing one needs the other changed too.
	/// </summary>
	public int[] corPosX = {23,68,114,160,206};
	/// <summary>
	/// Body colors indexed 0..4 by the color buttons and by car0Color / car1Color.
	/// </summary>
	public Color[] carColors = {new Color(0.75f,0.75f,0.75f,0), new Color(0,0,0,0), new Color(0.576f,0,0,0), new Color(0.121f,0.130f,0.156f,0), new Color(0.09f,0.478f,0.58f,0)};
	/// <summary>
	/// Chosen color index for each car, applied to body0 or body1 and copied to Globais.carColor on
	/// play.
	/// </summary>
	public int car0Color;
	public int car1Color;
	public Renderer body0;
	public Renderer body1;
	/// <summary>
	/// Accumulated wheel angle in degrees, applied about the wheel's center when it is drawn.
	/// </summary>
	private float rotacaoRoda = 0;
	/// <summary>
	/// Hover latch for the play button glow, working like bCorLegenda1..5.
	/// </summary>
	private bool bAlphaContinuar = false;
	private int i;
	/// <summary>
	/// Pixel x of the selection ring inside the colors group, 4 px left of the chosen button's
	/// corPosX entry; for example, color 2 puts it at 114 - 4 = 110.
	/// </summary>
	private float corSelecionadaX;
	
	/// <summary>
	/// Tween values read by OnGUI: slot 0 is the logo alpha, 1 the slide of the names and swap
	/// label, 3 the color panel slide, 4 the play glow, 5 the play button fade-in, and 11 to 15 the
	/// legend scale of color buttons 1 to 5.
	/// </summary>
	private UnityScript.Lang.Array vTweenScale;
	
	/// <summary>
	/// Waits values[0] seconds, then starts the coroutine named in values[1][0] with values[1][1]
	/// as its arguments. It expects {delay, {name, args}}; the delay may be an int or a float
	/// because Convert.ToSingle accepts both.
	/// </summary>
	public IEnumerator WaitAndStartCoroutine(object parameters) {
		object[] values = (object[])parameters;
		yield return new WaitForSeconds(Convert.ToSingle(values[0]));
		object[] call = (object[])values[1];
		string method = (string)call[0];
		IList arguments = (IList)call[1];
		// Copies the arguments into an object list because they are often a float[], which cannot
		// be cast to object[]. StartCoroutine by name passes a single argument, and every target
		// here takes it as object[].
		List<object> parameter = new List<object>();
		for(int i = 0; i < arguments.Count; i++)
			parameter.Add(arguments[i]);
		StartCoroutine(method, parameter.ToArray());
	}
	
	/// <summary>
	/// Works like WaitAndStartCoroutine, but first stops the running coroutines with that name, so
	/// a new hover or click replaces a tween instead of letting two of them write the same value.
	/// The targets read their start value from current state, so the replacement carries on from
	/// where the stopped one was.
	/// </summary>
	public IEnumerator WaitStopAndStartCoroutine(object parameters) {
		object[] values = (object[])parameters;
		yield return new WaitForSeconds(Convert.ToSingle(values[0]));
		object[] call = (object[])values[1];
		string method = (string)call[0];
		IList arguments = (IList)call[1];
		List<object> parameter = new List<object>();
		for(int i = 0; i < arguments.Count; i++)
			parameter.Add(arguments[i]);
		StopCoroutine(method);
		StartCoroutine(method, parameter.ToArray());
	}
	
	/// <summary>
	/// Puts both cars on color 0, fills the tween slots and schedules the menu's staggered entry:
	/// the logo at 0.5 s, names at 1 s, the color panel at 2 s and the play button at 2.5 s, each
	/// tweening its slot to 1 over 1 s. GUIPreto is made transparent here, so during the intro only
	/// imgPreta, drawn by OnGUI, covers the scene.
	/// </summary>
	public void Start () {
		car0Color = 0;
		car1Color = 0;
		corSelecionadaX = corPosX[car0Color]-4;
		body0.material.color = carColors[car0Color];
		body1.material.color = carColors[car1Color];
		
		// TWEEN
		vTweenScale = new UnityScript.Lang.Array();
		// Slots 0..15 get a float here because every F* coroutine and OnGUI casts its slot to
		// float.
		for(i=0;i<=15;i=i+1) {
			vTweenScale[i] = 0.0f;
		}
		// The play glow rests at half strength; hovering tweens it to 1 and leaving returns it to
		// 0.5.
		vTweenScale[4] = 0.5f;
		StartCoroutine("WaitAndStartCoroutine", new object[]{0.5f, new object[]{"FLogo", new float[]{1, 1.0f}}});
		StartCoroutine("WaitAndStartCoroutine", new object[]{1f, new object[]{"FNomes", new float[]{1, 1.0f}}});
		StartCoroutine("WaitAndStartCoroutine", new object[]{2f, new object[]{"FCores", new float[]{1, 1.0f}}});
		StartCoroutine("WaitAndStartCoroutine", new object[]{2.5f, new object[]{"FJogar", new float[]{1, 1.0f}}});
		
		// Update sees INTRO on the next frame and starts the fade from black.
		estado = Globais.INTRO;
		GUITexture guiPreto = GameObject.Find("GUIPreto").GetComponent<GUITexture>();
		Color guiPretoColor = guiPreto.color;
		guiPretoColor.a = 0;
		guiPreto.color = guiPretoColor;
	}
	
	/// <summary>
	/// Turns target's local Y angle from its current value to parameters[1] over parameters[2]
	/// seconds with EaseInOutQuad, then sets the exact end value. Both car models and the carros
	/// rig use it during a swap. Only the rig, matched by the GameObject name "Carros", completes
	/// the swap by setting selectedCar and sliding the names back in.
	/// </summary>
	public IEnumerator TweenRotationY(object[] parameters) {
		Transform target = (Transform)parameters[0];
		float start = target.localEulerAngles.y;
		float endValue = Convert.ToSingle(parameters[1]);
		float duration = Convert.ToSingle(parameters[2]);
		float easingX;
		float currentTimeX = 0;
		Vector3 d2;
		while (currentTimeX<duration)  {
			currentTimeX += Time.deltaTime;
			// Once currentTimeX passes duration on the last frame, whatever the easing returns is
			// held between start and end by this clamp; the line after the loop then sets the
			// exact end.
			easingX = Mathf.Clamp(Equations.EaseInOutQuad(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
			d2 = target.localEulerAngles;
			d2.y = easingX;
			target.localEulerAngles = d2;
			yield return null;
		}
		d2 = target.localEulerAngles;
		d2.y = endValue;
		target.localEulerAngles = d2;
		// Zeroing both spin speeds stops the idle spin that FixedUpdate adds, so the next spin
		// builds up from rest.
		forca1=0;
		forca2=0;
		if (target.gameObject.name == "Carros") { // Switch Select Animation
			// A swap marked 2 lands on car 0 and one marked 3 lands on car 1; the ring then moves
			// to the stored color of the car that is now active.
			if (selectedCar==2) {
				selectedCar = 0;
				StartCoroutine("WaitAndStartCoroutine", new object[]{0, new object[]{"SetSelectionX", new float[]{car0Color,1f}}}); // COR PXX
			} else {
				selectedCar = 1;
				StartCoroutine("WaitAndStartCoroutine", new object[]{0, new object[]{"SetSelectionX", new float[]{car1Color,1f}}}); // COR PXX
			}
			StartCoroutine("WaitAndStartCoroutine", new object[]{0, new object[]{"FNomes", new float[]{1,1.0f}}});
		}
	}
	
    /// <summary>
    /// Tweens slot 0 from its current value to parameters[0] over parameters[1] seconds with
    /// EaseInOutQuad, clamped to that range and set exactly at the end. FNomes, FCores,
    /// FTweenOverBtnContinuar and FJogar do the same on slots 1, 3, 4 and 5. Because the start
    /// value is read from the slot, a reversed or restarted tween continues from the value
    /// currently shown.
    /// </summary>
    protected IEnumerator FLogo(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
		float start = (float)vTweenScale[0];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        currentTimeX += Time.deltaTime;
        easingX = Mathf.Clamp(Equations.EaseInOutQuad(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        vTweenScale[0] = easingX;
        yield return null;
        }
        vTweenScale[0] = endValue;
    }
	
    protected IEnumerator FNomes(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
		float start = (float)vTweenScale[1];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        currentTimeX += Time.deltaTime;
        easingX = Mathf.Clamp(Equations.EaseInOutQuad(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        vTweenScale[1] = easingX;
        yield return null;
        }
        vTweenScale[1] = endValue;
    }
	
    protected IEnumerator FCores(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
		float start = (float)vTweenScale[3];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        currentTimeX += Time.deltaTime;
        easingX = Mathf.Clamp(Equations.EaseInOutQuad(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        vTweenScale[3] = easingX;
        yield return null;
        }
        vTweenScale[3] = endValue;
    }	
	
    /// <summary>
    /// Hovering the play button sends this slot to 1 over 0.5 s, and leaving sends it back to 0.5.
    /// </summary>
    protected IEnumerator FTweenOverBtnContinuar(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
		float start = (float)vTweenScale[4];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        currentTimeX += Time.deltaTime;
        easingX = Mathf.Clamp(Equations.EaseInOutQuad(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        vTweenScale[4] = easingX;
        yield return null;
        }
        vTweenScale[4] = endValue;
    }
	
    protected IEnumerator FJogar(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
		float start = (float)vTweenScale[5];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        currentTimeX += Time.deltaTime;
        easingX = Mathf.Clamp(Equations.EaseInOutQuad(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        vTweenScale[5] = easingX;
        yield return null;
        }
        vTweenScale[5] = endValue;
    }	
	
    /// <summary>
    /// Same pattern as FLogo, but with EaseInOutCubic on slot 11, the scale of color 1's legend.
    /// FTweenOverCor2 to 5 use slots 12 to 15. Hovering sends the slot to 1 and leaving sends it to
    /// 0, each over 0.5 s.
    /// </summary>
    protected IEnumerator FTweenOverCor1(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
        float start = (float)vTweenScale[11];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        	currentTimeX += Time.deltaTime;
        	easingX = Mathf.Clamp(Equations.EaseInOutCubic(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        	vTweenScale[11] = easingX;
        	yield return null;
        }
        vTweenScale[11] = endValue;
    }
	
    protected IEnumerator FTweenOverCor2(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
        float start = (float)vTweenScale[12];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        	currentTimeX += Time.deltaTime;
        	easingX = Mathf.Clamp(Equations.EaseInOutCubic(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        	vTweenScale[12] = easingX;
        	yield return null;
        }
        vTweenScale[12] = endValue;
    }
	
    protected IEnumerator FTweenOverCor3(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
        float start = (float)vTweenScale[13];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        	currentTimeX += Time.deltaTime;
        	easingX = Mathf.Clamp(Equations.EaseInOutCubic(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        	vTweenScale[13] = easingX;
        	yield return null;
        }
        vTweenScale[13] = endValue;
    }
	
    protected IEnumerator FTweenOverCor4(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
        float start = (float)vTweenScale[14];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        	currentTimeX += Time.deltaTime;
        	easingX = Mathf.Clamp(Equations.EaseInOutCubic(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        	vTweenScale[14] = easingX;
        	yield return null;
        }
        vTweenScale[14] = endValue;
    }
	
    protected IEnumerator FTweenOverCor5(object[] parameters) {
		float endValue = Convert.ToSingle(parameters[0]);
		float duration = Convert.ToSingle(parameters[1]);
        float start = (float)vTweenScale[15];
        float easingX;
        float currentTimeX = 0;
		
        while (currentTimeX<duration)  {
        	currentTimeX += Time.deltaTime;
        	easingX = Mathf.Clamp(Equations.EaseInOutCubic(currentTimeX, start, endValue - start,duration),!(start>endValue)?start:endValue,!(start>endValue)?endValue:start);
        	vTweenScale[15] = easingX;
        	yield return null;
        }
        vTweenScale[15] = endValue;
    }
	
	
    /// <summary>
    /// Blends body0's material color from its current color to carColors[parameters[0]] over
    /// parameters[1] seconds, moving every channel by the same fraction i, then sets the target
    /// exactly. Reading the start from the material lets an interrupted blend continue from the
    /// visible color. SetCarColor1 does the same for body1.
    /// </summary>
    protected IEnumerator SetCarColor0(object[] parameters) {
        float i = 0.0f;
        Color colorNew = carColors[Convert.ToInt32(parameters[0])];
        float duration = Convert.ToSingle(parameters[1]);
        Color start = body0.material.color;
        Color end = start;
        float currentTime = 0.0f;
		
        while (currentTime<duration){
            currentTime += Time.deltaTime;
            i = Equations.EaseNone(currentTime, 0.0f, 1.0f, duration);
            // Example: red going from 0.75 to 0.576 at i = 0.5 gives 0.75 + (0.576 - 0.75) * 0.5 =
            // 0.663.
            end.r = start.r + (colorNew.r - start.r) * i;
            end.g = start.g + (colorNew.g - start.g) * i;
            end.b = start.b + (colorNew.b - start.b) * i;
            end.a = start.a + (colorNew.a - start.a) * i;
            body0.material.color = end;
            yield return null;
        }
        body0.material.color = colorNew;
    }
	
    protected IEnumerator SetCarColor1(object[] parameters) {
        float i = 0.0f;
        Color colorNew = carColors[Convert.ToInt32(parameters[0])];
        float duration = Convert.ToSingle(parameters[1]);
        Color start = body1.material.color;
        Color end = start;
        float currentTime = 0.0f;
		
        while (currentTime<duration){
            currentTime += Time.deltaTime;
            i = Equations.EaseNone(currentTime, 0.0f, 1.0f, duration);
            end.r = start.r + (colorNew.r - start.r) * i;
            end.g = start.g + (colorNew.g - start.g) * i;
            end.b = start.b + (colorNew.b - start.b) * i;
            end.a = start.a + (colorNew.a - start.a) * i;
            body1.material.color = end;
            yield return null;
        }
        body1.material.color = colorNew;
    }
	
	/// <summary>
	/// Moves the ring from its current x to corPosX[parameters[0]] - 4 over parameters[1] seconds
	/// using EaseOutElastic, rounding each step to whole pixels. For example, going from 19 to 110
	/// with i = 0.4 gives 19 + 91 * 0.4 = 55.4, drawn at 55.
	/// </summary>
	protected IEnumerator SetSelectionX(object[] parameters) {
	     float i = 0.0f;
	     // Truncating to int loses nothing, because corSelecionadaX is only ever given whole
	     // numbers.
	     int start = (int)corSelecionadaX;
	     float currentTime = 0.0f;
	     int endX = corPosX[Convert.ToInt32(parameters[0])]-4;
	     float duration = Convert.ToSingle(parameters[1]);
	
	     while (currentTime<duration){
			currentTime += Time.deltaTime;
			i = Equations.EaseOutElastic(currentTime, 0, 1, duration);
			corSelecionadaX = Mathf.RoundToInt(start + (endX - start) * i);
			yield return null;
	    }
	    corSelecionadaX = endX;
	}
	
	/// <summary>
	/// Draws the screen for the current estado and handles its buttons. Unity calls OnGUI once per
	/// GUI event, which can be several times per frame, so the per-call changes to forca and
	/// rotacaoRoda follow the event rate. After each element that overrides GUI.color's alpha, the
	/// alpha is set back to guiAlpha, so later elements fade with the whole screen.
	/// </summary>
	public void OnGUI() {	
		Color guiColor = GUI.color;
		guiColor.a = guiAlpha;
		GUI.color = guiColor;
	
		if (estado == Globais.INTRO || estado == Globais.FADING_INTRO) {
			
			// Black image covering the screen; as GUIFade takes guiAlpha from 1 to 0, it reveals
			// the scene.
			GUI.DrawTexture (new Rect(0,0,2048,2048),imgPreta);
		} else if (estado == Globais.FADING_MENU_IN || estado == Globais.FADING_MENU_OUT) {
			// During the fade-out the logo keeps guiAlpha, so it fades with the rest instead of
			// holding its own tween value.
			if (estado != Globais.FADING_MENU_OUT) { // LOGO
				guiColor = GUI.color;
				guiColor.a = (float)vTweenScale[0];
				GUI.color = guiColor;
			}
			GUI.DrawTexture (new Rect(-64,32,textoSelecione.width,textoSelecione.height),textoSelecione);
			guiColor = GUI.color;
			guiColor.a = guiAlpha;
			GUI.color = guiColor;
			if (selectedCar == 0 || selectedCar == 3) {
				// The name graphic slides in from the right edge: slot 1 at 0 places it at
				// Screen.width, off screen, and at 1 it sits 256 px in. Its texture depends on
				// whether selectedCar is 0 or 3, or else 1 or 2.
				GUI.DrawTexture (new Rect(Screen.width-256*(float)vTweenScale[1],10,nomeHB.width,nomeHB.height),nomeHB);
			} else {
				GUI.DrawTexture (new Rect(Screen.width-256*(float)vTweenScale[1],10,nomeSW.width,nomeSW.height),nomeSW);
			}
			
			if (selectedCar == 0 || selectedCar == 3) {
				// The swap label rises from the bottom edge by up to 128 px, driven by the same
				// slot.
				GUI.DrawTexture (new Rect(10,Screen.height-128*(float)vTweenScale[1],trocaSW.width,trocaSW.height),trocaSW);
			} else {
				GUI.DrawTexture (new Rect(10,Screen.height-128*(float)vTweenScale[1],trocaHB.width,trocaHB.height),trocaHB);
			}
			
			// The hover sound plays only once the labels are fully in, that is, when slot 1 has
			// reached 1.
			if (new Rect(10,Screen.height-128*(float)vTweenScale[1],trocaSW.width,trocaSW.height).Contains(Event.current.mousePosition) && (float)vTweenScale[1] >= 1) {
				if (!tocaAudioTroca) {
					audioOver.Play();
					tocaAudioTroca = true;
				} 
			} else {
				tocaAudioTroca = false;
			}
			
			// Fixed clickable area over the swap label. It acts only when the play button has
			// finished appearing, no swap is running and the names are fully in. Setting 3 or 2
			// marks the swap as under way, which blocks color and play clicks until TweenRotationY
			// sets 0 or 1.
			if (GUI.Button(new Rect(10,Screen.height-78,176,78),"",fundoCampoRankStyleE)) { // TROCAR CORES
				if ((float)vTweenScale[5] >= 1 && selectedCar < 2 && (float)vTweenScale[1] >= 1) {
					audioClick.Play();
						if (selectedCar<2) {
						if (selectedCar == 0) {
							selectedCar = 3;
						} else if (selectedCar == 1) {
							selectedCar = 2;
						}
						
						// The names slide out at once; the turns below wait 2 s.
						StartCoroutine("WaitAndStartCoroutine", new object[]{0, new object[]{"FNomes", new float[]{0,1.0f}}});
						if (selectedCar == 2) {
							// After 2 s the two models turn to -180 or back to 0 over 2.5 s. The
							// stop in this call ends any TweenRotationY still running at that
							// moment.
							StartCoroutine("WaitStopAndStartCoroutine", new object[]{2f, new object[]{"TweenRotationY", new object[]{car1,-180,2.5f}}});
							StartCoroutine("WaitAndStartCoroutine", new object[]{2f, new object[]{"TweenRotationY", new object[]{car2,-180,2.5f}}});
						} else {
							StartCoroutine("WaitStopAndStartCoroutine", new object[]{2f, new object[]{"TweenRotationY", new object[]{car1,0,2.5f}}});
							StartCoroutine("WaitAndStartCoroutine", new object[]{2f, new object[]{"TweenRotationY", new object[]{car2,0,2.5f}}});
						}
						// The rig turns a further 180 degrees from wherever it stands, for example
						// from 0 to 180 and on the next swap from 180 to 360. Its 3 s turn
						// outlasts the models' 2.5 s turns.
						StartCoroutine("WaitAndStartCoroutine", new object[]{2f, new object[]{"TweenRotationY", new object[]{carros.transform,carros.transform.localEulerAngles.y+180,3}}});
					}
				}
			}
			
			// SELECTION COLORS
			
			// BUTTON 1
			Rect ret1 = new Rect(Screen.width/2-cores.width/2+23,Screen.height-128*(float)vTweenScale[3]+70,26,26);
			// Button 1's rect sits at corPosX[0] inside the horizontally centered cores texture
			// and moves with slot 3, 70 px below the panel's top. Entering it plays the hover
			// sound and grows the legend; leaving shrinks it. Hover is ignored during the
			// fade-out.
			if (ret1.Contains(Event.current.mousePosition) && estado != Globais.FADING_MENU_OUT) {
				if ((float)vTweenScale[11] < 1 && bCorLegenda1 == false) {
					audioOver.Play();
					bCorLegenda1 = true;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor1", new float[]{1,0.5f}}});
				}
			} else if ((float)vTweenScale[11] > 0 && bCorLegenda1) {
				bCorLegenda1 = false;
				StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor1", new float[]{0,0.5f}}});
			}
			// The legend is 128*s by 64*s. Its horizontal center stays at ret1.x + 14 and its
			// bottom moves from ret1.y + 1 at s = 0 to ret1.y + 13 at s = 1, so it grows upward
			// out of the button. For example, at s = 0.5 it is 64 x 32 at (ret1.x - 18, ret1.y -
			// 25).
			GUI.DrawTexture(new Rect(ret1.x-50+64-(64*(float)vTweenScale[11]),ret1.y-51+20-(20*(float)vTweenScale[11])+32-32*(float)vTweenScale[11],128*(float)vTweenScale[11],64*(float)vTweenScale[11]), corLegenda1);
				
			// The click applies only to the active car. Both tweens are restarted by name, so a
			// quick second click takes over from the first.
			if (GUI.Button(ret1,"",fundoCampoRankStyleE) && selectedCar < 2) {
				audioClick.Play();
				if (selectedCar == 0) {
					car0Color = 0;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor0", new float[]{car0Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car0Color,1f}}}); // COR PXX
					
				} else if (selectedCar == 1) {
					car1Color = 0;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor1", new float[]{car1Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car1Color,1f}}}); // COR PXX
				}
			}
			
			// BUTTON 2
			Rect ret2 = new Rect(Screen.width/2-cores.width/2+68,Screen.height-128*(float)vTweenScale[3]+70,26,26);
			// Buttons 2 to 5 repeat button 1 with their own corPosX offset, legend slot 12 to 15
			// and color index 1 to 4.
			if (ret2.Contains(Event.current.mousePosition) && estado != Globais.FADING_MENU_OUT) {
				if ((float)vTweenScale[12] < 1 && bCorLegenda2 == false) {
					audioOver.Play();
					bCorLegenda2 = true;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor2", new float[]{1,0.5f}}});
				}
			} else if ((float)vTweenScale[12] > 0 && bCorLegenda2) {
				bCorLegenda2 = false;
				StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor2", new float[]{0,0.5f}}});
			}		
			GUI.DrawTexture(new Rect(ret2.x-50+64-(64*(float)vTweenScale[12]),ret2.y-51+20-(20*(float)vTweenScale[12])+32-32*(float)vTweenScale[12],128*(float)vTweenScale[12],64*(float)vTweenScale[12]), corLegenda2);
			
			if (GUI.Button(ret2,"",fundoCampoRankStyleE) && selectedCar < 2) {
				audioClick.Play();
				if (selectedCar == 0) {
					car0Color = 1;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor0", new float[]{car0Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car0Color,1f}}}); // COR PXX
				} else if (selectedCar == 1) {
					car1Color = 1;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor1", new float[]{car1Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car1Color,1f}}}); // COR PXX
				}
			}
			
			// BUTTON 3
			Rect ret3 = new Rect(Screen.width/2-cores.width/2+114,Screen.height-128*(float)vTweenScale[3]+70,26,26);
			if (ret3.Contains(Event.current.mousePosition) && estado != Globais.FADING_MENU_OUT) {
				if ((float)vTweenScale[13] < 1 && bCorLegenda3 == false) {
					audioOver.Play();
					bCorLegenda3 = true;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor3", new float[]{1,0.5f}}});
				}
			} else if ((float)vTweenScale[13] > 0 && bCorLegenda3) {
				bCorLegenda3 = false;
				StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor3", new float[]{0,0.5f}}});
			}	
			GUI.DrawTexture(new Rect(ret3.x-50+64-(64*(float)vTweenScale[13]),ret3.y-51+20-(20*(float)vTweenScale[13])+32-32*(float)vTweenScale[13],128*(float)vTweenScale[13],64*(float)vTweenScale[13]), corLegenda3);
			if (GUI.Button(ret3,"",fundoCampoRankStyleE) && selectedCar < 2) {
				audioClick.Play();
				if (selectedCar == 0) {
					car0Color = 2;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor0", new float[]{car0Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car0Color,1f}}}); // COR PXX
				} else if (selectedCar == 1) {
					car1Color = 2;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor1", new float[]{car1Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car1Color,1f}}}); // COR PXX
				}
			}
			
			// BUTTON 4
			Rect ret4 = new Rect(Screen.width/2-cores.width/2+160,Screen.height-128*(float)vTweenScale[3]+70,26,26);
			if (ret4.Contains(Event.current.mousePosition) && estado != Globais.FADING_MENU_OUT) {
				if ((float)vTweenScale[14] < 1 && bCorLegenda4 == false) {
					audioOver.Play();
					bCorLegenda4 = true;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor4", new float[]{1,0.5f}}});
				}
			} else if ((float)vTweenScale[14] > 0 && bCorLegenda4) {
				bCorLegenda4 = false;
				StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor4", new float[]{0,0.5f}}});
			}	
			GUI.DrawTexture(new Rect(ret4.x-50+64-(64*(float)vTweenScale[14]),ret4.y-51+20-(20*(float)vTweenScale[14])+32-32*(float)vTweenScale[14],128*(float)vTweenScale[14],64*(float)vTweenScale[14]), corLegenda4);
			if (GUI.Button(ret4,"",fundoCampoRankStyleE) && selectedCar < 2) {
				audioClick.Play();
				if (selectedCar == 0) {
					car0Color = 3;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor0", new float[]{car0Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car0Color,1f}}}); // COR PXX
				} else if (selectedCar == 1) {
					car1Color = 3;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor1", new float[]{car1Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car1Color,1f}}}); // COR PXX
				}
			}
			
			// BUTTON 5
			Rect ret5 = new Rect(Screen.width/2-cores.width/2+206,Screen.height-128*(float)vTweenScale[3]+70,26,26);
			if (ret5.Contains(Event.current.mousePosition) && estado != Globais.FADING_MENU_OUT) {
				if ((float)vTweenScale[15] < 1 && bCorLegenda5 == false) {
					audioOver.Play();
					bCorLegenda5 = true;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor5", new float[]{1,0.5f}}});
				}
			} else if ((float)vTweenScale[15] > 0 && bCorLegenda5) {
				bCorLegenda5 = false;
				StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverCor5", new float[]{0,0.5f}}});
			}
			GUI.DrawTexture(new Rect(ret5.x-50+64-(64*(float)vTweenScale[15]),ret5.y-51+20-(20*(float)vTweenScale[15])+32-32*(float)vTweenScale[15],128*(float)vTweenScale[15],64*(float)vTweenScale[15]), corLegenda5);
			if (GUI.Button(ret5,"",fundoCampoRankStyleE) && selectedCar < 2) {
				audioClick.Play();
				if (selectedCar == 0) {
					car0Color = 4;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor0", new float[]{car0Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car0Color,1f}}}); // COR PXX
				} else if (selectedCar == 1) {
					car1Color = 4;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetCarColor1", new float[]{car1Color,0.5f}}}); // COR PXX
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"SetSelectionX", new float[]{car1Color,1f}}}); // COR PXX
				}
			}
				
			// COLORS
			GUI.BeginGroup (new Rect(Screen.width/2-cores.width/2,Screen.height-128,cores.width,cores.height));
			// Inside the group, the palette starts 128 px down, where the group clips it, and
			// reaches y = 0 when slot 3 is 1. The ring uses the same y plus 70 - 4, lining up with
			// the button row.
			GUI.DrawTexture(new Rect(0, 128-128*(float)vTweenScale[3], cores.width, cores.height), cores);
			GUI.DrawTexture(new Rect(corSelecionadaX, 128-128*(float)vTweenScale[3]+70-4, corSelecionada.width, corSelecionada.height), corSelecionada);
			GUI.EndGroup();
	
			// Play button hover counts only after the button has fully appeared. It speeds up the
			// wheel and raises the glow to 1; leaving returns the glow to its 0.5 rest.
			if (new Rect(Screen.width-128+10,Screen.height-128+10,128,128).Contains(Event.current.mousePosition) && estado != Globais.FADING_MENU_OUT && (float)vTweenScale[5] >= 1) {
				forca += 0.002f;
				if ((float)vTweenScale[4] < 1 && bAlphaContinuar == false) {
					audioOver.Play();
					bAlphaContinuar = true;
					StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverBtnContinuar", new float[]{1,0.5f}}});
				}
			} else if ((float)vTweenScale[4] > 0.5f && bAlphaContinuar) {
				bAlphaContinuar = false;
				StartCoroutine("WaitStopAndStartCoroutine", new object[]{0f, new object[]{"FTweenOverBtnContinuar", new float[]{0.5f,0.5f}}});
			}
			
			// With steady hover, forca settles where (forca + 0.002) * 0.99 = forca, that is
			// 0.198, which turns the wheel 19.8 degrees per call; without hover it decays toward
			// 0.
			forca *=0.99f;
			rotacaoRoda -= forca*100;
			if (GUI.Button(new Rect(Screen.width-128+10,Screen.height-128+10,128,128),"",fundoCampoRankStyleE)) {
				// Play is accepted only with a car settled, the button fully in and estado at
				// FADING_MENU_IN, which also rejects repeat clicks once the fade-out starts. It
				// stores the car index and its chosen Color in Globais, then fades GUIPreto to
				// black and guiAlpha to 0 over 0.5 s. When GUIFade ends it sets GAME, and Update
				// loads the scene.
				if ((selectedCar == 0 || selectedCar == 1) && (float)vTweenScale[5] >= 1 && estado == Globais.FADING_MENU_IN) {
					audioClick.Play();
					
					Globais.carId = selectedCar;
					if (selectedCar == 0) {
						Globais.carColor = carColors[car0Color];
					} else {
						Globais.carColor = carColors[car1Color];
					}
					estado = Globais.FADING_MENU_OUT;
					StartCoroutine(SomeTampao(0,1,0.5f));
					StartCoroutine(GUIFade(1,0,0.5f));
				}
			}
			
		
			// While the button is appearing, the wheel fades in without rotation. Afterwards it is
			// drawn rotated by the negated wheel angle about its center, and the second
			// RotateAroundPivot turns GUI.matrix back so that later elements are drawn upright.
			if ((float)vTweenScale[5] < 1) {
				guiColor = GUI.color; // CONTINUAR2
				guiColor.a = (float)vTweenScale[5];
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect(Screen.width-128+10,Screen.height-128+6,128,128) ,jogarRoda);
				guiColor = GUI.color;
				guiColor.a = guiAlpha;
				GUI.color = guiColor;
			} else {
				Vector2 pivot = new Vector2(Screen.width-128+10+64, Screen.height-128+6+64); 
				GUIUtility.RotateAroundPivot(rotacaoRoda*-1,pivot);  
				GUI.DrawTexture(new Rect(Screen.width-128+10,Screen.height-128+6,128,128),jogarRoda);
				GUIUtility.RotateAroundPivot(rotacaoRoda,pivot);  
			}
			
			// During the fade-out these overrides are skipped, so the smoke and text fade with
			// guiAlpha.
			if (estado != Globais.FADING_MENU_OUT) {
				guiColor = GUI.color; // CONTINUAR1
				// The smoke follows the fade-in until it is halfway done, then follows the hover
				// glow: 0.5 at rest and 1 on hover.
				if ((float)vTweenScale[5] < 0.5f) 
					guiColor.a = (float)vTweenScale[5];
				else 
					guiColor.a = (float)vTweenScale[4];
				GUI.color = guiColor;
			}
			GUI.DrawTexture(new Rect(Screen.width-256,Screen.height-128,256,128) ,jogarFumaca);
			guiColor = GUI.color;
			guiColor.a = guiAlpha;
			GUI.color = guiColor;
			
			if (estado != Globais.FADING_MENU_OUT) { // CONTINUAR - TEXTO
				guiColor = GUI.color;
				guiColor.a = (float)vTweenScale[5];
				GUI.color = guiColor;
			}
			GUI.DrawTexture(new Rect(Screen.width-256,Screen.height-128,256,128) ,jogarTexto);
			guiColor = GUI.color;
			guiColor.a = guiAlpha;
			GUI.color = guiColor;
			
		} else if (estado == Globais.GAME) {
			// In GAME, guiAlpha becomes a sawtooth of Time.time * 50 mod 100 divided by 99; for
			// example, at 1 s it is 50 / 99, about 0.505, and the cycle repeats every 2 s.
			guiAlpha = (Time.time*50)%100/99;
		}
	}
	
	/// <summary>
	/// Spins the active car about Y. Its speed gains 0.002 per step and both speeds lose 1% per
	/// step, so the active car settles at 0.198 degrees per step while the other coasts down.
	/// During a swap (2 or 3) neither car gains speed.
	/// </summary>
	public void FixedUpdate() {
		if (selectedCar == 0) {
			forca1 += 0.002f;
		} else if (selectedCar == 1) {
			forca2 += 0.002f;
		}
		forca1 *=0.99f;
		float tempRotate1 = car1.localEulerAngles.y+forca1;
        Vector3 d1 = car1.localEulerAngles;
	     d1.y = tempRotate1;
	     car1.localEulerAngles = d1;
		
		forca2 *=0.99f;
		float tempRotate2 = car2.localEulerAngles.y+forca2;
        Vector3 d2 = car2.localEulerAngles;
	     d2.y = tempRotate2;
	     car2.localEulerAngles = d2;
	}
	
	/// <summary>
	/// Starts a fade when estado is INTRO or FADING_MENU, first switching to the in-progress state
	/// so each fade starts only once; GUIFade moves estado on when it ends. In GAME it loads the
	/// "Game" scene.
	/// </summary>
	public void Update () {	
		if (estado == Globais.INTRO) {
			estado = Globais.FADING_INTRO;
			StartCoroutine(GUIFade(1,0,0.5f));
		} else if (estado == Globais.FADING_MENU) {
			estado = Globais.FADING_MENU_IN;
			StartCoroutine(GUIFade(0,1,0.5f));
		} else if (estado == Globais.GAME) {
			Application.LoadLevel("Game");
		}
	}

	/// <summary>
	/// Moves guiAlpha linearly from start to end in length seconds. On arrival it advances
	/// FADING_INTRO to FADING_MENU or FADING_MENU_OUT to GAME; a fade that ends in FADING_MENU_IN
	/// leaves estado unchanged. For example, a fade from 1 to 0 over 0.5 s steps by -2 * deltaTime,
	/// about 30 frames at 60 fps.
	/// </summary>
	public IEnumerator GUIFade (float start, float end, float length) {
		guiAlpha = start;
		while (guiAlpha != end){
			// The clamp makes the last step land exactly on end, which is what ends the != loop.
			guiAlpha = Mathf.Clamp(guiAlpha + ((end - start) * (1/ length) * Time.deltaTime), start<end? start:end, start<end?end:start);
			yield return null;
		}
		guiAlpha = end;
		if (estado == Globais.FADING_INTRO) {
			estado = Globais.FADING_MENU;
		} else if (estado == Globais.FADING_MENU_OUT) {
			estado = Globais.GAME;
		}
	}
	
	/// <summary>
	/// Fades the alpha of the GUIPreto GUITexture from start to end over length seconds, in the
	/// same linear, clamped way as GUIFade, but reads the alpha back from the texture each frame.
	/// On play it covers the screen while the menu fades out.
	/// </summary>
	public IEnumerator SomeTampao (float start, float end, float length) {
		GUITexture blackTurnOut = GameObject.Find("GUIPreto").GetComponent<GUITexture>();
		float alpha = start;
		Color blackColor = blackTurnOut.color;
		blackColor.a = alpha;
		blackTurnOut.color = blackColor;
		while (blackTurnOut.color.a != end){
			alpha = Mathf.Clamp(blackTurnOut.color.a + ((end - start) * (1/ length) * Time.deltaTime), start<end? start:end, start<end?end:start);
			blackColor = blackTurnOut.color;
			blackColor.a = alpha;
			blackTurnOut.color = blackColor;
			yield return null;
		}
		blackColor = blackTurnOut.color;
		blackColor.a = end;
		blackTurnOut.color = blackColor;
	}
	
	public void Main () {}
}
