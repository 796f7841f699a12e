using System;

/// <summary>
/// Funções de easing de Robert Penner: t é o tempo decorrido, b o valor inicial, c a variação e d a
/// duração.
/// </summary>
public class Equations
{
	public static float EaseNone(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}
	
	public static float EaseInOutQuad(float t, float b, float c, float d)
	{
		t /= d / 2;
		if (t < 1)
			return c / 2 * t * t + b;
		t--;
		return -c / 2 * (t * (t - 2) - 1) + b;
	}
	
	public static float EaseInOutCubic(float t, float b, float c, float d)
	{
		t /= d / 2;
		if (t < 1)
			return c / 2 * t * t * t + b;
		t -= 2;
		return c / 2 * (t * t * t + 2) + b;
	}
	
	public static float EaseInOutQuart(float t, float b, float c, float d)
	{
		t /= d / 2;
		if (t < 1)
			return c / 2 * t * t * t * t + b;
		t -= 2;
		return -c / 2 * (t * t * t * t - 2) + b;
	}
	
	public static float EaseOutBack(float t, float b, float c, float d)
	{
		float s = 1.70158f;
		t = t / d - 1;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}
	
	public static float EaseOutElastic(float t, float b, float c, float d)
	{
		if (t == 0)
			return b;
		t /= d;
		if (t == 1)
			return b + c;
		float p = d * 0.3f;
		float s = p / 4;
		return (float)(c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b);
	}
}
