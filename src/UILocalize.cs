/*
 * Resolves a translation key to a string and pushes it into the attached widget. A label receives
 * it as text, or as the default text when it is the label of a parent input, and a sprite receives
 * it as its sprite name. OnLocalize runs from Start, on each later enable and on each SetKey call.
 * Stored arguments are translated where they are keys themselves and then formatted into the
 * value. The final string then passes through substitutions chosen by server type and language.
 */
using System;
using UnityEngine;
/// <summary>
/// Localize widget lets you specify a translation key associated with whatever widget you want.
/// It's useful when you have so many widgets that attaching a Translation script has become impractical.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/Localize")]
public class UILocalize : MonoBehaviour
{
    /// <summary>
    /// Localization key.
    /// </summary>
    public string key;

    /// <summary>
    /// Localization value should you need it.
    /// </summary>

    public string value
    {
        // The property has only a setter. A null or empty value is ignored, so the widget keeps
        // whatever it showed before.
        set
        {
			if (!string.IsNullOrEmpty(value))
            { 
                UIWidget w = GetComponent<UIWidget>();
                UILabel lbl = w as UILabel;
                UISprite sp = w as UISprite;

                if (lbl != null)
                {
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

                    // The default text is written only when this label is the input's own label.
                    // Any other label under an input gets its text replaced directly.
                    if (input != null && input.label == lbl)
                    {
                        input.defaultText = value;
                    }
                    else
                    {
                        lbl.text = value;
                    }
                }
                else if (sp != null)
                {
                    sp.spriteName = value;
                    // The sprite is resized to match the new sprite it now names.
                    sp.MakePixelPerfect();
                }
			}
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so this flag skips the first enable and lets Start
    /// localize once. Later re-enables then localize again.
    /// </summary>
    bool mStarted = false;

    /// <summary>
    /// These arguments are set only by SetKey with arguments. They persist across later OnLocalize
    /// calls, including SetKey without arguments.
    /// </summary>
    object[] mParam;

    /// <summary>
    /// Localize the widget on enable, but only if it has been started already.
    /// </summary>

    void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    /// <summary>
    /// Localize the widget on start.
    /// </summary>

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    /// <summary>
    /// This function is called by the Localization manager via a broadcast SendMessage.
    /// </summary>
    void OnLocalize()
    {
        // If no localization key has been specified, use the label's text as the key
        if (string.IsNullOrEmpty(key)) 
        {
            UILabel lbl = GetComponent<UILabel>();

            if(lbl != null)
            {
                // The label's text is stored as the key, so later calls reuse it even if the
                // label's text changes afterwards.
                key = lbl.text;
            }
        }

        // If we still don't have a key, leave the value as blank
        if (!string.IsNullOrEmpty(key)) 
        {
            string val = Localization.Get(key);

            // For example, a translation of "{0} gold" with arguments {5} formats to "5 gold".
            if (mParam != null && mParam.Length > 0)
            {
                object[] paramArray = new object[mParam.Length];

                for (int i = 0, imax = paramArray.Length; i < imax; i++)
                {
                    object obj = mParam[i];

                    // Only non-empty strings that exist as keys are replaced by their translation.
                    // Every other argument is passed through unchanged.
                    if (obj is string && ((string)obj).Length > 0 && Localization.Exists((string)obj))
                    {
                        paramArray[i] = Localization.Get((string)obj);
                    }
                    else
                    {
                        paramArray[i] = obj;
                    }
                }
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                try
                {
                    val = sb.AppendFormat(val, paramArray).ToString();
                }
                catch (Exception ex)
                {
                    // If formatting throws, val keeps the unformatted translation, which is logged
                    // and still applied.
                    Debug.LogError(val);
                    Debug.LogException(ex);
                }
            }
			
			// This goes through the value setter, so an empty result leaves the widget untouched.
			value = ReplaceChannelString (val);
        }
    }

    /// <summary>
    /// The arguments stored by an earlier SetKey call are kept and applied to the new key.
    /// </summary>
    public void SetKey(string key)
    {
        this.key = key;
        OnLocalize();
    }

    public void SetKey(string key, params object[] args)
    {
        this.key = key;
        mParam = args;
        OnLocalize();
    }

	private string ReplaceChannelString(string str){
		// Server types not listed here return the string unchanged.
		switch (CommonSettings.ServerType) {
		case EChannelType.Android_GooglePlay_Tencent:
			break;
		case EChannelType.Android_Tencent_China:
			if (str.IndexOf ("Google Play") != -1) {
				str = str.Replace ("Google Play", "微信/QQ");
			}		
			break;
		case EChannelType.WP_WFK:
			break;
		case EChannelType.IOS_Tencent:
			if (str.IndexOf ("Google Play") != -1) {
				if (GameApp.msLanguage == LanguageType.Chinese) {
					str = str.Replace ("Google Play", "游戏中心");
				} else if (GameApp.msLanguage == LanguageType.Chinese_Hongkong || GameApp.msLanguage == LanguageType.Chinese_Taiwan) {
					str = str.Replace ("Google Play", "游戲中心");
				} else {
					str = str.Replace ("Google Play", "Game Center");
				}
			}
			break;
		case EChannelType.Android_Google_Kakao:
		case EChannelType.iOS_Kakao:
		case EChannelType.Android_Onestroe_Kakao:
			if (str.IndexOf ("Google Play") != -1) {
				str = str.Replace ("Google Play", "Kakao");
			}
			break;
		case EChannelType.PC:
		case EChannelType.Self_Android:
		case EChannelType.Self_Ios:
        case EChannelType.WXHZ_Android:
        case EChannelType.DTYX_Android:
			if (str.IndexOf ("Google Play") != -1) {
				if (GameApp.msLanguage == LanguageType.Chinese) {
					str = str.Replace ("Google Play", "游戏中心");
				} else if (GameApp.msLanguage == LanguageType.Chinese_Hongkong || GameApp.msLanguage == LanguageType.Chinese_Taiwan) {
					str = str.Replace ("Google Play", "游戲中心");
				} else {
                    // In the non-Chinese case, only two channels of this group get a replacement.
                    // The other three keep the original name.
                    if(CommonSettings.ServerType == EChannelType.Self_Ios){
                        str = str.Replace ("Google Play", "Game Center");
                    }else if(CommonSettings.ServerType == EChannelType.PC)
					{
						str = str.Replace ("Google Play", "Steam");
					}
				}
			}
			if (str.IndexOf ("FaceBook") != -1) {
				if (GameApp.msLanguage == LanguageType.Chinese) {
					str = str.Replace ("FaceBook", "脸书");
				} else if (GameApp.msLanguage == LanguageType.Chinese_Hongkong || GameApp.msLanguage == LanguageType.Chinese_Taiwan) {
					str = str.Replace ("FaceBook", "臉書");
				}
			}

            // At most one of these three substitutions applies, checked in order. The last two
            // change the string only when it equals the word exactly.
            if (CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android)
            {
                if(str.IndexOf("怪物城堡") > -1)
                {
                    str = str.Replace("怪物城堡", "无限合战");
                }
                else if (str.Equals("国家"))
                {
                    str = "区域";
                }
                else if (str.Equals("世界"))
                {
                    str = "全国";
                }
            }
			break;
		}
		return str;
	}
}
