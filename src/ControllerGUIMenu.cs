/*
 * Runs the main menu as an ordered series of screens built from the serialized scheme, showing one
 * screen's elements at a time and stepping forward or back by one index. Each screen change stops
 * this component's coroutines, sets the game state from the screen's main element name, then walks
 * every child UI element and refreshes it according to its type. Garage messages keep the viewed
 * model, the stat bars and the select or buy button in step, and button handlers route purchases,
 * upgrades, gifts and rewarded videos through the economy and ads managers. The rewarded-video
 * message only sets a flag, and Update pays the reward on the next frame. Initialize must run
 * before any navigation, because it builds the screen dictionary that every later lookup reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ControllerGUIMenu : ControllerGUIBase
{
    /// <summary>
    /// Each entry's order becomes a dictionary key and its group a screen. Navigation adds or
    /// subtracts one from the current index, so the orders must be consecutive. With keys 1 through
    /// the entry count, the bound check in MoveNextScreen stops at the last screen.
    /// </summary>
    [SerializeField]
    private UIElementOrder[] mainScheme;
    /// <summary>
    /// Built by MainScheme. Dictionary.Add throws if two scheme entries share the same order.
    /// </summary>
    private Dictionary<int, UIMainElement> mainElements;
    /// <summary>
    /// Key of the screen currently shown. MainScheme sets it to 0 or 1, and the first
    /// MoveNextScreen moves it to the first visible screen.
    /// </summary>
    private int screenIndexCurrent;
    /// <summary>
    /// Model last reported by GARAGE_CAR_VIEWED. It stays null until that message arrives, and the
    /// select, buy and upgrade checks read it.
    /// </summary>
    private string carModel;
    /// <summary>
    /// Handle of the latest gift countdown, kept so OnButtonDeactivated can stop it.
    /// StopAllCoroutines on a screen change also ends it.
    /// </summary>
    private Coroutine giftStatusRoutine;
    /// <summary>
    /// Set by the REWARDED_VIDEO_SHOWN handler and cleared by Update, so each message pays out
    /// once.
    /// </summary>
    public bool rewardedShown = false;

    protected override void Start()
    {
        this.Initialize();
    }

    protected override void Subscribe()
    {
        // The base listeners are registered first. Every listener added below has a matching
        // RemoveListener with the same delegate in Unsubscribe.
        base.Subscribe();
        Messenger<bool>.AddListener("GARAGE_NEXT_CAR", this.OnGarageNextCar);
        Messenger<bool>.AddListener("GARAGE_PREVIOUS_CAR", this.OnGaragePreviousCar);
        Messenger<string>.AddListener("GARAGE_CAR_VIEWED", this.OnCarViewed);
        Messenger.AddListener("MONEY_NOT_ENOUGH", this.OnMoneyNotEnough);
        Messenger.AddListener("REWARDED_VIDEO_SHOWN", this.OnRewardedVideoShown);
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        Messenger<bool>.RemoveListener("GARAGE_NEXT_CAR", this.OnGarageNextCar);
        Messenger<bool>.RemoveListener("GARAGE_PREVIOUS_CAR", this.OnGaragePreviousCar);
        Messenger<string>.RemoveListener("GARAGE_CAR_VIEWED", this.OnCarViewed);
        Messenger.RemoveListener("MONEY_NOT_ENOUGH", this.OnMoneyNotEnough);
        Messenger.RemoveListener("REWARDED_VIDEO_SHOWN", this.OnRewardedVideoShown);
    }

    protected void OnRewardedVideoShown()
    {
        this.rewardedShown = true;
    }

    private void Update()
    {
        // The flag is cleared before the payout, so a single message produces one popup and one
        // credit.
        if (!this.rewardedShown)
            return;
        this.rewardedShown = false;
        // The reward sum is read for the popup before the economy action that credits it.
        this.PopUp(true, string.Format(LocalePhrase("gratscash"), Managers.Instance.Economy.GetActionSum("Earn from Rewarded Video")));
        Managers.Instance.Economy.OnEconomyActionHappened("Earn from Rewarded Video");
        // Restarting the check disables the Earn button again until the ads manager reports
        // another video available.
        this.StartCoroutine(this.CheckButtonEarnStatus());
    }

    protected override void OnUIElementActivated(UIElement uiElement)
    {
        if (uiElement.type != UIType.Button)
            return;
        // Only button elements are forwarded, and they are matched by elementName.
        this.OnButtonActivated(uiElement.elementName, uiElement.gameObject);
    }

    protected override void OnUIElementDeactivated(UIElement uiElement)
    {
        if (uiElement.type != UIType.Button)
            return;
        // The GameObject name is passed here, not elementName, so the "Gift" case below matches
        // only when the object itself is named "Gift".
        this.OnButtonDeactivated(uiElement.name, uiElement.gameObject);
    }

    protected override void OnEconomyActionHappened(EconomyAction action)
    {
        // This is a substring test, so any action id containing "Car" counts, including ids built
        // as "Car " + model by the buy button. Cash is refreshed for every action either way.
        if (action.id.IndexOf("Car") >= 0)
        {
            this.PopUp(true, string.Format(LocalePhrase("gratsboughtcar"), this.carModel));
            this.ButtonSelectCar();
        }
        this.UpdateCash();
    }

    private void OnGarageNextCar(bool exist)
    {
        // The garage reports whether another car exists in that direction, and the arrow button is
        // disabled at either end.
        this.GetUIElement(UIType.Button, "Car Show Next").GetComponent<Button>().interactable = exist;
    }

    private void OnGaragePreviousCar(bool exist)
    {
        this.GetUIElement(UIType.Button, "Car Show Previous").GetComponent<Button>().interactable = exist;
    }

    private void OnCarViewed(string model)
    {
        // The model is stored first, because ButtonSelectCar and UpdateCarModel both read the
        // field rather than the argument.
        this.carModel = model;
        this.VizualizeCharacteristicCurrent(model);
        this.VizualizeCharacteristicSaved(model);
        this.ButtonSelectCar();
        this.UpdateCarModel();
    }

    private void VizualizeCharacteristicCurrent(string model)
    {
        this.VizualizeCharacteristic(model, false);
    }

    private void VizualizeCharacteristicSaved(string model)
    {
        this.VizualizeCharacteristic(model, true);
    }

    private void VizualizeCharacteristic(string model, bool saved)
    {
        // The names cross over: pending (current) values fill the "<param> Possible" images, and
        // saved values fill the "<param> Current" images.
        string suffix = !saved ? "Possible" : "Current";
        List<string> gameParameters = Managers.Instance.Player.gameParameters;
        for (int index = 0; index < gameParameters.Count; ++index)
        {
            // One image per game parameter is looked up by name, for example "<param> Possible".
            Image image = this.GetUIElement(UIType.Image, gameParameters[index] + " " + suffix).GetComponent<Image>();
            float value = !saved ? Managers.Instance.Player.GetVizualParameterCurrent(model, gameParameters[index]) : Managers.Instance.Player.GetVizualParameterSaved(model, gameParameters[index]);
            // The fill is scaled just under full. A value of 1 gives 0.985 and 0.5 gives 0.4925.
            image.fillAmount = 0.985f * value;
        }
    }

    private void OnMoneyNotEnough()
    {
        this.PopUp(true, this.LocalePhrase("notEnoughMoney"));
    }

    public void OnButtonStartClicked()
    {
        this.BaseButtonEvents();
        // On a first run the game starts directly instead of moving to the next menu screen.
        if (Managers.Instance.Game.FirstRun)
            Managers.Instance.Game.StartGameOnFirstRun();
        else
            this.MoveNextScreen();
    }

    public override void OnButtonChangeLanguageClicked(string message)
    {
        base.OnButtonChangeLanguageClicked(message);
        // The select button's text is localized ("go") or a price, so it is rebuilt after the
        // language changes before the screen refreshes.
        this.ButtonSelectCar();
        this.RefreshScreen();
    }

    public void OnButtonDailyChallengeClicked()
    {
        Managers.Instance.Game.StartDailyChallenge();
    }

    public void OnButtonLevelClicked(int levelIndex)
    {
        this.BaseButtonEvents();
        Managers.Instance.Game.StartGame(levelIndex);
    }

    public void OnButtonClosePopUpClicked()
    {
        this.BaseButtonEvents();
        // Hiding returns inside PopUp before the text is set, so the empty string is never
        // displayed.
        this.PopUp(false, string.Empty);
    }

    public void OnButtonModeClicked(string modeIndex)
    {
        this.BaseButtonEvents();
        this.MoveNextScreen();
    }

    public void OnButtonSelectCarClicked()
    {
        this.BaseButtonEvents();
        // Checks run in order. Pending upgrades block selection with a confirm prompt, an owned
        // car is set and the menu advances, and otherwise a purchase is attempted as the action
        // "Car " + model. That id contains "Car", which is the test OnEconomyActionHappened uses.
        if (Managers.Instance.Player.UpgradeChanged())
            this.PopUp(true, this.LocalePhrase("confirmorcancel"));
        else if (Managers.Instance.Player.GetCarSettings(this.carModel).available)
        {
            Managers.Instance.Player.SetCar(this.carModel);
            this.MoveNextScreen();
        }
        else
            Managers.Instance.Economy.OnEconomyActionHappened("Car " + this.carModel);
    }

    public void OnButtonHomeClicked()
    {
        this.BaseButtonEvents();
        this.MovePreviousScreen();
    }

    public override void OnButtonOverlayClicked(string overlay)
    {
        base.OnButtonOverlayClicked(overlay);
        this.SetStateFromUIElement(overlay);
    }

    public override void OnButtonOverlayClosed(string overlay)
    {
        base.OnButtonOverlayClosed(overlay);
        // When an overlay closes, the state returns to the one belonging to the current screen's
        // main element.
        this.SetStateFromUIElement(this.mainElements[this.screenIndexCurrent].elementNameMain);
    }

    public void OnButtonShowNextCarClicked()
    {
        this.BaseButtonEvents();
        // Switching cars is blocked while upgrades are unconfirmed. The broadcast does not require
        // a listener.
        if (Managers.Instance.Player.UpgradeChanged())
        {
            this.PopUp(true, this.LocalePhrase("confirmorcancel"));
        }
        else
        {
            Messenger.Broadcast("SHOW_NEXT_CAR_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
            this.RefreshScreen();
        }
    }

    public void OnButtonShowPreviousCarClicked()
    {
        this.BaseButtonEvents();
        if (Managers.Instance.Player.UpgradeChanged())
        {
            this.PopUp(true, this.LocalePhrase("confirmorcancel"));
        }
        else
        {
            Messenger.Broadcast("SHOW_PREVIOUS_CAR_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
            this.RefreshScreen();
        }
    }

    public void OnButtonConfirmUpgradesClicked()
    {
        this.BaseButtonEvents();
        // The transaction is settled first, then the panel is hidden and the screen refreshed so
        // the bars and upgrade prices show the settled values.
        Managers.Instance.Economy.ConfirmTransaction();
        this.HideConfirmPanel();
        this.RefreshScreen();
    }

    public void OnButtonRejectUpgradesClicked()
    {
        this.BaseButtonEvents();
        // Same order as confirming, so the refresh reads values after the rejection.
        Managers.Instance.Economy.RejectTransaction();
        this.HideConfirmPanel();
        this.RefreshScreen();
    }

    public void OnButtonEarnClicked(GameObject button)
    {
        this.OnButtonClicked(button);
    }

    public void OnButtonClicked(GameObject buttonObj)
    {
        this.BaseButtonEvents();
        Managers.Instance.Audio.PlayButtonSound();
        UIElement element = buttonObj.GetComponent<UIElement>();
        // Objects without a UIElement, or non-button elements, are ignored after the sound has
        // played.
        if (element == null || element.type != UIType.Button)
            return;
        string elementName = element.elementName;
        if (elementName == "Earn")
        {
            // Only the ad is requested here. The reward is paid in Update once
            // REWARDED_VIDEO_SHOWN arrives.
            Managers.Instance.Ads.ShowRewardedVideo();
        }
        else
        {
            if (elementName != "Gift")
                return;
            // The gift sum is read for the popup before the action credits it. The countdown then
            // hides the gift until its timer runs out again.
            this.PopUp(true, string.Format(LocalePhrase("gratscash"), Managers.Instance.Economy.GetActionSum("Everyday Gift").ToString()));
            Managers.Instance.Economy.OnEconomyActionHappened("Everyday Gift");
            this.giftStatusRoutine = this.StartCoroutine(this.CheckButtonGiftStatus(buttonObj));
        }
    }

    public void OnButtonUpgradeClicked(UIElement element)
    {
        this.BaseButtonEvents();
        // Ownership is checked against carModel, while the upgrade action id below is built from
        // Player.car.
        if (Managers.Instance.Player.GetCarSettings(this.carModel).available)
        {
            Managers.Instance.Economy.OnEconomyActionHappened(element.elementName + " " + Managers.Instance.Player.car);
            this.VizualizeCharacteristicCurrent(this.carModel);
            this.VizualizeCharacteristicSaved(this.carModel);
            this.UpdateUpgradeButton(element.elementName);
            // The confirm panel appears only when the upgrades now differ from the saved ones.
            if (!Managers.Instance.Player.UpgradeChanged())
                return;
            this.ShowConfirmPanel();
        }
        else
            this.PopUp(true, string.Format(LocalePhrase("youshouldbuy")));
    }

    private void ButtonSelectCar()
    {
        // An owned car shows the localized "go" label, and an unowned one shows its purchase
        // price.
        if (Managers.Instance.Player.GetCarSettings(this.carModel).available)
            this.UpdateButtonBuy(this.LocalePhrase("go"));
        else
            this.UpdateButtonBuy(Managers.Instance.Economy.GetActionSum("Car " + this.carModel).ToString());
    }

    private void ShowConfirmPanel()
    {
        this.ConfirmPanel(true);
    }

    private void HideConfirmPanel()
    {
        this.ConfirmPanel(false);
    }

    private void ConfirmPanel(bool show)
    {
        this.GetUIElement(UIType.Panel, "Confirm Upgrades").gameObject.SetActive(show);
    }

    public void Initialize()
    {
        // Order matters: base interactable setup runs first, MainScheme builds the dictionary and
        // hides every element, then MoveNextScreen shows the first screen.
        this.InteractableElements();
        this.MainScheme();
        this.MoveNextScreen();
    }

    private void RefreshScreen()
    {
        // Each top-level element of the current screen is refreshed along with its whole subtree.
        for (int index = 0; index < this.mainElements[this.screenIndexCurrent].element.Length; ++index)
            this.RefreshUIMainElement(this.mainElements[this.screenIndexCurrent].element[index]);
    }

    private void RefreshUIMainElement(UIElement element)
    {
        // Passing true includes inactive children, so hidden panels are refreshed too.
        UIElement[] componentsInChildren = element.GetComponentsInChildren<UIElement>(true);
        if (componentsInChildren == null)
            return;
        for (int index = 0; index < componentsInChildren.Length; ++index)
            this.RefreshUIElement(componentsInChildren[index]);
    }

    private void RefreshUIElement(UIElement element)
    {
        switch (element.type)
        {
            case UIType.Label:
                this.RefreshUIElementLabel(element);
                break;
            case UIType.Button:
                this.RefreshUIElementButton(element);
                break;
            case UIType.Image:
                this.RefreshUIElementImage(element);
                break;
            case UIType.Panel:
                this.RefreshUIElementPanel(element);
                break;
            case UIType.Screen:
                this.RefreshUIElementScreen(element);
                break;
            case UIType.Overlay:
                this.RefreshUIElementOverlay(element);
                break;
            case UIType.Timer:
                this.RefreshUIElementTimer(element);
                break;
            case UIType.Canvas:
                this.RefreshUIElementCanvas(element);
                break;
        }
    }

    private void RefreshUIElementButton(UIElement element)
    {
        // Any button name containing "Upgrade" redraws that upgrade, and each Earn refresh starts
        // another availability check.
        if (element.elementName.IndexOf("Upgrade") >= 0)
            this.UpdateUpgradeButton(element.elementName);
        if (element.elementName == "Earn")
            this.StartCoroutine(this.CheckButtonEarnStatus());
    }

    private void RefreshUIElementCanvas(UIElement element)
    {
    }

    private void RefreshUIElementOverlay(UIElement element)
    {
    }

    private void RefreshUIElementImage(UIElement element)
    {
        // Every matching image redraws all parameter bars for Player.car, so each bar image in the
        // subtree triggers a full redraw.
        if (element.elementName.IndexOf("Possible") >= 0)
            this.VizualizeCharacteristicCurrent(Managers.Instance.Player.car);
        else
        if (element.elementName.IndexOf("Current") >= 0)
            this.VizualizeCharacteristicSaved(Managers.Instance.Player.car);
    }

    private void RefreshUIElementLabel(UIElement element)
    {
        switch (element.elementName)
        {
            case "Garage Car Model":
                this.UpdateCarModel();
                break;
            case "Money Current":
                this.UpdateCash();
                break;
        }
    }

    private void RefreshUIElementPanel(UIElement element)
    {
        if (element.elementName != "Confirm Upgrades")
            return;
        // The confirm panel stays visible exactly when unconfirmed upgrades exist.
        if (Managers.Instance.Player.UpgradeChanged())
            this.ShowConfirmPanel();
        else
            this.HideConfirmPanel();
    }

    private void RefreshUIElementScreen(UIElement element)
    {
        if (element.elementName == "Menu Levels")
            this.UpdateLevels();
        if (element.elementName == "Garage")
            this.HideConfirmPanel();
        if (element.elementName != "Daily Challenge")
            return;
        // The daily challenge loop never ends by itself. It stops when StopAllCoroutines runs on
        // the next screen change.
        this.StartCoroutine(this.UpdateDailyChallenge());
    }

    private void RefreshUIElementTimer(UIElement element)
    {
    }

    private void MainScheme()
    {
        // A first run starts at 0, so the first screen shown is key 1. Otherwise it starts at 1
        // and the first screen shown is key 2.
        this.screenIndexCurrent = !Managers.Instance.Game.FirstRun ? 1 : 0;
        this.mainElements = new Dictionary<int, UIMainElement>();
        foreach (UIElementOrder uiElementOrder in this.mainScheme)
        {
            this.mainElements.Add(uiElementOrder.order, uiElementOrder.group);
            foreach (UIElement uiElement in uiElementOrder.group.element)
                uiElement.gameObject.SetActive(false);
        }
    }

    private void UpdateLevels()
    {
        // Buttons whose names contain "Level" are taken in the order returned. Each must be a
        // UIToggle, or the cast throws.
        UIElement[] levelButtons = this.GetUIElementContainString(UIType.Button, "Level");
        UIToggle[] levelToggles = new UIToggle[levelButtons.Length];
        for (int index = 0; index < levelButtons.Length; ++index)
            levelToggles[index] = (UIToggle) levelButtons[index];
        int levelMax = Managers.Instance.Game.levelMax;
        // The first levelMax buttons are unlocked and the rest locked. For example, levelMax 3
        // with 10 buttons unlocks indexes 0–2 and locks 3–9.
        for (int index = 0; index < levelMax; ++index)
        {
            levelToggles[index].GetComponent<Button>().interactable = true;
            levelToggles[index].TurnOn("Level Unlocked");
        }
        for (int index = levelMax; index < levelButtons.Length; ++index)
        {
            levelToggles[index].GetComponent<Button>().interactable = false;
            levelToggles[index].TurnOn("Level Locked");
        }
    }

    public void UpdateCash()
    {
        this.GetUIElement(UIType.Label, "Money Current").GetComponent<Text>().text = Managers.Instance.Economy.money.ToString();
    }

    private IEnumerator UpdateDailyChallenge()
    {
        UIToggle dailyChallenge = (UIToggle) this.GetUIElement(UIType.Panel, "Daily Challenge");
        UIToggle button = (UIToggle) this.GetUIElement(UIType.Button, "Button Daily Challenge");
        WaitForSeconds wfs = new WaitForSeconds(1f);
        Text text = this.GetUIElement(UIType.Label, "Timer Daily Challenge").GetComponent<Text>();
        // Once a second the loop re-reads availability, switching between the offer text and the
        // countdown.
        while (true)
        {
            if (Managers.Instance.Game.AvailableDayChall)
            {
                dailyChallenge.TurnOn("Not Win Yet");
                button.TurnOn("Play");
                // The bot's name key is one-based, so nameIndex 0 reads the phrase "botname1".
                this.GetUIElement(UIType.Label, "Daily Challenge Not Win Yet").GetComponent<Text>().text = string.Format(LocalePhrase("winbotnameforcash"), LocalePhrase("botname" + (Managers.Instance.Game.dailyChallenge.nameIndex + 1).ToString()), Managers.Instance.Game.dailyChallenge.model, Managers.Instance.Game.dailyChallenge.reward);
                button.GetComponent<Button>().interactable = true;
            }
            else
            {
                dailyChallenge.TurnOn("Win");
                button.TurnOn("Timer");
                this.GetUIElement(UIType.Label, "Daily Challenge Win").GetComponent<Text>().text = LocalePhrase("dailyChallengeWin");
                button.GetComponent<Button>().interactable = false;
                // The countdown is formatted as hh:mm:ss, so 1 h 2 m 3 s shows as "01:02:03".
                text.text = string.Format("{0:D2}:{1:D2}:{2:D2}", Managers.Instance.Game.RestTimeToChallenge().Hours, Managers.Instance.Game.RestTimeToChallenge().Minutes, Managers.Instance.Game.RestTimeToChallenge().Seconds);
            }
            yield return wfs;
        }
    }

    private void UpdateUpgradeButton(string upgrade)
    {
        UIElement button = this.GetUIElement(UIType.Button, upgrade);
        EconomyAction action = Managers.Instance.Economy.GetAction(upgrade + " " + Managers.Instance.Player.car);
        // An upgrade is maxed when its level equals upgradesCount. It then shows "Level Max" and
        // is disabled.
        if (action.level == Managers.Instance.Player.upgradesCount)
        {
            this.ActiveChildUIElement(button, UIType.Panel, "Level Up", false);
            this.ActiveChildUIElement(button, UIType.Panel, "Level Max", true);
            button.GetComponent<Button>().interactable = false;
        }
        else
        {
            button.GetComponent<Button>().interactable = true;
            this.ActiveChildUIElement(button, UIType.Panel, "Level Max", false);
            UIElement levelUp = this.FindChildUIElement(button, UIType.Panel, "Level Up");
            levelUp.gameObject.SetActive(true);
            Text price = this.FindChildUIElement(levelUp, UIType.Label, upgrade).GetComponent<Text>();
            // The price is the sum for the current level. With level 2 of 5, sums[2] is shown.
            price.text = action.sums[action.level].ToString();
        }
    }

    public void UpdateButtonBuy(string text)
    {
        // The text is searched in inactive children too, so it updates even while the label is
        // hidden.
        this.GetUIElement(UIType.Button, "Car Selection").GetComponentInChildren<Text>(true).text = text;
    }

    public void UpdateCarModel()
    {
        this.GetUIElement(UIType.Label, "Garage Car Model").GetComponentInChildren<Text>().text = this.carModel;
    }

    private void OnButtonActivated(string buttoName, GameObject obj)
    {
        switch (buttoName)
        {
            case "Earn":
                break;
            case "Gift":
                // When the gift button becomes active its countdown starts, and the handle is
                // stored for stopping later.
                this.giftStatusRoutine = this.StartCoroutine(this.CheckButtonGiftStatus(obj));
                break;
        }
    }

    private void OnButtonDeactivated(string buttoName, GameObject obj)
    {
        switch (buttoName)
        {
            case "Earn":
                break;
            case "Gift":
                if (this.giftStatusRoutine != null)
                    this.StopCoroutine(this.giftStatusRoutine);
                break;
        }
    }

    /// <summary>
    /// The button is made interactable once a rewarded video is available.
    /// </summary>
    private IEnumerator CheckButtonEarnStatus()
    {
        Button ButtonEarn = this.GetUIElement(UIType.Button, "Earn").GetComponent<Button>();
        Text TextEarn = this.GetUIElement(UIType.Label, "Earn").GetComponent<Text>();
        // The label shows the reward as "+sum" before the button is disabled.
        TextEarn.text = "+" + Managers.Instance.Economy.GetActionSum("Earn from Rewarded Video").ToString();
        ButtonEarn.interactable = false;
        WaitForSeconds wfs = new WaitForSeconds(1f);
        // One WaitForSeconds is reused, and the ads manager is polled once a second.
        while (!Managers.Instance.Ads.AvailalbleRewardedVideo)
            yield return wfs;
        ButtonEarn.interactable = true;
    }

    private IEnumerator CheckButtonGiftStatus(GameObject obj)
    {
        string ecValue = "Everyday Gift";
        // Children are searched including inactive ones. Each First call throws if its panel,
        // timer or label is missing.
        UIElement[] elements = obj.GetComponentsInChildren<UIElement>(true);
        GameObject panelTimer = elements.First(x => x.type == UIType.Panel && x.elementName == "Timer Gift").gameObject;
        GameObject PanelGift = elements.First(x => x.type == UIType.Panel && x.elementName == "Gift").gameObject;
        panelTimer.SetActive(false);
        PanelGift.SetActive(false);
        Text textTimer = elements.First(x => x.type == UIType.Timer).GetComponent<Text>();
        Text textGift = elements.First(x => x.type == UIType.Label).GetComponent<Text>();
        Button buttonGift = obj.GetComponent<Button>();
        // The button stays disabled for the whole countdown. If the rest time is already zero or
        // less, the loop is skipped and the gift shows at once.
        buttonGift.interactable = false;
        TimeSpan restTime = Managers.Instance.Economy.restTimeToEconomicValue(ecValue);
        while (restTime > TimeSpan.Zero)
        {
            panelTimer.SetActive(true);
            // Hours is only the hour component, so a span of a day or more shows just the
            // remaining hours, minutes and seconds.
            textTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", restTime.Hours, restTime.Minutes, restTime.Seconds);
            yield return new WaitForSeconds(1f);
            restTime = Managers.Instance.Economy.restTimeToEconomicValue(ecValue);
        }
        panelTimer.SetActive(false);
        PanelGift.SetActive(true);
        // The gift panel shows the sum as "+sum" and the button is enabled again.
        textGift.text = "+" + Managers.Instance.Economy.GetActionSum("Everyday Gift").ToString();
        buttonGift.interactable = true;
    }

    public void PopUp(bool enable, string newText)
    {
        UIElement uiElement = this.FindOverlayByName("Pop Up");
        // Without a "Pop Up" overlay nothing happens.
        if (uiElement == null)
            return;
        uiElement.gameObject.SetActive(enable);
        // Hiding returns before the button events and text update, so those run only when showing.
        if (!enable)
            return;
        this.BaseButtonEvents();
        uiElement.GetComponentInChildren<Text>().text = newText;
    }

    private void MoveNextScreen()
    {
        // The move is refused past the last key. For example, with 3 screens at index 3, 3 + 1 > 3
        // returns.
        if (this.screenIndexCurrent + 1 > this.mainElements.Keys.Count)
            return;
        // This stops the daily challenge loop, the gift countdown and the Earn checks from the old
        // screen.
        this.StopAllCoroutines();
        // Index 0 means no screen is shown yet, so there is nothing to hide.
        if (this.screenIndexCurrent > 0)
        {
            for (int index = 0; index < this.mainElements[this.screenIndexCurrent].element.Length; ++index)
                this.mainElements[this.screenIndexCurrent].element[index].gameObject.SetActive(false);
        }
        ++this.screenIndexCurrent;
        for (int index = 0; index < this.mainElements[this.screenIndexCurrent].element.Length; ++index)
            this.mainElements[this.screenIndexCurrent].element[index].gameObject.SetActive(true);
        this.SetStateFromUIElement(this.mainElements[this.screenIndexCurrent].elementNameMain);
        this.RefreshScreen();
        this.UpdateCash();
        // RateUs runs only on arriving at screen 2, which is the first screen shown on a run that
        // is not the first.
        if (this.screenIndexCurrent != 2)
            return;
        this.RateUs();
    }

    private void MovePreviousScreen()
    {
        // Index 1 is the lowest screen reachable backwards. From 2 the move goes to 1, and from 1
        // it returns.
        if (this.screenIndexCurrent - 1 <= 0)
            return;
        this.StopAllCoroutines();
        for (int index = 0; index < this.mainElements[this.screenIndexCurrent].element.Length; ++index)
            this.mainElements[this.screenIndexCurrent].element[index].gameObject.SetActive(false);
        --this.screenIndexCurrent;
        for (int index = 0; index < this.mainElements[this.screenIndexCurrent].element.Length; ++index)
            this.mainElements[this.screenIndexCurrent].element[index].gameObject.SetActive(true);
        this.SetStateFromUIElement(this.mainElements[this.screenIndexCurrent].elementNameMain);
        this.RefreshScreen();
        this.UpdateCash();
    }

    private void SetStateFromUIElement(string uiElementName)
    {
        // Names not listed here leave the game state unchanged.
        switch (uiElementName)
        {
            case "Credits":
                Managers.Instance.Game.SetGameState(GameStates.MenuCredits);
                break;
            case "Garage":
                Managers.Instance.Game.SetGameState(GameStates.MenuGarage);
                break;
            case "Levels":
                Managers.Instance.Game.SetGameState(GameStates.MenuSelectLevel);
                break;
            case "Mode":
                Managers.Instance.Game.SetGameState(GameStates.MenuSelectMode);
                break;
            case "Settings":
                Managers.Instance.Game.SetGameState(GameStates.MenuSettings);
                break;
            case "Start":
                Managers.Instance.Game.SetGameState(GameStates.MenuMain);
                break;
        }
    }
}
