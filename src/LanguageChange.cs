using UnityEngine;

/// <summary>
/// One entry of the settings' language list (it carries a UIToggle): picking it makes Type the
/// game's language and saves it.
/// </summary>
public class LanguageChange : MonoBehaviour
{
    public LanguageType Type;

    void Start()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null)
        {
            toggle.onChange.Add(new EventDelegate(OnChange));
        }
    }

    private void OnChange()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle == null || !toggle.value || GameApp.msLanguage == Type)
        {
            return;
        }
        GameApp.msLanguage = Type;
        LocalSaved.Instance.Language = (int)Type;
        LocalSaved.Instance.SaveServerList();
        if (System.Array.IndexOf(Localization.knownLanguages, Type.ToString()) >= 0)
        {
            Localization.language = Type.ToString();
        }
        Debug.Log("Language changed to " + Type);
    }
}
