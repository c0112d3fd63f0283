/*
 * Fades a full-screen Image from black to white or to clear over a given time, then hides it.
 * FaderOn resets the image to black and starts the FadeImage coroutine. FadeImage is static, so
 * other behaviours can run it too.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public Image Fader;

    public virtual void FaderOn(bool state, float duration)
    {
        if (Fader != null)
        {
            Fader.gameObject.SetActive(true);
            //黑
            Fader.color = Color.black;

            if (state)
            {
                //再白
                StartCoroutine(FadeImage(Fader, duration, Color.white));
            }
            else
            {
                //白->黑
                StartCoroutine(FadeImage(Fader, duration, Color.clear));
            }

        }
    }

    public static IEnumerator FadeImage(Image target, float duration, Color color)
    {
        if (target == null)
        {
            yield break;
        }
        
        //白->黑->脚本关闭
        Color from = target.color;
        // t grows by deltaTime / duration each frame, so a duration of 0.5 at 60 fps takes about
        // 30 frames. A duration of 0 makes the step infinite, so only one frame passes before the
        // final colour is set.
        for (float t = 0f; t < 1; t += Time.deltaTime / duration)
        {
            if (target == null)
            {
                yield break;
            }
            // Every channel eases from the starting colour toward the target.
            Color newColor = new Color(Mathf.SmoothStep(from.r, color.r, t), Mathf.SmoothStep(from.g, color.g, t), Mathf.SmoothStep(from.b, color.b, t), Mathf.SmoothStep(from.a, color.a, t));
            target.color = newColor;
            yield return null;
        }
        // The exact target colour is set after the loop because t stops short of 1. The image is
        // then hidden whichever colour was the target.
        target.color = color;
        target.gameObject.SetActive(false);
    }
}
