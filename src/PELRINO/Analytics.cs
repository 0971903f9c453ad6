/*
 * Static wrapper that forwards analytics calls to a Java analytics object fetched once when the
 * class is first initialized. Each method first drops a call with a null or empty name or a null
 * dictionary, then skips the call entirely if the Java object is null, so bad input or a missing
 * object produces no log. Dictionaries are turned into a string with Json.Serialize before
 * crossing to Java. No state is kept between calls, so ordering such as login before logout is
 * left to the callers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PELRINO
{
    public static class Analytics
    {

        /// <summary>
        /// 许愿泡泡-事件统计
        /// </summary>
        public static void LogAdjustEvent(string eventToken)
        {
            // A null or empty token returns before the Java object is touched.
            if (string.IsNullOrEmpty(eventToken))
                return;
            // Null when the static lookup returned null; every method here guards on it the same
            // way.
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("logAdjustEvent", eventToken);
            }
        }

        /// <summary>
        /// 许愿泡泡-事件统计
        /// </summary>
        /// <param name="prices">预设金额</param>
        /// <param name="currency">货币类型（USD）</param>
        public static void LogAdjustRevenueEvent(string eventToken, double prices, string currency)
        {
            if (string.IsNullOrEmpty(eventToken))
                return;
            if (AnalyticsInstance != null)
            {
                // The price crosses as a Java double and the currency string is passed unchanged,
                // as in (token, 0.99, "USD").
                AnalyticsInstance.Call("logAdjustRevenueEvent", eventToken, prices, currency);
            }
        }
      

        #region 内购验证

        /// <summary>
        ///  内购验证
        /// </summary>
        /// <param name="original_transactionID">原始TID-即android内购的Id</param>
        /// <param name="purchase_point">内购点-记录id</param>
        public static void ValidateReceiptToServer(string original_transactionID, string purchase_point)
        {

        }

        #endregion

        #region 统计 TD

        #region 事件 埋点

        #region 执行埋点
        /// <summary>
        /// 执行埋点 同步
        /// </summary>
        public static void SetThinkTrackEvent(string eventName, Dictionary<string, object> dict = null)
        {
            // Unlike the property methods, a null dict does not cancel the call; it is replaced so
            // that the event is still logged, just with no properties.
            if (string.IsNullOrEmpty(eventName))
                return;
            if (dict == null)
            {
                // For SetThinkTrackEvent("level_end"), the Java side receives "level_end" together
                // with the serialized form of this empty dictionary.
                dict = new Dictionary<string, object>();
            }
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("logThinkingDataEvent", eventName, Json.Serialize(dict));
            }
        }

        #endregion

        #endregion

        #region 用户账户体系埋点

        /// <summary>
        ///  访客时间上报
        /// </summary>
        /// <param name="vistorName">访客名Id，会换账户，不会退出应用</param>
        public static void SetThinkVistorID(string vistorName)
        {
            // An empty name sends nothing, so whatever visitor id the Java side holds is left as
            // it was.
            if (string.IsNullOrEmpty(vistorName))
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataVisitorID", vistorName);
            }
        }

        /// <summary>
        ///  登录登出逻辑
        /// </summary>
        /// <param name="loginID">登录用户Id，会换账户，不会退出应用</param>
        public static void SetThinkLoginID(string loginID)
        {
            if (string.IsNullOrEmpty(loginID))
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserID", loginID);
            }
        }

        /// <summary>
        ///  登出逻辑
        /// </summary>
        public static void SetThinkLogout()
        {
            // Takes no argument, so it is forwarded whenever the Java object exists.
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataLogout");
            }
        }

        #endregion

        #region 全局属性

        /// <summary>
        ///  用户全局属性
        /// </summary>
        /// <param name="dict"></param>
        public static void SetThinkSuperProperties(Dictionary<string, object> dict)
        {
            // A null dictionary is ignored, while an empty one is still serialized and sent.
            if (dict == null)
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserSuperProperty", Json.Serialize(dict));
            }
        }

        /// <summary>
        ///  删除某个属性
        /// </summary>
        /// <param name="propertiesName"></param>
        public static void UnsetThinkProperties(string propertiesName)
        {
            if (string.IsNullOrEmpty(propertiesName))
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("unSetThinkingDataUserSuperProperty", propertiesName);
            }
        }

        #endregion

        #region trackTimerStart

        /// <summary>
        /// 时长埋点
        /// </summary>
        /// <param name="timeEventName"></param>
        public static void SetThinkTimeTrackEvent(string timeEventName)
        {
            if (string.IsNullOrEmpty(timeEventName))
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("logThinkingDataTimeEvent", timeEventName);
            }
        }

        #endregion

        #region 更新用户属性
        /// <summary>
        ///  用户属性update-上报
        /// </summary>
        /// <param name="dict"></param>
        public static void SetThinkUser(Dictionary<string, object> dict)
        {
            if (dict == null)
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserProperty", Json.Serialize(dict));
            }
        }
        #endregion

        #region 首次设置用户属性
        /// <summary>
        ///  首次设置用户属性
        /// </summary>
        public static void SetThinkUserOnce(Dictionary<string, object> dict)
        {
            // Same guard and serialization path as SetThinkUser; these property methods differ
            // only in the Java method they name.
            if (dict == null)
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserOnce", Json.Serialize(dict));
            }
        }
        #endregion

        #region 更新可增减用户属性
        /// <summary>
        /// 更新可增减用户属性
        /// </summary>
        public static void SetThinkUserAdd(Dictionary<string, object> dict)
        {
            if (dict == null)
                return;
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("setThinkingDataUserAdd", Json.Serialize(dict));
            }
        }

        #endregion

        #region 删除用户
        /// <summary>
        /// 删除用户
        /// </summary>
        public static void DeleteThinkUser()
        {
            if (AnalyticsInstance != null)
            {
                AnalyticsInstance.Call("deleteThinkingDataUser");
            }
        }

        #endregion

        #endregion
        /// <summary>
        /// The static field initializer runs before the first use of the class's static members, so
        /// the Java lookup happens at most once per app domain; if it throws, the type stays
        /// unusable for the rest of the run.
        /// </summary>
        static AndroidJavaObject AnalyticsInstance = (new AndroidJavaClass("com.velriria.analytics.Analytics")).CallStatic<AndroidJavaObject>("instance");
    }
}
