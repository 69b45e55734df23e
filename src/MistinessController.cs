using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen colour layer that fades in, out, or in and out again, used to cover scene
/// changes.
/// </summary>
public class MistinessController : GuiController
{
    public UISprite Mask;

    private Action mOver;

    /// <summary>
    /// Fades the layer with color over time seconds after delay seconds, then runs over. A fade
    /// out, or in and out, closes the panel at the end; a fade in leaves the colour up.
    /// </summary>
    public void Play(Color color, float time, PlayType type, Action over, float delay)
    {
        StopAllCoroutines();
        mOver = over;
        if (!gameObject.activeSelf)
        {
            Open();
        }
        StartCoroutine(DoPlay(color, time, type, delay));
    }

    private IEnumerator DoPlay(Color color, float time, PlayType type, float delay)
    {
        float from = type == PlayType.FadeOut ? 1f : 0f;
        SetAlpha(color, from);

        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        if (type == PlayType.FadeInOut)
        {
            yield return StartCoroutine(Fade(color, 0f, 1f, time * 0.5f));
            yield return StartCoroutine(Fade(color, 1f, 0f, time * 0.5f));
        }
        else
        {
            yield return StartCoroutine(Fade(color, from, 1f - from, time));
        }

        Action over = mOver;
        mOver = null;
        if (type != PlayType.FadeIn)
        {
            Close();
        }
        if (over != null)
        {
            over();
        }
    }

    private IEnumerator Fade(Color color, float from, float to, float time)
    {
        float elapsed = 0f;
        while (elapsed < time)
        {
            SetAlpha(color, Mathf.Lerp(from, to, elapsed / time));
            yield return null;
            elapsed += Time.deltaTime;
        }
        SetAlpha(color, to);
    }

    private void SetAlpha(Color color, float alpha)
    {
        if (Mask != null)
        {
            Mask.color = new Color(color.r, color.g, color.b, alpha);
        }
    }
}
