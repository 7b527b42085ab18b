/// <summary>
/// Describes the direction that the paddle can take.
/// </summary>
public enum PaddleDirection {
    /// <summary>
    /// The paddle is being turned clockwise.
    /// </summary>
    ClockWise,
    /// <summary>
    /// The paddle is being turned anticlockwise.
    /// </summary>
    AntiClockwise,
    /// <summary>
    /// The paddle is not being moved at all.
    /// </summary>
    Idle,
}

/// <summary>
/// Describes the direction in which the player has swiped the screen.
/// </summary>
public enum SwipeDirection {
    /// <summary>
    /// The screen has not been swiped at all.
    /// </summary>
    Idle,
    /// <summary>
    /// The screen has been swiped up.
    /// </summary>
    Up,
    /// <summary>
    /// The screen has been swiped down.
    /// </summary>
    Down,
    /// <summary>
    /// The screen has been swiped left.
    /// </summary>
    Left,
    /// <summary>
    /// The screen has been swiped right.
    /// </summary>
    Right
}

/// <summary>
/// Describes the state of the creature.
/// </summary>
public enum CatState {
    /// <summary>
    /// The creature is owned.
    /// </summary>
    Owned,
    /// <summary>
    /// The creature is sad.
    /// </summary>
    Sad,
    /// <summary>
    /// The creature is locked.
    /// </summary>
    Locked
}

/// <summary>
/// Describes the stage of animation that the creature is involved in.
/// </summary>
public enum AnimationStage {
    /// <summary>
    /// The player is dragging their finger on the creature.
    /// </summary>
    Swiping,
    /// <summary>
    /// The creature has been let go, but the swipe motion is still in play.
    /// </summary>
    Moving,
    /// <summary>
    /// The creature is being tapped.
    /// </summary>
    Tapping,
    /// <summary>
    /// There is absolutely no motion in the creature.
    /// </summary>
    Stopped
}

/// <summary>
/// Describes the products corresponding to our coins and pauses
/// in the in app store.
/// </summary>
public enum JLabsProduct:byte {
    Coins=1,
    Pauses=2
}
