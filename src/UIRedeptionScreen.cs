/*
 * Runs a code redemption dialog. The player types a code, and Redeem sends it to APIManager. The
 * result comes back through the callback that Start registers: a failure shows an error message,
 * and a success applies every award before showing the awards one at a time. Each award is a
 * dot-separated string whose prefix decides both how it is credited and how it is printed.
 * ShowAward and ShowAwardCo call each other in a loop through the shared awardData and awardIndex,
 * moving to the next award after each animation and hiding the dialog after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRedeptionScreen : MonoBehaviour {
    /// <summary>
    /// Awake sets this, so other code can open the dialog without holding a reference.
    /// </summary>
    public static UIRedeptionScreen instance;

    public UIMeshButton closeButton;
    public UIMeshButton cancelButton;
    public UIMeshButton okButton;

    public GameObject inputGroup;
    public GameObject messageGroup;

    public UIInput input;
    public UILabel messageLabel;
    public Animation messageAnimate;
    public float messageAnimationLength;

    [SoundGroup]
    public string awardSoundGroup = "[None]";
    [SoundGroup]
    public string errorSoundGroup = "[None]";

    /// <summary>
    /// Filled by OnRedemptionResult and walked by ShowAwardCo through awardIndex.
    /// </summary>
    List<string> awardData = new List<string>();
    int awardIndex;

    void Awake() {
        instance = this;
    }

    void Start() {
        EventDelegate.Add(okButton.onClick, Redeem);
        EventDelegate.Add(cancelButton.onClick, Hide);
        EventDelegate.Add(closeButton.onClick, Hide);

        // The buttons and the APIManager callback are wired before the object is deactivated, so
        // they stay connected while the dialog is hidden.
        gameObject.SetActive(false);
        APIManager.instance.onRedemptionResult = OnRedemptionResult;

        EventDelegate.Add(input.onSubmit, Redeem);
        input.onValidate = Validate;
    }

    /// <summary>
    /// Only letters, digits and spaces get through; returning char 0 makes UIInput drop the typed
    /// character.
    /// </summary>
    char Validate(string text, int pos, char ch) {
        if(ch >= 'A' && ch <= 'Z')
            return ch;
        if(ch >= 'a' && ch <= 'z')
            return ch;
        if(ch >= '0' && ch <= '9')
            return ch;
        if(ch == ' ')
            return ch;

        return (char)0;
    }

    void Update() {

    }

    [ContextMenu("Show")]
    public void Show() {
        gameObject.SetActive(true);
        inputGroup.SetActive(true);
        messageGroup.SetActive(false);

        input.value = string.Empty;
        input.label.text = "Code";

        if(UISettingsWidget.instance != null)
            UISettingsWidget.instance.NotifyClose();

        // When there is no connection, the message replaces the input group at once, so no code
        // can be entered.
        if(!APIManager.instance.IsConnected()) {
            ShowMessage("Service not availalble.");
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Redeem() {
        APIManager.instance.Redeem(input.value);
    }

    /// <summary>
    /// Every award is applied before any is shown. For example, ["Coins.500","NoAds"] credits 500
    /// coins and turns on ads-free, then shows "Award: 500 Coins" followed by "Award: Ads Free!".
    /// </summary>
    public void OnRedemptionResult(APIManager.RedemptionResult result) {
        if(result.success) {
            awardIndex = 0;
            awardData = result.result;
            ProcessAwards(awardData);
            ShowAward(awardData[0]);
        } else {
            ShowMessage("Invalid Code.");
        }
    }

    public void ShowMessage(string message) {
        AudioManager.PlaySound(errorSoundGroup);

        inputGroup.SetActive(false);
        messageGroup.SetActive(true);

        // Stopping the animation and resetting its position keeps a leftover award animation from
        // moving the error text.
        messageAnimate.Stop();
        messageAnimate.transform.localPosition = Vector3.zero;
        messageLabel.text = message;
    }

    public void ShowAward(string message) {
        AudioManager.PlaySound(awardSoundGroup);
        inputGroup.SetActive(false);
        messageGroup.SetActive(true);
        messageLabel.transform.localPosition = Vector3.zero;

        messageLabel.text = PrintAward(message);
        // The coroutine calls ShowAward again for the next award, so each award starts exactly one
        // new coroutine.
        StartCoroutine(ShowAwardCo());
    }

    public IEnumerator ShowAwardCo() {
        messageAnimate.Rewind();
        messageAnimate.Play();
        // Each award stays on screen for messageAnimationLength, whatever the clip's own length
        // is.
        yield return new WaitForSeconds(messageAnimationLength);
        messageAnimate.Stop();
        awardIndex++;

        if(awardIndex < awardData.Count) {
            ShowAward(awardData[awardIndex]);
        } else {
            Hide();
        }
    }


    /// <summary>
    /// Prefixes are tested in order, and a string matching none is returned unchanged. Coins prints
    /// field 1 ("Coins.250" becomes "Award: 250 Coins"); Swag prints field 2.
    /// </summary>
    public string PrintAward(string award) {
        if(award.StartsWith("Coins")) {
            return "Award: " + award.Split('.')[1] + " Coins";
        }

        if(award.StartsWith("NoAds")) {
            return "Award: Ads Free!";
        }

        if(award.StartsWith("Swag")) {
            return "Award: Swag " + award.Split('.')[2] + "!";
        }

        if(award.StartsWith("gummy"))
        {
            var parts = award.Split('.');
            // The name is everything before the last dot and the count is the last field, so
            // "gummy.x.3" gives "gummy.x" and 3.
            var newName = award.Substring(0, award.LastIndexOf('.'));
            var count = int.Parse(parts[parts.Length - 1]);
                
            // These checks are not chained with else, so when the name contains several keywords
            // the last match wins; with no match, the raw prefix text is shown.
            if(newName.Contains("cyborg"))
                newName = "Ion";
            if(newName.Contains("ninja"))
                newName = "Ninjaro";
            if(newName.Contains("bomb"))
                newName = "Fat Boy";
            if(newName.Contains("rainbow"))
                newName = "Prism";
            if(newName.Contains("left"))
                newName = "Boron";
            if(newName.Contains("right"))
                newName = "Cobalt";
            if(newName.Contains("cube"))
                newName = "Sheriff Hank";
            if(newName.Contains("doughnut"))
                newName = "Sheriff Arnold";
            if(newName.Contains("gumdrop"))
                newName = "Sheriff Larry";
            if(newName.Contains("star"))
                newName = "Sheriff Kevin";
            if(newName.Contains("spring"))
                newName = "Sheriff Steve";
            if(newName.Contains("cone"))
                newName = "Sheriff Salvador";
            return "Award: Super Gummy " + newName + " x " + count + " !";
        }

        return award;
    }

    /// <summary>
    /// Each prefix is tested on its own. Swag awards go to SwagManager as the whole string, and
    /// gummy awards pass everything before the last dot as the id.
    /// </summary>
    void ProcessAwards(List<string> awards) {
        foreach(var award in awards) {
            if(award.StartsWith("Coins")) {
                var coins = int.Parse(award.Split('.')[1]);
                CoinageManager.Instance.Credit(coins);
            }

            if(award.StartsWith("NoAds")) {
                AdsManager.instance.SetAdsFree(true);
            }

            if(award.StartsWith("Swag")) {
                SwagManager.Instance.PurchaseSwag(award);
            }

            if(award.StartsWith("gummy"))
            {
                var parts = award.Split('.');
                var gummyID = award.Substring(0, award.LastIndexOf('.'));
                var count = int.Parse(parts[parts.Length - 1]);
                SuperGummyManager.Instance.AddSuperGummy(gummyID, count);
            }
        }
    }
}
