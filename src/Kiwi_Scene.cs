/*
 * A single persistent controller that loads scenes asynchronously, asks before quitting on Escape,
 * and preloads animation clips. Start loads startScene through Go. Go shows the loading UI and
 * runs LoadScene, which keeps a dummy camera on during the load. After the load it frees unused
 * assets, waits a frame, records the scene, resets the back-key flags and broadcasts HIDE and then
 * SceneLoaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class Kiwi_Scene : MonoBehaviour
{
	static Kiwi_Scene instance = null;
	public static Kiwi_Scene Instance { get { return instance; } }

	public enum SceneName
	{
		None,
		SceneTitle,
		SceneLobby,
		SceneGame,
		SceneRaid,
		SceneBlank,
	};

	public enum EVENT
	{
		SceneLoaded,
		AskQuit,
		CancelQuit,
	}
	/// <summary>
	/// Set only while LoadScene waits on it, and reset to null when the load finishes.
	/// </summary>
	AsyncOperation asyncScene;

	SceneName _currentScene = SceneName.None;
	public SceneName currentScene { get { return _currentScene; } set { _currentScene = value; } }

	public GameObject dummy_cammera;
	bool _isLoaded = false;
	public bool isLoaded { get { return _isLoaded; } set { _isLoaded = value; } }

	/// <summary>
	/// Loaded by Start; a value of None makes Go return without loading anything.
	/// </summary>
	public SceneName startScene = SceneName.SceneLobby;
	bool isPreload = false;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			// A later copy is disabled and returns before DontDestroyOnLoad and Setting, so only the
			// first instance persists and the copy's Start and Update never run.
			enabled = false;
			return;
		}

		// Keeps this object across scene loads, so Escape handling and load coroutines survive
		// scene changes.
		DontDestroyOnLoad (this);

		Setting();
	}

	void Setting()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Only the x component of the root's scale is stored.
		KiwiDefines.root_scale = this.gameObject.transform.root.localScale.x;

		// isLoaded starts true here; LoadScene sets it false for the length of each load.
		isLoaded = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckQuit();	
	}

	void CheckQuit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (IsQuit())
			{
				OnPopupQuit();
			}
		}
	}

	/// <summary>
	/// Escape opens the quit popup only when no loading UI, notice popup, back-key menu, back-key
	/// popup or effect is active, touch is enabled, and the current scene is not SceneGame.
	/// </summary>
	bool IsQuit()
	{
		if (LoadingUI.isActive)
			return false;

		if (NoticePopup.IsActive)
			return false;

		if (KiwiDefines.backspaceMenu || KiwiDefines.backspacePopup || KiwiDefines.isEffect)
			return false;

		if (KiwiDefines.IsTouch == false)
			return false;

		if (currentScene == SceneName.SceneGame)
			return false;

		return true;
	}

	void OnPopupQuit()
	{
		EventManager.Broadcast(EVENT.AskQuit);
		NoticeInfo info = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, 
		                KiwiDefines.CSV.Base_Quit);

		// Popup may return null, and then no Yes or No handlers are attached.
		if (info != null)
		{
			info.YesFunction = Quit;
			info.NoFunction = CancelQuit;
		}
	}

	void Quit(object obj = null)
	{
		Application.Quit();
	}


	void CancelQuit(object obj = null)
	{
		EventManager.Broadcast(EVENT.CancelQuit);
	}

	// Use this for initialization
	void Start()
	{
		Go (startScene);
	}

	public void Go(SceneName sceneName)
	{
		if (sceneName == SceneName.None)
			return;

		// Shown before the coroutine starts and hidden near the end of LoadScene.
		EventManager.Broadcast (LoadingUI.EVENT.ACTIVE);
		StartCoroutine (LoadScene (sceneName));
	}

	IEnumerator LoadScene(SceneName sceneName)
	{
		isLoaded = false;
		dummy_cammera.SetActive(true);
		// Scenes are loaded by the enum member's name, so each member passed here must match a
		// scene name in the build.
		asyncScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (sceneName.ToString());
		
		while (!asyncScene.isDone) 
		{
			yield return null;
		}
		
		asyncScene = null;
		
		// Runs after the old scene is gone; the frame yield that follows comes before the scene is
		// marked loaded.
		Resources.UnloadUnusedAssets ();
		
		GC.Collect ();
		
		yield return null;
		
		currentScene = sceneName;
		// Clears back-key state left by the old scene so it does not block Escape in IsQuit.
		KiwiDefines.backspacePopup = false;
		KiwiDefines.backspaceMenu = false;
		isLoaded = true;
		
		EventManager.Broadcast (LoadingUI.EVENT.HIDE);
		EventManager.Broadcast (EVENT.SceneLoaded);

		dummy_cammera.SetActive(false);
	}

	// PreLoad Animation Clip
	public void PreLoading()
	{
		// Later calls do nothing, so the PRELOAD object is created once per component.
		if (isPreload)
			return;

		isPreload = true;
		
		GameObject preloadParent = new GameObject();
		preloadParent.name = "PRELOAD";	
		DontDestroyOnLoad(preloadParent);

		AnimationClip[] clips = Resources.LoadAll<AnimationClip>("Animations");
	 
		for (int i = 0; i < clips.Length; i++)
		{
			PrePlay_Animation(preloadParent, clips[i]);
		}
	}
	
	public void PrePlay_Animation(GameObject parent, AnimationClip clip)
	{
		if (parent == null || clip == null)
			return;

		// Each clip gets its own child object with an AnimationEventListener and an Animation that
		// plays it at once.
		GameObject obj = new GameObject();
        obj.transform.parent = parent.transform;
		obj.name = clip.name;
		obj.AddComponent<AnimationEventListener>();
        Animation anim = obj.AddComponent<Animation>();
        anim.AddClip(clip, clip.name);
        anim.clip = clip;
        anim.Play();
	}
}
