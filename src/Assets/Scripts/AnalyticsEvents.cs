/*
 * Names the analytics event kinds, each pinned to a fixed integer value.
 */
using UnityEngine;
using UnityEngine.Analytics;

public enum AnalyticsEvents {
	StartLevel = 0,
	OpenShop = 1,
	WatchAd = 2,
	BuyCoins = 3,
	Catunlocked = 4,
	GameCompleted = 5,
	SkipLevel = 6,
	BuyLife = 7,
	BuyBall = 8,
	RedeemCode = 9,
}
