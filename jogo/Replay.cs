/*
 * Plays back a recorded run by interpolating between consecutive ReplayObject samples taken every
 * currentInterval seconds, and writes the results to the body and four wheel transforms. SetReplay
 * only loads data. StartReplay rewinds and sets the global Globais.replay flag, which gates
 * playback for every Replay instance. StopReplay clears that flag and parks every transform at the
 * origin. When playback passes the last sample, the last pose holds.
 */
using System;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Replay : MonoBehaviour
{
    private ReplayObject[] transformArray;
    private float currentInterval;
    private float timeleft;
    private float replayTime;

    //buffers para interpolar
    private ReplayObject aux1;
    private ReplayObject aux2;

    private float index;
    private float sec;

    public Transform body;
    public Transform wheelFL;
    public Transform wheelFR;
    public Transform wheelBL;
    public Transform wheelBR;

    public void Start()
    {
        this.StopReplay();
    }

    public void FixedUpdate()
    {
        // Gives a fractional sample position. For example, at replayTime 0.25 with interval 0.1
        // the index is 2.5, so samples 2 and 3 are blended at 0.5.
        index = replayTime / currentInterval;
        if (Globais.replay && transformArray != null)
            if (index <= transformArray.Length - 1)
            {
                aux1 = transformArray[(int)Mathf.Floor(index)];
                // The bounds check above keeps Ceil within the array. When the index is whole,
                // Floor and Ceil pick the same sample, and that exact pose is shown.
                aux2 = transformArray[(int)Mathf.Ceil(index)];

                sec = index - Mathf.Floor(index);

                this.body.position = Vector3.Lerp(aux1.p, aux2.p, sec);
                this.body.rotation = Quaternion.Lerp(aux1.r, aux2.r, sec);
                this.wheelFL.position = Vector3.Lerp(aux1.pFL, aux2.pFL, sec);
                this.wheelFL.rotation = Quaternion.Lerp(aux1.rFL, aux2.rFL, sec);
                this.wheelFR.position = Vector3.Lerp(aux1.pFR, aux2.pFR, sec);
                this.wheelFR.rotation = Quaternion.Lerp(aux1.rFR, aux2.rFR, sec);
                this.wheelBL.position = Vector3.Lerp(aux1.pBL, aux2.pBL, sec);
                this.wheelBL.rotation = Quaternion.Lerp(aux1.rBL, aux2.rBL, sec);
                this.wheelBR.position = Vector3.Lerp(aux1.pBR, aux2.pBR, sec);
                this.wheelBR.rotation = Quaternion.Lerp(aux1.rBR, aux2.rBR, sec);

                try
                {
                    // Time only advances while a pose was drawn, so once playback passes the end
                    // it stays frozen there.
                    replayTime += Time.deltaTime;
                }
                catch (Exception ex)
                {

                }

            }
    }

    /// <summary>
    /// replayTime is not reset here. Call StartReplay to play from the start.
    /// </summary>
    public void SetReplay(ReplayObject[] a, float i)
    {
        transformArray = a;
        currentInterval = i;
    }

    public void StartReplay()
    {
        Globais.replay = true;
        replayTime = 0;
    }

    /// <summary>
    /// Globais.replay is shared by every Replay instance, so stopping one halts them all.
    /// </summary>
    public void StopReplay()
    {
        Globais.replay = false;
        this.body.position = Vector3.zero;
        this.body.rotation = Quaternion.identity;
        this.wheelFL.position = Vector3.zero;
        this.wheelFL.rotation = Quaternion.identity;
        this.wheelFR.position = Vector3.zero;
        this.wheelFR.rotation = Quaternion.identity;
        this.wheelBL.position = Vector3.zero;
        this.wheelBL.rotation = Quaternion.identity;
        this.wheelBR.position = Vector3.zero;
        this.wheelBR.rotation = Quaternion.identity;
    }

    public void Main()
    {
    }
}
