using System;
using Mercury.Util;
using UnityEngine;
using UnityEngine.UI;

// The words of one language, read from localization_<id>; Get answers in the language set last.
public class Localization
{
    public static event Action<Localization> onChangeLanguage;

    private static Localization s_current;

    public readonly string id;
    private readonly JSONObject m_words;

    private Localization(string id)
    {
        this.id = id;
        TextAsset data = ResourceManager.Load<TextAsset>("localization_" + id);
        m_words = new JSONObject(data.text);
    }

    public static void SetLanguage(string id)
    {
        s_current = new Localization(id);
        if (onChangeLanguage != null)
        {
            onChangeLanguage(s_current);
        }
    }

    public static string Get(string key)
    {
        if (s_current == null)
        {
            SetLanguage(LocalizationController.GetDefaultLanguage());
        }
        JSONObject word = s_current.m_words[key];
        return word != null ? word.str : key;
    }
}

// Shows the word wordId in the current language on its Text.
public class UGUITextLocalizer : MonoBehaviour
{
    public string wordId;

    private void OnEnable()
    {
        Localization.onChangeLanguage += OnChangeLanguage;
        Refresh();
    }

    private void OnDisable()
    {
        Localization.onChangeLanguage -= OnChangeLanguage;
    }

    private void OnChangeLanguage(Localization localization)
    {
        Refresh();
    }

    private void Refresh()
    {
        if (!string.IsNullOrEmpty(wordId))
        {
            GetComponent<Text>().text = Localization.Get(wordId);
        }
    }
}
