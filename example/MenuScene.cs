using System.Collections.Generic;
using System.Linq;
using Animals;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// Builds the "menu" scene: progress, regime and level choice, the garage, upgrades, shop and links.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        var playerData = Obj("PlayerData").AddComponent<PlayerData>();
        var tap = Obj("TapSound").AddComponent<TapSound>();
        tap.audioSource = tap.gameObject.AddComponent<AudioSource>();
        tap.tap = new AudioClip { name = "tap" };
        tap.buy = new AudioClip { name = "buy" };
        tap.upgrade = new AudioClip { name = "upgrade" };
        var mainCamera = Obj("MainCamera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        // Starts inactive. GarageMenu gets both this camera and the main one.
        var garageCamera = Obj("GarageCamera", null, false);
        garageCamera.AddComponent<Camera>();

        var menuController = Obj("MenuController").AddComponent<MenuController>();
        var canvas = Obj("Canvas");
        var background = Obj("Background", canvas);
        var loading = Label("Loading", canvas, "LOADING...", false).gameObject;

        // The message popup that PlayerData fills on start.
        var message = Obj("Message", canvas);
        var messagePanel = Obj("Panel", message);
        var popup = Popup(message, true, "Message");
        var showExact = message.AddComponent<ShowExactMessage>();
        showExact.textToChange = Label("Text", messagePanel);
        Btn("Close", messagePanel, popup.Close);
        playerData.showExact = showExact;

        // Regime, scene and level choice.
        var menu = Obj("Menu", canvas);
        var levels = Obj("Levels", canvas, false);
        Btn("Story", menu, menuController.SetGameRegimeStory);
        Btn("Career", menu, menuController.SetGameRegimeCareer);
        // Shows the level list, then passes "game", the scene name that GameScene builds.
        Btn("Game", menu, () =>
        {
            levels.SetActive(true);
            menuController.OnSceneChonsen("game");
        });
        // Slot i holds the button for level i + 1.
        var buttons = new Button[PlayerData.allLevelCount];
        for (int i = 0; i < buttons.Length; i++)
        {
            // A copy for each iteration, so each listener loads its own level rather than the loop
            // variable's final value.
            int level = i + 1;
            buttons[i] = Btn("Level" + level, levels, null);
            buttons[i].onClick.AddListener(() =>
            {
                menuController.LoadLevel(level);
                menuController.OnLevelButtonClick();
            });
            buttons[i].gameObject.AddComponent<Image>();
            Label("Number", buttons[i].gameObject, level.ToString());
            Obj("Lock", buttons[i].gameObject).AddComponent<Image>();
        }
        Btn("Back", levels, () => levels.SetActive(false));

        var urls = menu.AddComponent<URLButton>();
        Btn("RateUs", menu, urls.RateUs);
        Btn("MoreGames", menu, urls.FreeGamesBtn);
        var link = Obj("Link", menu).AddComponent<OpenUrl>();
        link.link = "https://example.com/truck-driver-news";
        Btn("Link", menu, link.OpenLink);

        // The garage.
        var garage = Obj("Garage", canvas, false);
        var gm = garage.AddComponent<GarageMenu>();
        gm.gold = Obj("Gold", garage);
        gm.MoneyText = Label("Money", gm.gold);
        gm.CostText = Label("Cost", garage);
        gm.EngineText = Label("Engine", garage);
        gm.BreaksText = Label("Breaks", garage);
        gm.TiresText = Label("Tires", garage);
        gm.InfoText = Label("Info", garage, "Story cars are given by the level");
        gm.LeftButton = Btn("Left", garage, () => gm.ClickButtonArrow(0));
        gm.RightButton = Btn("Right", garage, () => gm.ClickButtonArrow(1));
        var buy = Btn("Buy", garage, gm.ClickButtonBuy);
        // These fields are set by name through Set, so the strings must match the GarageMenu field
        // names.
        Set(gm, "buyButton", buy);
        Set(gm, "buyButtonCostText", Label("Cost", buy.gameObject));
        Set(gm, "buyButtonCoinImage", Obj("Coin", buy.gameObject).AddComponent<Image>());
        gm.cheatButton = Btn("Cheat", garage, gm.ClickButtonCheat).gameObject;
        gm.CameraGameObject = garageCamera;
        gm.MainCamera = mainCamera;
        gm.bg = background;
        gm.par1 = Obj("Par1", garage);
        gm.par2 = Obj("Par2", garage);
        gm.par3 = Obj("Par3", garage);
        var models = Obj("GarageCars");
        // Model1 to Model7 sit at indices 0 to 6. Brakes, Tires and Clearance each hold seven
        // values in the same order, so Model7 gets 90, 80 and 70.
        gm.CarList = Enumerable.Range(1, 7).Select(i => Obj("Model" + i, models)).ToList();
        gm.Brakes = new List<int> { 50, 60, 70, 80, 55, 65, 90 };
        gm.Tires = new List<int> { 40, 50, 60, 70, 45, 55, 80 };
        gm.Clearance = new List<int> { 30, 40, 50, 60, 35, 45, 70 };
        var steering = Obj("Steering", garage);
        for (int i = 1; i <= 3; i++)
        {
            // A copy for each iteration, as with the level buttons.
            int type = i;
            Btn(i.ToString(), steering, () => PlayerData.instance.SetSteeringType(type));
        }
        steering.AddComponent<RenameChildes>().buttonText = "Steering";

        // The upgrade screen in place of the garage, and the shop in place of the upgrade screen.
        var upgrades = Obj("Upgrades", canvas, false);
        var uc = upgrades.AddComponent<UpgradeController>();
        uc.menu = menuController;
        // Both screens get the same seven labels by field name, so UpgradeController and
        // UpgradeController2 must both declare these fields.
        PriceTexts(uc);
        uc.engineButton = Btn("Engine", upgrades, uc.UpgradeEngine);
        uc.breaksButton = Btn("Brakes", upgrades, uc.UpgradeBreaks);
        uc.towButton = Btn("Steering", upgrades, uc.UpgradeSteering);
        uc.go = Btn("Go", upgrades, menuController.StartGame);
        uc.missionButton = Btn("Mission", upgrades, () => upgrades.SetActive(false)).gameObject;
        uc.garageButton = Btn("Garage", upgrades, () => { upgrades.SetActive(false); garage.SetActive(true); }).gameObject;
        uc.garageCamera = garageCamera;
        // Upgrades replaces the garage, the shop replaces Upgrades, and closing the shop brings
        // Upgrades back.
        gm.UpgradeButton = Btn("Upgrade", garage, () => { garage.SetActive(false); upgrades.SetActive(true); });
        gm.EarnButton = Btn("Earn", garage, () => garage.SetActive(false));
        Btn("Back", garage, () => garage.SetActive(false));

        var shop = Obj("Shop", canvas, false);
        var shopController = shop.AddComponent<UpgradeController2>();
        PriceTexts(shopController);
        shopController.engineButton = Btn("Engine", shop, shopController.UpgradeEngine);
        shopController.breaksButton = Btn("Brakes", shop, shopController.UpgradeBreaks);
        shopController.towButton = Btn("Steering", shop, shopController.UpgradeSteering);
        Btn("Close", shop, () => { shop.SetActive(false); upgrades.SetActive(true); });
        Btn("Shop", upgrades, () => { upgrades.SetActive(false); shop.SetActive(true); });

        menuController.lvl_buttons = buttons;
        menuController.levelsContainer = levels;
        menuController.lvl_opened = new Sprite { name = "opened" };
        menuController.lvl_completed = new Sprite { name = "completed" };
        menuController.lvl_blocked = new Sprite { name = "blocked" };
        menuController.garage = garage;
        menuController.garageUI = new[] { gm.LeftButton.gameObject, gm.RightButton.gameObject, gm.par1, gm.par2, gm.par3, gm.gold };
        menuController.gm = gm;
        menuController.loading = loading;
        // Range(1, n) yields levels 1 to n, so element i is the story car of level i + 1. This
        // matches the story task order in GameScene, which takes carType from the same
        // Levels.StoryCar.
        Set(menuController, "storyModeCarTypes", Enumerable.Range(1, PlayerData.allLevelCount).Select(Levels.StoryCar).ToArray());
    }

    /// <summary>
    /// The texts that the upgrade screen and the shop both have: money, and each upgrade's price
    /// and level.
    /// </summary>
    static void PriceTexts(MonoBehaviour screen)
    {
        // Pairs of a field name and a label name. Each label becomes a child of the screen's own
        // object.
        var texts = new[]
        {
            ("moneyText", "Money"), ("engineText", "EnginePrice"), ("breaksText", "BrakesPrice"), ("steerText", "SteerPrice"),
            ("engineLevelText", "EngineLevel"), ("breaksLevelText", "BrakesLevel"), ("steerLevelText", "SteerLevel")
        };
        foreach (var (field, name) in texts)
            Set(screen, field, Label(name, screen.gameObject));
    }
}
