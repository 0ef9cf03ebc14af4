// Stand-in for the cross-promotion service: its content always downloads, on a later frame, and its interstitial logs.
using System;
using UnityEngine;

public static class CrossPromotion
{
    public static void DownloadContents(Action<bool> onDownloaded) => Engine.Later(() => onDownloaded(true));
    public static void ShowInterstitial() => Debug.Log("CrossPromotion: interstitial");
}
