/*
 * Drives the lifetime of one pooled effect object. Start caches every ParticleSystem and
 * ParticleEmitter in its children, including inactive ones, and the Play, Stop and Clear methods
 * act on all of them. Update watches particle counts: once any particle exists isPlay is set. When
 * no particles remain and the one-second delay_check has run out, Stop clears emission, calls the
 * one-shot Finish callback, and restores the rotation and scale captured in Awake. A positive
 * liveTime counts down and then fires ActionTimeFinish and stops emission, letting live particles
 * die out before Stop.
 */
using UnityEngine;
using System;

public class EffectObject : MonoBehaviour
{
    public Action<EffectObject> Finish;
    public Action<EffectObject> ActionTimeFinish;
    /// <summary>
    /// Null until Start fills them; the emit methods return early while either is null.
    /// </summary>
    ParticleSystem[] pss = null;
    ParticleEmitter[] pes = null;
    bool isEmit = false;

    [HideInInspector]
    public bool is_dont_destroy = false;

    [HideInInspector]
    public float liveTime = -1;

    [HideInInspector]
    public bool isPlay;

    private Vector3 localEulerAngles;
    private Vector3 localScale;
    /// <summary>
    /// Grace period in seconds, reset by Play and Stop, so an effect is not stopped before its
    /// first particles appear.
    /// </summary>
    private float delay_check = 1.0f;

    private void Awake()
    {
        this.localEulerAngles = this.gameObject.transform.localEulerAngles;
        this.localScale = this.gameObject.transform.localScale;
    }

    void Start()
    {
        if (pss == null)
        {
            pss = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
        if (pes == null)
        {
            pes = gameObject.GetComponentsInChildren<ParticleEmitter>(true);
        }
    }

    public void SetActive(bool is_active)
    {
        gameObject.SetActive(is_active);
    }

    public void Play()
    {
        delay_check = 1.0f;
        PlayEmit();
        // Lets Update detect live particles again for this play.
        isEmit = false;
    }

    bool CheckLiveEmit()
    {
        if (pss.Length > 0)
        {
            foreach (ParticleSystem ps in pss)
            {
                if (ps != null && ps.particleCount != 0)
                {
                    return true;
                }
            }
        }
        if (pes.Length > 0)
        {
            foreach (ParticleEmitter pe in pes)
            {
                if (pe != null)
                {
                    if(pe.particleCount != 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void PlayEmit()
    {
        if (pss == null || pes == null)
            return;

        foreach (ParticleSystem ps in pss)
        {
            if (ps != null)
            {
                // Passing true also plays the child systems.
                ps.Play(true);
            }
        }
        foreach (ParticleEmitter pe in pes)
        {
            if (pe != null)
            {
                pe.emit = true;
            }
        }
    }

    public void StopEmit()
    {
        if (pss == null || pes == null)
            return;

        foreach (ParticleSystem ps in pss)
        {
            if (ps != null)
            {
                ps.Stop(true);
            }
        }
        foreach (ParticleEmitter pe in pes)
        {
            if (pe != null)
            {
                pe.emit = false;
            }
        }
    }

    public void ClearEmit()
    {
        if (pss == null || pes == null)
            return;

        foreach (ParticleSystem ps in pss)
        {
            if (ps != null)
            {
                ps.Stop(true);
                // Unlike StopEmit, this also removes particles that are still alive.
                ps.Clear();
            }
        }
        foreach (ParticleEmitter pe in pes)
        {
            if (pe != null)
            {
                pe.emit = false;
            }
        }
    }

    void Update()
    {
        // isEmit latches, so isPlay is set only once per play.
        if (!isEmit && CheckLiveEmit())
        {
            isEmit = true;

            isPlay = true;
        }

        if (!isPlay) return;

        // At 60 frames per second, deltaTime is about 0.0167, so about 60 frames pass before the
        // empty check can stop the effect.
        delay_check -= Time.deltaTime;
        if (!CheckLiveEmit() && delay_check <= 0)
            Stop();

        if (liveTime > 0)
        {
            // Decremented once per frame by Defines.timeScale rather than by Time.deltaTime.
            liveTime -= Defines.timeScale;
            if (liveTime <= 0)
            {
                if (ActionTimeFinish != null)
                    ActionTimeFinish(this);

                // Only emission stops here; the full Stop follows in a later frame once the
                // particle count reaches zero.
                StopEmit();
            }
        }
    }

    void OnDisable()
    {
        if (is_dont_destroy)
            return;

        // Leaves liveTime small and positive, so unless it is reassigned, emission ends within the
        // first Update after the next activation.
        liveTime = 0.01f;
    }
	
	/// <summary>
	/// 투명 객체 위에 렌더링 시키는 함수
	/// </summary>
	/// <param name="renderGO"></param>
    public void SetRenderQueue(GameObject renderGO = null, RenderQueueModifier.renderType renderType = RenderQueueModifier.renderType.back)
    {
        RenderQueueModifier rq = NGUITools.AddMissingComponent<RenderQueueModifier>(gameObject);
        if (rq == null)
        {
            return;
        }
        rq.target = renderGO;
        rq.type = renderType;
        // Uses the first UIWidget under renderGO, searching inactive children too.
        if (renderGO != null)
		    rq.SetWidget(renderGO.GetComponentInChildren<UIWidget>(true));
    }

    public void Stop()
    {
        this.ClearEmit();
        this.isPlay = false;
        this.isEmit = false;
        this.liveTime = -1;
        this.delay_check = 1;

        if (this.Finish != null)
        {
            this.Finish(this);
            // Cleared so the callback runs at most once per play.
            this.Finish = null;
        }

        // Restores the values captured in Awake.
        this.gameObject.transform.localEulerAngles = localEulerAngles;
        this.gameObject.transform.localScale = localScale;
    }
}
