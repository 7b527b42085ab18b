/*
 * Redeems promo codes. SubmitCode checks that a code was entered, packs it with the device
 * identifier, a game id and promoVersion into PromoCodeInfo, and starts PostData, which posts them
 * as a form to promo_url. The reply is parsed into PromoResponse, and its status picks the message
 * written to txtResult. An accepted code credits its quantity of coins through the
 * CoinCanvasController found in Start.
 */
using UnityEngine;
using System.Collections;
using IxmeNo;
using UnityEngine.UI;

public class IxmeNoWeb : MonoBehaviour {
    public byte promoVersion;
    public Text txtResult;

    public string promo_url = "http://promo.example/api/promo";

    GameState _gameState = new GameState();
    private CoinCanvasController _ccc;

    // Use this for initialization
    void Start() {
        GameObject objCC = GameObject.Find("CanvasCoins");
        _ccc = objCC.GetComponent<CoinCanvasController>();
        _gameState.Load();
    }

    /// <summary>
    /// Always returns an empty string. The outcome reaches the player only through txtResult, which
    /// PostData updates once the request finishes.
    /// </summary>
    public string SubmitCode(string code) {
        if (string.IsNullOrEmpty(code)) {
            txtResult.text = "Please Enter a valid code";
            txtResult.color = Color.red;
        } else {
            txtResult.color = Color.yellow;
            txtResult.text = "Processing, please wait...";
            PromoCodeInfo pci = new PromoCodeInfo() {
                Code = code,
                GameID = "3",
                version = promoVersion.ToString(),
                UserID = SystemInfo.deviceUniqueIdentifier
            };
            StartCoroutine(PostData(pci));
        }
        return string.Empty;
    }


    private IEnumerator PostData(PromoCodeInfo pci) {
        WWWForm form = new WWWForm();
        form.AddField("u", pci.UserID);
        form.AddField("c", pci.Code);
        form.AddField("v", pci.version);
        form.AddField("g", pci.GameID);

        // The coroutine resumes after the request completes, whether it succeeded or failed.
        WWW download = new WWW(promo_url, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error)) {
            txtResult.text = "Error: unable to process code at this time, please try again later";
        } else {
            try {
                // The reply is stripped of surrounding quotes and split on '-'. For example,
                // "2-10-4" in quotes gives Status 2, Quantity 10 and Product 4.
                string s = download.text.TrimStart(new char[] { '"' }).TrimEnd(new char[] { '"' });
                string[] strs = s.Split(new char[] { '-' });
                // "status-quantity-product"

                PromoResponse r = new PromoResponse() {
                    Status = byte.Parse(strs[0]),
                    Quantity = int.Parse(strs[1]),
                    Product = byte.Parse(strs[2])
                };

                // Only four statuses are handled. Any other value leaves the "Processing" message
                // showing.
                if (r.Status == (byte)Status.Good) {
                    _ccc.OnRedeemCoins(r.Quantity);
                    txtResult.text = "Code accepted, you are rewarded 25 coins :)";
                    txtResult.color = Color.green;
                } else if (r.Status == (byte)Status.Redeemed) {
                    txtResult.text = "Sorry, that code has already been redeemed";
                    txtResult.color = Color.red;
                } else if (r.Status == (byte)Status.Bogus) {
                    txtResult.text = "Sorry, we don't recognise that code.";
                    txtResult.color = Color.red;
                } else if (r.Status == (byte)Status.NotSupported) {
                    txtResult.text = "ERROR: Either this game, or this version of the game doesn't support that code. Please update to the lastest version and try again.";
                    txtResult.color = Color.red;
                }
            } catch (System.Exception) {
                txtResult.text = "Error: unable to process code at this time, please try again later";
            }
        }
    }
}


/// <summary>
/// Request payload, whose properties map to the form fields u, c, v and g.
/// </summary>
internal class PromoCodeInfo {
    public string UserID { get; set; }
    public string Code { get; set; }
    public string version { get; set; }
    public string GameID { get; set; }
}

/// <summary>
/// Parsed reply. Only Status and Quantity are read by PostData.
/// </summary>
public class PromoResponse {
    public byte Status { get; set; }
    public int Quantity { get; set; }
    public byte Product { get; set; }
}
