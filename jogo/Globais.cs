using System;
using UnityEngine;

/// <summary>
/// Estado compartilhado entre as cenas: os estados das telas, o carro e a cor escolhidos, o jogador,
/// o ghost da próxima corrida e as opções da página.
/// </summary>
public class Globais
{
	// Estados da tela de seleção (SelectCar)
	public const int INTRO = 0;
	public const int FADING_INTRO = 1;
	public const int FADING_MENU = 2;
	public const int FADING_MENU_IN = 3;
	public const int FADING_MENU_OUT = 4;
	public const int GAME = 5;
	
	// Estados da corrida (GUIJogo): fade inicial, luzes de largada e interface
	public const int FADING_PLAY = 10;
	public const int FADING_PLAY_OUT = 11;
	public const int FADING_GAME_OVER = 12;
	public const int ESTADO_5 = 20;
	public const int IN_5 = 21;
	public const int CHANGE_5 = 22;
	public const int OUT_5 = 23;
	public const int ESTADO_4 = 24;
	public const int IN_4 = 25;
	public const int CHANGE_4 = 26;
	public const int OUT_4 = 27;
	public const int ESTADO_3 = 28;
	public const int IN_3 = 29;
	public const int CHANGE_3 = 30;
	public const int OUT_3 = 31;
	public const int ESTADO_2 = 32;
	public const int IN_2 = 33;
	public const int CHANGE_2 = 34;
	public const int OUT_2 = 35;
	public const int ESTADO_1 = 36;
	public const int IN_1 = 37;
	public const int CHANGE_1 = 38;
	public const int OUT_1 = 39;
	public const int ESTADO_GO = 40;
	public const int IN_GO = 41;
	public const int CHANGE_GO = 42;
	public const int OUT_GO = 43;
	public const int INTERFACE = 50;
	public const int INTERFACE_IN = 51;
	public const int PLAY = 52;
	
	// Estado geral do jogo
	public const int ERRO = 90;
	public const int LOADING = 91;
	
	public static int estado = LOADING;
	
	// Carro escolhido na seleção
	public static int carId = 0;
	public static Color carColor = Color.white;
	
	// Jogador, como a página o entrega
	public static int userId = 0;
	public static string userName = "";
	
	// Ghost da próxima corrida; sem ghost, score -1 e carro -1
	public static string ghostName = "";
	public static ReplayObject[] ghostReplay = null;
	public static float ghostScore = -1;
	public static float ghostSubscore1 = -1;
	public static float ghostSubscore2 = -1;
	public static float ghostInterval = 0;
	public static int ghostCarId = -1;
	public static bool replay = false;
	
	public static float turbo = 0;
	public static float turboMax = 100;
	
	// Resoluções da tela cheia e da página
	public static int fsWidth = 1280;
	public static int fsHeight = 720;
	public static int webWidth = 1024;
	public static int webHeight = 600;
	
	/// <summary>
	/// Resposta de getBestReplay: score e intervalo (dois floats de 4 bytes) e depois os frames.
	/// Guarda o ghost baixado, que não tem parciais, e o entrega ao Recorder da cena.
	/// </summary>
	public static void GhostCallback(byte[] res, string err)
	{
		if (err != null)
		{
			Debug.Log("ERROR: " + err);
			estado = ERRO;
		}
		else if (res.Length >= 8)
		{
			ghostScore = BitConverter.ToSingle(res, 0);
			ghostInterval = BitConverter.ToSingle(res, 4);
			ghostSubscore1 = -1;
			ghostSubscore2 = -1;
			ghostReplay = ReplaySerializer.ReplayObjectArrayFromByteArray(res, 8, res.Length - 8);
			((Recorder)GameObject.Find("Car").GetComponent("Recorder")).SetGhost(ghostSubscore1, ghostSubscore2, ghostScore, ghostCarId, ghostInterval, ghostReplay);
		}
	}
}
