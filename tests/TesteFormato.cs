/*
 * These tests call the game's static helpers directly, with no scene. They check the byte layout
 * of replay frames, hex conversion, SHA-1 sums, the time format and the easing equations.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The replay wire format, the server's checksum, the times shown and the easing the tweens use.</summary>
public class TesteFormato
{
    /// <summary>
    /// Each of the ten fields gets k in a different component, so a field read from the wrong place
    /// shows a different constant.
    /// </summary>
    static ReplayObject Quadro(float k)
    {
        ReplayObject ro = new ReplayObject();
        ro.Assign(new Vector3(k, 2, 3), new Quaternion(0.1f, 0.2f, 0.3f, k), new Vector3(4, k, 6), new Quaternion(1, 2, 3, 4),
            new Vector3(7, 8, k), new Quaternion(5, 6, 7, 8), new Vector3(-1, -2, -3), new Quaternion(9, k, 9, 9),
            new Vector3(k, k, k), new Quaternion(0, 0, k, 1));
        return ro;
    }

    [Fact]
    public void FramesGoToBytesAndBackInTheirFieldOrder()
    {
        ReplayObject[] quadros = { Quadro(1.5f), Quadro(-7) };
        byte[] bytes = ReplaySerializer.ReplayObjectArrayToByteArray(quadros);
        // 280 bytes for two frames means 140 per frame, which is five Vector3 and five Quaternion
        // values of 4-byte floats. The frames are laid end to end.
        Assert.Equal(280, bytes.Length);
        Assert.Equal(ReplaySerializer.ReplayObjectToByteArray(quadros[1]), bytes.Skip(140).ToArray());

        // a trailing partial frame is dropped; an offset skips a header such as getBestReplay's
        ReplayObject[] lidos = ReplaySerializer.ReplayObjectArrayFromByteArray(new byte[8].Concat(bytes).Concat(new byte[20]).ToArray(), 8, 300);
        Assert.Equal(2, lidos.Length);
        // Every assert reads a component that holds only k, so a shifted field would read a
        // different constant.
        Assert.Equal(-7, lidos[1].p.x);
        Assert.Equal(-7, lidos[1].r.w);
        Assert.Equal(-7, lidos[1].pFL.y);
        Assert.Equal(-7, lidos[1].pFR.z);
        Assert.Equal(-7, lidos[1].rBL.y);
        Assert.Equal(-7, lidos[1].pBR.y);
        Assert.Equal(-7, lidos[1].rBR.z);
        Assert.Equal(-2, lidos[0].pBL.y);
    }

    [Fact]
    public void HexStringsPadEachByteAndDropAnOddDigit()
    {
        // Each byte becomes two lowercase digits: 10 becomes "0a". The trailing odd "1" is dropped
        // when decoding.
        Assert.Equal("000aff", ReplaySerializer.ByteArrayToHexString(new byte[] { 0, 10, 255 }));
        Assert.Equal(new byte[] { 0, 10, 255 }, ReplaySerializer.HexStringToByteArray("000aff1"));
    }

    [Fact]
    public void Sha1SumIsLowercaseHexOfTextAndOfBytes()
    {
        // This is the standard SHA-1 of "abc". The byte overload must agree with the string
        // overload for ASCII text.
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", ServerConnection.SHA1Sum("abc"));
        Assert.Equal(ServerConnection.SHA1Sum("abc"), ServerConnection.SHA1Sum(new byte[] { 97, 98, 99 }));
    }

    [Fact]
    public void TimesShowAsMinutesSecondsAndTruncatedMilliseconds()
    {
        // 83.4567 s shows as 01:23.456, with 456.7 ms cut to 456. 3725 s is 62 min 5 s and shows
        // as 02:05.000, so the minutes wrap at 60.
        Assert.Equal("01:23.456", GUIJogo.FormatTime(83.4567f));
        Assert.Equal("02:05.000", GUIJogo.FormatTime(3725));
    }

    [Fact]
    public void EachEasingRunsFromItsStartToItsEnd()
    {
        foreach (System.Func<float, float, float, float, float> ease in new System.Func<float, float, float, float, float>[]
            { Equations.EaseNone, Equations.EaseInOutQuad, Equations.EaseInOutCubic, Equations.EaseInOutQuart, Equations.EaseOutBack, Equations.EaseOutElastic })
        {
            // The arguments are time, start, change and duration. At time 0 every easing gives the
            // start value 2, and at the full duration it gives 2 + 3 = 5.
            Assert.Equal(2, ease(0, 2, 3, 0.5f), 4);
            Assert.Equal(5, ease(0.5f, 2, 3, 0.5f), 4);
        }
        // A quarter of a second into half a second, EaseInOutQuad is exactly at the midpoint, 3.5.
        // EaseOutBack has overshot past its end by 0.4.
        Assert.Equal(3.5f, Equations.EaseInOutQuad(0.25f, 2, 3, 0.5f), 4);
        Assert.True(Equations.EaseOutBack(0.4f, 0, 1, 0.5f) > 1);
    }
}
