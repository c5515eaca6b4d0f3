// The host's part: builds the objects that the game's scene holds, with the game's own classes
// wired as the scene wires them, and the prefabs it instantiates. Sprites, clips and colours are
// blank placeholders with a name.
using System;
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build creates the whole object tree once. Afterwards Program and the tests reach the game
/// through these fields, through Press for buttons, Put for drags and ActivePanels for what is
/// open.
/// </summary>
public class Scene
{
    public Core core;
    public Generator generator;
    public URLController urlController;
    public FigureGroup[] groups;
    public UpdateSoundSwitchButton soundButton;
    /// <summary>
    /// Holds each button in creation order with its click action. Names repeat across panels
    /// (retry, menu, store, ad, close, removead), which is why Press also checks the parent panel.
    /// </summary>
    public readonly List<KeyValuePair<GameObject, Action>> buttons = new List<KeyValuePair<GameObject, Action>>();

    GameObject root;
    /// <summary>
    /// Templates the game instantiates live under this object, which is never activated. The
    /// templates stay inactive in the hierarchy, and only their copies take part.
    /// </summary>
    GameObject prefabs;

    public static Scene Build()
    {
        Scene s = new Scene();
        s.Create();
        return s;
    }

    static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// A child's activeInHierarchy depends on its parent as well as on its own flag, so nothing
    /// under root is active until Create activates root.
    /// </summary>
    GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Order matters here. core.listPayId must exist before CreateCanvas makes one store button per
    /// pack. CreateGenerator must run before CreateCanvas, because the rotate button binds
    /// generator.RotateFigure and needs generator set.
    /// </summary>
    void Create()
    {
        // Built inactive, so that every Awake runs once the inspector values are set.
        root = new GameObject("Scene");
        root.SetActive(false);
        prefabs = new GameObject("Prefabs");
        // prefabs is switched off as soon as it exists, before any template is added under it.
        prefabs.SetActive(false);
        Add<Camera>(Child(root, "Main Camera"));

        GameObject controllers = Child(root, "Controllers");
        GraphicsResources gr = Add<GraphicsResources>(controllers);
        gr.color_sprite_grey = Sprite("stone"); gr.color_sprite_green = Sprite("green"); gr.color_sprite_purple = Sprite("purple");
        gr.color_sprite_yellow = Sprite("yellow"); gr.color_sprite_pink = Sprite("pink"); gr.color_sprite_red = Sprite("red");
        gr.color_sprite_blue = Sprite("blue"); gr.color_sprite_cayan = Sprite("cyan");
        gr.color_small_sprite_grey = Sprite("small_stone"); gr.color_small_sprite_green = Sprite("small_green"); gr.color_small_sprite_purple = Sprite("small_purple");
        gr.color_small_sprite_yellow = Sprite("small_yellow"); gr.color_small_sprite_pink = Sprite("small_pink"); gr.color_small_sprite_red = Sprite("small_red");
        gr.color_small_sprite_blue = Sprite("small_blue"); gr.color_small_sprite_cayan = Sprite("small_cyan");
        gr.lamp = Sprite("lamp");
        gr.color_green = new Color(0.3f, 0.8f, 0.3f, 1f); gr.color_purple = new Color(0.6f, 0.3f, 0.8f, 1f); gr.color_yellow = new Color(0.9f, 0.8f, 0.2f, 1f);
        gr.color_pink = new Color(0.9f, 0.5f, 0.7f, 1f); gr.color_red = new Color(0.9f, 0.2f, 0.2f, 1f); gr.color_blue = new Color(0.2f, 0.4f, 0.9f, 1f);
        gr.color_cayan = new Color(0.2f, 0.8f, 0.9f, 1f);

        Add<SaveManager>(controllers);
        SoundController sc = Add<SoundController>(controllers);
        sc.source = Add<AudioSource>(Child(controllers, "Source"));
        sc.source_putin = Add<AudioSource>(Child(controllers, "SourcePutIn"));
        sc.list_explosion_clips = new List<AudioClip> { Clip("explosion") };
        sc.figure_put_clip = Clip("figure_put"); sc.figure_take_clip = Clip("figure_take"); sc.gameover_clip = Clip("gameover");
        sc.menu_clip = Clip("menu_click"); sc.rotate_clip = Clip("rotate"); sc.line_expl_clip = Clip("line_explosion");
        sc.show_lamp = Clip("show_lamp"); sc.firework = Clip("firework");

        urlController = Add<URLController>(controllers);
        // The like test expects this identifier at the end of the store link it opens.
        urlController.application_id = Application.identifier;
        urlController.os_type = "android";
        urlController.accaunt_type = "examplestudio";
        Add<GoogleAdMobManager>(controllers);
        Add<Purchaser>(controllers);

        core = Add<Core>(controllers);
        // bayRotate -1 is the unlimited pack. Buying it stores -1 as Rotations, which the play
        // screen shows as unlimited.
        core.listPayId = new List<BuyData>
        {
            new BuyData { bayRotate = 10, id_Pay = "rotations_10" },
            new BuyData { bayRotate = 50, id_Pay = "rotations_50" },
            new BuyData { bayRotate = -1, id_Pay = "rotations_unlimited" }
        };
        CreateGenerator();
        CreateCanvas();
        root.SetActive(true);
    }

    void CreateGenerator()
    {
        GameObject go = Child(root, "Generator");
        generator = Add<Generator>(go);

        // Board cell: its sprite, the stone's shadow parts, the explosion, a collider on layer 8.
        GameObject cell = Child(prefabs, "Cell");
        cell.layer = 8;
        Node node = Add<Node>(cell);
        node.rend = Add<SpriteRenderer>(cell);
        ShadowNode shadow = Add<ShadowNode>(cell);
        // Reflection gives each public SpriteRenderer field of ShadowNode its own child renderer
        // named after the field, such as top_center, which the bark beetle test reads.
        foreach (System.Reflection.FieldInfo f in typeof(ShadowNode).GetFields())
        {
            if (f.FieldType == typeof(SpriteRenderer)) f.SetValue(shadow, Add<SpriteRenderer>(Child(cell, f.Name)));
        }
        AnimationNodeExplosion expl = Add<AnimationNodeExplosion>(cell);
        expl.animCurvePutIn = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.2f), new Keyframe(1f, 0f));
        expl.currentNode = node;
        expl.lenghtAnim = 1f;
        // The collider's side matches the 0.4685 cell pitch that Put uses to aim at cells.
        Add<BoxCollider2D>(cell).size = new Vector2(0.4685f, 0.4685f);
        generator.node_instance = cell;

        GameObject lamp = Child(prefabs, "LampBonus");
        Add<SpriteRenderer>(lamp).sprite = Sprite("lamp");
        generator.lampBonusObject = lamp;

        GameObject popup = Child(prefabs, "ScoreText");
        Add<TextMesh>(popup);
        Add<MeshRenderer>(popup);
        SortLayerText sort = Add<SortLayerText>(popup);
        sort.sortingLayerName = "UI";
        sort.sortingOrder = 10;
        // The popup's alpha holds at 1 up to key time 12 and falls to 0 at 13.5. Program.Popups
        // stops listing it once alpha is 0.01 or less.
        Add<ArrowAlphaEffect>(popup).moveCurveA = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(12f, 1f), new Keyframe(13.5f, 0f));
        generator.scoreTextMeshObject = popup;

        generator.effect_lampBonus_shleif = Effect("LampTrail");
        generator.effect_lampBonus_expl = Effect("LampExplosion");
        generator.effect_lampBonus_putin = Effect("LampPutIn");
        generator.effect_wall_expl = Effect("StoneExplosion");
        generator.effect_putin_expl = Effect("PutInExplosion");

        // Three tray slots under the board, each with a pool big enough for the largest shape.
        groups = new FigureGroup[3];
        // Tray x positions for the left, bottom and right slots, 1.6 apart.
        float[] slots = { -1.6f, 0f, 1.6f };
        for (int g = 0; g < 3; g++)
        {
            GameObject fg = Child(root, "FigureGroup" + g);
            Add<BoxCollider2D>(fg);
            FigureGroup group = Add<FigureGroup>(fg);
            // A slot rests at y -3.6 while it offers a piece and sits at y -8 when hidden, and it
            // starts hidden. A refused drag returns the piece to initPosition, which the placement
            // test checks.
            group.initPosition = new Vector3(slots[g], -3.6f, 0f);
            group.hidePosition = new Vector3(slots[g], -8f, 0f);
            fg.transform.position = group.hidePosition;
            for (int i = 0; i < 9; i++)
            {
                GameObject el = Child(fg, "Element" + i, false);
                Node n = Add<Node>(el);
                n.rend = Add<SpriteRenderer>(el);
                n.sp_fishka_fake = Add<SpriteRenderer>(Child(el, "Chip"));
                // The chip starts fully transparent.
                n.sp_fishka_fake.color = new Color(1f, 1f, 1f, 0f);
                AnimationFigurePut put = Add<AnimationFigurePut>(el);
                put.animCurvePutIn = new AnimationCurve(new Keyframe(0f, 0.7f), new Keyframe(0.5f, 0.9f), new Keyframe(1f, 0.7f));
                put.lenghtAnim = 1f;
                group.listBufferElements.Add(el.transform);
            }
            groups[g] = group;
        }
        // The order L, B, R matches the groups' indices, which Program.Tray labels and Put's slot
        // number selects.
        generator.figure_group_left = groups[0];
        generator.figure_group_bottom = groups[1];
        generator.figure_group_right = groups[2];
    }

    /// <summary>
    /// Each effect template carries a half-second particle system and FXAutoDestroy. The button
    /// test sees a copy gone after one second of waiting.
    /// </summary>
    GameObject Effect(string name)
    {
        GameObject fx = Child(prefabs, name);
        Add<ParticleSystem>(fx).duration = 0.5f;
        Add<FXAutoDestroy>(fx);
        return fx;
    }

    /// <summary>
    /// Every canvas object also carries a RectTransform.
    /// </summary>
    GameObject UI(GameObject parent, string name, bool active = true)
    {
        GameObject go = Child(parent, name, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    Text Label(GameObject parent, string name)
    {
        return Add<Text>(UI(parent, name));
    }

    // A scene button: ButtonSize on it, and what its click calls.
    GameObject Button(GameObject parent, string name, Action click)
    {
        GameObject go = UI(parent, name);
        Add<ButtonSize>(go);
        // The GameObject name is the key Press matches against the typed command.
        buttons.Add(new KeyValuePair<GameObject, Action>(go, click));
        return go;
    }

    /// <summary>
    /// Only the Menu panel starts active. ModeGame, Play, GameOver, Rotation and Store are created
    /// hidden, and the fader starts fully transparent.
    /// </summary>
    void CreateCanvas()
    {
        GameObject canvas = UI(root, "Canvas");
        Menu_Panel menu = Add<Menu_Panel>(UI(canvas, "Menu"));
        core.Menu_panel = menu;
        core.mn_best_score_txt = Label(menu.gameObject, "BestScore");
        menu.listButtons.Add(Button(menu.gameObject, "play", core.GameMode_btn));
        menu.listButtons.Add(Button(menu.gameObject, "store", core.StoreOpen));
        menu.listButtons.Add(Button(menu.gameObject, "removead", core.RemoveAd_btn));
        menu.listButtons.Add(Button(menu.gameObject, "like", core.Like_btn));
        menu.listButtons.Add(Button(menu.gameObject, "more", core.MoreGame_btn));
        menu.listButtons.Add(Button(menu.gameObject, "share", core.SocialShare_btn));
        // The lambda reads soundButton only when clicked, so it works although soundButton is
        // assigned a few lines below. Switching comes first so UpdateButton shows the new state.
        GameObject sound = Button(menu.gameObject, "sound", () =>
        {
            SoundController.GetInstance().SoundSwitch();
            soundButton.UpdateButton();
        });
        menu.listButtons.Add(sound);
        soundButton = Add<UpdateSoundSwitchButton>(sound);
        soundButton.spr = Add<SpriteRenderer>(sound);
        soundButton.SoundON = Sprite("sound_on");
        soundButton.SoundOFF = Sprite("sound_off");

        ModeGame_Panel mode = Add<ModeGame_Panel>(UI(canvas, "ModeGame", false));
        core.ModeGame_panel = mode;
        // Mode 0 is classic and 1 is bark beetle, matching the BestScore_0 and BestScore_1 keys
        // the tests use.
        Button(mode.gameObject, "classic", () => core.Play_btn(0));
        Button(mode.gameObject, "barkbeetle", () => core.Play_btn(1));

        Play_Panel play = Add<Play_Panel>(UI(canvas, "Play", false));
        core.Play_panel = play;
        core.gm_score_txt = Label(play.gameObject, "Score");
        core.gm_best_score_txt = Label(play.gameObject, "BestScore");
        core.rotate_count_txt = Label(play.gameObject, "RotateCount");
        // Infinity and Plus are bare objects. Program.Screen reads their active state to show
        // unlimited rotations or the [+] mark.
        core.infinity_simbol = UI(play.gameObject, "Infinity");
        core.plus_simbol = UI(play.gameObject, "Plus");
        Button(play.gameObject, "rotate", generator.RotateFigure);
        Button(play.gameObject, "retry", core.Retry_btn);
        Button(play.gameObject, "menu", core.BackToMenu_btn);

        GameOver_Panel over = Add<GameOver_Panel>(UI(canvas, "GameOver", false));
        core.GameOver_panel = over;
        Button(over.gameObject, "retry", core.Retry_btn);
        Button(over.gameObject, "menu", core.BackToMenu_btn);

        Rotation_Panel rotation = Add<Rotation_Panel>(UI(canvas, "Rotation", false));
        core.Rotate_panel = rotation;
        Button(rotation.gameObject, "store", core.StoreOpen);
        Button(rotation.gameObject, "ad", core.Rating_btn);
        // Close on the rotation panel only hides it, without any call into core.
        Button(rotation.gameObject, "close", () => rotation.gameObject.SetActive(false));

        Store_Panel store = Add<Store_Panel>(UI(canvas, "Store", false));
        core.Store_panel = store;
        foreach (BuyData pack in core.listPayId)
        {
            // The count is copied when the button is made, so each button passes its own pack
            // size. Their names become "buy 10", "buy 50" and "buy -1".
            int count = pack.bayRotate;
            Button(store.gameObject, "buy " + count, () => core.StoreBuy(count));
        }
        // The store's removead button is listed as a ghost element, and the store test expects it
        // active while the store is open.
        store.listGhostElements.Add(Button(store.gameObject, "removead", core.RemoveAd_btn));
        Button(store.gameObject, "ad", core.Rating_btn);
        Button(store.gameObject, "close", core.StoreClose);

        core.sp_fader = Add<Image>(UI(canvas, "Fader"));
        core.sp_fader.color = new Color(0f, 0f, 0f, 0f);
    }

    // Presses the button of that name on the topmost open panel: pointer down, click, pointer up.
    public bool Press(string name)
    {
        List<string> panels = ActivePanels();
        string top = panels[panels.Count - 1];
        foreach (KeyValuePair<GameObject, Action> b in buttons)
        {
            if (b.Key.name != name || !b.Key.activeInHierarchy || b.Key.transform.parent.gameObject.name != top) continue;
            // Pointer-down handlers such as ButtonSize run before the click and pointer-up
            // handlers after it. Only the first matching button is pressed.
            foreach (IPointerDownHandler h in b.Key.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
            b.Value();
            foreach (IPointerUpHandler h in b.Key.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
            return true;
        }
        return false;
    }

    // Drags a tray piece so that its anchor cell lands on cell x, y: press on the piece, move,
    // release, through the stand-in's input.
    public void Put(int slot, int x, int y)
    {
        // Cell centres are 0.4685 apart, starting from (-2.134, -2.371) at cell 0, 0. For example,
        // cell 9, 13 lies at (2.0825, 3.7195). The drag moves to one unit below that point.
        Vector3 cell = new Vector3(x * 0.4685f - 2.134f, y * 0.4685f - 2.371f, 0f);
        // Each pointer change is followed by one Step, so press, move and release fall on separate
        // frames.
        EngineStandIn.SetPointer(groups[slot].transform.position, true);
        EngineStandIn.Step();
        EngineStandIn.SetPointer(cell - new Vector3(0f, 1f, 0f), true);
        EngineStandIn.Step();
        EngineStandIn.SetPointer(cell - new Vector3(0f, 1f, 0f), false);
        EngineStandIn.Step();
    }

    /// <summary>
    /// Panels are listed in a fixed stacking order, not creation order, and Press treats the last
    /// as the one on top. ModeGame counts as above Play.
    /// </summary>
    public List<string> ActivePanels()
    {
        List<string> result = new List<string>();
        // Bottom to top: each later panel lies over the earlier ones.
        foreach (MonoBehaviour p in new MonoBehaviour[] { core.Menu_panel, core.Play_panel, core.ModeGame_panel, core.GameOver_panel, core.Rotate_panel, core.Store_panel })
        {
            if (p.gameObject.activeInHierarchy) result.Add(p.gameObject.name);
        }
        return result;
    }
}
