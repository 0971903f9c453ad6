/*
 * Demonstrates the CommonUtils platform helpers through public methods: vibration, sharing, email,
 * clipboard, permission checks, store and install queries, version info and media saving. Sharing
 * and saving first capture the screen to a PNG through the CaptureScreenshot coroutine and then
 * act on the saved path. Calls that report back pass the object name CommonUtilsSample and the
 * name of a private callback method as strings. Those callbacks receive a status code string, and
 * most of them treat 0 as success and 2 as a file or path error.
 */
using System.Collections;
using PELRINO;
using UnityEngine;

public class CommonUtilsSample : MonoBehaviour
{
    public void Vibrator()
    {
        CommonUtils.Vibrator(2);
    }

    /// <summary>
    /// Every capture reuses this name, so each screenshot overwrites the previous one in
    /// persistentDataPath.
    /// </summary>
    private string captureImageName = "test_image.png";

    /// <summary>
    /// The screen can only be read once the frame is drawn, so the capture is taken at the end of
    /// the frame and written to persistentDataPath before its path is handed on.
    /// </summary>
    IEnumerator CaptureScreenshot(string fileName, System.Action<string> onSaved)
    {
        yield return new WaitForEndOfFrame();
        // The argument 2 is a supersize factor, so a 1080 by 1920 screen yields a 2160 by 3840
        // texture.
        var texture = ScreenCapture.CaptureScreenshotAsTexture(2);
        var path = System.IO.Path.Combine(Application.persistentDataPath, fileName);
        System.IO.File.WriteAllBytes(path, texture.EncodeToPNG());
        // The texture is needed only for its PNG bytes, so it is destroyed before the callback to
        // free its memory.
        Destroy(texture);
        onSaved(path);
    }

    public void ShareInstagram()
    {
        // The share call runs inside the callback because the file exists only after the coroutine
        // resumes at the end of the frame.
        StartCoroutine(CaptureScreenshot(captureImageName, screenshotPath =>
        {
            if (!System.IO.File.Exists(screenshotPath))
            {
                CommonUtils.ShowToast("文件不存在");
            }

            // The first two strings are this object's name and the name of ShareInstagramCallback.
            CommonUtils.ShareInstagram("CommonUtilsSample", "ShareInstagramCallback", screenshotPath);
        }));
    }

    private void ShareInstagramCallback(string message)
    {
        Debug.Log($"======返回的代码:{message}");
        var strTip = string.Empty;
        // Codes other than 0, 1 and 2 leave strTip empty, so the toast shows only its prefix; code
        // 1 means Instagram is not installed.
        switch (message)
        {
            case "0":
                strTip = "分享成功";
                break;
            case "1":
                strTip = "请先安装instagram，才能使用此功能";
                break;
            case "2":
                strTip = "路径错误，文件错误";
                break;
        }

        CommonUtils.ShowToast($"=====结果:{strTip}");
    }

    public void SendEmail()
    {
        CommonUtils.SendEmail("CommonUtilsSample",
            "SendEMailCallback",
            "player@mail.example",
            "主题",
            "test_project");
    }

    private void SendEMailCallback(string msg)
    {
        Debug.Log("======返回的结果：" + msg);
    }

    public void ShareMoreInLocal()
    {
        StartCoroutine(CaptureScreenshot(captureImageName, screenshotPath =>
        {
            if (!System.IO.File.Exists(screenshotPath))
            {
                CommonUtils.ShowToast("文件不存在");
            }

            CommonUtils.ShareNative("CommonUtilsSample", "ShareMoreInLocalCallback", screenshotPath, "");
        }));
    }

    private void ShareMoreInLocalCallback(string msg)
    {
        Debug.Log("返回的代码：" + msg);
        // Only codes 0 and 2 are handled; any other code is logged above and otherwise ignored.
        if (msg.Equals("0"))
        {
            Debug.LogError("分享成功");
        }
        else if (msg.Equals("2"))
        {
            Debug.LogError("分享失败，文件或路径错误");
        }
    }

    public void CopyTextToClipboard()
    {
        CommonUtils.CopyTextToClipboard("测试粘贴板");
    }

    public void CheckAndroidPermission()
    {
        if (CommonUtils.CheckAndroidPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
        {
            CommonUtils.ShowToast("已经拥有本地存储权限");
        }
        else
        {
            CommonUtils.ShowToast("未拥有本地存储权限");
        }
    }

    public void RequestAndroidPermission()
    {
        // The storage permission is requested only when the check reports that it is not yet
        // granted.
        if (CommonUtils.CheckAndroidPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
        {
            CommonUtils.ShowToast("已经拥有本地存储权限，不需要再进行请求");
        }
        else
        {
            CommonUtils.RequestAndroidPermission("android.permission.WRITE_EXTERNAL_STORAGE");
        }
    }

    public void IsIphoneXAboveDivice()
    {
        Debug.LogError($"是否为刘海平手机{CommonUtils.IsIphoneXAboveDivice()}");
    }

    public void SaveVideo()
    {
        // Saves the captured PNG as MediaType.Picture, whatever the method name suggests.
        StartCoroutine(CaptureScreenshot(captureImageName, path =>
            CommonUtils.SaveMedia("CommonUtilsSample", "SaveMediaCallback", path, MediaType.Picture)));
    }

    private void SaveMediaCallback(string msg)
    {
        if (msg.Equals("0"))
        {
            Debug.LogError("====保存成功");
        }
        else if (msg.Equals("2"))
        {
            Debug.LogError("======保存失败，文件或路径错误");
        }
    }

    public void CopyFile()
    {
    }

    public void OpenStore()
    {
        CommonUtils.OpenAndroidAppStore(AndroidMarketType.xiaomi,
            "http://downloads.example/apk/paintColor_test.apk");
    }

    public void IsAppInstall()
    {
        CommonUtils.ShowToast(
            $"是否安装app:{CommonUtils.IsAppInstall("color.by.number.diamond.sequins.art.picture")}");
    }

    public void GetChannelName()
    {
        CommonUtils.ShowToast("获取清单文件值为：" + CommonUtils.GetChannelName("CHANNEL_NAME"));
    }

    public void GetVerName()
    {
        CommonUtils.ShowToast("获取应用的版本名称 :" + CommonUtils.GetVerName());
    }

    public void GetVersionCode()
    {
        CommonUtils.ShowToast(" 获取应用的版本号 :" + CommonUtils.GetVerCode());
    }

    public void DownloadPromotionUrl()
    {
        CommonUtils.DownLoadAndroidApk("http://downloads.example/apk/paintColor_test.apk");
    }

    public void RequestIosCameraPermission()
    {
        CommonUtils.RequestAppleCameraPermission("CommonUtilsSample", "PermissionCallback");
    }

    public void RequestIosAlbumPermission()
    {
        CommonUtils.RequestAppleAlbumPermission("CommonUtilsSample", "PermissionCallback");
    }

    /// <summary>
    /// Shared by the camera, album and IDFA requests, so it cannot tell which permission answered;
    /// code 2 means the user refused.
    /// </summary>
    private void PermissionCallback(string msg)
    {
        if (msg.Equals("0"))
        {
            Debug.Log("======成功获取权限");
        }
        else if (msg.Equals("2"))
        {
            Debug.Log("=====用户拒绝权限");
        }
    }

    public void RequestIosIDFAPermission()
    {
        CommonUtils.RequestIDFAPermission("CommonUtilsSample", "PermissionCallback");
    }
}
