using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using System;
using System.IO;

using UnityEngine.Purchasing;
using CompleteProject;
using Stores;

/// <summary>
/// Scene-wide controller: owns panel switching, the black fade, ad hand-offs, rotation counts and
/// score display. The last Core to run Awake becomes the instance returned by GetInstance.
/// </summary>
public class Core : MonoBehaviour
{
    public Text rotate_count_txt;           // счетчик кол-ва вращений
    public GameObject infinity_simbol;      // знак бесконечности
    public GameObject plus_simbol;          // знак '+'

    public Text gm_score_txt;               // набранные очки в игре
    public Text gm_best_score_txt;          // лучший счет за режим
    public Text mn_best_score_txt;          // лучший счет за режим

    // игровые панели
    public Play_Panel       Play_panel;     // панель игры
    public Menu_Panel       Menu_panel;     // главное меню
    public GameOver_Panel   GameOver_panel; // экран конца игры
    public Store_Panel      Store_panel;    // определенные игровым панелям
    public Rotation_Panel   Rotate_panel;   // панель с отсутствием посылок
    public ModeGame_Panel   ModeGame_panel; // выбор режима игры

    // глобальные параметры
    private bool isMissRotate= false;       // было ли сообщ. об отсутствии кол-ва вращений

    // появление/исчезновение экрана в игре
    [HideInInspector]
    public Enums.ModeGame selected_game_modes;  // выбранный режим игры
    public Image sp_fader;
    bool isFaderActive = false;
    bool isFade = false;
    bool isRetry = false;

    // singleton
    static Core instance;
    public List<BuyData> listPayId= new List<BuyData>();

    public static Core GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;

        YManager.Create();
    }

    void Start()
    {
        StaticUserData.best_score_classic = SaveManager.GetInstance().SM_getBestScore(Enums.ModeGame.CLASSIC);
        StaticUserData.best_score_barkbeetle = SaveManager.GetInstance().SM_getBestScore(Enums.ModeGame.BARK_BEETLE);
        StaticUserData.best_score_total = Mathf.Max(StaticUserData.best_score_classic, StaticUserData.best_score_barkbeetle);
        StaticUserData.rotation = SaveManager.GetInstance().SM_getRotations();
        UpdateMenuScoreGUI();
        URLController.GetInstance().Init();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (ModeGame_panel.gameObject.activeSelf)
            {
                ModeGame_panel.gameObject.SetActive(false);
            }
            else if(Menu_panel.gameObject.activeSelf)
            {

            YManager.AppTryExit();
            }
        }

        if (isFaderActive == true)
        {
            int mod = -1;
            if (isFade)
                mod = 1;
            // Alpha moves at 3 units per second, so a full fade from 0 to 1 takes about a third of
            // a second. At 60 fps one frame adds about 0.05.
            sp_fader.color = new Color(0, 0, 0, sp_fader.color.a + Time.deltaTime * mod * 3f);
            if (isFade == true)
            {
                // The check is >= rather than ==, because alpha steps by a frame-dependent amount
                // and can overshoot 1. The finish event fires once, because isFaderActive is
                // cleared first.
                if (sp_fader.color.a >= 1)
                {
                    isFaderActive = false;
                    FadeFinishEvent(isFade);
                }
            }
            else
            {
                // Fading in (screen clearing) also ends in FadeFinishEvent, but with false, which
                // does nothing there.
                if (sp_fader.color.a <= 0)
                {
                    isFaderActive = false;
                    FadeFinishEvent(isFade);
                }
            }
        }
    }

    // произвести репост
    public void SocialShare_btn()
    {
        string title = "My best score";
        string message = "My record score in 'Magic Block Puzzle' " + StaticUserData.best_score_total;
        if (Application.systemLanguage == SystemLanguage.Russian
            || Application.systemLanguage == SystemLanguage.Belarusian
            || Application.systemLanguage == SystemLanguage.Ukrainian)
        {
            title = "Мой рекорд";
            message = "Мой рекорд в 'Magic Block Puzzle' " + StaticUserData.best_score_total;
        }
        ShareSheet.Share(title, message);
    }

    // просмотр рекламы с вознаграждением
    public void Rating_btn()
    {
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
       OpenRewardAds();
    }

    // оценить приложение
    public void Like_btn()
    {
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
        
          YManager.RateApp();

    }

    public void MoreGame_btn()
    {
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
        Application.OpenURL("market://search?q=pub:Example Studio");
    }

    // Удалить рекламу
    public void RemoveAd_btn()
    {
        SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
        CompleteProject.Purchaser.BuyProductID("remove_ad");
    }

    // запустить анимацию fadein
    public void FaderShow()
    {
        isFaderActive = true;
        isFade = false;
    }
    // запустить анимацию fadeout
    public void FaderHide()
    {
        isFaderActive = true;
        isFade = true;
    }
    /// <summary>
    /// Runs when a fade ends. Only a completed fade to black moves on to the next screen. The
    /// screen change then happens behind the black fader, and FaderShow reveals it.
    /// </summary>
    void FadeFinishEvent(bool _status)
    {
        if (_status == true)
        {
            // This flag lets AdCallback act only once per fade. The Invoke after an interstitial
            // and any other call to AdCallback cannot both switch screens.
            isAdsActive = true;
            if (Menu_panel.gameObject.activeSelf == false)
            {

                // An interstitial is offered only when leaving the play screen, never on the way
                // out of the menu. A 3 second Invoke then continues, whether or not the ad has
                // closed.
                if (NotifierInterstitial.IsInterstitionalReady())
                {
                    IntersistentShowAtWait();
                    Invoke("AdCallback", 3);
                }
                else
                {
                    AdCallback();
                }
            }
            else
            {
                AdCallback();
            }
        }
    }

    bool isAdsActive = false;
    /// <summary>
    /// Picks the next screen from which panel is active. From the menu it starts play. From play it
    /// restarts if isRetry is set, otherwise it returns to the menu.
    /// </summary>
    public void AdCallback()
    {
        if (isAdsActive)
        {
            isAdsActive = false;
            if (Menu_panel.gameObject.activeSelf == true)
            {
                PlayAfterFinishAnim();
            }
            else if (Play_panel.gameObject.activeSelf == true)
            {
                if (isRetry)
                {
                    isRetry = false;
                    Retry();
                }
                else
                {
                    BackToMenu();
                }
            }

        }
        
    }

    // кнопка выбора режима игры
    public void GameMode_btn()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        ModeGame_panel.gameObject.SetActive(true);

    }

    // кнопка запуска игры
    public void Play_btn(int _mode_index)
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        // The int from the button is turned into its string and parsed as an enum. A number
        // matching no named member still parses, to an unnamed enum value, and no error is raised.
        selected_game_modes = (Enums.ModeGame)Enum.Parse(typeof(Enums.ModeGame), _mode_index.ToString());
        // Play starts only after the fade to black completes, through FadeFinishEvent, AdCallback
        // and then PlayAfterFinishAnim.
        FaderHide();
    }
    // включить панель и обработать вызовы
    public void PlayAfterFinishAnim()
    {
        Play_panel.gameObject.SetActive(true);
        ModeGame_panel.gameObject.SetActive(false);
        Menu_panel.gameObject.SetActive(false);
        GoogleAdMobManager.GetInstance().BannerShow();

        // The map is built before any saved board is restored, so GenerateReservMap works on a
        // freshly generated field of the chosen mode.
        Generator.GetInstance().GenerateMap(selected_game_modes);           // создаем игровое поле
        Generator.GetInstance().currentColorMap = Enums.ColorNode.BLUE;     // присваиваем поле синему цвету

        // было ли сохранение посл. игры
        StaticUserData.score = 0;
        string mapReserv = SaveManager.GetInstance().SM_getMapReserv(selected_game_modes);
        string figureReserv = SaveManager.GetInstance().SM_getFigureReserv(selected_game_modes);
        // SaveManager returns the text "0" when no board is saved for this mode. Any other value
        // is treated as a saved map and passed to GenerateReservMap.
        if (mapReserv == "0")      // нет сохр. карты
        {
            Generator.GetInstance().GenerateFigureInGame();
        }
        else
        {
            StaticUserData.score = SaveManager.GetInstance().SM_getReservScore(selected_game_modes);
            Generator.GetInstance().count_figure_candidate = 0;
            Generator.GetInstance().GenerateReservMap(mapReserv);
            Generator.GetInstance().GenerateReservFigure(figureReserv);
        }
        Play_panel.InitFigureLight();

        UpdateRotationGUI();    // обновляем данные кол-ва вращения
        UpdateGameScoreGUI();   // обновляем данные об очках

        FaderShow();
    }

    // кнопка перезапуска игрового поля
    public void Retry_btn()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        // Marks that the coming fade-out should end in Retry rather than BackToMenu. AdCallback
        // clears it.
        isRetry = true;
        FaderHide();
    }

    // обработка кнопка перезапуск в экране конца игры и перезапуска игрового поля
    public void Retry()
    {
        GoogleAdMobManager.GetInstance().BannerShow();
        StaticUserData.score = 0;

        // очищение игрового поля
        Generator.GetInstance().count_figure_candidate = 3; // счет количества заготовок на поле

        // очищаем игровое поле
        Generator.GetInstance().ClearMap(selected_game_modes, false);

        // убираем заготовки
        Generator.GetInstance().figure_group_left.ClearFigure();
        Generator.GetInstance().figure_group_bottom.ClearFigure();
        Generator.GetInstance().figure_group_right.ClearFigure();

        // присваиваем поля первоначальный цвет и перемешиваем фигуры
        Generator.GetInstance().currentColorMap = Enums.ColorNode.BLUE;     // присваиваем поле синему цвету

        GameOver_panel.gameObject.SetActive(false); // выключаем экран конца игры
        Play_panel.InitFigureLight();               // обрабатываем возможные выборы для игрока

        UpdateRotationGUI();    // обновляем данные кол-ва вращения
        UpdateGameScoreGUI();   // обновляем данные об очках

        FaderShow();          // появляемся в игровом поле
    }


    // вызывается когда возникает конец игры
    public void GameOver()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.GAMEOVER);  // запускаем звучание
        GoogleAdMobManager.GetInstance().BannerHide();

        if (isMissRotate == true)
        {
            isMissRotate = false;
            Rotate_panel.gameObject.SetActive(false);
        }

        Generator.GetInstance().currentColorMap = Enums.ColorNode.BLUE;     // присваиваем поле синему цвету

        
        // The board and pieces are saved on game over through the same calls used when leaving to
        // the menu.
        SaveManager.GetInstance().SM_setMapReserv(selected_game_modes, true);
        SaveManager.GetInstance().SM_setFigureReserv(selected_game_modes, true);

        
        GameOver_panel.gameObject.SetActive(true);            // включаем панель конца игры
        
        // обновляем данные об очках
        UpdatePanelScoreGUI();

    }
    
    // кнопка возврата в основную панель
    public void BackToMenu_btn()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);

        // делаем сохранение
        SaveManager.GetInstance().SM_setMapReserv(selected_game_modes, true);
        SaveManager.GetInstance().SM_setFigureReserv(selected_game_modes, true);
        FaderHide();
    }

    // обрабатываем возвращения в основное меню
    public void BackToMenu()
    {
        GoogleAdMobManager.GetInstance().BannerHide();

        Generator.GetInstance().ClearMap(selected_game_modes, true);                // перерисовываем темную карту
        Generator.GetInstance().ClearAllFigure();                                   // убираем заготовки
        Generator.GetInstance().currentColorMap = Enums.ColorNode.BLUE;             // присваиваем поле синему цвету

        Menu_panel.gameObject.SetActive(true);                // включаем меню
        Play_panel.gameObject.SetActive(false);               // выключаем панель игры
        GameOver_panel.gameObject.SetActive(false);           // выключаем экран конца игры

        UpdateMenuScoreGUI();

        FaderShow();
    }

    // открытие и закрытие торгового зала
    public void StoreOpen()
    {
        // If the no-rotations notice is open, it is hidden while the store is shown. StoreClose
        // shows it again as long as isMissRotate stays set.
        if (isMissRotate == true)
        {
            Rotate_panel.gameObject.SetActive(false);
            SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        }
        // Ghost elements are shown and then hidden again unless the store opens from the menu, so
        // they stay visible only in the menu store.
        Store_panel.GhostElementShow();
        Store_panel.gameObject.SetActive(true);
        if(Menu_panel.gameObject.activeSelf == false)
        {
            Store_panel.GhostElementHide();
        }
        if (Menu_panel.gameObject.activeSelf == true)
        {
            Menu_panel.PanelButtonHide();
            SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        }
    }
    // по кнопке закрытия торгового зала
    public void StoreClose()
    {
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        if (isMissRotate == true)
        {
            Rotate_panel.gameObject.SetActive(true);
        }
        Store_panel.gameObject.SetActive(false);
        if (Menu_panel.gameObject.activeSelf == true)
        {
            Menu_panel.PanelButtonShow();
        }
    }

    // нажатие на кнопку покупки вращений
    public void StoreBuy(int _buyRotation)
    {
        string productID = Pay_getIdByRotations(_buyRotation);
        if (string.IsNullOrEmpty(productID) == false)
        {
            CompleteProject.Purchaser.BuyProductID(productID);
        }
    }

    // выполнение действий после успешного совершения транзакции
    public void StoreBuySuccess(string _p_id)
    {
        // Unknown product IDs map to 0 and add nothing. A product whose bayRotate is -1 sets
        // rotations to -1, which means unlimited.
        int buyRotations = Pay_getRotationsById(_p_id);

        if (buyRotations > 0 && StaticUserData.rotation > -1)
        {
            // Added only to the count stored in StaticUserData. A count of -1 (unlimited) stays.
            StaticUserData.rotation += buyRotations;
        }
        else if(buyRotations == -1)
        {
            StaticUserData.rotation = -1;
        }
        // сохраняем кол-во добавленных вращений
        SaveManager.GetInstance().SM_setRotations(StaticUserData.rotation);
        UpdateRotationGUI();
        StoreClose();
    }

    // нажатие на кнопку просмотра видео для получения вращений
    public void OpenRewardAds()
    {
        // запуск рекламы с вознаграж.
        GoogleAdMobManager.GetInstance().ShowRewardAds();
    }

    // обработка успешного просмотра рекламы для получения вращений за него
    public void RewardAdsSuccess()
    {
        // просмотрев рекламу получается 2 вращения
        if (StaticUserData.rotation > -1)
        {
            StaticUserData.rotation += 2;
        }
        SaveManager.GetInstance().SM_setRotations(StaticUserData.rotation);
        UpdateRotationGUI();

        StoreClose();
    }

    // отсутствие вращений
    public void MissingRotations()
    {
        // The board is saved at once when rotations run out, so it can be resumed after the store
        // or an ad.
        isMissRotate = true;
        Rotate_panel.gameObject.SetActive(true);

        // делаем сохранение
        SaveManager.GetInstance().SM_setMapReserv(selected_game_modes, true);
        SaveManager.GetInstance().SM_setFigureReserv(selected_game_modes, true);
    }

    // обновление всех счетчиков очков в игре
    public void UpdateGameScoreGUI()
    {
        int score_mode = StaticUserData.best_score_classic;

        if (selected_game_modes == Enums.ModeGame.BARK_BEETLE)
        {
            score_mode = StaticUserData.best_score_barkbeetle;

        }

        gm_score_txt.text = string.Empty + StaticUserData.score;
        gm_best_score_txt.text = string.Empty + score_mode;
        // This writes back the best score already held in StaticUserData for the mode. The current
        // game score is not compared here.
        SaveManager.GetInstance().SM_setBestScore(selected_game_modes, score_mode);
    }

    // обновление всех счетчиков очков панели основной панели
    public void UpdatePanelScoreGUI()
    {
        int score_mode = StaticUserData.best_score_classic;

        if (selected_game_modes == Enums.ModeGame.BARK_BEETLE)
        {
            score_mode = StaticUserData.best_score_barkbeetle;

        }

        SaveManager.GetInstance().SM_setBestScore(selected_game_modes, score_mode);
    }

    // обновление gui меню
    public void UpdateMenuScoreGUI()
    {

        StaticUserData.best_score_total = Mathf.Max(StaticUserData.best_score_classic, StaticUserData.best_score_barkbeetle);
        mn_best_score_txt.text = "BEST SCORE: " + StaticUserData.best_score_total;
    }


    // обновление отображения на панели вращений
    public void UpdateRotationGUI()
    {
        // All three indicators are hidden first, so exactly one state shows: a count when above 0,
        // a count with '+' at 0, or the infinity sign at -1. Any other negative value shows
        // nothing.
        plus_simbol.gameObject.SetActive(false);
        infinity_simbol.gameObject.SetActive(false);
        rotate_count_txt.gameObject.SetActive(false);

        if (StaticUserData.rotation > 0)
        {
            rotate_count_txt.gameObject.SetActive(true);
            rotate_count_txt.text = string.Empty + StaticUserData.rotation;
        }
        else if(StaticUserData.rotation == 0)
        {
            plus_simbol.gameObject.SetActive(true);
            rotate_count_txt.gameObject.SetActive(true);
            rotate_count_txt.text = string.Empty + StaticUserData.rotation;
        }
        else if (StaticUserData.rotation == -1)
        {
            infinity_simbol.gameObject.SetActive(true);
        }
        // сохраняем кол-во добавленных вращений
        SaveManager.GetInstance().SM_setRotations(StaticUserData.rotation);
    }

    // получение значения кол-ва вращений сопред. идентификатору покупки
    public int Pay_getRotationsById(string _p_id)
    {
        // The first entry whose id matches wins. Returns 0 when none matches, and callers treat 0
        // as nothing to grant.
        foreach (BuyData _buyData in listPayId)
        {
            if (_buyData.id_Pay == _p_id)
            {
                return _buyData.bayRotate;
            }
        }

        return 0;
    }

    // получение значения идентификатора сопред. кол-ву вращений
    public string Pay_getIdByRotations(int rotations)
    {
        // The first entry with the requested rotation count wins. An empty string tells StoreBuy
        // not to start a purchase.
        foreach (BuyData _buyData in listPayId)
        {
            if (_buyData.bayRotate == rotations)
            {
                return _buyData.id_Pay;
            }
        }

        return string.Empty;
    }

    public void IntersistentShowAtWait()
    {
        GoogleAdMobManager.GetInstance().ShowInterstitialAd();
    }
}
