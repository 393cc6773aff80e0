/*
 * Runs one-time polls. Show picks a voting by index, Refresh fills the title, description and
 * variant slots, and ChooseVariant records the pick. Vote reports the pick to analytics, closes
 * the window and saves the choice. Once a voting's title has a saved answer, Refresh returns false
 * and the voting is never shown again.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class ZRWindowVoting : ZRWindow
{
    public static ZRWindowVoting instance;

    public ZRUIVoteVariant[] variantsUI;

    public Text title;
    public Text description;

    public Button voteButton;

    public List<ZRVoting> votings = new List<ZRVoting>();

    private int votingId = -1;
    private int variant = -1;

    void Start()
    {
        instance = this;
        variantsUI = GetComponentsInChildren<ZRUIVoteVariant>();
    }

    public void Show(int id)
    {
        votingId = id;
        variant = -1;

        if (Refresh())
        {
            Show(true);
        }
    }

    bool Refresh()
    {
        if (votingId < 0 || votingId > votings.Count - 1)
        {
            return false;
        }

        ZRVoting voting = votings[votingId];

        // The saved value is the chosen variant index, and -1 means unanswered.
        if (PlayerPrefs.GetInt(voting.title, -1) != -1)
        {
            return false;
        }

        title.text = voting.title.Translate();
        description.text = voting.description.Translate();

        CheckButton();

        for (int i = 0; i < variantsUI.Length; i++)
        {
            // Slots beyond the variant count are hidden, so two variants in four slots hide slots
            // 2 and 3.
            if (i > voting.variants.Count - 1)
            {
                variantsUI[i].gameObject.SetActive(false);
                continue;
            }

            variantsUI[i].gameObject.SetActive(true);
            variantsUI[i].title.text = voting.variants[i].title.Translate();
            variantsUI[i].icon.sprite = voting.variants[i].icon;
            variantsUI[i].id = i;
            variantsUI[i].toggle.isOn = false;
        }

        return true;
    }

    public static void ChooseVariant(int id)
    {
        instance.variant = id;

        instance.CheckButton();
    }

    void CheckButton()
    {
        if (votingId < 0 || votingId > votings.Count - 1)
        {
            return;
        }

        // The vote button appears only for an in-range pick, so the variant of -1 set by Show
        // keeps it hidden.
        voteButton.gameObject.SetActive(variant >= 0 && variant < votings[votingId].variants.Count);
    }

    public void Vote()
    {
        votings[votingId].variants[variant].Vote(votings[votingId].title);

        Show(false);

        votings[votingId].Save(variant);
    }
}

[System.Serializable]
public class ZRVoting
{
    public string title = string.Empty;
    public string description = string.Empty;

    public List<ZRVotingVariant> variants = new List<ZRVotingVariant>();

    public void Save(int variant)
    {
        // The title also serves as the preference key that Refresh checks.
        PlayerPrefs.SetInt(title, variant);
    }
}

[System.Serializable]
public class ZRVotingVariant
{
    public Sprite icon;
    public string title = string.Empty;

    public void Vote(string voting)
    {
        // Reports the voting title and this variant's title as one vote.
        ZRAnalytics.SendData(ZRAnalyticsEvent.Voting, voting, title, 1);
    }

}
