using System;
using UnityEngine;

/// <summary>
/// Full-screen cover of the persistent SceneManager scene. FADE_IN darkens the screen (the cover
/// comes in), FADE_OUT clears it; each runs on real time, so a paused game still fades, and then
/// calls ActionFinish once.
/// </summary>
public class Kiwi_ScreenFader : MonoBehaviour
{
    static Kiwi_ScreenFader instance;
    public static Kiwi_ScreenFader Instance { get { return instance; } }

    public enum KIND
    {
        FADE_IN,
        FADE_OUT,
    }

    public UI2DSprite spr_fade;

    /// <summary>
    /// Called when the running fade ends. Set it before or right after Play; it is cleared before
    /// it is called, so the callback may start the next fade with a new one.
    /// </summary>
    public Action ActionFinish;

    KIND kind;
    float fade_time;
    float play_time;
    bool is_play = false;

    void Awake()
    {
        instance = this;
        spr_fade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts a fade of the given seconds; a fade still running is replaced.
    /// </summary>
    public void Play(KIND kind, float time)
    {
        this.kind = kind;
        fade_time = time;
        play_time = 0f;
        is_play = true;

        spr_fade.gameObject.SetActive(true);
        SetAlpha(0f);
    }

    void Update()
    {
        if (!is_play)
            return;

        play_time += Time.unscaledDeltaTime;
        float rate = Mathf.Clamp01(play_time / fade_time);
        SetAlpha(rate);

        if (rate < 1f)
            return;

        is_play = false;
        // The screen stays dark after FADE_IN until the next FADE_OUT clears it.
        if (kind == KIND.FADE_OUT)
            spr_fade.gameObject.SetActive(false);

        Action finish = ActionFinish;
        ActionFinish = null;
        if (finish != null)
            finish();
    }

    void SetAlpha(float rate)
    {
        spr_fade.alpha = kind == KIND.FADE_IN ? rate : 1f - rate;
    }
}
