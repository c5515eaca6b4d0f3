/*
 * Keeps a 10 by 14 board of Node objects and deals figures into three FigureGroup slots: left,
 * bottom and right. Awake registers the single instance and loads figure shapes from the "figures"
 * text resource into mapFigures. GenerateMap must run before any other board method, because it
 * creates the nodes that CalcShadowMap, ClearMap, the save restores and the fit tests all index
 * without null checks. When a caller passes completed rows and columns, RowOrLineComplete clears
 * and scores those cells. AnimateExplosion then frees them one at a time, and CheckToGameOver uses
 * the fit tests to choose between game over, a missing-rotations prompt, or carrying on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Enums;
using UnityEngine;

public class Generator : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated once per board cell by GenerateMap; it must carry a Node component, and
    /// AnimateExplosion also expects an AnimationNodeExplosion component on it.
    /// </summary>
    public GameObject node_instance;
    public GameObject lampBonusObject;
    /// <summary>
    /// Prefab for the "+score" popup; AnimateExplosion reads a TextMesh component from each copy.
    /// </summary>
    public GameObject scoreTextMeshObject;

    public GameObject effect_lampBonus_shleif;
    public GameObject effect_lampBonus_expl;
    public GameObject effect_lampBonus_putin;
    
    /// <summary>
    /// Effect spawned by AnimateExplosion over each locked cell as it is destroyed.
    /// </summary>
    public GameObject effect_wall_expl;
    public GameObject effect_putin_expl;
    /// <summary>
    /// The three figure slots. The fit tests, rotation and dealing methods always treat them
    /// together, in left, bottom, right order.
    /// </summary>
    public FigureGroup figure_group_left;
    public FigureGroup figure_group_bottom;
    public FigureGroup figure_group_right;
    /// <summary>
    /// Figures dealt in the current set. GenerateFigureInGame sets it to 3, while
    /// GenerateReservFigure adds one per restored figure without resetting it first.
    /// </summary>
    public int count_figure_candidate = 0;
    public ColorTypeGame currentColorTypeGame;

    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has awoken.
    /// </summary>
    private static  Generator instance;
    
    /// <summary>
    /// Shape data keyed by form, filled once by LoadFiguresFromResources. The rotation test follows
    /// nextRotateForm through this map, so every form reachable that way must be a key.
    /// </summary>
    public Dictionary<FigureForm, FigureVariantStruct> mapFigures = new Dictionary<FigureForm, FigureVariantStruct>();
    /// <summary>
    /// Indexed [x, y] with x as column (0..9) and y as row (0..13). Each slot holds null until
    /// GenerateMap creates its node.
    /// </summary>
    public Node[,] mapNodes = new Node[10, 14];
    public bool[,] mapNodesEmpty = new bool[10, 14]; 
    public ColorNode currentColorMap = ColorNode.BLUE;
   
    /// <summary>
    /// Spacing between cell centres and the shift of cell (0,0) from the origin, in world units.
    /// Cell (9,13) sits at (9*0.4685-2.134, 13*0.4685-2.371) = (2.0825, 3.7195).
    /// </summary>
    private float xOffset = 0.4685f;
    private float yOffset = 0.4685f;
    private float xStartOffset = 2.134f;
    private float yStartOffset = 2.371f;
    
    /// <summary>
    /// These must equal the dimensions of mapNodes, because every loop and bounds test uses them
    /// instead of the array lengths.
    /// </summary>
    public int maxMapSizeX = 10;
    public int maxMapSizeY = 14;
    /// <summary>
    /// Cells RowOrLineComplete has queued for the explosion animation. AnimateExplosion drains it
    /// and clears it only when its loop ends, so anything added while a coroutine is running is
    /// picked up by that loop, since Count is re-read each pass.
    /// </summary>
    private List<Node> listCandodateAnimation = new List<Node>();
    
    
    public static Generator GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// The instance is assigned before figures load, so other components can reach it from their
    /// own Start methods, by which point mapFigures is filled.
    /// </summary>
    void Awake() {
        instance = this;
        LoadFiguresFromResources();
    }

    void InitLampBonus()
    {
        int r_x = UnityEngine.Random.Range(1, 5);
    }

    /// <summary>
    /// Nodes already present from an earlier call are reused rather than instantiated again. Only
    /// their grid position, flags and colour are reset.
    /// </summary>
    public void GenerateMap(ModeGame _mode)
    {
        for (int i = 0; i < maxMapSizeY; i++)
        {
            for (int j = 0; j < maxMapSizeX; j++)
            {
                Node node_comp = mapNodes[j, i];
                if (node_comp == null)
                {
                    // World position follows the offset fields, so column j and row i map to
                    // (j*0.4685-2.134, i*0.4685-2.371).
                    node_comp = Instantiate(node_instance,
                        new Vector3(j * xOffset - xStartOffset, i * yOffset - yStartOffset, 0),
                        Quaternion.identity).GetComponent<Node>();
                }
                node_comp.map_pos_x = j;
                node_comp.map_pos_y = i;
                node_comp.isLock = false;
                node_comp.isBusy = false;
                if (_mode == ModeGame.BARK_BEETLE)
                {
                    // Random.Range with int arguments excludes the maximum and returns 0, 1 or 2.
                    // About one cell in three therefore becomes a grey wall that is both locked
                    // and busy.
                    if (UnityEngine.Random.Range(0, 3) == 1)
                    {
                        node_comp.ChangeColor(ColorNode.GREY);
                        node_comp.isLock = true;
                        node_comp.isBusy = true;
                    }
                    else
                    {
                        node_comp.ChangeColor(ColorNode.NONE);
                    }
                }
                else
                {
                    node_comp.ChangeColor(ColorNode.NONE);
                }
                mapNodes[j, i] = node_comp;
            }
        }
        InitLampBonus();
        
        // Shadows run last, because each node's shadow may depend on its neighbours' final state.
        CalcShadowMap();
        
    }

    /// <summary>
    /// Calls InitShadow on every cell. It throws if GenerateMap has not yet filled mapNodes.
    /// </summary>
    public void CalcShadowMap()
    {
        for (int i = 0; i < maxMapSizeY; i++)
        {
            for (int j = 0; j < maxMapSizeX; j++)
            {   
               mapNodes[j, i].InitShadow();
            }
        }
    }

    /// <summary>
    /// Each line of the resource holds six '^'-separated fields: form name, comma-separated "x:y"
    /// cell offsets, "w:h" collider scale, "x:y" position, rotation-variant count and next rotation
    /// form name. Lines with any other field count are silently skipped.
    /// </summary>
    public void LoadFiguresFromResources()
    {
        TextAsset TailAssets = Resources.Load("figures") as TextAsset;
        string[] spl0 = new string[] {"\n"};
        // Splitting with RemoveEmptyEntries drops blank lines, including a trailing newline at the
        // end of the file.
        string[] flist = TailAssets.text.Split(spl0, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < flist.Length; i++)
        {
            FigureVariantStruct tmp = new FigureVariantStruct();
            string[] spl1 = new string[] {"^"};
            string[] f = flist[i].Split(spl1, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 6)
            {
                tmp.count_rotate_variants = Int32.Parse(f[4]);
                // Enum.Parse throws on a name FigureForm does not define, which aborts the rest of
                // the load.
                tmp.nextRotateForm = (FigureForm) Enum.Parse(typeof(FigureForm), f[5]);
                string[] spl2 = new string[] {":"};
                string[] scaleColl2D = f[2].Split(spl2, StringSplitOptions.RemoveEmptyEntries);
                // The scale is multiplied by four on load. For example, "0.25:0.5" becomes (1, 2).
                tmp.scaleColl2D = new Vector2(float.Parse(scaleColl2D[0], CultureInfo.InvariantCulture) * 4f, float.Parse(scaleColl2D[1], CultureInfo.InvariantCulture) * 4f);
                string[] position2D = f[3].Split(spl2, StringSplitOptions.RemoveEmptyEntries);
                // The file's decimal separator is a dot, whatever the device's culture.
                tmp.position2D = new Vector2(float.Parse(position2D[0], CultureInfo.InvariantCulture), float.Parse(position2D[1], CultureInfo.InvariantCulture));
                string[] spl3 = new string[] {","};
                string[] list_forms = f[1].Split(spl3, StringSplitOptions.RemoveEmptyEntries);
                foreach (string c_alias in list_forms)
                {
                    string[] spl4 = new string[] {":"};
                    string[] pos_tmp = c_alias.Split(spl4, StringSplitOptions.RemoveEmptyEntries);
                    tmp.listFP.Add(new FigurePos(Int32.Parse(pos_tmp[0]), Int32.Parse(pos_tmp[1])));
                }
                // Dictionary.Add throws if two lines name the same form, so each form may appear
                // only once in the file.
                mapFigures.Add((FigureForm) Enum.Parse(typeof(FigureForm), f[0]), tmp);
            }
        }
    }

    /// <summary>
    /// The board colour is rerolled only when none of the three groups reports isActive. Otherwise
    /// the current colour is kept.
    /// </summary>
    public void ChackChangeColorMap()
    {
        if (!(figure_group_left.isActive || figure_group_bottom.isActive || figure_group_right.isActive))
        {
            // Range(2, 9) yields 2..8, so the map colour is always one of seven consecutive
            // ColorNode values, never 0 or 1.
            currentColorMap = (ColorNode) UnityEngine.Random.Range(2, 9);
        }
    }
    
    /// <summary>
    /// Rebuilds the board in place on existing nodes. Lamp bonus objects are destroyed on every
    /// path first.
    /// </summary>
    public void ClearMap(ModeGame _mode, bool _toEmpty)
    {
        for (int i = 0; i < maxMapSizeY; i++)
        {
            for (int j = 0; j < maxMapSizeX; j++)
            {
                if(mapNodes[j, i].lampBonusObject != null)
                    Destroy(mapNodes[j, i].lampBonusObject);
                // When _toEmpty is set, every cell is emptied whatever the mode, and the mode
                // branches below are skipped.
                if (_toEmpty)
                {
                    mapNodes[j, i].ChangeColor(ColorNode.NONE);
                    mapNodes[j, i].isLock = false;
                    mapNodes[j, i].isBusy = false;
                    mapNodes[j, i].isLampBonus = false;
                    continue;
                }
                if (_mode == ModeGame.BARK_BEETLE)
                {
                    // Same one-in-three wall chance as GenerateMap, written the other way round:
                    // any result except 1 gives an empty cell.
                    if (UnityEngine.Random.Range(0, 3) != 1)
                    {
                        mapNodes[j, i].ChangeColor(ColorNode.NONE);
                        mapNodes[j, i].isLock = false;
                        mapNodes[j, i].isBusy = false;
                        mapNodes[j, i].isLampBonus = false;
                    }
                    else
                    {
                        mapNodes[j, i].ChangeColor(ColorNode.GREY);
                        mapNodes[j, i].isLock = true;
                        mapNodes[j, i].isBusy = true;
                        mapNodes[j, i].isLampBonus = false;
                    }
                }
                else if (_mode == ModeGame.CLASSIC)
                {
                    mapNodes[j, i].ChangeColor(ColorNode.NONE);
                    mapNodes[j, i].isLock = false;
                    mapNodes[j, i].isBusy = false;
                    mapNodes[j, i].isLampBonus = false;
                }
            }
        }
        InitLampBonus();
        CalcShadowMap();
    }

    public void ClearAllFigure()
    {
        figure_group_left.ClearForm(true);
        figure_group_bottom.ClearForm(true);
        figure_group_right.ClearForm(true);
    }

    /// <summary>
    /// Restores a saved set from three '^'-separated integers, cast to FigureForm, for the left,
    /// bottom and right slots. Slot colours are not in the string, so they are rolled again.
    /// </summary>
    public void GenerateReservFigure(string _s_figure)
    {
        string[] spl0 = new string[] {"^"};
        // RemoveEmptyEntries collapses adjacent separators, so an empty field shifts later values
        // left instead of reading as a missing slot.
        string[] l_figure = _s_figure.Split(spl0, StringSplitOptions.RemoveEmptyEntries);
        ChackChangeColorMap();
        figure_group_left.currentColorNode = (ColorNode) UnityEngine.Random.Range(2, 9);
        figure_group_bottom.currentColorNode = (ColorNode) UnityEngine.Random.Range(2, 9);
        figure_group_right.currentColorNode = (ColorNode) UnityEngine.Random.Range(2, 9);
        FigureForm l_fig = (FigureForm) Int32.Parse(l_figure[0]);
        FigureForm b_fig = (FigureForm) Int32.Parse(l_figure[1]);
        FigureForm r_fig = (FigureForm) Int32.Parse(l_figure[2]);
        if (l_fig != FigureForm.NONE)
        {
            count_figure_candidate += 1;
            GetInstance().figure_group_left.InitFigure(l_fig);    
        }
        if (b_fig != FigureForm.NONE)
        {
            count_figure_candidate += 1;
            GetInstance().figure_group_bottom.InitFigure(b_fig);
        }
        if (r_fig != FigureForm.NONE)
        {
            count_figure_candidate += 1;
            GetInstance().figure_group_right.InitFigure(r_fig);
        }

        // If the saved set has no figures at all, a fresh set is dealt instead, which also resets
        // count_figure_candidate to 3.
        if (l_fig == FigureForm.NONE && b_fig == FigureForm.NONE && r_fig == FigureForm.NONE)
        {
            GenerateFigureInGame();
        }

    }

    /// <summary>
    /// Reads maxMapSizeX*maxMapSizeY = 140 integer colours separated by '^'. Entries go row by row
    /// from y = 0, so entry n lands at x = n % 10, y = n / 10. For example, entry 23 fills cell (3,
    /// 2). Fewer entries than that makes the index throw.
    /// </summary>
    public void GenerateReservMap(string _s_map)
    {
        string[] spl0 = new string[] {"^"};
        string[] l_map = _s_map.Split(spl0, StringSplitOptions.RemoveEmptyEntries);
        int n = 0;
        for (int i = 0; i < maxMapSizeY; i++)
        {
            for (int j = 0; j < maxMapSizeX; j++)
            {   
                ColorNode _tmp_col = (ColorNode)Int32.Parse(l_map[n]);
                mapNodes[j, i].ChangeColor(_tmp_col);
                
                // Flags are derived from the colour alone: NONE is free, GREY is a locked wall,
                // and any other colour is an ordinary filled cell.
                if (_tmp_col == ColorNode.NONE)
                {
                    mapNodes[j, i].isBusy = false;
                    mapNodes[j, i].isLock = false;
                    mapNodes[j, i].isLampBonus = false;
                }
                else if (_tmp_col == ColorNode.GREY)
                {
                    mapNodes[j, i].isBusy = true;
                    mapNodes[j, i].isLock = true;
                    mapNodes[j, i].isLampBonus = false;
                }
                else
                {
                    mapNodes[j, i].isBusy = true;
                    mapNodes[j, i].isLock = false;
                    mapNodes[j, i].isLampBonus = false;
                }
                n += 1;

            }
        }
        CalcShadowMap();
    }

    /// <summary>
    /// Deals three figures, each drawn on its own from the score-weighted pool, so two slots can
    /// receive the same form.
    /// </summary>
    public void GenerateFigureInGame()
    {
        count_figure_candidate = 3;
        ChackChangeColorMap();
        figure_group_left.currentColorNode = (ColorNode) UnityEngine.Random.Range(2, 9);
        figure_group_bottom.currentColorNode = (ColorNode) UnityEngine.Random.Range(2, 9);
        figure_group_right.currentColorNode = (ColorNode) UnityEngine.Random.Range(2, 9);

        
        
        // The pool is rebuilt for each draw. Score does not change between draws, so all three
        // come from identical pools.
        List<FigureForm> listCandidate = GetRandomCandidateFigure();
        figure_group_left.InitFigure(listCandidate[UnityEngine.Random.Range(0, listCandidate.Count)]);
        listCandidate = GetRandomCandidateFigure();
        figure_group_bottom.InitFigure(listCandidate[UnityEngine.Random.Range(0, listCandidate.Count)]);
        listCandidate = GetRandomCandidateFigure();
        figure_group_right.InitFigure(listCandidate[UnityEngine.Random.Range(0, listCandidate.Count)]);
        
        SaveManager.GetInstance().SM_setFigureReserv(Core.GetInstance().selected_game_modes, false);
    }
    /// <summary>
    /// With zero rotations left, the button opens the store instead of rotating.
    /// </summary>
    public void RotateFigure()
    {
        if (StaticUserData.rotation == 0)
        {
            SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
            Core.GetInstance().StoreOpen();
            return;
        }

        // Rotation goes ahead only if all three groups pass IsCheck. Otherwise nothing happens: no
        // sound and no rotation spent.
        if (!(figure_group_left.IsCheck() && figure_group_bottom.IsCheck() && figure_group_right.IsCheck())) return;
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.ROTATE);
        // Rotation is spent only while the count is above -1. At -1 the count stays put, so
        // rotating never uses it up, while 3 becomes 2.
        if (StaticUserData.rotation > -1)
        {
            StaticUserData.rotation -= 1;
        }
            

        Core.GetInstance().UpdateRotationGUI();
        // Each slot whose form has a next rotation starts its own animation. A slot whose
        // nextRotateForm is NONE keeps its shape.
        if (figure_group_left.nextRotateForm != FigureForm.NONE)
        {
            figure_group_left.RotateAnim(figure_group_left.nextRotateForm);
        }
        if (figure_group_bottom.nextRotateForm != FigureForm.NONE)
        {
            figure_group_bottom.RotateAnim(figure_group_bottom.nextRotateForm);
        }
        if (figure_group_right.nextRotateForm != FigureForm.NONE)
        {
            figure_group_right.RotateAnim(figure_group_right.nextRotateForm);
        }

    }

    /// <summary>
    /// Runs after a rotation animation. Once the last rotation is spent, it raises the
    /// missing-rotations prompt if nothing fits as it stands but some rotated shape would.
    /// </summary>
    public void FinishRotateFigureAnim()
    {
        if (!(figure_group_left.IsCheck() && figure_group_bottom.IsCheck() && figure_group_right.IsCheck())) return;
        if (StaticUserData.rotation == 0)
        {
            // Both helpers return true for "nothing fits", so not_identity means no current shape
            // fits and not_rotate means no shape in any rotation chain fits.
            bool not_identity = GetInstance().VerifyIdentityToGameOver();
            bool not_rotate = GetInstance().VerifyRotateToGameOver();
            if (not_identity && !not_rotate)
            {
                Core.GetInstance().MissingRotations();
            }
        }
    }

    /// <summary>
    /// Returns 0 when neither line is full, 1 when row _el_y is full, 2 when column _el_x is full,
    /// and 3 when both are. Locked wall cells count as filled because they are busy.
    /// </summary>
    public int ChackLineOrRowComplete(int _el_x, int _el_y)
    {
        int boom = 1;
        int boom2 = 2;
        for (int i = 0; i < maxMapSizeX; i++) { if (!mapNodes[i, _el_y].isBusy) boom = 0; }
        for (int i = 0; i < maxMapSizeY; i++) { if (!mapNodes[_el_x, i].isBusy) boom2 = 0; }
        return boom + boom2;
    }
    
    /// <summary>
    /// Returns false as soon as any slot's shape, in any of its rotations, fits somewhere. It
    /// returns true only when nothing fits. Empty slots are skipped, so three empty slots also give
    /// true.
    /// </summary>
    public bool VerifyRotateToGameOver()
    {
        FigureForm currntNextRotateForm = FigureForm.NONE;
        
        // left_group
        if (figure_group_left.listPosFigureElements.Count > 0)
        {
            // Checks count_rotate_variants + 1 shapes: the slot's current cells on pass 0, then
            // one step further along the nextRotateForm chain on each later pass. With a count of
            // 3, the current shape and three rotations are tried.
            for (int i_left = 0; i_left <= figure_group_left.currentFigureStruct.count_rotate_variants; i_left++)
            {
                List<FigurePos> tmp1 = figure_group_left.listPosFigureElements;
                if (i_left > 0)
                {
                    // The chain is looked up in mapFigures, so a nextRotateForm that is not a
                    // loaded key throws KeyNotFoundException.
                    FigureVariantStruct l_res = mapFigures[currntNextRotateForm];
                    tmp1 = new List<FigurePos>(l_res.listFP);
                    currntNextRotateForm = l_res.nextRotateForm;
                }
                if(IsVerifyFigure(tmp1)) return false;
                if (i_left == 0)
                {
                    // The next form is taken from the slot only after pass 0, so pass 1 starts the
                    // chain at this slot. The variable is shared across slots, but each slot's
                    // pass 0 overwrites it before it is read.
                    currntNextRotateForm = figure_group_left.currentFigureStruct.nextRotateForm;
                }
            }
        }
        
        // bottom_group
        if (figure_group_bottom.listPosFigureElements.Count > 0)
        {
            for (int i_bottom = 0; i_bottom <= figure_group_bottom.currentFigureStruct.count_rotate_variants; i_bottom++)
            {
                List<FigurePos> tmp2 = figure_group_bottom.listPosFigureElements;
                if (i_bottom > 0)
                {
                    FigureVariantStruct b_res = mapFigures[currntNextRotateForm];
                    tmp2 = new List<FigurePos>(b_res.listFP);
                    currntNextRotateForm = b_res.nextRotateForm;
                }
                if(IsVerifyFigure(tmp2)) return false;
                if (i_bottom == 0)
                {
                    currntNextRotateForm = figure_group_bottom.currentFigureStruct.nextRotateForm;
                }
            }
        }
        
        // right_group
        if (figure_group_right.listPosFigureElements.Count > 0)
        {
            for (int i_right = 0; i_right <= figure_group_right.currentFigureStruct.count_rotate_variants; i_right++)
            {
                List<FigurePos> tmp3 = figure_group_right.listPosFigureElements;
                if (i_right > 0)
                {
                    FigureVariantStruct r_res = mapFigures[currntNextRotateForm];
                    tmp3 = new List<FigurePos>(r_res.listFP);
                    currntNextRotateForm = r_res.nextRotateForm;
                }
                if(IsVerifyFigure(tmp3)) return false;
                if (i_right == 0)
                {
                    currntNextRotateForm = figure_group_right.currentFigureStruct.nextRotateForm;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false if any slot's current shape, unrotated, fits somewhere; otherwise true. Empty
    /// slots are skipped.
    /// </summary>
    public bool VerifyIdentityToGameOver()
    {
        if (figure_group_left.listPosFigureElements.Count > 0)
        {
            if (IsVerifyFigure(figure_group_left.listPosFigureElements)) return false;
        }
        if (figure_group_bottom.listPosFigureElements.Count > 0)
        {
            if (IsVerifyFigure(figure_group_bottom.listPosFigureElements)) return false;
        }
        if (figure_group_right.listPosFigureElements.Count > 0)
        {
            if (IsVerifyFigure(figure_group_right.listPosFigureElements)) return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true if the shape fits somewhere on the board. The anchor cell must be empty, and
    /// each FigurePos is an offset from it that must stay inside 10x14 and land on a non-busy node.
    /// </summary>
    public bool IsVerifyFigure(List<FigurePos> _listPosFigureElements)
    {
        // Reset to true after each rejected anchor, so one failed anchor cannot spoil the next.
        bool someNotBusy = true;
        for (int y = 0; y < maxMapSizeY; y ++)
        {
            for (int x = 0; x < maxMapSizeX; x++)
            {   
                if (!mapNodes[x, y].isBusy)
                {
                    foreach (FigurePos fp_element in _listPosFigureElements)
                    {
                        // An offset that falls off the board rejects this anchor. For example, an
                        // offset of (2, 0) at anchor x = 8 gives 10, which is above 9.
                        if (x + fp_element.x > maxMapSizeX - 1 || x + fp_element.x < 0 || y + fp_element.y < 0 ||
                            y + fp_element.y > maxMapSizeY - 1)
                        {
                            someNotBusy = false;
                            break;
                        }

                        if (mapNodes[x + fp_element.x, y + fp_element.y].isBusy)
                        {
                            someNotBusy = false;
                            break;
                        }
                    }

                    // With an empty offset list, the first free anchor passes at once. A board
                    // with no free cell always returns false.
                    if (someNotBusy)
                    {
                        return true;
                    }
                    else
                    {
                        someNotBusy = true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Each FigurePos in the lists is a point on a completed row or column. The sweep goes outward
    /// from that point across the whole line and clears every busy, unlocked cell. It also clears
    /// any locked cell next to a cleared one along the same line. Cells get colorNode NONE
    /// directly; busy and lock flags are only cleared later, in AnimateExplosion.
    /// </summary>
    public void RowOrLineComplete(List<FigurePos> _listRows, List<FigurePos> _listColumns)
    {
        int count_score = 0;
        // Combo bonus added to every cell's score. It grows by 2 after each line, counting all
        // rows first and then all columns, so the third line scores 1 + 4 = 5 per cell.
        int c_combo = 0;

        foreach (FigurePos el_position_row in _listRows)
        {
            for (int i = 0; i < maxMapSizeX; i++)
            {
                
                // On pass i = 0 the left and right sweeps both land on the starting cell, so it is
                // scored twice. The subtraction after the loop removes that extra point.
                if (el_position_row.x - i >= 0)
                {
                    if (!mapNodes[el_position_row.x - i, el_position_row.y].isLock &&
                        mapNodes[el_position_row.x - i, el_position_row.y].isBusy)
                    {
                        mapNodes[el_position_row.x - i, el_position_row.y].colorNode = ColorNode.NONE;

                        if (!IsNodePosContineInList(listCandodateAnimation, mapNodes[el_position_row.x - i, el_position_row.y]))
                        {
                            listCandodateAnimation.Add(mapNodes[el_position_row.x - i, el_position_row.y]);
                        }

                        // Unlocked cells score every time they are cleared, even if already
                        // queued. A cell where a cleared row and column cross therefore scores in
                        // both.
                        count_score += 1 + c_combo;

                        if (el_position_row.x - i - 1 >= 0)
                        {
                            if (mapNodes[el_position_row.x - i - 1, el_position_row.y].isLock)
                            {
                                mapNodes[el_position_row.x - i - 1, el_position_row.y].colorNode = ColorNode.NONE;

                                if (!IsNodePosContineInList(listCandodateAnimation,
                                    mapNodes[el_position_row.x - i - 1, el_position_row.y]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_row.x - i - 1, el_position_row.y]);
                                    // A locked neighbour scores only the first time it is queued,
                                    // so a wall touched from two lines is paid once.
                                    count_score += 1 + c_combo;
                                }

                            }
                               
                        }

                        if (el_position_row.x - i + 1 < maxMapSizeX - 1)
                        {
                            if (mapNodes[el_position_row.x - i + 1, el_position_row.y].isLock)
                            {
                                mapNodes[el_position_row.x - i + 1, el_position_row.y].colorNode = ColorNode.NONE;

                                if (!IsNodePosContineInList(listCandodateAnimation
                                        , mapNodes[el_position_row.x - i + 1, el_position_row.y]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_row.x - i + 1, el_position_row.y]);
                                    count_score += 1 + c_combo;
                                }
                            }
                        }
                    }
                }

                if (el_position_row.x + i <= maxMapSizeX - 1)
                {
                    if (!mapNodes[el_position_row.x + i, el_position_row.y].isLock &&
                        mapNodes[el_position_row.x + i, el_position_row.y].isBusy)
                    {
                        mapNodes[el_position_row.x + i, el_position_row.y].colorNode = ColorNode.NONE;

                        if (!IsNodePosContineInList(listCandodateAnimation, mapNodes[el_position_row.x + i, el_position_row.y]))
                        {
                            listCandodateAnimation.Add(mapNodes[el_position_row.x + i, el_position_row.y]);
                        }

                        count_score += 1 + c_combo;
           
                        if (el_position_row.x + i + 1 <= maxMapSizeX - 1)
                        {
                            if (mapNodes[el_position_row.x + i + 1, el_position_row.y].isLock)
                            {
                                mapNodes[el_position_row.x + i + 1, el_position_row.y].colorNode = ColorNode.NONE;
                                if (!IsNodePosContineInList(listCandodateAnimation,
                                    mapNodes[el_position_row.x + i + 1, el_position_row.y]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_row.x + i + 1, el_position_row.y]);
                                    count_score += 1 + c_combo;
                                }

                            }
                                
                        }

                        if (el_position_row.x + i - 1 >= 0)
                        {
                            if (mapNodes[el_position_row.x + i - 1, el_position_row.y].isLock)
                            {
                                mapNodes[el_position_row.x + i - 1, el_position_row.y].colorNode = ColorNode.NONE;
                                if (!IsNodePosContineInList(listCandodateAnimation
                                    , mapNodes[el_position_row.x + i - 1, el_position_row.y]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_row.x + i - 1, el_position_row.y]);
                                    count_score += 1 + c_combo;
                                }

                            }
                                
                        }
                    }

                }
  
            }
            // Removes the double count of the starting cell. One full row of 10 unlocked cells
            // with combo 0 scores 11 - 1 = 10, and a second such row with combo 2 scores 33 - 3 =
            // 30.
            count_score -= 1 + c_combo;
            c_combo += 2;
        }

        // Columns keep the combo left by the rows. With one row and one column, the column runs at
        // combo 2: 14 cells at 3 points each give 42, including the crossing cell, for a total of
        // 10 + 42 = 52.
        foreach (FigurePos el_position_col in _listColumns)
        {
            for (int i = 0; i < maxMapSizeY; i++)
            {
                if (el_position_col.y - i >= 0)
                {
                    if (!mapNodes[el_position_col.x, el_position_col.y - i].isLock
                        && mapNodes[el_position_col.x, el_position_col.y - i].isBusy)
                    {
                        // The crossing cell of a row already handled is still busy at this point,
                        // because only its colour was cleared, so the column sweep clears and
                        // scores it again.
                        mapNodes[el_position_col.x, el_position_col.y - i].colorNode = ColorNode.NONE;
                        if (!IsNodePosContineInList(listCandodateAnimation,
                            mapNodes[el_position_col.x, el_position_col.y - i]))
                        {
                            listCandodateAnimation.Add(mapNodes[el_position_col.x, el_position_col.y - i]);
                        }

                        count_score += 1 + c_combo;

                        if (el_position_col.y - i - 1 >= 0)
                        {
                            if (mapNodes[el_position_col.x, el_position_col.y - i - 1].isLock)
                            {
                                mapNodes[el_position_col.x, el_position_col.y - i - 1].colorNode = ColorNode.NONE;
                                if (!IsNodePosContineInList(listCandodateAnimation
                                    , mapNodes[el_position_col.x, el_position_col.y - i - 1]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_col.x, el_position_col.y - i - 1]);
                                    count_score += 1 + c_combo;
                                }

                            }
                        }


                        if (el_position_col.y - i + 1 <= maxMapSizeY - 1)
                        {
                            if (mapNodes[el_position_col.x, el_position_col.y - i + 1].isLock)
                            {
                                mapNodes[el_position_col.x, el_position_col.y - i + 1].colorNode = ColorNode.NONE;
                                if (!IsNodePosContineInList(listCandodateAnimation
                                    , mapNodes[el_position_col.x, el_position_col.y - i + 1]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_col.x, el_position_col.y - i + 1]);
                                    count_score += 1 + c_combo;
                                }
                            }
                        }
                    }
                }

                if (el_position_col.y + i <= maxMapSizeY - 1)
                {
                    if (!mapNodes[el_position_col.x, el_position_col.y + i].isLock &&
                        mapNodes[el_position_col.x, el_position_col.y + i].isBusy)
                    {
                        mapNodes[el_position_col.x, el_position_col.y + i].colorNode = ColorNode.NONE;
                        if (!IsNodePosContineInList(listCandodateAnimation,
                            mapNodes[el_position_col.x, el_position_col.y + i]))
                        {
                            listCandodateAnimation.Add(mapNodes[el_position_col.x, el_position_col.y + i]);
                        }

                        count_score += 1 + c_combo;


                        if (el_position_col.y + i + 1 <= maxMapSizeY - 1)
                        {
                            if (mapNodes[el_position_col.x, el_position_col.y + i + 1].isLock)
                            {
                                mapNodes[el_position_col.x, el_position_col.y + i + 1].colorNode = ColorNode.NONE;
                                if (!IsNodePosContineInList(listCandodateAnimation
                                    , mapNodes[el_position_col.x, el_position_col.y + i + 1]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_col.x, el_position_col.y + i + 1]);
                                    count_score += 1 + c_combo;
                                }

                            }
                        }

                        if (el_position_col.y + i - 1 >= 0)
                        {
                            if (mapNodes[el_position_col.x, el_position_col.y + i - 1].isLock)
                            {
                                mapNodes[el_position_col.x, el_position_col.y + i - 1].colorNode = ColorNode.NONE;
                                if (!IsNodePosContineInList(listCandodateAnimation
                                    , mapNodes[el_position_col.x, el_position_col.y + i - 1]))
                                {
                                    listCandodateAnimation.Add(mapNodes[el_position_col.x, el_position_col.y + i - 1]);
                                    count_score += 1 + c_combo;
                                }

                            }
                        }
                    }

                }
            }
            count_score -= 1 + c_combo;
            c_combo += 2;
        }
        
        // The animation coroutine only starts here, so the score total, best score and save below
        // are updated before any cell is freed on the board.
        StartCoroutine(AnimateExplosion(count_score, _listRows, _listColumns));
        
        StaticUserData.score += count_score;
        
        Core.GetInstance().Play_panel.InitFigureLight();
    

        // The best score is raised only for the mode being played. A tie also writes, because the
        // test is >=.
        if (StaticUserData.score >= StaticUserData.best_score_classic && Core.GetInstance().selected_game_modes == ModeGame.CLASSIC)
        {
            StaticUserData.best_score_classic = StaticUserData.score;
        }
        else if (StaticUserData.score >= StaticUserData.best_score_barkbeetle
                 && Core.GetInstance().selected_game_modes == ModeGame.BARK_BEETLE)
        {
            StaticUserData.best_score_barkbeetle = StaticUserData.score;
        }
        Core.GetInstance().UpdateGameScoreGUI();
        SaveManager.GetInstance().SM_setMapReserv(Core.GetInstance().selected_game_modes, false);
    }

    /// <summary>
    /// Shows the gained score over the first given row point, or the first column point if there
    /// are no rows, then frees the queued cells one every 0.03 seconds. Ten cells take about 0.3
    /// seconds. The board is only checked for game over after the last cell.
    /// </summary>
    IEnumerator AnimateExplosion(int _tmp_score, List<FigurePos> _listRows, List<FigurePos> _listColumns)
    {
        if (_listRows.Count > 0)
        {
            TextMesh text_mesh = Instantiate(scoreTextMeshObject,
                    mapNodes[_listRows[0].x, _listRows[0].y].transform.position, Quaternion.identity)
                .GetComponent<TextMesh>();
            text_mesh.text = "+" + _tmp_score.ToString();
        }
        else if (_listColumns.Count > 0)
        {
            TextMesh text_mesh = Instantiate(scoreTextMeshObject,
                    mapNodes[_listColumns[0].x, _listColumns[0].y].transform.position, Quaternion.identity)
                .GetComponent<TextMesh>();
            text_mesh.text = "+" + _tmp_score.ToString();
        }

        SoundController.GetInstance().PlaySingle(SoundController.SingleType.LINE_EXPL);
        int score_txt_line_middle = listCandodateAnimation.Count / 2;
        for (int i = 0; i < listCandodateAnimation.Count; i++)
        {   
            // isLock is read here before it is reset further down, because it is the only way to
            // tell a wall cell from an ordinary one in the queue.
            if (listCandodateAnimation[i].isLock)
            {
                // Uses the same position formula as GenerateMap, so the effect appears on the wall
                // cell itself.
                Instantiate(effect_wall_expl, new Vector3(listCandodateAnimation[i].map_pos_x * xOffset - xStartOffset,
                    listCandodateAnimation[i].map_pos_y * yOffset - yStartOffset, 0), Quaternion.identity);

                // A wall cell becomes a lamp bonus only while SM_getBonus returns 0, and
                // SM_setBonus is called right away after marking it.
                if (SaveManager.GetInstance().SM_getBonus() == 0)
                {   
                    listCandodateAnimation[i].isLampBonus = true;
                    SaveManager.GetInstance().SM_setBonus();
                }
                SoundController.GetInstance().PlaySingle(SoundController.SingleType.EXPLOSION);
            }
            
            AnimationNodeExplosion _tmp_comp = listCandodateAnimation[i].GetComponent<AnimationNodeExplosion>();
            _tmp_comp.StartExplosionAnimation();
            // The cell becomes free here, not in RowOrLineComplete. Fit tests that run before the
            // loop reaches a cell still see it as busy.
            listCandodateAnimation[i].isBusy = false;
            listCandodateAnimation[i].isLock = false;
            listCandodateAnimation[i].InitShadow();    
            // The shadows of the three cells in the row above and the three in the row below are
            // refreshed, with the freed cell in the middle column. Any of those that fall off the
            // board are skipped.
            if (listCandodateAnimation[i].map_pos_y + 1 <= maxMapSizeY - 1)
            {
                mapNodes[listCandodateAnimation[i].map_pos_x, listCandodateAnimation[i].map_pos_y + 1].InitShadow();
                if (listCandodateAnimation[i].map_pos_x + 1 <= maxMapSizeX - 1)
                {
                    mapNodes[listCandodateAnimation[i].map_pos_x + 1, listCandodateAnimation[i].map_pos_y + 1]
                        .InitShadow();
                }

                if (listCandodateAnimation[i].map_pos_x - 1 >= 0)
                {
                    mapNodes[listCandodateAnimation[i].map_pos_x - 1, listCandodateAnimation[i].map_pos_y + 1]
                        .InitShadow();
                }
            }

            if (listCandodateAnimation[i].map_pos_y - 1 >= 0)
            {
                mapNodes[listCandodateAnimation[i].map_pos_x, listCandodateAnimation[i].map_pos_y - 1].InitShadow();
                if (listCandodateAnimation[i].map_pos_x + 1 <= maxMapSizeX - 1)
                {
                    mapNodes[listCandodateAnimation[i].map_pos_x + 1, listCandodateAnimation[i].map_pos_y - 1]
                        .InitShadow();
                }

                if (listCandodateAnimation[i].map_pos_x - 1 >= 0)
                {
                    mapNodes[listCandodateAnimation[i].map_pos_x - 1, listCandodateAnimation[i].map_pos_y - 1]
                        .InitShadow();
                }
            }

            yield return new WaitForSeconds(0.03f);
        }

        listCandodateAnimation.Clear();
       
       
        
        // After all cells are freed, every shadow is recalculated once more and the board is
        // tested for game over.
        CalcShadowMap();
        CheckToGameOver();
    }

    /// <summary>
    /// Game over when nothing fits, even after rotating. When only rotated shapes fit, the prompt
    /// appears only once rotations are down to 0; with rotations left, or at -1, play simply
    /// continues.
    /// </summary>
    public void CheckToGameOver()
    {
        bool not_identity = GetInstance().VerifyIdentityToGameOver();
        bool not_rotate = GetInstance().VerifyRotateToGameOver();
        // The map is passed to SM_setMapReserv before the game-over decision, so it runs whichever
        // branch follows.
        SaveManager.GetInstance().SM_setMapReserv(Core.GetInstance().selected_game_modes, false);
        if (not_rotate && not_identity)
        {
            Core.GetInstance().GameOver();
        }
        else if (not_identity && !not_rotate)
        {
            if (StaticUserData.rotation == 0)
            {
                Core.GetInstance().MissingRotations();
            }
        }
    }
    
    /// <summary>
    /// Builds a weighted pool in which each entry is one equal chance. The base set has 64 entries,
    /// so CUBE_2x2 starts at 8 in 64, or one in eight.
    /// </summary>
    private List<FigureForm> GetRandomCandidateFigure()
    {
        List<FigureForm> result = new List<FigureForm>();
        result.Add(FigureForm.CUBE_2x2);result.Add(FigureForm.CUBE_2x2);result.Add(FigureForm.CUBE_2x2);
        result.Add(FigureForm.CUBE_2x2);result.Add(FigureForm.CUBE_2x2);result.Add(FigureForm.CUBE_2x2);
        result.Add(FigureForm.CUBE_2x2);result.Add(FigureForm.CUBE_2x2);
        result.Add(FigureForm.LINE_2_VERTICAL);result.Add(FigureForm.LINE_2_VERTICAL);result.Add(FigureForm.LINE_2_HORISONTAL);result.Add(FigureForm.LINE_2_HORISONTAL);
        result.Add(FigureForm.LINE_2_VERTICAL);result.Add(FigureForm.LINE_2_VERTICAL);result.Add(FigureForm.LINE_2_HORISONTAL);result.Add(FigureForm.LINE_2_HORISONTAL);
        result.Add(FigureForm.LINE_3_VERTICAL);result.Add(FigureForm.LINE_3_VERTICAL);result.Add(FigureForm.LINE_3_HORISONTAL);result.Add(FigureForm.LINE_3_HORISONTAL);
        result.Add(FigureForm.LINE_3_VERTICAL);result.Add(FigureForm.LINE_3_VERTICAL);result.Add(FigureForm.LINE_3_HORISONTAL);result.Add(FigureForm.LINE_3_HORISONTAL);
        result.Add(FigureForm.LINE_4_VERTICAL);result.Add(FigureForm.LINE_4_VERTICAL);result.Add(FigureForm.LINE_4_HORISONTAL);result.Add(FigureForm.LINE_4_HORISONTAL);
        result.Add(FigureForm.LINE_4_VERTICAL);result.Add(FigureForm.LINE_4_VERTICAL);result.Add(FigureForm.LINE_4_HORISONTAL);result.Add(FigureForm.LINE_4_HORISONTAL);
        result.Add(FigureForm.ANGLE_3_TOP);result.Add(FigureForm.ANGLE_3_BOTTOM);result.Add(FigureForm.ANGLE_3_LEFT);result.Add(FigureForm.ANGLE_3_RIGHT);
        result.Add(FigureForm.ANGLE_3_TOP);result.Add(FigureForm.ANGLE_3_BOTTOM);result.Add(FigureForm.ANGLE_3_LEFT);result.Add(FigureForm.ANGLE_3_RIGHT);
        result.Add(FigureForm.ANGLE_4_TOP);result.Add(FigureForm.ANGLE_4_BOTTOM);result.Add(FigureForm.ANGLE_4_LEFT);result.Add(FigureForm.ANGLE_4_RIGHT);
        result.Add(FigureForm.ANGLE_4_TOP);result.Add(FigureForm.ANGLE_4_BOTTOM);result.Add(FigureForm.ANGLE_4_LEFT);result.Add(FigureForm.ANGLE_4_RIGHT);
        result.Add(FigureForm.DOT);result.Add(FigureForm.DOT);result.Add(FigureForm.DOT);result.Add(FigureForm.DOT);
        result.Add(FigureForm.DOT);result.Add(FigureForm.DOT);result.Add(FigureForm.DOT);result.Add(FigureForm.DOT);
        result.Add(FigureForm.Z_LEFT);result.Add(FigureForm.Z_LEFT);result.Add(FigureForm.Z_TOP);result.Add(FigureForm.Z_TOP);
        result.Add(FigureForm.Z_LEFT);result.Add(FigureForm.Z_LEFT);result.Add(FigureForm.Z_TOP);result.Add(FigureForm.Z_TOP);
        
        // Tiers are cumulative and need a score strictly above each threshold, so exactly 200 does
        // not unlock this one. At 250 the pool holds 75 entries, and CUBE_3x3 has 3 of them, or 4
        // percent.
        if (StaticUserData.score > 200)
        {
            result.Add(FigureForm.T_TOP);result.Add(FigureForm.T_RIGHT);result.Add(FigureForm.T_LEFT);result.Add(FigureForm.T_BOTTOM);
            result.Add(FigureForm.T_TOP);result.Add(FigureForm.T_RIGHT);result.Add(FigureForm.T_LEFT);result.Add(FigureForm.T_BOTTOM);
            result.Add(FigureForm.CUBE_3x3);result.Add(FigureForm.CUBE_3x3);result.Add(FigureForm.CUBE_3x3);
        }
        if (StaticUserData.score > 400)
        {
            result.Add(FigureForm.X);result.Add(FigureForm.X);result.Add(FigureForm.X);result.Add(FigureForm.X); 
        }
        if (StaticUserData.score > 600)
        {
            result.Add(FigureForm.P_BOTTOM);result.Add(FigureForm.P_LEFT);result.Add(FigureForm.P_RIGHT);result.Add(FigureForm.P_TOP);
        }
        if (StaticUserData.score > 800)
        {
            result.Add(FigureForm.ANGLE_5_TOP);result.Add(FigureForm.ANGLE_5_LEFT);result.Add(FigureForm.ANGLE_5_RIGHT);result.Add(FigureForm.ANGLE_5_BOTTOM);
            result.Add(FigureForm.ZIG_BOTTOM);result.Add(FigureForm.ZIG_LEFT);result.Add(FigureForm.ZIG_RIGHT);result.Add(FigureForm.ZIG_TOP);
        }
        if (StaticUserData.score > 1000)
        {
            result.Add(FigureForm.Z2_LEFT); result.Add(FigureForm.Z2_LEFT); result.Add(FigureForm.Z2_TOP); result.Add(FigureForm.Z2_TOP);
        }
        if (StaticUserData.score > 1200)
        {
            result.Add(FigureForm.H_TOP); result.Add(FigureForm.H_TOP);result.Add(FigureForm.H_LEFT);result.Add(FigureForm.H_LEFT);
        }
        if (StaticUserData.score > 1400)
        {
            result.Add(FigureForm.FINGER_1_TOP); result.Add(FigureForm.FINGER_1_BOTTOM); result.Add(FigureForm.FINGER_1_LEFT);
            result.Add(FigureForm.FINGER_1_RIGHT);
        }
        if (StaticUserData.score > 1600)
        {
            result.Add(FigureForm.FINGER_2_TOP); result.Add(FigureForm.FINGER_2_BOTTOM); result.Add(FigureForm.FINGER_2_LEFT);
            result.Add(FigureForm.FINGER_2_RIGHT);
        }
        if (StaticUserData.score > 1800)
        {
            result.Add(FigureForm.FINGER_3_TOP); result.Add(FigureForm.FINGER_3_BOTTOM); result.Add(FigureForm.FINGER_3_LEFT);
            result.Add(FigureForm.FINGER_3_RIGHT);
        }
        // Above 2000 every tier is open and the pool holds 115 entries.
        if (StaticUserData.score > 2000)
        {
            result.Add(FigureForm.CUBE_7x7_RIGHT); result.Add(FigureForm.CUBE_7x7_RIGHT); result.Add(FigureForm.CUBE_7x7_LEFT); result.Add(FigureForm.CUBE_7x7_LEFT);
        }

        return result;
    }
    
    /// <summary>
    /// Matches on grid coordinates rather than object identity, through a linear scan. Duplicate
    /// checks against the growing queue therefore cost time in proportion to its length.
    /// </summary>
    private bool IsNodePosContineInList(List<Node> _list, Node _el)
    {
        foreach (Node element in _list)
        {
            if (element.map_pos_x == _el.map_pos_x && element.map_pos_y == _el.map_pos_y)
            {
                return true;
            }
        }

        return false;            
    }

    /// <summary>
    /// Compares a Vector2's float components to the node's integer grid position. Small integers
    /// convert to float exactly, so whole-number positions match exactly.
    /// </summary>
    private bool IsCheckBonusLamp(List<Vector2> _list, Node _el)
    {
        foreach (Vector2 element in _list)
        {
            if (element.x == _el.map_pos_x && element.y == _el.map_pos_y)
            {
                return true;
            }
        }

        return false;
    }

}
