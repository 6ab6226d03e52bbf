/*
 * Shows and hides a loading overlay in response to events. SHOW turns on all three objects, ACTIVE
 * turns on only the wall and panel, and HIDE turns all three off. While the overlay is active, a
 * timer counts up, and after loading_time_out seconds it broadcasts DELAY_HIDE and hides the
 * overlay. isActive is static, so every instance shares it.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    public GameObject panel;
    public GameObject show;
    public GameObject wall;
    float loading_time = 0f;
    public float loading_time_out = 10f; //10초간 로딩된다면 삭제 처리한다. 

    //ENUM
    public enum EVENT
    {
        SHOW,
        ACTIVE,
        HIDE,
        DELAY_HIDE,
    }

    public static bool isActive = false;

    private void Update()
    {
        if (isActive)
        {
            loading_time += Time.deltaTime;
            // With the default of 10, the overlay closes itself on the first frame after more than
            // 10 seconds without another SHOW or ACTIVE, both of which reset the timer.
            if (loading_time > loading_time_out)
            {
                loading_time = 0f;
                EventManager.Broadcast(EVENT.DELAY_HIDE);
                HideLoadingUI();
            }
        }
    }

    private void Awake()
    {
        // Starts hidden; the listeners are registered later in Start.
        HideLoadingUI();
    }

    // Use this for initialization
    void Start ()
    {
        EventManager.AddListener(EVENT.SHOW, ShowLoadingUI);
        EventManager.AddListener(EVENT.ACTIVE, ActiveLoadingUI);
        EventManager.AddListener(EVENT.HIDE, HideLoadingUI);
    }
	
    
    void ShowLoadingUI()
    {
        loading_time = 0f;
        isActive = true;
        show.SetActive(true);
        wall.SetActive(true);
        panel.SetActive(true);
    }

    void ActiveLoadingUI()
    {
        loading_time = 0f;
        isActive = true;
        show.SetActive(false);
        wall.SetActive(true);
        panel.SetActive(true);
    }

    void HideLoadingUI()
    {
        isActive = false;
        show.SetActive(false);
        wall.SetActive(false);
        panel.SetActive(false);
    }
}
