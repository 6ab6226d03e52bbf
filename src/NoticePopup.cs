using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The notice box of the persistent SceneManager scene: a message with OK (Confirm) or Yes and No
/// (YesOrNo). Notices asked for while one is shown wait in turn and show after it is answered.
/// </summary>
public class NoticePopup : MonoBehaviour
{
    public enum TYPE
    {
        Confirm,
        YesOrNo,
    }

    static NoticePopup instance;
    public static NoticePopup Instance { get { return instance; } }

    /// <summary>
    /// True while a notice is shown; the back key leaves the scenes alone then.
    /// </summary>
    public static bool IsActive = false;

    public UILabel lb_msg;
    public GameObject btn_yes;
    public GameObject btn_no;
    public GameObject btn_ok;

    NoticeInfo info;
    Queue<NoticeInfo> wait_list = new Queue<NoticeInfo>();

    void Awake()
    {
        instance = this;
        IsActive = false;

        UIEventListener.Get(btn_yes).onClick = ClickYes;
        UIEventListener.Get(btn_ok).onClick = ClickYes;
        UIEventListener.Get(btn_no).onClick = ClickNo;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The caller sets YesFunction / NoFunction (and yesObj / noObj) on the answer.
    /// </summary>
    public NoticeInfo Open(TYPE type, string msg)
    {
        NoticeInfo notice = new NoticeInfo();
        notice.type = type;
        notice.msg = msg;

        if (IsActive || wait_list.Count > 0)
            wait_list.Enqueue(notice);
        else
            Show(notice);

        return notice;
    }

    void Show(NoticeInfo notice)
    {
        info = notice;
        IsActive = true;

        lb_msg.text = notice.msg;
        btn_ok.SetActive(notice.type == TYPE.Confirm);
        btn_yes.SetActive(notice.type == TYPE.YesOrNo);
        btn_no.SetActive(notice.type == TYPE.YesOrNo);

        gameObject.SetActive(true);
    }

    void ClickYes(GameObject go)
    {
        NoticeInfo answered = Hide();
        if (answered.YesFunction != null)
            answered.YesFunction(answered.yesObj);
        ShowNext();
    }

    void ClickNo(GameObject go)
    {
        NoticeInfo answered = Hide();
        if (answered.NoFunction != null)
            answered.NoFunction(answered.noObj);
        ShowNext();
    }

    NoticeInfo Hide()
    {
        NoticeInfo answered = info;
        info = null;
        gameObject.SetActive(false);
        IsActive = false;
        return answered;
    }

    /// <summary>
    /// A notice the answer itself opened is already waiting at the end of the line, or showing
    /// when nothing was waiting.
    /// </summary>
    void ShowNext()
    {
        if (IsActive || wait_list.Count == 0)
            return;

        Show(wait_list.Dequeue());
    }
}
