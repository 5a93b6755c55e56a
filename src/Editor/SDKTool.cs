using UnityEngine;
using UnityEditor;

/// <summary>
/// The editor's SDKTool menu: writes the overseas (海外) or domestic (国内) build values of
/// AndroidMainfestConfig into the manifest and project settings, or clears the saved data (清除).
/// </summary>
public class SDKTool
{
    [MenuItem("SDKTool/清除")]
    static void clean()
    {
        PlayerPrefs.DeleteAll();
    }

    [MenuItem("SDKTool/海外")]
    static void haiwai()
    {
        AndroidMainfestScript script = AndroidMainfestScript.getInstance();
        script.init_pkg_value(script.packageName, script.umentKey);
        script.init_pkg_value1(script.productName, script.companeName, script.packageName);
    }

    [MenuItem("SDKTool/国内")]
    static void guonei()
    {
        AndroidMainfestScript script = AndroidMainfestScript.getInstance();
        script.init_pkg_value(script.chinese_packageName, script.chinese_umentKey);
        script.init_pkg_value1(script.chinese_productName, script.companeName, script.chinese_packageName);
    }
}
