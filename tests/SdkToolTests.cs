/*
 * Runs the SDKTool editor menus against a temporary copy of the project's Android manifest and
 * settings file. The domestic menu must change exactly one manifest line and two settings lines,
 * the overseas menu must restore both files line for line, and the clear menu must reset saved
 * data. The second test checks that a ticked cleanData wipes PlayerPrefs only when the first
 * ADManager wakes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The SDKTool editor menu, and ADManager's cleanData.
public class SdkToolTests
{
    /// <summary>
    /// Compares the two versions line by line at the same index, so it expects both to have the
    /// same line count.
    /// </summary>
    static string[] Changed(string[] before, string path) => File.ReadAllLines(path).Where((line, i) => line != before[i]).ToArray();

    [Fact]
    public void MenuWritesTheOverseasOrDomesticValuesAndClearsSavedData()
    {
        // Climbs up from the test binaries until it reaches the folder that holds ProjectSettings.
        string repo = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(repo, "ProjectSettings"))) repo = Path.GetDirectoryName(repo);
        // The menus edit files relative to the current directory, so the test works in a temporary
        // copy and restores the directory in the finally block.
        string root = Directory.CreateTempSubdirectory().FullName, cwd = Environment.CurrentDirectory;
        string manifest = Path.Combine(root, "Assets", "Plugins", "Android", "AndroidManifest.xml"), settings = Path.Combine(root, "ProjectSettings", "ProjectSettings.asset");
        Directory.CreateDirectory(Path.GetDirectoryName(manifest));
        Directory.CreateDirectory(Path.GetDirectoryName(settings));
        File.Copy(Path.Combine(repo, "Assets", "Plugins", "Android", "AndroidManifest.xml"), manifest);
        File.Copy(Path.Combine(repo, "ProjectSettings", "ProjectSettings.asset"), settings);
        // The appended section is written before the baseline snapshot, so both comparisons
        // include it.
        File.AppendAllLines(settings, new[] { "  scriptingBackend:", "    Android: 1" });
        string[] manifest0 = File.ReadAllLines(manifest), settings0 = File.ReadAllLines(settings);
        try
        {
            Environment.CurrentDirectory = root;
            Play.Run("menu SDKTool/国内");
            Assert.Equal(new[] { "    <meta-data android:name=\"Package_Name\" android:value=\"com.ttt.ttt\" />" }, Changed(manifest0, manifest));
            Assert.Equal(new[] { "  productName: 烈火神颜", "    Android: com.ttt.ttt" }, Changed(settings0, settings));
            Play.More("menu SDKTool/海外");
            Assert.Equal(manifest0, File.ReadAllLines(manifest));
            Assert.Equal(settings0, File.ReadAllLines(settings));
        }
        finally { Environment.CurrentDirectory = cwd; }
        PlayerPrefs.SetInt("letoloPrefs", 5);
        // Runs after the directory is restored, because clearing touches only PlayerPrefs.
        Play.More("menu SDKTool/清除");
        Assert.Equal(0, PlayerPrefs.GetInt("letoloPrefs"));
    }

    [Fact]
    public void TickedCleanDataClearsSavedDataWhenTheFirstManagerWakes()
    {
        // Reset clears the scene, so no ADManager instance exists before the next instantiation.
        Engine.Reset();
        var prefab = Engine.Prefab(new GameObject("ADManager"));
        prefab.AddComponent<ADManager>();
        PlayerPrefs.SetInt("letoloPrefs", 5);
        UnityEngine.Object.Instantiate(prefab);
        // With cleanData left unticked, waking leaves saved data alone.
        Assert.Equal(5, PlayerPrefs.GetInt("letoloPrefs"));
        Engine.Reset();
        prefab.GetComponent<ADManager>().cleanData = true;
        PlayerPrefs.SetInt("letoloPrefs", 5);
        UnityEngine.Object.Instantiate(prefab);
        Assert.Equal(0, PlayerPrefs.GetInt("letoloPrefs"));
        PlayerPrefs.SetInt("letoloPrefs", 5);
        // A second manager that wakes while the first still exists does not clear the data again.
        UnityEngine.Object.Instantiate(prefab);
        Assert.Equal(5, PlayerPrefs.GetInt("letoloPrefs"));
    }
}
