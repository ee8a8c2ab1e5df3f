/*
 * Shows the update size in a confirm label and runs the assigned download action when Download is
 * invoked.
 */
using UnityEngine;
using System;
using static EVTELIX.BundleDownloader;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class DownloadBundlesPopup : MonoBehaviour
{
    [Inject]
    private BundleDownloadManager downloadManager;

    public UILabel label;
    
    [NonSerialized]
    public Action download;

    void Start()
    {
        this.Inject();
    }

    public void SetDownloadSize(long size)
    {
        // Dividing bytes by 2^20 gives MiB, so 3145728 bytes puts "3.0" in place of %s.
        label.text = Localization.instance.Get("updateConfirm").Replace("%s", (size/Mathf.Pow(2, 20)).ToString("0.0"));
    }

    void Download()
    {
        download();
    }
}
