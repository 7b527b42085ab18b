/*
 * Holds one static flag, IsInitialised, shared across the process.
 */
using UnityEngine;

public class PurchaserState {
    public static bool IsInitialised { get; set; }
}
