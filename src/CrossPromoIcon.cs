/*
 * Shows a cross-promotion icon for one randomly picked package and opens that package's store page
 * on click. A coroutine checks the SDK's package list once a second until it is non-null, then
 * builds the icon URL and downloads the image, which is shown only if the download has no error
 * and a DNS lookup succeeds.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Net;

public class CrossPromoIcon : MonoBehaviour
{
    private string packageName;

    public RawImage crossPromoIconImage;
    private string url = "http://www.gamestudio.example/sdk/unity/pelderix3D/icon/";

    void Start()
    {
        StartCoroutine(GetPackages());
    }

    IEnumerator GetPackages()
    {
        yield return new WaitForSeconds(1);
        if (GssAdSdk.MelrovikAds.CrossPromoPackages != null)
        {
            SplitUrl(GssAdSdk.MelrovikAds.CrossPromoPackages);
            url = url + packageName + ".png";
            GssAdSdk.UtilsPelderixSdk.Log("FINAL URL " + url);

            StartCoroutine(GetIcon());
        }
        else
        {
            // Each retry begins with its own one-second wait.
            StartCoroutine(GetPackages());
        }
    }

    IEnumerator GetIcon()
    {
        WWW www = new WWW(url);
        yield return www;

        if (HasConnection() && string.IsNullOrEmpty(www.error))
        {
            crossPromoIconImage.texture = www.texture;
            crossPromoIconImage.enabled = true;
        }
        else
        {
            GssAdSdk.UtilsPelderixSdk.Log("Internet Not Available");
        }
    }

    public static bool HasConnection()
    {
        try
        {
            Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch
        {
            return false;
        }
    }

    void SplitUrl(string fullUrl)
    {
        string[] bundles = fullUrl.Split('*');
        // The integer overload excludes the upper bound, so "a*b" yields "a" or "b"; an empty list
        // gives one empty entry.
        packageName = bundles[UnityEngine.Random.Range(0, bundles.Length)];
    }

    public void CrossPromoClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
    }

}
