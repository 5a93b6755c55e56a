using UnityEngine;

public class LanguageManager
{
    /// <summary>
    /// 1 when the system language is Chinese (simplified or traditional), 0 otherwise.
    /// </summary>
    public static int getLanguageType()
    {
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            return 1;
        }
        return 0;
    }
}
