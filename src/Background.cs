/*
 * Drives a full-screen lobby sprite from EventManager messages. CHANGE swaps its image, COLOR
 * tints it, and the four fade events tween its colour between black and white over 0.5 seconds.
 * Each fade sets KiwiDefines.isEffect while it runs. The completion callback clears the flag and
 * restores the unlit transparent shader. The two light fades switch to an additive shader first.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Background : MonoBehaviour {
	public enum EVENT
	{
		CHANGE,
		FADE_IN,
		FADE_OUT,
		FADE_IN_LIGHT,
		FADE_OUT_LIGHT,
		COLOR,

	}

	public enum KIND
	{
		L_MAIN,
		L_TOWER,
		L_HERO,
		L_SUMMON,
		L_RANK,
		L_RAID,
		L_CARD,
		L_WEAPON,
	}

	public UI2DSprite sprite;

    void Awake()
    {
        // CHANGE senders must pass a KIND and COLOR senders a Color, while the fade events carry
        // no argument.
        EventManager.AddListener<KIND>(EVENT.CHANGE, ChangeBackground);
        EventManager.AddListener(EVENT.FADE_IN_LIGHT, FadeInLight);
        EventManager.AddListener(EVENT.FADE_OUT_LIGHT, FadeOutLight);
        EventManager.AddListener(EVENT.FADE_IN, FadeIn);
        EventManager.AddListener(EVENT.FADE_OUT, FadeOut);
        EventManager.AddListener<Color>(EVENT.COLOR, ChangeColor);
    }

    void ChangeColor(Color color)
    {
        sprite.color = color;
    }

    void ChangeBackground(KIND kind)
    {
        // Loads Images/Lobby/<enum name> from Resources, so L_RAID reads Images/Lobby/L_RAID.
        // MakePixelPerfect then resizes the widget to the new sprite.
        sprite.sprite2D = Resources.Load<Sprite>(string.Format("Images/Lobby/{0}", kind.ToString()));
        sprite.MakePixelPerfect();
    }

    public void FadeInLight()
    {
        KiwiDefines.isEffect = true;
        // With additive blending a black sprite adds nothing, so tweening from white to black
        // fades the light away.
        sprite.shader = Resources.Load<Shader>("Shaders/Sprites-Additive");

        ChangeColor(Color.white);

		TweenColor tween = TweenColor.Begin(sprite.gameObject, 0.5f, Color.black);

        EventDelegate.Add(tween.onFinished, OnWhite);
    }

    public void FadeOutLight()
    {
        KiwiDefines.isEffect = true;
        sprite.shader = Resources.Load<Shader>("Shaders/Sprites-Additive");
        ChangeColor(Color.black);

		TweenColor tween = TweenColor.Begin(sprite.gameObject, 0.5f, Color.white);

		EventDelegate.Add(tween.onFinished, OnWhite);
    }

    void OnWhite()
    {
        KiwiDefines.isEffect = false;
        sprite.shader = Resources.Load<Shader>("Shaders/Unlit - Transparent Colored");
        ChangeColor(Color.white);
    }

    void OnBlack()
    {
        KiwiDefines.isEffect = false;
        sprite.shader = Resources.Load<Shader>("Shaders/Unlit - Transparent Colored");
        ChangeColor(Color.black);
    }

    void FadeOut()
    {
        KiwiDefines.isEffect = true;
        ChangeColor(Color.black);

		TweenColor tween = TweenColor.Begin(sprite.gameObject, 0.5f, Color.white);

		EventDelegate.Add(tween.onFinished, OnWhite);
    }

    void FadeIn()
    {
        KiwiDefines.isEffect = true;
        
		ChangeColor(Color.white);

		TweenColor tween = TweenColor.Begin(sprite.gameObject, 0.5f, Color.black);

		// Unlike the other fades, this one finishes through OnBlack, so the sprite stays black
		// afterwards.
		EventDelegate.Add(tween.onFinished, OnBlack);
    }
}
