/*
 * Runs the promo-code screen. Submitting passes the typed code to the IxmeNoWeb component. For a
 * non-empty code it also clears the field and hides the submit button for five seconds. Other
 * buttons open the publisher site or load scene 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PromoController : MonoBehaviour
{
    private IxmeNoWeb _web;
    public InputField inputCode;
    public Button btnSubmit;
    public Text txtTitle;
    public Text txtTwo;

    void Start()
    {
        _web = gameObject.GetComponent<IxmeNoWeb>();
        GetHash();
    }

    void Update()
    {
    }

    public void OnGotoWebsite()
    {
        Application.OpenURL("http://publisher.example");
    }

    private string GetHash()
    {
        ulong value = 1;

        string s = SystemInfo.deviceUniqueIdentifier;

        if (s.Length > 0)
        {
            foreach (char c in s)
            {
                // Multiplies each character code plus one into the value, wrapping on overflow
                // when unchecked. For "AB" that gives 66 × 67 = 4422.
                value *= ((ulong)c + 1);
            }
        }

        return value.ToString();
    }

    public void OnMainMenu()
    {
        SceneManager.LoadScene(1);
    }

    public void OnSubmitCode()
    {
        _web.SubmitCode(inputCode.text);

        if(!string.IsNullOrEmpty(inputCode.text))
        {
            inputCode.text = string.Empty;
            StartCoroutine(StartCountdown());
        }
    }

    IEnumerator StartCountdown()
    {
        btnSubmit.gameObject.SetActive(false);
        for (int i = 5; i > 0; i--)
        {
            yield return new WaitForSeconds(1);
        }

        btnSubmit.gameObject.SetActive(true);
    }
}
