/*
 * Builds the whole object tree in code: the camera, button sound, ads, the UI root with three
 * screens and a popup, the game and level controllers with their task and checkpoint colliders,
 * the car with its gauge and camera, and three tagged trigger zones. Make creates and parents
 * objects and records the parentless ones in Roots for the show command. Set fills serialized
 * fields by reflection, and Screen makes a UIScreen that starts shown or hidden. Commands finds
 * many of these objects by name, so their names must stay as written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Builds the game's scene in code, as Unity loads it from the scene file
/// </summary>
public static class Scene
{
    /// <summary>
    /// The top objects of the scene built last
    /// </summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();
    /// <summary>
    /// A null parent makes the object a top object listed in Roots. Otherwise it is only parented,
    /// and Show reaches it through its parent. An inactive object still exists, but Find and Show
    /// skip it until it is activated.
    /// </summary>
    static GameObject Make(string name, GameObject parent, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(active);
        if (parent == null)
        {
            Roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }
    /// <summary>
    /// Makes the object as Make does, then adds one T and returns it. Build uses the returned
    /// component's gameObject wherever it needs the object itself.
    /// </summary>
    static T Make<T>(string name, GameObject parent, string tag = "Untagged", bool active = true) where T : Component
    {
        return Make(name, parent, tag, active).AddComponent<T>();
    }
    /// <summary>
    /// Sets a serialized field by its name, private or not, as Unity's scene loader does
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // Looks the field up on target's runtime type by exact name, so each string below must
        // match the script's field as spelled there. A name that matches no field makes GetField
        // return null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
    /// <summary>
    /// A hidden screen gets three settings together: visibility false, CanvasGroup alpha 0 and
    /// blocksRaycasts false. Commands.Hidden reads the last one to refuse clicks on the screen's
    /// buttons. A shown screen keeps alpha 1 and keeps blocking raycasts.
    /// </summary>
    static UIScreen Screen(GameObject ui, string name, UIScreenType id, bool shown)
    {
        var screen = Make<UIScreen>(name, ui);
        screen.screenID = id;
        if (!shown)
        {
            Set(screen, "visibility", false);
            screen.GetComponent<CanvasGroup>().alpha = 0;
            screen.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        return screen;
    }
    public static void Build()
    {
        // Only the list is emptied here. The old objects themselves are destroyed by Host.Clear,
        // which Commands' restart runs just before Build.
        Roots.Clear();
        Make<AudioSource>("MainCamera", null, "MainCamera");
        // GameConfiguration.PlayButtonSound looks this object up by the ButtonSound tag.
        Make<AudioSource>("ButtonSound", null, "ButtonSound");
        Make<AdsManager>("AdsManager", null);
        var ui = Make<UIManager>("UI", null).gameObject;

        var main = Screen(ui, "MainMenu", UIScreenType.MainMenu, true);
        var settingsButton = Make<Button>("SettingsButton", main.gameObject);
        // The pair links SettingsButton to the Settings screen id under the label Settings.
        main.ButtonToScreenList.Add(new NavigationPair { label = "Settings", button = settingsButton, screen = UIScreenType.Settings });
        var topBar = Make<UITopBar>("TopBar", main.gameObject);
        Set(topBar, "btn_Store", Make<Button>("StoreButton", topBar.gameObject));
        Set(topBar, "btn_FreeCash", Make<Button>("FreeCashButton", topBar.gameObject));
        Set(topBar, "txt_CashInHand", Make<Text>("CashText", topBar.gameObject));
        var particles = Make<ParticleSystem>("CashParticles", topBar.gameObject);
        particles.gameObject.AddComponent<AudioSource>();
        Set(topBar, "spendCurrenyParticles", particles);
        // topBar.InitCashInHand becomes a listener of the main menu's OnShow event, so it runs
        // each time that event is raised rather than here.
        main.OnShow.AddListener(topBar.InitCashInHand);

        // UISetting is added to the same object as the Settings UIScreen, so the one hidden screen
        // object carries both scripts.
        var settings = Screen(ui, "Settings", UIScreenType.Settings, false).gameObject.AddComponent<UISetting>();
        var soundButton = Make<Button>("SoundButton", settings.gameObject);
        // Gives the sound button an Image, whose sprite name and fill show prints. spr_On and
        // spr_Off below are sprites named SoundOn and SoundOff.
        soundButton.gameObject.AddComponent<Image>();
        Set(settings, "btn_Sound", soundButton);
        Set(settings, "btn_Done", Make<Button>("DoneButton", settings.gameObject));
        // consent is a public field, so it is assigned directly rather than through Set.
        settings.consent = Make<Button>("ConsentButton", settings.gameObject);
        Set(settings, "slider_Sensitivity", Make<Slider>("SensitivitySlider", settings.gameObject));
        Set(settings, "spr_On", new Sprite { name = "SoundOn" });
        Set(settings, "spr_Off", new Sprite { name = "SoundOff" });

        var store = Screen(ui, "Store", UIScreenType.Store, false).gameObject.AddComponent<UIStore>();
        Set(store, "inapps", new[]
        {
            new CashInApp { cash = 4000, inApp_SKU = "cp_1" },
            new CashInApp { cash = 10000, inApp_SKU = "cp_2" },
            new CashInApp { cash = 20000, inApp_SKU = "cp_3" }
        });
        Set(store, "btn_BasicBundle", Make<Button>("BasicBundleButton", store.gameObject));
        Set(store, "btn_ExculsieBundle", Make<Button>("ExclusiveBundleButton", store.gameObject));
        Set(store, "btn_PremiumBundle", Make<Button>("PremiumBundleButton", store.gameObject));
        Set(store, "btn_Back", Make<Button>("BackButton", store.gameObject));

        // The popup starts inactive, so Find cannot reach its buttons, and show prints nothing
        // beneath it, until UIPopup.Show activates it.
        var popup = Make<UIPopup>("Popup", ui, active: false);
        Set(popup, "txt_Title", Make<Text>("Title", popup.gameObject));
        Set(popup, "txt_Description", Make<Text>("Description", popup.gameObject));
        // Each popup button gets a child Text named Label, because UIPopup.Show writes the caption
        // through GetComponentInChildren<Text>. Because all three share that name, a Find for
        // Label returns only the first active one.
        var buttons = new[] { "PopupButton1", "PopupButton2", "PopupButton3" }.Select(n => Make<Button>(n, popup.gameObject)).ToArray();
        foreach (var button in buttons)
        {
            Make<Text>("Label", button.gameObject);
        }
        Set(popup, "buttons", buttons);
        // The markers follow UIPopupType's order (Info, Warning, Error), because UIPopup.Show
        // activates the marker whose index equals the type's value.
        Set(popup, "typeMarkers", new[] { "InfoMarker", "WarningMarker", "ErrorMarker" }.Select(n => Make(n, popup.gameObject)).ToArray());

        // GameController and LevelController set their static instance in Awake, which runs in the
        // frame Commands runs after Build, not during Build.
        var game = Make<GameController>("GameController", null);
        game.carCanvas = Make("CarCanvas", game.gameObject);
        game.getTaskPointsForCar = Make("TaskPoints", game.gameObject);
        for (int i = 1; i <= 3; i++)
        {
            // Three colliders tagged carTask, named Task1 to Task3, each carrying a GetIndex whose
            // index matches the number in its name.
            Make<Collider>("Task" + i, game.getTaskPointsForCar, "carTask").gameObject.AddComponent<GetIndex>().index = i;
        }
        game.TimeRemaining = Make<Text>("TimeRemaining", game.gameObject, active: false);
        // Both markers start hidden. CompleteObjective(1) activates Objective1 and
        // CompleteObjective(2) activates Objective2, since it indexes objective minus one.
        game.objectives = new[] { Make("Objective1", game.gameObject, active: false), Make("Objective2", game.gameObject, active: false) };
        game.missionCompleted = Make("MissionCompleted", game.gameObject, active: false);
        game.gameOver = Make("GameOver", game.gameObject, active: false);

        var level = Make<LevelController>("LevelController", null);
        // Task 1's route has three checkpoints tagged checkPoint, and task 2's route has two
        // tagged checkPoint2. All start inactive, so none can be found or entered until something
        // activates them.
        level.levelCheckPoints = new[] { 1, 2, 3 }.Select(i => Make<Collider>("Route1CheckPoint" + i, level.gameObject, "checkPoint", false).gameObject).ToArray();
        level.levelCheckPoints2 = new[] { 1, 2 }.Select(i => Make<Collider>("Route2CheckPoint" + i, level.gameObject, "checkPoint2", false).gameObject).ToArray();

        // The name Car is the one Commands uses to send trigger messages, so it reaches ParkingZ
        // and every other script added to this object.
        var car = Make<ParkingZ>("Car", null);
        car.gameObject.AddComponent<Rigidbody>();
        car.gameObject.AddComponent<Collider>();
        Set(car, "aud", car.gameObject.AddComponent<AudioSource>());
        Set(car, "clp", new AudioClip { name = "CheckPointSound" });
        car.shiftControls = car.gameObject.AddComponent<ShiftControlsZB>();
        car.park = Make<Image>("ParkGauge", car.gameObject, active: false);
        var description = Make("DescriptionPanel", car.gameObject, active: false);
        Set(car, "descriptionForCarImg", description);
        Set(car, "descriptionForCar", Make<Text>("DescriptionText", description));
        var carCamera = Make("CarCamera", car.gameObject);
        carCamera.transform.position = new Vector3(0, 2, -5);
        var anchor = Make("CarCamAnchor", car.gameObject);
        anchor.transform.position = new Vector3(0, 3, -7);
        Set(car, "carCam", carCamera);
        Set(car, "carCamPosition", anchor.transform);

        // Three top-level trigger zones tagged damage, slow and Parking. For example, enter
        // ParkingSpot calls OnTriggerEnter on the car's scripts with the ParkingSpot collider.
        Make<Collider>("Damage", null, "damage");
        Make<Collider>("SlowZone", null, "slow");
        Make<Collider>("ParkingSpot", null, "Parking");
    }
}
