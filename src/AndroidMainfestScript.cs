/*
 * Editor helper that edits AndroidManifest.xml and ProjectSettings.asset as plain text lines.
 * getInstance lazily creates one shared instance whose fields copy AndroidMainfestConfig at
 * construction, so later changes to those statics do not reach it. init_pkg_value patches manifest
 * attribute values found after marker substrings through ReplaceValue and replace, while
 * init_pkg_value1 patches "key: value" entries through ReplaceValue1. Each call reads the whole
 * file, rewrites matching lines and writes it back, and does nothing if the file is absent.
 */
using UnityEngine;
using System;

public class AndroidMainfestScript
{

    private static AndroidMainfestScript _instance;

    public bool islandscape = AndroidMainfestConfig.islandscape;
    public string companeName = AndroidMainfestConfig.companeName;
    public string productName = AndroidMainfestConfig.productName;
    public string packageName = AndroidMainfestConfig.packageName;
    public string umentKey = AndroidMainfestConfig.umentKey;

    public string chinese_productName = AndroidMainfestConfig.chinese_productName;
    public string chinese_packageName = AndroidMainfestConfig.chinese_packageName;
    public string chinese_umentKey = AndroidMainfestConfig.chinese_umentKey;


    public static AndroidMainfestScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new AndroidMainfestScript();
        }
        return _instance;
    }

    /// <summary>
    /// Both paths are under the current directory, so the editor is expected to run from the
    /// project root.
    /// </summary>
    private string fpath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Assets", "Plugins", "Android", "AndroidManifest.xml");       //androidmenifest.xml文件路径  
    private string fpath1 = System.IO.Path.Combine(System.Environment.CurrentDirectory, "ProjectSettings", "ProjectSettings.asset"); //projectsetting路径  
    public void Start()
    {
    }

    /// <summary>
    /// Three separate passes over the manifest, one per value; orientation follows the islandscape
    /// field, not a parameter.
    /// </summary>
    public void init_pkg_value(string packageName, string umentKey)
    {

        ReplaceValue(fpath, "Package_Name", "android:value=\"", "\"", packageName);
        ReplaceValue(fpath, "UMENG_APPKEY", "android:value=\"", "\"", umentKey);
        if (islandscape)
        {
            // Quotes serve as both delimiters, so the text between the first quote after the
            // marker and the next quote is replaced, e.g. android:screenOrientation="portrait"
            // becomes "landscape".
            ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "landscape");//屏幕
        }
        else
        {
            ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "portrait");//屏幕
        }

    }

    public void init_pkg_value1(string gamename, string company, string pacakagename)
    {
        ReplaceValue1(fpath1, "companyName", ": ", company);
        ReplaceValue1(fpath1, "productName", ": ", gamename);
        // The four leading spaces match the indented Android entry under applicationIdentifier;
        // ReplaceValue1 also checks the line above.
        ReplaceValue1(fpath1, "    Android:", ": ", pacakagename);
        // Version fields are always reset to "1.0" and code 1.
        ReplaceValue1(fpath1, "bundleVersion", ": ", "1.0");//bundleVersion
        ReplaceValue1(fpath1, "AndroidBundleVersionCode", ": ", "1");
    }

    /// <summary>
    /// Every line containing bjStr is rewritten, not just the first.
    /// </summary>
    public void ReplaceValue(string fpath, string bjStr, string bfStr, string afStr, string rpconent)
    {
        Debug.Log(rpconent);
        if (System.IO.File.Exists(fpath))
        {
            string[] lines = System.IO.File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains(bjStr))
                {
                    lines[i] = replace(lines[i], bjStr, bfStr, afStr, rpconent);
                }
            }
            System.IO.File.WriteAllLines(fpath, lines);
        }
    }
    public void ReplaceValue1(string fpath, string bjStr, string fgf, string rpconent)
    {
        Debug.Log(rpconent);
        string SavedLine = string.Empty;
        if (System.IO.File.Exists(fpath))
        {
            string[] lines = System.IO.File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains(bjStr))
                {
                    //字符串分割
                    string[] resultarr = System.Text.RegularExpressions.Regex.Split(lines[i], fgf, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // The value is the second split piece, the text after the first separator up
                    // to any further one; String.Replace then swaps every occurrence of that text
                    // in the line, e.g. "  companyName: Foo" becomes "  companyName:
                    // ExampleStudio".
                    if (resultarr.Length > 1)
                    {
                        // An "    Android" key is replaced only when the line above mentions
                        // applicationIdentifier, so other platform entries with the same key keep
                        // their values.
                        if (resultarr[0].Equals("    Android") && SavedLine.Contains("applicationIdentifier"))
                        {
                            lines[i] = lines[i].Replace(resultarr[1], rpconent);
                        }
                        else if (lines[i] != string.Empty && !resultarr[0].Equals("    Android"))
                        {
                            lines[i] = lines[i].Replace(resultarr[1], rpconent);
                        }

                    }
                }
                // Holds the previous line, after any rewrite, for the applicationIdentifier check.
                SavedLine = lines[i];

            }
            System.IO.File.WriteAllLines(fpath, lines);
        }
    }
    /// <summary>
    /// Splits the line into the text before the marker, the marker through bfStr, the old value,
    /// and afStr with the rest, then joins them around the new value. For bjStr UMENG_APPKEY, bfStr
    /// android:value=" and afStr ", the text UMENG_APPKEY" android:value="old"/&gt; becomes
    /// UMENG_APPKEY" android:value="new"/&gt;. afStr must appear after bfStr on the same line;
    /// otherwise IndexOf returns -1 and Substring throws.
    /// </summary>
    public string replace(string totalStr, string bjStr, string bfStr, string afStr, string rpconent)
    {
        int intStart = totalStr.IndexOf(bjStr);
        string s1 = totalStr.Substring(0, intStart);
        string str = totalStr.Substring(intStart, totalStr.Length - intStart);
        int c = str.IndexOf(bfStr);
        string s2 = str.Substring(0, c + bfStr.Length);
        string str1 = str.Substring(c + bfStr.Length, str.Length - (c + bfStr.Length));
        int aa = str1.IndexOf(afStr);
        string s4 = str1.Substring(aa, str1.Length - aa);
        return s1 + s2 + rpconent + s4;
    }
}
