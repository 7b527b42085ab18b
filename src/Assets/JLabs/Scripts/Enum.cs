namespace JLabs.Enum {
    /// <summary>
    /// Describes the actions that the game posts to the publisher's server.
    /// </summary>
    public enum EPostAction {
        /// <summary>
        /// The splash screen has been entered.
        /// </summary>
        AnalyticsSplashScreen,
        /// <summary>
        /// A level has been started.
        /// </summary>
        AnalyticsGameStart
    }

    /// <summary>
    /// Describes the kind of device that the game runs on.
    /// </summary>
    public enum DeviceType {
        Mobile
    }
}
