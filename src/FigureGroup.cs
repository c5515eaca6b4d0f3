/*
 * Drives one draggable figure whose cells are pooled element transforms laid out from a variant in
 * Generator.mapFigures. InitFigure and Build lay the cells out small, and Update glides the figure
 * to initPosition. OnMouseDown enlarges the layout; Update then follows the pointer and snaps the
 * cells onto free map nodes found by a downward raycast. On release, a snapped figure scores and
 * runs ScaleFigureAndHide, which animates, marks and colors the nodes, hands completed rows and
 * columns to Generator and calls ClearFigure to pool the elements; an unsnapped one goes back to
 * where the drag began. RotateAnim turns the figure, then InitFigureForRotate swaps in the new
 * form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FigureGroup : MonoBehaviour
{
    /// <summary>
    /// Pool of inactive element transforms: InstanceFigureElement takes from the front and
    /// DestroyFigureElement appends, so Build needs at least one pooled element per cell of the
    /// variant.
    /// </summary>
    public List<Transform> listBufferElements = new List<Transform>();
    /// <summary>
    /// Active elements; index i here pairs with listPosFigureElements[i] and listInitPosInWorks[i],
    /// and ReBuild and FigureMagnite rely on that pairing.
    /// </summary>
    public List<Transform> listInWorks = new List<Transform>();
    /// <summary>
    /// Local positions from the last layout, restored cell by cell when a drag loses its snap.
    /// </summary>
    public List<Vector3> listInitPosInWorks = new List<Vector3>();
    public Vector3 hidePosition;
    public Vector3 initPosition;
    /// <summary>
    /// Filled by FigureInitSet with at most one entry per distinct y, then handed to
    /// Generator.RowOrLineComplete together with listCompleteColumns.
    /// </summary>
    public List<FigurePos> listCompleteRows = new List<FigurePos>();
    /// <summary>
    /// Filled by FigureInitSet with at most one entry per distinct x.
    /// </summary>
    public List<FigurePos> listCompleteColumns = new List<FigurePos>();
    /// <summary>
    /// Grid offsets of the cells, added to the map position of the node under the figure;
    /// InitFigure copies them from the variant.
    /// </summary>
    public List<FigurePos> listPosFigureElements = new List<FigurePos>();
    public Enums.ColorNode currentColorNode = Enums.ColorNode.GREY;
    public Enums.FigureForm nextRotateForm;
    public FigureVariantStruct currentFigureStruct = null;
    public bool isActive = false;

    private Transform tr;
    private BoxCollider2D coll2D;
    /// <summary>
    /// True while a drag is in progress; IsCheck refuses a new press while it is set.
    /// </summary>
    public bool isFigureMouseMove = false;
    private bool isMouseDown = false;
    /// <summary>
    /// True while the cells sit on map nodes; on release it decides between placing the figure and
    /// sending it back.
    /// </summary>
    private bool isMagnite = false;
    private bool isInitFigureMove = false;
    /// <summary>
    /// Node the current snap is anchored to; ScaleFigureAndHide and FigureInitSet add the cell
    /// offsets to its map position.
    /// </summary>
    private Node start_element_magnite = null;
    private bool isRotateFigure = false;
    private Quaternion finish_rotate;
    private Enums.FigureForm form_tmp;
    /// <summary>
    /// World position at the moment of the press, restored when the figure is dropped without a
    /// snap.
    /// </summary>
    private Vector3 lastUpFigurePos = Vector3.zero;
    public Enums.FigureForm current = Enums.FigureForm.NONE; // Установленная фигура

    private void Awake()
    {
        tr = transform;
        coll2D = GetComponent<BoxCollider2D>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (isInitFigureMove)
        {
            // Moves a deltaTime×10 share of the remaining distance each frame, about a sixth at 60
            // fps; within 0.01 units it snaps exactly and stops.
            tr.position = Vector3.Lerp(tr.position, initPosition, Time.deltaTime * 10f);
            if (Vector3.Distance(tr.position, initPosition) < 0.01f)
            {
                tr.position = initPosition;
                isInitFigureMove = false;
            }
        }

        if (isRotateFigure)
        {
            // A fixed 0.2 blend per frame, so the turn speed follows the frame rate.
            tr.rotation = Quaternion.Lerp(tr.rotation, finish_rotate, 0.2f);
            foreach (Transform el in listInWorks)
            {
                // Cross-fades each cell: the fake sprite's alpha rises by 10 per second while the
                // main renderer's alpha falls by 2 per second.
                el.GetComponent<Node>().sp_fishka_fake.color = new Color(1f, 1f, 1f, el.GetComponent<Node>().sp_fishka_fake.color.a + (Time.deltaTime * 10f));
                el.GetComponent<Node>().rend.color = new Color(1f, 1f, 1f, el.GetComponent<Node>().rend.color.a - (Time.deltaTime * 2));

            }
            // Below 0.1° the transform is reset to identity, and InitFigureForRotate then shows
            // the turn through the new form's cell layout instead of through the transform.
            if (Quaternion.Angle(tr.rotation, finish_rotate) < 0.1f)
            {
                tr.rotation = Quaternion.identity;
                isRotateFigure = false;
                InitFigureForRotate();
            }
        }

        // The drag runs only while the press that started on this figure is still held.
        if (isMouseDown && Input.GetMouseButton(0))
        {
            isFigureMouseMove = true;
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ScreenToWorldPoint keeps the camera's depth, so z is set to 0 to stay on the 2D
            // plane.
            mp.z = 0;
            if (!isMagnite)
            {
                // While unsnapped, the figure follows one unit above the pointer; while snapped,
                // it stays where the snap put it.
                tr.position = mp + new Vector3(0, 1, 0);
            }

            // Casts 0.5 units straight down from the figure's own position, against layer 8 only
            // (mask 256 = 1<<8); if nothing is hit, the previous snap state is kept unchanged.
            RaycastHit2D hit = Physics2D.Raycast(mp + new Vector3(0, 1, 0), -Vector2.up, 0.5f, 256);
            if (hit.collider != null)
            {
                Node nd = hit.collider.GetComponent<Node>();
                // Snaps only onto a node not tagged Walls, and only when every cell lands on the
                // map and on a free node.
                if (!hit.collider.CompareTag("Walls") && isFigureMagnite(nd))
                {
                    FigureMagnite(nd);
                    start_element_magnite = nd;
                }
                else
                {
                    // Losing the snap puts the figure back under the pointer and restores each
                    // cell's local position from the last layout.
                    isMagnite = false;
                    start_element_magnite = null;
                    tr.position = mp + new Vector3(0, 1, 0);
                    for (int i = 0; i < listInWorks.Count; i++)
                    {
                        listInWorks[i].localPosition = listInitPosInWorks[i];
                    }

                }
            }
        }
        else if (isMouseDown)
        {
            isMouseDown = false;

            // On a snapped release the collider is turned off, so the figure cannot be pressed
            // again during the animation, and score rises by one per cell, e.g. 4 for a four-cell
            // figure.
            if (isMagnite)
            {
                coll2D.enabled = false;
                StartCoroutine(ScaleFigureAndHide());
                StaticUserData.score += listPosFigureElements.Count;

                // Best score is raised only for the selected mode, and the else-if updates at most
                // one of the two.
                if (StaticUserData.score >= StaticUserData.best_score_classic && Core.GetInstance().selected_game_modes == Enums.ModeGame.CLASSIC) StaticUserData.best_score_classic = StaticUserData.score;
                else if (StaticUserData.score >= StaticUserData.best_score_barkbeetle && Core.GetInstance().selected_game_modes == Enums.ModeGame.BARK_BEETLE) StaticUserData.best_score_barkbeetle = StaticUserData.score;
                Core.GetInstance().Play_panel.InitFigureLight();
                Core.GetInstance().UpdateGameScoreGUI();
            }
            else
            {
                // Dropped without a snap: back to the press position with the small layout
                // (spacing 0.26, scale 0.5), the same values Build uses.
                tr.position = lastUpFigurePos;
                ReBuild(0.26f, 0.5f);
            }

            isFigureMouseMove = false;
        }
    }

    /// <summary>
    /// Shrinks the main camera's orthographic size by 5 per second, frame by frame, until it
    /// reaches 4 and is clamped there.
    /// </summary>
    IEnumerator SmoothMinus()
    {
        while (true)
        {
            Camera.main.orthographicSize -= Time.deltaTime * 5f;
            if (Camera.main.orthographicSize <= 4f)
            {
                Camera.main.orthographicSize = 4f;
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Grows the orthographic size by 10 per second until it reaches 5 and is clamped there.
    /// </summary>
    IEnumerator SmoothPlus()
    {
        while (true)
        {
            Camera.main.orthographicSize += Time.deltaTime * 10f;
            if (Camera.main.orthographicSize >= 5f)
            {
                Camera.main.orthographicSize = 5f;
                break;
            }
            yield return null;
        }
    }

    //Проверка вхождения фигурки целиком в игровой мир
    bool isFigureMagnite(Node _start_el)
    {
        int x = _start_el.map_pos_x;
        int y = _start_el.map_pos_y;

        foreach (FigurePos fp in listPosFigureElements)
        {
            // Bounds are checked before mapNodes is indexed, and any cell off the map or on a busy
            // node rejects the whole figure. For x=7, fp.x=2 and maxMapSizeX=9, 9 > 8 fails. An
            // empty offset list returns true.
            if (x + fp.x > Generator.GetInstance().maxMapSizeX - 1 || x + fp.x < 0 || y + fp.y < 0 || y + fp.y > Generator.GetInstance().maxMapSizeY - 1) return false;
            else if (Generator.GetInstance().mapNodes[x + fp.x, y + fp.y].isBusy) { return false; }
        }
        return true;
    }

    //Реакция на наведение на первый узел игровой фигуры
    void FigureMagnite(Node _start_el)
    {
        int x = _start_el.map_pos_x;
        int y = _start_el.map_pos_y;
        for (int i = 0; i < listPosFigureElements.Count; i++)
        {
            // Moves each cell to the world position of its target node; the changed local
            // positions stay until an unsnap or ReBuild resets them.
            listInWorks[i].position = Generator.GetInstance().mapNodes[x + listPosFigureElements[i].x, y + listPosFigureElements[i].y].transform.position;
        }
        isMagnite = true;
    }

    //Установка в игровом мире
    void FigureInitSet(Node _start_el)
    {
        if (_start_el == null)
        {
            return;
        }

        int x = _start_el.map_pos_x;
        int y = _start_el.map_pos_y;

        for (int i = 0; i < listPosFigureElements.Count; i++)
        {
            int new_x = x + listPosFigureElements[i].x;
            int new_y = y + listPosFigureElements[i].y;

            // A lamp bonus on the target node spawns an explosion there, then, with equal odds,
            // one or two trail effects at the figure's position; the bonus flag is then cleared
            // and its object destroyed.
            if (Generator.GetInstance().mapNodes[new_x, new_y].isLampBonus)
            {
                Instantiate(Generator.GetInstance().effect_lampBonus_expl, Generator.GetInstance().mapNodes[new_x, new_y].transform.position, Quaternion.identity);

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    Instantiate(Generator.GetInstance().effect_lampBonus_shleif, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
                }
                else
                {
                    Instantiate(Generator.GetInstance().effect_lampBonus_shleif, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
                    Instantiate(Generator.GetInstance().effect_lampBonus_shleif, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
                }

                Generator.GetInstance().mapNodes[new_x, new_y].isLampBonus = false;
                if (Generator.GetInstance().mapNodes[new_x, new_y].lampBonusObject != null) Destroy(Generator.GetInstance().mapNodes[new_x, new_y].lampBonusObject);
            }

            Generator.GetInstance().mapNodes[new_x, new_y].isBusy = true;
            Generator.GetInstance().mapNodes[new_x, new_y].ChangeColor(currentColorNode);

            // Codes 1, 2 and 3 add the cell to rows, columns or both. The helpers keep one entry
            // per line, so if three cells in y=4 each return 1, only the first, such as (2,4), is
            // stored.
            int row_column = Generator.GetInstance().ChackLineOrRowComplete(new_x, new_y);
            if (row_column == 1)
            {
                if (!IsFigurePosContainceX(listCompleteRows, new FigurePos(new_x, new_y))) listCompleteRows.Add(new FigurePos(new_x, new_y));
            }
            else if (row_column == 2)
            {
                if (!IsFigurePosContainceY(listCompleteColumns, new FigurePos(new_x, new_y))) listCompleteColumns.Add(new FigurePos(new_x, new_y));
            }
            else if (row_column == 3)
            {
                if (!IsFigurePosContainceX(listCompleteRows, new FigurePos(new_x, new_y))) listCompleteRows.Add(new FigurePos(new_x, new_y));
                if (!IsFigurePosContainceY(listCompleteColumns, new FigurePos(new_x, new_y))) listCompleteColumns.Add(new FigurePos(new_x, new_y));
            }
        }
        isMagnite = true;
    }

    //Псевдо уничтожение
    IEnumerator ScaleFigureAndHide()
    {
        isActive = false;
        isFigureMouseMove = false;

        // Relies on start_element_magnite, which Update sets together with every snap, so a
        // snapped release reaches here with it non-null.
        int st_x = start_element_magnite.map_pos_x;
        int st_y = start_element_magnite.map_pos_y;

        // Marks the target nodes busy at once, before the animation delays, so any isFigureMagnite
        // check during the animation already treats them as taken.
        for (int i = 0; i < listPosFigureElements.Count; i++)
        {
            int x = st_x + listPosFigureElements[i].x;
            int y = st_y + listPosFigureElements[i].y;
            Generator.GetInstance().mapNodes[x, y].isBusy = true;
        }

        SoundController.GetInstance().PlaySingle(SoundController.SingleType.FIGURE_PUT);

        //Анимация бульканья в наборе
        if (listInWorks.Count == 9)
        {
            // The five steps pop indices {0},{1,3},{2,4,6},{5,7},{8}. Read as a 3×3 row-major
            // block, each step is one anti-diagonal, and its cells get the put-in effect. The run
            // takes 5×0.06 s, plus 0.3 s.
            for (int i = 0; i < 5; i++)
            {
                for (int k = 0; k < 9; k++)
                {
                    // Cell k sits at row k/3 and column k%3; for example, k=5 gives 1+2=3 and pops
                    // on step 3.
                    if (k / 3 + k % 3 == i) Instantiate(Generator.GetInstance().effect_putin_expl, new Vector3(listInWorks[k].transform.position.x, listInWorks[k].transform.position.y, 0), Quaternion.identity);
                }

                switch (i)
                {
                    case 0:
                        listInWorks[0].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        break;
                    case 1:
                        listInWorks[1].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        listInWorks[3].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        break;
                    case 2:
                        listInWorks[2].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        listInWorks[4].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        listInWorks[6].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        break;
                    case 3:
                        listInWorks[5].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        listInWorks[7].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        break;
                    case 4:
                        listInWorks[8].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                        break;

                }
                yield return new WaitForSeconds(0.06f);
            }
        }
        else
        {
            // Other sizes animate one cell every 0.06 s in list order, so four cells take 0.24 s
            // before the closing 0.3 s pause.
            for (int i = 0; i < listInWorks.Count; i++)
            {
                listInWorks[i].GetComponent<AnimationFigurePut>().StartPutInAnimation();
                Instantiate(Generator.GetInstance().effect_putin_expl, new Vector3(listInWorks[i].transform.position.x, listInWorks[i].transform.position.y, 0), Quaternion.identity);
                yield return new WaitForSeconds(0.06f);
            }
        }

        yield return new WaitForSeconds(0.3f);

        // Coloring, lamp bonuses and line detection happen only after the animation, through
        // FigureInitSet.
        FigureInitSet(start_element_magnite);

        // With completed lines, Generator handles them and no game-over check runs here. Otherwise
        // ClearFigure comes first, because it may generate a fresh set when the candidate count
        // reaches zero, and CheckToGameOver runs after that.
        if (listCompleteRows.Count > 0 || listCompleteColumns.Count > 0)
        {
            Generator.GetInstance().RowOrLineComplete(listCompleteRows, listCompleteColumns);
            ClearFigure();
        }
        else
        {
            ClearFigure();
            Generator.GetInstance().CheckToGameOver();
        }
    }

    void OnMouseDown()
    {
        // Presses are ignored while the rotate, game-over or store panel is open, and, through
        // IsCheck, while the figure is busy.
        if (Core.GetInstance().Rotate_panel.gameObject.activeSelf || Core.GetInstance().GameOver_panel.gameObject.activeSelf || Core.GetInstance().Store_panel.gameObject.activeSelf) return;
        if (!IsCheck()) return;

        // Cancels any glide to initPosition so it cannot pull against the drag.
        isInitFigureMove = false;
        isMouseDown = true;
        lastUpFigurePos = tr.position;
        // Switches to the drag layout: spacing 0.519, scale 0.7 and, because coeff_scale is 0.7,
        // the large sprite.
        ReBuild(0.519f, 0.7f);

        SoundController.instance.PlaySingle(SoundController.SingleType.FIGURE_TAKE);
    }

    public void InitFigure(Enums.FigureForm _form)
    {
        // Dictionary lookup; a form missing from mapFigures throws KeyNotFoundException.
        FigureVariantStruct fvs = Generator.GetInstance().mapFigures[_form];
        current = _form;
        currentFigureStruct = fvs;
        // Copied so that ClearForm and ClearFigure, which clear listPosFigureElements, leave the
        // variant's own listFP intact.
        listPosFigureElements = new List<FigurePos>(fvs.listFP);
        coll2D.enabled = true;
        coll2D.size = fvs.scaleColl2D;
        nextRotateForm = fvs.nextRotateForm;
        // Build appends to listInWorks, so InitFigure expects a figure that has already been
        // cleared.
        Build();

        isInitFigureMove = true;
        isActive = true;
    }

    private void InitFigureForRotate()
    {
        // Reuses the existing elements without Build, so the new form must have as many cells as
        // listInWorks.
        FigureVariantStruct fvs = Generator.GetInstance().mapFigures[form_tmp];
        current = form_tmp;
        currentFigureStruct = fvs;
        listPosFigureElements = new List<FigurePos>(fvs.listFP);
        coll2D.enabled = true;
        coll2D.size = fvs.scaleColl2D;
        nextRotateForm = fvs.nextRotateForm;

        isInitFigureMove = true;
        isActive = true;
        listInitPosInWorks.Clear();
        foreach (Transform el in listInWorks)
        {
            // IndexOf gives the element's own index for Build's formula; for offset (1,2) and
            // position2D (−0.13,0), the local position is (0.13,0.52).
            el.localPosition = new Vector3(listPosFigureElements[listInWorks.IndexOf(el)].x * 0.26f + fvs.position2D.x, listPosFigureElements[listInWorks.IndexOf(el)].y * 0.26f + fvs.position2D.y, 0);


            el.GetComponent<Node>().sp_fishka_fake.color = new Color(1f, 1f, 1f, 0f);
            el.GetComponent<Node>().rend.color = new Color(1f, 1f, 1f, 1f);
            listInitPosInWorks.Add(el.localPosition);
        }
        Generator.GetInstance().FinishRotateFigureAnim();
    }

    void Build()
    {
        listInitPosInWorks.Clear();
        foreach (FigurePos fp in listPosFigureElements)
        {
            Transform el = InstanceFigureElement();
            // Cells sit 0.26 units apart around position2D; offset (2,1) with position2D
            // (−0.26,−0.13) gives (0.26,0.13).
            el.localPosition = new Vector3(fp.x * 0.26f + currentFigureStruct.position2D.x, fp.y * 0.26f + currentFigureStruct.position2D.y, 0f);
            el.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            el.GetComponent<Node>().ChangeColorSmall(currentColorNode);

            listInWorks.Add(el);
            listInitPosInWorks.Add(el.localPosition);
        }
    }

    void ReBuild(float coeff_pos, float coeff_scale)
    {
        listInitPosInWorks.Clear();
        for (int i = 0; i < listPosFigureElements.Count; i++)
        {
            // An exact float comparison picks the large sprite for the drag layout; it matches
            // because callers pass the literal 0.7f.
            if (coeff_scale == 0.7f) listInWorks[i].GetComponent<SpriteRenderer>().sprite = GraphicsResources.GetInstance().GetSpriteByColor(currentColorNode);
            else listInWorks[i].GetComponent<SpriteRenderer>().sprite = GraphicsResources.GetInstance().GetSmallSpriteByColor(currentColorNode);

            // The tray layout adds the variant's position2D, as Build does; the drag layout does not.
            Vector2 offset = coeff_scale == 0.7f ? new Vector2(0f, 0f) : currentFigureStruct.position2D;
            // For offset (1,2), the drag layout gives (0.519,1.038).
            listInWorks[i].localPosition = new Vector3(listPosFigureElements[i].x * coeff_pos + offset.x, listPosFigureElements[i].y * coeff_pos + offset.y, 0f);
            listInWorks[i].localScale = new Vector3(coeff_scale, coeff_scale, coeff_scale);

            listInitPosInWorks.Add(listInWorks[i].localPosition);
        }
    }

    Transform InstanceFigureElement()
    {
        Transform el = null;
        if (listBufferElements.Count > 0)
        {
            el = listBufferElements[0];
            listBufferElements.RemoveAt(0);
        }
        el.gameObject.SetActive(true);
        return el;
    }

    void DestroyFigureElement(Transform _el)
    {
        // Deactivates the element and appends it to the pool for reuse instead of destroying it.
        _el.gameObject.SetActive(false);
        listBufferElements.Add(_el);
    }

    /// <summary>
    /// Resets the figure like ClearFigure but leaves the candidate count, save data and
    /// lastUpFigurePos untouched, and moves to hidePosition only when asked.
    /// </summary>
    public void ClearForm(bool _isHidePos = false)
    {
        ClearListInWorks();
        isMouseDown = false;
        isMagnite = false;
        start_element_magnite = null;
        nextRotateForm = Enums.FigureForm.NONE;
        current = Enums.FigureForm.NONE;
        listInWorks.Clear();
        listPosFigureElements.Clear();
        listCompleteRows.Clear();
        listCompleteColumns.Clear();
        if (_isHidePos)
        {
            tr.position = hidePosition;
        }
    }

    public void ClearFigure()
    {
        ClearListInWorks();
        isMouseDown = false;
        isMagnite = false;
        start_element_magnite = null;
        nextRotateForm = Enums.FigureForm.NONE;
        current = Enums.FigureForm.NONE;
        lastUpFigurePos = Vector3.zero;
        tr.position = hidePosition;
        listInWorks.Clear();
        listPosFigureElements.Clear();
        listCompleteRows.Clear();
        listCompleteColumns.Clear();
        // Each placed figure uses up one candidate and clears the reserve flag in SaveManager for
        // the current mode; at zero, Generator generates a new set.
        Generator.GetInstance().count_figure_candidate--;
        SaveManager.GetInstance().SM_setFigureReserv(Core.GetInstance().selected_game_modes, false);

        if (Generator.GetInstance().count_figure_candidate == 0)
        {
            Generator.GetInstance().GenerateFigureInGame();
        }
    }

    public bool IsCheck()
    {
        // Only an idle figure may be picked up: not snapped, not pressed, not dragged and not
        // turning.
        if (!isMagnite && !isMouseDown && !isFigureMouseMove && !isRotateFigure) return true;
        return false;
    }

    void ClearListInWorks()
    {
        foreach (Transform el in listInWorks)
        {
            // Resets scale to the tray size of 0.5 before the element returns to the pool.
            el.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            DestroyFigureElement(el);
        }
    }

    public void RotateAnim(Enums.FigureForm _form)
    {
        form_tmp = _form;
        // tr.rotation.x, y and z are quaternion components, not angles; they are 0 at identity,
        // which the end of each turn restores, so the target is Euler(0,0,−90), a 90° clockwise
        // turn.
        finish_rotate = Quaternion.Euler(new Vector3(tr.rotation.x, tr.rotation.y, tr.rotation.z + (-90)));
        isRotateFigure = true;
    }

    /// <summary>
    /// Matches on x alone, so it keeps listCompleteColumns to one entry per x.
    /// </summary>
    bool IsFigurePosContainceY(List<FigurePos> _list, FigurePos _el)
    {
        foreach (FigurePos el in _list)
        {
            if (el.x == _el.x)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Matches on y alone, so it keeps listCompleteRows to one entry per y.
    /// </summary>
    bool IsFigurePosContainceX(List<FigurePos> _list, FigurePos _el)
    {
        foreach (FigurePos el in _list)
        {
            if (el.y == _el.y)
                return true;
        }
        return false;
    }
}
