/*
 * Drives a star-rating panel: hovering a star named by its number lights the stars up to it and
 * picks the rate button sprite, and OnRate sends ratings of 2 or less to a feedback email and
 * higher ones to the store page.
 */
using UnityEngine;

public class RateMe : MonoBehaviour
{
    public SpriteRenderer BTSprite;
    public Sprite[] ButtonSpries;


    public SpriteRenderer[] StarSprites;
    public Sprite[] StarButtonSpries;

    public GameObject RateButton;

    public string BundleId;
    /// <summary>
    /// Stays 0 until a star is hovered, so OnRate before any hover takes the email path.
    /// </summary>
    int Starval;

    private string email = "feedback@northwindplay.example";
    public string subject = "Camel Wars Feedback";
    private string body = "Please share your valuable feedback and suggestions so that we can improve the game.";

    void Start()
    {
        BTSprite.sprite = null;
        RateButton.SetActive(false);
    }

    void Update()
    {
    }

    void OnStar(GameObject button)
    {
    }

    public void OnStarHover(tk2dUIItem button)
    {
        RateButton.SetActive(true);
        // Star names must parse as integers no larger than StarSprites.Length.
        Starval = int.Parse(button.name);

        if (Starval <= 2)
        {
            BTSprite.sprite = ButtonSpries[0];
        }
        else
        {
            BTSprite.sprite = ButtonSpries[1];
        }

        for (int i = 0; i < Starval; i++)
        {
            StarSprites[i].sprite = StarButtonSpries[1];
        }

        for (int i = Starval; i < StarSprites.Length; i++)
        {
            StarSprites[i].sprite = StarButtonSpries[0];
        }
    }

    public void OnRate()
    {

        if (Starval <= 2)
        {
            body = "Please share your valuable feedback and suggestions so that we can improve the game.";
            // Subject and body are URL-escaped so spaces and punctuation survive in the mailto
            // link.
            body = WWW.EscapeURL(body);
            Application.OpenURL("mailto:" + email + "?subject=" + WWW.EscapeURL(subject) + "&body=" + body);
        }
        else
        {
            Application.OpenURL("market://details?id=com.northwindplay.camel");

        }
    }

    public void OnDismiss()
    {
        FindObjectOfType<ReviewPanelScript>().DeactivatateReviewButtonsFromDialogueBox();
    }
}
