/*
 * Declares the two option enums that the native calls take, and a static class of thin wrappers
 * over one Java object, obtained once through a static instance() call. Each wrapper checks that
 * this object exists, then passes its arguments unchanged through AndroidJavaObject.Call. The Java
 * method name is the C# name in lower camel case, and Call<T> is used for the bool, string and int
 * results. No state is kept besides that one object, and no call needs another one made first.
 */
using UnityEngine;

namespace PELRINO
{
    public enum MediaType
    {
        Picture
    }

    public enum AndroidMarketType
    {
        xiaomi
    }

    /// <summary>
    /// Static forwarders to the native utilities plugin. Every method returns silently, or a
    /// default, when the native instance is absent. Calls that name a GameObject and a callback
    /// get their result back by UnitySendMessage.
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// time goes unchanged to the native vibrate call, and its unit is set on the native side.
        /// </summary>
        public static void Vibrator(int time)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("vibrate", time);
            }
        }

        public static void ShowToast(string text)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("showToast", text);
            }
        }

        /// <summary>
        /// The share result does not come back as a return value. It arrives later as a message to
        /// callbackName on the GameObject named gameObjectName.
        /// </summary>
        public static void ShareInstagram(string gameObjectName, string callbackName, string path)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("shareInstagram", gameObjectName, callbackName, path);
            }
        }

        public static void SendEmail(string gameObjectName, string callbackName, string address, string subject, string body)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("sendEmail", gameObjectName, callbackName, address, subject, body);
            }
        }

        public static void ShareNative(string gameObjectName, string callbackName, string path, string text)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("shareNative", gameObjectName, callbackName, path, text);
            }
        }

        public static void CopyTextToClipboard(string text)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("copyTextToClipboard", text);
            }
        }

        /// <summary>
        /// false means either a denied permission or no native instance, and the caller cannot tell
        /// which.
        /// </summary>
        public static bool CheckAndroidPermission(string permission)
        {
            if (UtilsInstance != null)
            {
                return UtilsInstance.Call<bool>("checkAndroidPermission", permission);
            }
            return false;
        }

        /// <summary>
        /// This call takes no callback, so the outcome can only be seen by a later
        /// CheckAndroidPermission.
        /// </summary>
        public static void RequestAndroidPermission(string permission)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("requestAndroidPermission", permission);
            }
        }

        /// <summary>
        /// Without the native instance this gives false, the same as a device that is not of that
        /// kind.
        /// </summary>
        public static bool IsIphoneXAboveDivice()
        {
            if (UtilsInstance != null)
            {
                return UtilsInstance.Call<bool>("isIphoneXAboveDivice");
            }
            return false;
        }

        /// <summary>
        /// The enum value is handed to Call as it is, together with the path and the callback
        /// target.
        /// </summary>
        public static void SaveMedia(string gameObjectName, string callbackName, string path, MediaType mediaType)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("saveMedia", gameObjectName, callbackName, path, mediaType);
            }
        }

        public static void OpenAndroidAppStore(AndroidMarketType marketType, string url)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("openAndroidAppStore", marketType, url);
            }
        }

        public static bool IsAppInstall(string packageName)
        {
            if (UtilsInstance != null)
            {
                return UtilsInstance.Call<bool>("isAppInstall", packageName);
            }
            return false;
        }

        /// <summary>
        /// metaDataKey names the entry to read. An empty string comes back both without a native
        /// instance and for an empty value.
        /// </summary>
        public static string GetChannelName(string metaDataKey)
        {
            if (UtilsInstance != null)
            {
                return UtilsInstance.Call<string>("getChannelName", metaDataKey);
            }
            return string.Empty;
        }

        public static string GetVerName()
        {
            if (UtilsInstance != null)
            {
                return UtilsInstance.Call<string>("getVerName");
            }
            return string.Empty;
        }

        /// <summary>
        /// 0 stands for "no native instance", so callers cannot use it as a real version code.
        /// </summary>
        public static int GetVerCode()
        {
            if (UtilsInstance != null)
            {
                return UtilsInstance.Call<int>("getVerCode");
            }
            return 0;
        }

        public static void DownLoadAndroidApk(string url)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("downLoadAndroidApk", url);
            }
        }

        /// <summary>
        /// The permission result arrives as a message to callbackName on the named GameObject; the
        /// call itself returns at once.
        /// </summary>
        public static void RequestAppleCameraPermission(string gameObjectName, string callbackName)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("requestAppleCameraPermission", gameObjectName, callbackName);
            }
        }

        public static void RequestAppleAlbumPermission(string gameObjectName, string callbackName)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("requestAppleAblumPermission", gameObjectName, callbackName);
            }
        }

        public static void RequestIDFAPermission(string gameObjectName, string callbackName)
        {
            if (UtilsInstance != null)
            {
                UtilsInstance.Call("requestIDFAPermission", gameObjectName, callbackName);
            }
        }

        /// <summary>
        /// Resolved during static initialization, on first use of CommonUtils.
        /// </summary>
        static AndroidJavaObject UtilsInstance = (new AndroidJavaClass("com.velriria.utils.CommonUtils")).CallStatic<AndroidJavaObject>("instance");
    }
}
