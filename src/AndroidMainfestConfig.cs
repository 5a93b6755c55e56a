/*
 * Static defaults for orientation, company, product, package and analytics key, with separate
 * Chinese variants; AndroidMainfestScript copies them into its fields when first created.
 */
using UnityEngine;

public class AndroidMainfestConfig
{
    public static bool islandscape = true;
    public static string companeName = "ExampleStudio";
    public static string productName = "Galactic-colors";
    public static string packageName = "com.examplestudio.galacticcolors";
    public static string umentKey = "YOUR_UMENG_APPKEY";

    public static string chinese_productName = "烈火神颜";
    public static string chinese_packageName = "com.ttt.ttt";
    public static string chinese_umentKey = "YOUR_UMENG_APPKEY";

}
