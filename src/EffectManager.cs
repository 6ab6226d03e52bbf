/*
 * Pools particle effect prefabs loaded from Resources under path, one kind per NAME value, and
 * replays them on request. Play takes an inactive pooled object whose name contains the requested
 * NAME, or instantiates a new one. It attaches a RenderQueueModifier and an EffectObject, wires
 * FinishEffect as that object's finish callback, and activates it. When the effect ends or Stop is
 * called, FinishEffect deactivates it and reparents it under the manager so the next lookup can
 * reuse it. Awake publishes the static Instance and preloads by playing each NAME once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {
    public enum NAME 
	{
		/// <summary>
		/// 승리시 승리폭죽 효과
		/// </summary>
        Confetti3DBlast2,
		
		/// <summary>
		/// 전투 중 공격시 칼 두번 긋는 이펙트
		/// </summary>
        DoubleSlash,
		
		/// <summary>
		/// 전투 중 공격시 긁는 효과
		/// </summary>
        Scratch1,
		
		/// <summary>
		/// 스킬 사용시 1회 빛번짝 효과
		/// </summary>
        SkillAttack,
    }

    private static EffectManager instance = null;
    public static EffectManager Instance { get { return instance; } }

    public GameObject background;

    public string path = "Effect";                      // 이펙트를 로드할 경로입니다.
    /// <summary>
    /// Holds every instantiated effect, active or not; entries are only reused, and only OnDestroy
    /// empties it.
    /// </summary>
    private List<GameObject> pool = new List<GameObject>();      // 이펙트 오브젝트 풀입니다.

    /// <summary>
    /// instance 를 할당하고 이펙트를 미리 로드합니다.
    /// </summary>
    private void Awake()
    {
        instance = this;

        preLoad();
    }

    private void OnDestroy()
    {
        StopAll();
        pool.Clear();
    }

    private void preLoad()
    {
        // Cleared before the preload plays.
        SoundPlay.isPlay = false;

        foreach (NAME name in System.Enum.GetValues(typeof(NAME))) {
            // isPreload gives each effect a liveTime of 0.1, so it stops emitting almost at once
            // and returns to the pool. Preloading only happens when Play's high-quality check
            // passes.
            Play(name, new Vector3(0, 0, 100), background, RenderQueueModifier.renderType.back, true);
        }
    }

    private GameObject Load(NAME name)                    // 이펙트를 새로 로드할때 입니다.
    {
        // With the default path, DoubleSlash resolves to "Effect/DoubleSlash".
        GameObject resource = Resources.Load<GameObject>(string.Format("{0}/{1}", this.path, name.ToString()));

        GameObject go = Instantiate(resource) as GameObject;
        if (go == null)
            return null;
        go.SetActive(false);
        pool.Add(go);

        return go;
    }

    public Transform GetParent(bool isPreload)
    {
        if(isPreload)
        {
            return this.gameObject.transform;
        }

        return this.gameObject.transform;
    }

    public void SetRenderQueue(GameObject go, GameObject renderGO=null, RenderQueueModifier.renderType renderType= RenderQueueModifier.renderType.back)
    {
        RenderQueueModifier rq = NGUITools.AddMissingComponent<RenderQueueModifier>(go);
        rq.target = renderGO;
        rq.type = renderType;
    }
    // 이펙트 가져오기
    public GameObject GetEffect(NAME name,Vector3 pos, GameObject renderGO = null, RenderQueueModifier.renderType renderType = RenderQueueModifier.renderType.back, bool isPreload = false)
    {
        // 오브젝트 풀 중 사용 중이 아닌 동일한 효과의 이펙트를 찾습니다.
        GameObject go = pool.Find((GameObject effect) =>
        {
            // Unity names instances like "DoubleSlash(Clone)", so a substring match finds them.
            // Active objects are skipped so a playing effect is never taken over.
            return (!effect.activeInHierarchy && effect.name.IndexOf(name.ToString()) != -1);
        });
        // 없다면 새로운 이펙트 오브젝트를 로드합니다.
        if (go == null)
        {
            go = Load(name);
        }

        // Placed at the manager's origin here; Play then sets the world position.
        go.transform.parent = GetParent(isPreload);
        go.transform.localPosition = Vector3.zero;

        RenderQueueModifier rq = NGUITools.AddMissingComponent<RenderQueueModifier>(go);
        rq.target = renderGO;
        rq.type = renderType;

        return go;
    }


    /// <summary>
    /// 이펙트를 가져와 활성화합니다.
    /// </summary>
    /// <returns></returns>
    public EffectObject Play(NAME name,Vector3 pos, GameObject renderGO = null, RenderQueueModifier.renderType renderType = RenderQueueModifier.renderType.back, bool isPreload = false)
    {
        // 퀄리티 설정이 High 가 아니라면
        if (!UserData.Instance.is_high_quaility)
        {
            // 실행하지 않습니다.
            return null;
        }

        GameObject go = GetEffect(name, pos, renderGO, renderType);
        if (go == null)
        {
            return null;
        }
        go.transform.position = pos;
        
		// On a pooled object the existing EffectObject is reused.
		EffectObject eff = NGUITools.AddMissingComponent<EffectObject>(go);
        if (isPreload)
            eff.liveTime = 0.1f;

        // Reassigned on every play because EffectObject.Stop clears Finish after calling it.
        eff.Finish = this.FinishEffect;
        eff.Play();

        // On first activation the EffectObject's Start has not yet run, so its component arrays
        // are null and PlayEmit inside eff.Play did nothing.
        go.SetActive(true);
        return eff;
    }

    public void Stop(GameObject go)
    {
        if (go == null)
            return;

        EffectObject eff = go.GetComponent<EffectObject>();
        Stop(eff);
    }

    public void Stop(EffectObject eff)
    {
        if (eff == null)
            return;

        eff.Stop();
        // eff.Stop already calls FinishEffect if Finish was still set; this call also covers the
        // case where Finish was already cleared.
        FinishEffect(eff);
    }

    public void StopAll()
    {
        for (int i = 0; i < pool.Count; ++i)
        {
            // Every pooled effect is stopped, including inactive ones.
            Stop(pool[i]);
        }
    }

    private void FinishEffect(EffectObject eff)                  // 이펙트가 끝났을때 비활성화 시키고 위치정보 수정.
    {
        eff.gameObject.SetActive(false);
        eff.transform.parent = this.gameObject.transform;
        eff.transform.localPosition = Vector3.zero;
    }
}
