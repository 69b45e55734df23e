/// <summary>
/// Game languages. LocalSaved.Language stores the number; its default 0 is Auto, which follows the
/// device language. SettingController names the flag sprite "Language_" + the number.
/// </summary>
public enum LanguageType
{
    Auto = 0,
    English = 1,
    Chinese = 2,
    Chinese_Taiwan = 3,
    Chinese_Hongkong = 4,
    French = 5,
    German = 6,
    Spanish = 7,
    Italian = 8,
    Dutch = 9,
    Turkey = 10,
    Japanese = 11,
    Korean = 12,
    Portuguese = 13,
    Russian = 14,
    Thai = 15,
}
