/*
 * Shows a loading screen: the logo slides to height zero at start, tilts toward the mouse, and a
 * percentage label tracks streaming of every level after index 0. Once all those levels can be
 * loaded, a black layer fades in over one second and level 1 is loaded. BringLogo and FadeOut run
 * as coroutines; FixedUpdate starts FadeOut exactly once, guarded by fadingOut.
 */
using UnityEngine;
using System.Collections;
public class LoadingInterface : MonoBehaviour {
        public Transform logo;
        public Texture2D blackLayerTexture;
       
        public float maxXRotation = 30f;
        public float maxYRotation = 30f;
       
        public float easing = 0.1f;
       
        public GUIStyle progressStyle;
       
        /// <summary>
        /// Alpha of the black overlay; it starts at 0 and FadeOut raises it to 1.
        /// </summary>
        float blackLayerAlpha;
       
        float destX;
        float destY;
       
        float auxX;
        float auxY;
       
        bool mouseLocked;
       
        Vector3 auxAngles;
        Color guiColor;
        float totalProgress;
       
        bool fadingOut;

        void Start()
        {
            StartCoroutine("BringLogo");
        }

        void OnGUI(){
                // Averages the stream progress of levels 1 to levelCount-1, each weighted equally;
                // with three levels at 0.5 and 1.0 this gives 0.75, shown as "75%". With one level
                // the loop never runs and no division happens.
                totalProgress = 0f;
                for (int i = 1; i < Application.levelCount; i++)
                        totalProgress += Application.GetStreamProgressForLevel(i) / (Application.levelCount - 1);

                Rect r = new Rect(0, 2 * Screen.height / 3, Screen.width, Screen.height / 3);
                GUI.Label(r, ((int)(totalProgress * 100)).ToString() + "%", progressStyle);
               
                guiColor = GUI.color;
                // The overlay takes the current fade alpha, so it is invisible until FadeOut
                // begins.
                guiColor.a = blackLayerAlpha;
                GUI.color = guiColor;
                {
                       
                        Rect d = new Rect(0, 0, 2048, 2048);
                        GUI.DrawTexture(d, blackLayerTexture);
                       
                        guiColor.a = blackLayerAlpha;
                        GUI.color = guiColor;

                }
        }

        void FixedUpdate() {
                if (!fadingOut)
                {
                        bool allLoaded = true;
                        for (int i = 1; i < Application.levelCount; i++)
                                if (!Application.CanStreamedLevelBeLoaded(i))
                                        allLoaded = false;
                 
                        if (allLoaded)
                        {
                                // Set before starting the coroutine so later fixed steps do not
                                // start FadeOut again.
                                fadingOut = true;
                                StartCoroutine("FadeOut");
                        }
                }
               
                // Event.current can be null outside GUI event handling, so the tilt update is
                // skipped then.
                if (Event.current != null && !mouseLocked)
                {
                        // Maps the mouse position to -1..1: the centre gives 0, the left edge 1
                        // and the right edge -1. Screen.width / 2 is an integer division.
                        destX = Mathf.Clamp((1f - (Event.current.mousePosition.x / (Screen.width / 2))), -1f, 1f);
                        destY = Mathf.Clamp((1f - (Event.current.mousePosition.y / (Screen.height / 2))), -1f, 1f); 
                       
                       
                        // Moves a fixed fraction (easing) toward the target on each fixed step, so
                        // the tilt lags and smooths out.
                        auxX = Mathf.Lerp(auxX, destX, easing);
                        auxY = Mathf.Lerp(auxY, destY, easing); 
                       
                        auxAngles = logo.localEulerAngles;
                       
                        // Horizontal mouse movement drives the z rotation and vertical movement
                        // drives the x rotation.
                        auxAngles.z = auxX * maxXRotation;
                        auxAngles.x = auxY * maxYRotation;
                       
                        logo.localEulerAngles = auxAngles;
                }

        }
       
        IEnumerator BringLogo(){
                float percentage = 0f;
                Vector3 logoOldPos;
               
                Vector3 logoNewPos;
               
                float easeElapsedTime;
                float easeTotalTime;

                logoOldPos = logo.transform.position;
                logoNewPos = logoOldPos;
               
                float easeStartPos;
                float easeEndPos;
               
                easeStartPos = logoOldPos.y;

                easeElapsedTime = 0f;
                // The logo moves from its starting y to 0 over one second; only y changes.
                easeTotalTime = 1f;
               
                percentage = 0f;

                easeEndPos = 0f;
               
                while (easeElapsedTime < easeTotalTime)
                {

                       
                        easeElapsedTime += Time.deltaTime;
                       
                        // Maps elapsed time to a 0..1 progress through the EaseOutBack curve over
                        // easeTotalTime.
                        percentage = Equations.EaseOutBack(easeElapsedTime, 0.0f, 1.0f, easeTotalTime);
                       
                       
                        logoNewPos.y = easeStartPos + (easeEndPos - easeStartPos) * percentage;
                        logo.transform.position = logoNewPos;
                       
                        yield return 0;
                }
               
                // The last frame's elapsed time can pass the total, so the position is snapped to
                // the exact end.
                logoNewPos.y = easeEndPos;
                logo.transform.position = logoNewPos;
                mouseLocked = false;
        }
       
        IEnumerator FadeOut () {
                float percentage = 0f;
               
                float auxBlackLayerAlpha;
                float easeElapsedTime;
                float easeTotalTime;

                auxBlackLayerAlpha = blackLayerAlpha;
               
                easeElapsedTime = 0f;
                easeTotalTime = 1f;
               
                percentage = 0f;
               
                while (easeElapsedTime < easeTotalTime)
                {

                       
                        easeElapsedTime += Time.deltaTime;
                       
                        percentage = Equations.EaseNone(easeElapsedTime, 0.0f, 1.0f, easeTotalTime);

                        // Linear blend from the alpha at the moment the fade starts up to fully
                        // opaque.
                        blackLayerAlpha = auxBlackLayerAlpha + (1 - auxBlackLayerAlpha) * percentage;
                       
                        yield return 0;
                }
               
                blackLayerAlpha = 1;

                // Loaded only after the overlay is fully opaque.
                Application.LoadLevel(1);
        }
}
