// Stand-in for the analytics service's Android plugin: keeps and logs what is sent.
using System.Collections.Generic;
using UnityEngine;

namespace com.velriria.analytics
{
    public class Analytics
    {
        static readonly Analytics analytics = new Analytics();

        // What was sent: each call's method name and arguments, separated by spaces.
        public static readonly List<string> sent = new List<string>();

        public static Analytics instance() => analytics;

        public void logAdjustEvent(string eventToken) => Send(nameof(logAdjustEvent), eventToken);
        public void logAdjustRevenueEvent(string eventToken, double prices, string currency) => Send(nameof(logAdjustRevenueEvent), eventToken, prices, currency);
        public void logThinkingDataEvent(string eventName, string properties) => Send(nameof(logThinkingDataEvent), eventName, properties);
        public void setThinkingDataVisitorID(string visitorId) => Send(nameof(setThinkingDataVisitorID), visitorId);
        public void setThinkingDataUserID(string userId) => Send(nameof(setThinkingDataUserID), userId);
        public void setThinkingDataLogout() => Send(nameof(setThinkingDataLogout));
        public void setThinkingDataUserSuperProperty(string properties) => Send(nameof(setThinkingDataUserSuperProperty), properties);
        public void unSetThinkingDataUserSuperProperty(string property) => Send(nameof(unSetThinkingDataUserSuperProperty), property);
        public void logThinkingDataTimeEvent(string eventName) => Send(nameof(logThinkingDataTimeEvent), eventName);
        public void setThinkingDataUserProperty(string properties) => Send(nameof(setThinkingDataUserProperty), properties);
        public void setThinkingDataUserOnce(string properties) => Send(nameof(setThinkingDataUserOnce), properties);
        public void setThinkingDataUserAdd(string properties) => Send(nameof(setThinkingDataUserAdd), properties);
        public void deleteThinkingDataUser() => Send(nameof(deleteThinkingDataUser));

        static void Send(string method, params object[] args)
        {
            var line = args.Length == 0 ? method : method + " " + string.Join(" ", args);
            sent.Add(line);
            Debug.Log("Analytics: " + line);
        }
    }
}
