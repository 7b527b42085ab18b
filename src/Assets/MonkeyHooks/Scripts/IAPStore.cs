using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Describes the result of a product purchase / restoration event.
/// </summary>
public enum Status:byte {
    /// <summary>
    /// The transaction was successful.
    /// </summary>
    Good=1,
    /// <summary>
    /// The transaction was a restoration event.
    /// </summary>
    Redeemed=2,
    /// <summary>
    /// The transaction was a fake purchase.
    /// </summary>
    Bogus=3,
    /// <summary>
    /// The transaction is not supported by the game.
    /// </summary>
    NotSupported=4,
}
