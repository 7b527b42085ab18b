using UnityEngine;
using JLabs.Enum;

namespace JLabs.Web {
    /// <summary>
    /// Posts the game's actions to the publisher's server.
    /// </summary>
    public class WebServices {
        /// <summary>
        /// The address that the posts go to.
        /// </summary>
        public static string ServerUrl = "http://127.0.0.1:5080/api/analytics";

        public static WWWForm CreatePostData(DeviceType deviceType, EPostAction action, string data) {
            WWWForm form = new WWWForm();
            form.AddField("id", SystemInfo.deviceUniqueIdentifier);
            form.AddField("device", deviceType.ToString());
            form.AddField("action", action.ToString());
            form.AddField("data", data);
            return form;
        }

        public void PostDataToServer(WWWForm form) {
            new WWW(ServerUrl, form);
        }
    }
}
