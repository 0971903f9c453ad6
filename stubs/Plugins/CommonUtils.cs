// Stand-in for the device behind the native utilities plugin: no screen, vibrator or store. It
// keeps a clipboard and the sets of granted permissions and installed packages, and answers the
// calls that name a GameObject and a callback by UnitySendMessage.
using System.Collections.Generic;
using System.IO;
using com.unity3d.player;
using UnityEngine;

namespace com.velriria.utils
{
    public class CommonUtils
    {
        static readonly CommonUtils utils = new CommonUtils();

        public static string clipboard;
        static readonly HashSet<string> grantedPermissions = new HashSet<string>();
        static readonly HashSet<string> installedPackages = new HashSet<string>();

        public static CommonUtils instance() => utils;

        public void vibrate(int time) => Debug.Log("Vibrate " + time);

        public void showToast(string text) => Debug.Log("Toast: " + text);

        // "2" when the file is missing, "1" when Instagram is not installed, else "0".
        public void shareInstagram(string gameObjectName, string callbackName, string path) =>
            UnityPlayer.UnitySendMessage(gameObjectName, callbackName, !File.Exists(path) ? "2" : installedPackages.Contains("com.instagram.android") ? "0" : "1");

        public void sendEmail(string gameObjectName, string callbackName, string address, string subject, string body) =>
            UnityPlayer.UnitySendMessage(gameObjectName, callbackName, "0");

        public void shareNative(string gameObjectName, string callbackName, string path, string text) =>
            UnityPlayer.UnitySendMessage(gameObjectName, callbackName, File.Exists(path) ? "0" : "2");

        public void copyTextToClipboard(string text) => clipboard = text;

        public bool checkAndroidPermission(string permission) => grantedPermissions.Contains(permission);

        // The user allows.
        public void requestAndroidPermission(string permission) => grantedPermissions.Add(permission);

        public bool isIphoneXAboveDivice() => false;

        // Copies the file into the gallery folder.
        public void saveMedia(string gameObjectName, string callbackName, string path, object mediaType)
        {
            if (File.Exists(path))
            {
                var gallery = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Gallery")).FullName;
                File.Copy(path, Path.Combine(gallery, Path.GetFileName(path)), true);
            }
            UnityPlayer.UnitySendMessage(gameObjectName, callbackName, File.Exists(path) ? "0" : "2");
        }

        public void openAndroidAppStore(object marketType, string url) => Debug.Log($"Open store {marketType} {url}");

        public bool isAppInstall(string packageName) => installedPackages.Contains(packageName);

        // The app's manifest has no meta-data here.
        public string getChannelName(string metaDataKey) => "";

        public string getVerName() => "1.0";

        public int getVerCode() => 1;

        public void downLoadAndroidApk(string url) => Debug.Log("Download " + url);

        public void requestAppleCameraPermission(string gameObjectName, string callbackName) => UnityPlayer.UnitySendMessage(gameObjectName, callbackName, "0");

        public void requestAppleAblumPermission(string gameObjectName, string callbackName) => UnityPlayer.UnitySendMessage(gameObjectName, callbackName, "0");

        public void requestIDFAPermission(string gameObjectName, string callbackName) => UnityPlayer.UnitySendMessage(gameObjectName, callbackName, "0");
    }
}
