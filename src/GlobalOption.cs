/*
 * Loads every localization CSV found under Resources/CSV/Localization, then picks a language and
 * applies it. A language saved under "Locale" is used first; otherwise the device's system
 * language is used when its name matches a Language entry, else English. ChangeLocalize saves the
 * choice, sets Localization.language and broadcasts the Localize event. Update compares
 * selectLanguage with currentLanguage each frame, so setting selectLanguage from elsewhere applies
 * it on the next frame.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GlobalOption : MonoBehaviour
{
    private static GlobalOption instance = null;

    public static GlobalOption Instance
    {
        get
        {
            return instance;
        }
    }

    #region 이벤트 
    public enum Event
    {
        Localize,
    }
#endregion


    #region 언어 
    public enum Language
    {
        English,
        Korean,
        Japanese,
        ChineseSimplified,
        ChineseTraditional,
    }

    GlobalOption.Language currentLanguage;
    public GlobalOption.Language selectLanguage;
#endregion

    //Awake
    void Awake()
    {
        // Only the first instance becomes the singleton; later instances return here and skip
        // loading CSVs and setting the default language.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            return;
        }

        LoadCSV();
        SetDefault();
    }

    void SetDefault()
    {
        //기본 셋팅
        string lang;


        //존재하지 않다면 기기의 언어로 선택 언어에 조사하자

        if (ObscuredPrefs.HasKey("Locale"))
        {
            lang = ObscuredPrefs.GetString("Locale");
        }
        else
        {
            var names = System.Enum.GetNames(typeof(GlobalOption.Language));
            lang = GlobalOption.Language.English.ToString();
            foreach (var name in names)
            {
                // For example, a system language of Korean matches "Korean", and a name with no
                // matching entry leaves English.
                if (name == Application.systemLanguage.ToString())
                {
                    lang = name;
                }
            }
        }
        
        ObscuredPrefs.SetString("Locale", lang);
        // Enum.Parse throws if the saved string is not a Language name.
        selectLanguage = (GlobalOption.Language)System.Enum.Parse(typeof(GlobalOption.Language), lang);
        ChangeLocalize(selectLanguage);
    }

    void LoadCSV()
    {
        TextAsset[] subListAry = Resources.LoadAll<TextAsset>(@"CSV/Localization");
        for (int i = 0; i < subListAry.Length; i++)
        {
            Localization.LoadCSV(subListAry[i], true);
        }
    }

    private void Update()
    {
        if (currentLanguage != selectLanguage)
        {
            ChangeLocalize(selectLanguage);
        }
    }

    void ChangeLocalize(GlobalOption.Language lang)
    {
        // Setting both fields together stops Update from applying the same language again on the
        // next frame.
        selectLanguage = currentLanguage = lang;
        ObscuredPrefs.SetString("Locale", lang.ToString());
        Localization.language = lang.ToString();
        EventManager.Broadcast(GlobalOption.Event.Localize);
    }
}
