/*
 * Shows the end-of-mission result window, grants outcome-dependent progress and bonus currency,
 * and wires the window's buttons. Awake caches widgets by path, hides the panels and collects two
 * sets of animations, and Start plays the fade set. Init depends on those cached references: it
 * computes objective, armor and per-statistic bonus rewards, fills the reward rows, credits the
 * bonus part of the total and installs the button handlers. Every button goes through ClosePopUp,
 * which skips the still-playing animations on an early tap instead of acting. ClickButtonContinue
 * may grant a once-per-mission item reward before it closes the window and calls the caller's
 * action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

/// <summary>
/// Supports multiple pop-ups of the same type.
/// Use <code>Open()</code> to open existing unused pop-up or create a new one if none active.
/// </summary>
public class MissionFinalPopup : NUIPopup 
{
    public static MissionFinalPopup Open()
    {
        return Open<MissionFinalPopup>();
    }

    public override bool IsCached()
    {
        return false;
    }

    public override float GetFadeAlpha()
    {
        return 1f;
    }

    public override float GetAnimationDuration()
    {
        return 0.6f;
    }

    private const int statTextSize = 29;

    public System.Action onClose = null;

    private UILabel _titleWin;
    private UILabel _titleLose;
    private UIDDayButton _restartButton;
    private UIDDayButton _continueButtonLose;
    private UIDDayButton _continueButtonWin;
    private UISprite _glow;

    private UIPanel _restartPanel;
    private UIPanel _continuePanelLose;
    private UIPanel _continuePanelWin;
    private UIPanel _base;
    private UIPanel _wingsOfWin;
    private UIPanel _wingsOfLoose;

    /// <summary>
    /// Holds the animations with id "FadeOut" found on Base itself; Start plays this set once.
    /// </summary>
    private List<UIAnimation> _anims;
    /// <summary>
    /// Holds the animations collected under Base in Awake; ClosePopUp uses this set to decide
    /// whether a tap skips them or acts.
    /// </summary>
    private List<UIAnimation> _finalAnims;

    private bool _anumSkiped;

    public int statsSpacingY = 42;
    public float statsCenterPosPercent = 0.6f;
    public Color statColor = Color.grey;

    /// <summary>
    /// Start times in seconds for a bonus row's name, amount and reward/currency columns.
    /// InitBonusAnimation adds 0.1 s per row index, so row 2 starts at 2.2, 2.6 and 3.2 s.
    /// </summary>
    private float _bonusDelay = 2f;
    private float _bonusAmountDelay = 2.4f;
    private float _bonusRewardDelay = 3f;

    /// <summary>
    /// Looks up every widget by its path under All/Base; Init and the button handlers use these
    /// references, so they must be set before Init runs.
    /// </summary>
    private void Awake()
    {
        _anims = new List<UIAnimation>();
        _finalAnims = new List<UIAnimation>();
        GetComponent<UIPanel>(ref _base, "All/Base");

        GetComponent<UILabel>(ref _titleWin, "All/Base/WingsOfWin/Title");
        GetComponent<UILabel>(ref _titleLose, "All/Base/WingsOfLoose/Title");
        GetComponent<UIDDayButton>(ref _restartButton, "All/Base/RestartButton");
        GetComponent<UIDDayButton>(ref _continueButtonLose, "All/Base/ContinueButtonLose");
        GetComponent<UIDDayButton>(ref _continueButtonWin, "All/Base/ContinueButtonWin");

        // The RestartButton path yields both the button and its panel: the panel's alpha is set
        // here, and the button's GameObject is switched on or off in Init.
        GetComponent<UIPanel>(ref _restartPanel, "All/Base/RestartButton");
        GetComponent<UIPanel>(ref _continuePanelLose, "All/Base/ContinueButtonLose");
        GetComponent<UIPanel>(ref _continuePanelWin, "All/Base/ContinueButtonWin");

        GetComponent<UIPanel>(ref _wingsOfWin, "All/Base/WingsOfWin");
        GetComponent<UIPanel>(ref _wingsOfLoose, "All/Base/WingsOfLoose");


        GetComponent<UISprite>(ref _glow, "All/Base/Background/Background4");

        // All cached panels begin at alpha 0 and stay hidden until something raises their alpha.
        _wingsOfLoose.alpha = 0;
        _wingsOfWin.alpha = 0;

        _restartPanel.alpha = 0;
        _continuePanelLose.alpha = 0;
        _continuePanelWin.alpha = 0;

        _base.alpha = 0;

        UIAnimationUtil.GetAllUIAnimationsById(_base, "FadeOut", (a) =>
        {
            _anims.Add(a);
        });

        // Animations matched under Base with an empty id are pushed back 0.4 s and kept in
        // _finalAnims.
        UIAnimationUtil.GetAllUIAnimationsByIdInChildren(_base, String.Empty, (a) =>
        {
            a.delayBeforeStart += 0.4f;
            _finalAnims.Add(a);
        });

        closeOnTapOutsideOfWindow = false;
        _anumSkiped = false;
    }

    private void Start()
    {
        _restartButton.SetText(Strings.GetString("IDS_GAME_RESTART_BTN"));
        _continueButtonLose.SetText(Strings.GetString("NEXT"));
        _continueButtonWin.SetText(Strings.GetString("NEXT"));

        for (int i = 0; i < _anims.Count; ++i)
        {
            _anims[i].Play();
        }

        // Reports the VICTORY tutorial step only while the main tutorial is unfinished and the
        // last recorded step is the one just before it. This check runs after a defeat too.
        if (!TutorialRoot.IsMainCompleted() && GameStatisticAnalytics.TutorialStepName == TutorialSteps.GetPreviousStep("VICTORY"))
        {
            GameAnalytics.TutorialStepCompleted("VICTORY");
        }
    }

    /// <summary>
    /// Fills a two-slot currency row (Objectives or Total) under path, and total picks the name
    /// color. Currencies are tried in the order SC, TC, HC, each only when its reward is above
    /// zero. The first positive amount takes slot 1, the second takes slot 2, and a third finds
    /// both slots active and is not shown. Example: SC 0, TC 5, HC 3 gives gems 5 in slot 1 and
    /// gold 3 in slot 2; all zero leaves both slots hidden.
    /// </summary>
    private void SetMultiCurrencyReward(bool total, string path, string nameLabel, string amountLabel,
                                        int rewardSC, int rewardHC, int rewardTC, int bonusRewardSC, int bonusRewardHC, int bonusRewardTC)
    {
        UILabel name = null;
        UILabel amount = null;
        UILabel reward1 = null;
        UILabel reward2 = null;
        UISprite currency1 = null;
        UISprite currency2 = null;
        UISpriteCustom line = null;

        GetComponent<UILabel>(ref name, path + "/Name");
        GetComponent<UILabel>(ref amount, path + "/Amount");
        GetComponent<UILabel>(ref reward1, path + "/Reward1");
        GetComponent<UILabel>(ref reward2, path + "/Reward2");
        GetComponent<UISprite>(ref currency1, path + "/Currency1");
        GetComponent<UISprite>(ref currency2, path + "/Currency2");
        GetComponent<UISpriteCustom>(ref line, path + "/Horizontal");

        name.color = total ? Const.CURRENCY_2_COLOR : Const.CURRENCY_1_COLOR; 
        
        name.alpha = 0;
        amount.alpha = 0;
        reward1.alpha = 0;
        reward2.alpha = 0;
        currency1.alpha = 0;
        currency2.alpha = 0;
        line.alpha = 0;

        name.text = nameLabel;
        amount.text = amountLabel;

        // Both slots start inactive because showCurrency uses activeSelf as its "slot taken" flag;
        // this reset is what lets slot 1 be filled first.
        currency1.gameObject.SetActive(false);
        reward1.gameObject.SetActive(false);
        currency2.gameObject.SetActive(false);
        reward2.gameObject.SetActive(false);


        var showCurrency = new Action<int, int, string, Color>((rewardAmount, bonusRewardAmount, spriteName, color) =>
            {
                if (!currency1.gameObject.activeSelf)
                {
                    currency1.gameObject.SetActive(true);
                    reward1.gameObject.SetActive(true);
                    currency1.spriteName = spriteName;
                    reward1.text = rewardAmount.ToString();
                }
                else if (!currency2.gameObject.activeSelf)
                {
                    currency2.gameObject.SetActive(true);
                    reward2.gameObject.SetActive(true);
                    currency2.spriteName = spriteName;
                    reward2.text = rewardAmount.ToString();
                }
            });

        if (rewardSC > 0)
        {
            showCurrency(rewardSC, bonusRewardSC, "Warcash_icon", Const.CURRENCY_1_COLOR);
        }

        if (rewardTC > 0)
        {
            showCurrency(rewardTC, bonusRewardTC, "Gems_icon", Const.CURRENCY_2_COLOR);
        }

        if (rewardHC > 0)
        {
            showCurrency(rewardHC, bonusRewardHC, "Gold_Icon", Const.CURRENCY_3_COLOR);
        }
    }

    /// <summary>
    /// Assigns the start delay and duration rather than adding to them, so any earlier delay on the
    /// animation is replaced.
    /// </summary>
    private void InitAnim(UIAnimation a, float delay, float duration)
    {
        a.delayBeforeStart = delay;
        a.duration = duration;
    }

    /// <summary>
    /// The same as the UIAnimation overload, for a UITweener, which keeps its start delay in a
    /// field named delay.
    /// </summary>
    private void InitAnim(UITweener a, float delay, float duration)
    {
        a.delay = delay;
        a.duration = duration;
    }

    /// <summary>
    /// Schedules a bonus row's widgets in three waves: the name at _bonusDelay, the amount at
    /// _bonusAmountDelay, and the reward and icon together at _bonusRewardDelay. Each wave is
    /// shifted 0.1 s per row index so the rows cascade, and both UIAnimation and UITweener
    /// components on each widget are set.
    /// </summary>
    private void InitBonusAnimation(int index, UIWidget name, UIWidget amount, UIWidget reward, UIWidget currency)
    {
        UIAnimationUtil.GetAllUIAnimations(name, (a) =>
        {
            InitAnim(a, _bonusDelay + index * 0.1f, 0.5f);
        });
        UIAnimationUtil.GetAllUITweeners(name, (a) =>
        {
            InitAnim(a, _bonusDelay + index * 0.1f, 0.5f);
        });

        UIAnimationUtil.GetAllUIAnimations(amount, (a) =>
        {
            InitAnim(a, _bonusAmountDelay + index * 0.1f, 0.4f);
        });
        UIAnimationUtil.GetAllUITweeners(amount, (a) =>
        {
            InitAnim(a, _bonusAmountDelay + index * 0.1f, 0.4f);
        });

        UIAnimationUtil.GetAllUIAnimations(reward, (a) =>
        {
            InitAnim(a, _bonusRewardDelay + index * 0.1f, 0.4f);
        });
        UIAnimationUtil.GetAllUITweeners(reward, (a) =>
        {
            InitAnim(a, _bonusRewardDelay + index * 0.1f, 0.4f);
        });

        UIAnimationUtil.GetAllUIAnimations(currency, (a) =>
        {
            InitAnim(a, _bonusRewardDelay + index * 0.1f, 0.4f);
        });
        UIAnimationUtil.GetAllUITweeners(currency, (a) =>
        {
            InitAnim(a, _bonusRewardDelay + index * 0.1f, 0.4f);
        });
    }

    /// <summary>
    /// Fills one bonus row under path with a single currency. A positive HC bonus wins over TC, and
    /// TC wins over SC. When all three bonus values are zero, the icon and color follow the
    /// objective rewards instead (HC, then TC, else SC), and the number shown is that zero bonus.
    /// Example: bonuses HC 5 and SC 10 show gold 5; bonuses 0/0/0 with objective HC 20 show the
    /// gold icon with 0.
    /// </summary>
    private void SetSingleCurrencyReward(int index, string path, string nameLabel, string amountLabel,
                                        int rewardSC, int rewardHC, int rewardTC, int objectiveRewardSC, int objectiveRewardHC, int objectiveRewardTC)
    {
        UILabel name = null;
        UILabel amount = null;
        UILabel reward = null;
        UISprite currency = null;

        GetComponent<UILabel>(ref name, path + "/Name");
        GetComponent<UILabel>(ref amount, path + "/Amount");
        GetComponent<UILabel>(ref reward, path + "/Reward");
        GetComponent<UISprite>(ref currency, path + "/Currency");

        // The row index places this row in the cascade. The armor row passes 5, which puts it last
        // at 2.5, 2.9 and 3.5 s.
        InitBonusAnimation(index, name, amount, reward, currency);
        
        name.text = nameLabel;
        amount.text = amountLabel;

        if (rewardSC == 0 && rewardHC == 0 && rewardTC == 0)
        {
            // if there is no any bonus reward show that with currency of objectives
            if (objectiveRewardHC > 0)
            {
                currency.spriteName = "Gold_Icon";
                reward.text = rewardHC.ToString();
                reward.color = Const.CURRENCY_2_COLOR;
            }
            else if (objectiveRewardTC > 0)
            {
                currency.spriteName = "Gems_icon";
                reward.text = rewardTC.ToString();
                reward.color = Const.CURRENCY_3_COLOR;
            }
            else
            {
                currency.spriteName = "Warcash_icon";
                reward.text = rewardSC.ToString();
                reward.color = Const.CURRENCY_1_COLOR;
            }
        }
        else if (rewardHC > 0)
        {
            currency.spriteName = "Gold_Icon";
            reward.text = rewardHC.ToString();
            reward.color = Const.CURRENCY_2_COLOR;
        }
        else if (rewardTC > 0)
        {
            currency.spriteName = "Gems_icon";
            reward.text = rewardTC.ToString();
            reward.color = Const.CURRENCY_3_COLOR;
        }
        else
        {
            currency.spriteName = "Warcash_icon";
            reward.text = rewardSC.ToString();
            reward.color = Const.CURRENCY_1_COLOR;
        }

        name.alpha = 0;
        amount.alpha = 0;
        reward.alpha = 0;
        currency.alpha = 0;
    }

    /// <summary>
    /// Turns a statistic count into a currency bonus using config percentages of baseReward. The
    /// first occurrence earns FirstKillReward percent, each further one earns SubsequentKillReward
    /// percent, and the sum is clamped to 0..KillRewardCap percent. Each percentage is computed
    /// with truncating integer division. Example: base 100, percents 50/10/80 and score 4 give 50 +
    /// 3*10 = 80, which the cap keeps at 80; a score of 0 or less gives 0.
    /// </summary>
    private int GetBonusReward(int score, int baseReward)
    {
        if (score > 0)
        {
            int firstKillReward = (baseReward * PlayerHelper.Config.FirstKillReward / 100);
            int subsequentKillReward = (baseReward * PlayerHelper.Config.SubsequentKillReward / 100);
            int maxReward = (baseReward * PlayerHelper.Config.KillRewardCap / 100);

            return Mathf.Clamp(firstKillReward + (score - 1) * subsequentKillReward, 0, maxReward);
        }
        return 0;
    }

    /// <summary>
    /// Comparison for List.Sort that orders statistic names by their recorded int value, largest
    /// first, by returning value2 - value1. Example: headshots 5 and multi_kill 2 give -3, so
    /// headshots sorts first.
    /// </summary>
    public static int CompareGameStatistics(string var1, string var2)
    {
        int value1 = GameStatistic.GetValue<int>(var1);
        int value2 = GameStatistic.GetValue<int>(var2);
        return -(value1 - value2);
    }

    /// <summary>
    /// Applies the mission outcome and fills the window. A win and the endless wave-group result
    /// both count as victory, and victory updates mission progress before any reward is computed.
    /// Rewards come in three layers: base outcome rewards, objective rewards raised by suit
    /// bonuses, and then per-statistic bonuses; this method credits only the amount above the
    /// objective rewards. positiveAction runs after Continue, and negativeAction runs after
    /// Restart.
    /// </summary>
    public void Init(ResultConditionType missionResult, Action positiveAction, Action negativeAction)
    {
        bool isWinner = missionResult == ResultConditionType.MissionWin || missionResult == ResultConditionType.MissionEndlessFinishedWaveGroup;

        if (isWinner)
        {
            MainSingleton.PlayerData.NumMissionsCompleted += 1;
            MainSingleton.PlayerData.SetMissionCompleted(LevelRoot.Instance.LoadedMissionData.MissionName, true);
            if (!String.IsNullOrEmpty(LevelRoot.Instance.LoadedMissionData.RewardItemId))
            {
                MainSingleton.PlayerData.AddItemToRewardCache(LevelRoot.Instance.LoadedMissionData.RewardItemId, LevelRoot.Instance.LoadedMissionData.RewardItemCount);
            }
        }

        // Offer activation runs for both outcomes, and the condition argument tells which one
        // happened.
        MainSingleton.PlayerData.TryActivateOffer(LevelRoot.Instance.LoadedMissionData.MissionName, isWinner ? MissionCondition.COMPLETE : MissionCondition.FAIL);

        int scReward = isWinner ? LevelRoot.Instance.LoadedMissionData.RewardSC() : LevelRoot.Instance.LoadedMissionData.LoseRewardSC();
        int hcReward = isWinner ? LevelRoot.Instance.LoadedMissionData.RewardHC : LevelRoot.Instance.LoadedMissionData.LoseRewardHC;
        int tcReward = isWinner ? LevelRoot.Instance.LoadedMissionData.RewardTC : LevelRoot.Instance.LoadedMissionData.LoseRewardTC;

        // Suit bonuses arrive as percentages and become fractions here; the TC values are scaled
        // by the GC_BONUS attribute.
        float scBonusPct = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.SC_BONUS) / 100f;
        float hcBonusPct = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.HC_BONUS) / 100f;
        float tcBonusPct = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.GC_BONUS) / 100f;

        // Objective reward = base * (1 + bonus), truncated by the int cast. Example: base SC 100
        // with a 15% bonus gives 115; base 7 with 15% gives 8.05, which becomes 8.
        int objectiveRewardSC = (int)(scReward * (1 + scBonusPct));
        int objectiveRewardHC = (int)(hcReward * (1 + hcBonusPct));
        int objectiveRewardTC = (int)(tcReward * (1 + tcBonusPct));

        // Only the title for the current outcome gets text, and the other title is emptied.
        _titleWin.text = isWinner ? Strings.GetString("VICTORY") : string.Empty;
        _titleLose.text = !isWinner ? Strings.GetString("DEFEAT") : string.Empty;
        _glow.color = isWinner ? Const.WIN_COLOR : Const.LOOSE_COLOR;
        _glow.alpha = 0;

        UILabel label_score = null;
        GetComponent<UILabel>(ref label_score, "All/Base/RestartButton/Label3");
        label_score.text = LevelRoot.Instance.LoadedMissionData.energyCost.ToString();

        // Restart appears only after a defeat, and only when the player has enough energy to pay
        // the mission's cost again; the Restart handler spends that energy.
        _restartButton.gameObject.SetActive(!isWinner && MainSingleton.EnergyManager.IsEnoughEnergy(LevelRoot.Instance.LoadedMissionData.energyCost));
        _restartButton.SetStyle(UIMainButton.Style.Positive);

        _continueButtonLose.gameObject.SetActive(!isWinner);
        _continueButtonLose.SetStyle(UIMainButton.Style.Positive);
        
        _continueButtonWin.gameObject.SetActive(isWinner);
        _continueButtonWin.SetStyle(UIMainButton.Style.Positive);

        // WingsOfWin stays active for both outcomes, but on defeat its "Hide" animation plays if
        // one exists; WingsOfLoose is activated only on defeat.
        _wingsOfWin.gameObject.SetActive(true);
        _wingsOfLoose.gameObject.SetActive(!isWinner);
        if (!isWinner)
        {
            UIAnimation anim = UIAnimationUtil.GetUIAnimationsById(_wingsOfWin, "Hide");
            if (anim != null)
            {
                anim.Play();
            }
        }

        // The Objectives row shows the base rewards. The armor row after it, at Bonus6 with index
        // 5, shows only the suit-bonus part of each currency, which is the objective amount minus
        // the base amount.
        SetMultiCurrencyReward(false, "All/Base/Rewards/Objectives", Strings.GetString("OBJECTIVES"), String.Empty, scReward, hcReward, tcReward,
                                        objectiveRewardSC - scReward, objectiveRewardHC - hcReward, objectiveRewardTC - tcReward);

        // The totals start from the suit-boosted objective rewards and grow with each statistic
        // bonus.
        int summaryScReward = objectiveRewardSC;
        int summaryHcReward = objectiveRewardHC;
        int sammaryTcReward = objectiveRewardTC;

        // Statistic bonuses are based on the mission's lose rewards for both outcomes, boosted by
        // the same suit percentages with the same truncating cast.
        int scRewardForBonus = LevelRoot.Instance.LoadedMissionData.LoseRewardSC();
        int hcRewardForBonus = LevelRoot.Instance.LoadedMissionData.LoseRewardHC;
        int tcRewardForBonus = LevelRoot.Instance.LoadedMissionData.LoseRewardTC;

        scRewardForBonus = (int)(scRewardForBonus * (1 + scBonusPct));
        hcRewardForBonus = (int)(hcRewardForBonus * (1 + hcBonusPct));
        tcRewardForBonus = (int)(tcRewardForBonus * (1 + tcBonusPct));

        // armor bonus
        SetSingleCurrencyReward(5, "All/Base/Rewards/Bonus6", Strings.GetString("ARMOR BONUS"), string.Empty,
                                objectiveRewardSC - scReward, objectiveRewardHC - hcReward, objectiveRewardTC - tcReward,
                                objectiveRewardSC, objectiveRewardHC, objectiveRewardTC);

        // fill the list of game stat names to show as a bonus
        List<string> statList = new List<string>();
        // Each of the five statistics fills one of the rows Bonus1 to Bonus5; after sorting, the
        // largest count lands in Bonus1.
        statList.Add("killed_human_enemies_headshots");
        statList.Add("killed_human_enemies_chestshots");
        statList.Add("killed_human_enemies_limbshots");
        statList.Add("multi_kill");
        statList.Add("killed_enemies_directhit");

        // sort bonus poinst by descending
        statList.Sort(CompareGameStatistics);

        // localization for stat names
        var getStatName = new Func<string, string>((bonusName) =>
            {
                // Maps a statistic key to its localized label; any other key gets an empty label.
                if (bonusName == "killed_human_enemies_headshots")
                    return Strings.GetString("HEADSHOT");
                if (bonusName == "killed_human_enemies_chestshots")
                    return Strings.GetString("HEARTSHOT");
                if (bonusName == "killed_human_enemies_limbshots")
                    return Strings.GetString("LIMBSHOT");
                if (bonusName == "multi_kill")
                    return Strings.GetString("MULTIKILL");
                if (bonusName == "killed_enemies_directhit")
                    return Strings.GetString("DIRECT HIT");
                return string.Empty;
            });

        // add bonus stats
        for (int i = 0; i < statList.Count; ++i)
        {
            // One count drives the bonus for all three currencies. The row display calls
            // GetBonusReward again with the same inputs, so the shown and credited amounts match.
            // Example: with an SC base of 50 and percents 50/10/80, a count of 3 adds 25 + 2*5 =
            // 35, which is under the cap of 40.
            int bonusBonus = GameStatistic.GetValue<int>(statList[i]);

            summaryScReward += GetBonusReward(bonusBonus, scRewardForBonus);
            summaryHcReward += GetBonusReward(bonusBonus, hcRewardForBonus);
            sammaryTcReward += GetBonusReward(bonusBonus, tcRewardForBonus);

            // Row i goes to BonusN with N = i + 1, and i also staggers that row's animation by 0.1
            // s.
            string path = ("All/Base/Rewards/Bonus" + (i + 1));

            SetSingleCurrencyReward(i, path, getStatName(statList[i]), "X" + bonusBonus,
                                    GetBonusReward(bonusBonus, scRewardForBonus), GetBonusReward(bonusBonus, hcRewardForBonus), GetBonusReward(bonusBonus, tcRewardForBonus),
                                    objectiveRewardSC, objectiveRewardHC, objectiveRewardTC);
        }

        // Analytics labels for the currency grants: heroic daily and heroic elite missions get
        // their own event name with segment REWARD, and all other missions use GAME/GAME.
        string @event = "GAME";
        string segment1 = "GAME";

        if (LevelRoot.Instance.LoadedMissionData.Class == MissionClass.HEROIC_DAILY)
        {
            @event = "DAILY";
            segment1 = "REWARD";
        }
        else if (LevelRoot.Instance.LoadedMissionData.Class == MissionClass.HEROIC_ELITE)
        {
            @event = "HEROIC";
            segment1 = "REWARD";
        }

        // Only the part gained from statistics (total minus objective) is credited here, tagged
        // with the outcome as its source; the objective amounts are not added in this method.
        if (summaryScReward > objectiveRewardSC)
        {
            MainSingleton.PlayerData.AddSoftCurrency(summaryScReward - objectiveRewardSC, isWinner ? PlayerData.SCSource.WinMission : PlayerData.SCSource.LoseMission, @event, segment1);
        }

        if (summaryHcReward > objectiveRewardHC)
        {
            MainSingleton.PlayerData.AddHardCurrency(summaryHcReward - objectiveRewardHC, isWinner ? PlayerData.HCSource.WinMission : PlayerData.HCSource.LoseMission, @event, segment1);
        }

        if (sammaryTcReward > objectiveRewardTC)
        {
            MainSingleton.PlayerData.AddGemsCurrency(sammaryTcReward - objectiveRewardTC, isWinner ? PlayerData.GCSource.WinMission : PlayerData.GCSource.LoseMission, @event, segment1);
        }

        // The Total row shows the grand totals using the same two-slot rule as the Objectives row.
        SetMultiCurrencyReward(true, "All/Base/Rewards/Total", Strings.GetString("TOTAL:"), string.Empty,
                               summaryScReward, summaryHcReward, sammaryTcReward, 0, 0, 0);

        // Both continue buttons share this logic. Each tap goes through ClosePopUp, so a tap while
        // the final animations are still playing only skips them.
        _continueButtonWin.onClick = () =>
            {
                ClosePopUp(() =>
                    {
                        ClickButtonContinue(isWinner, positiveAction);
                    });
            };

        _continueButtonLose.onClick = () =>
            {
                ClosePopUp(() => 
                           {
                                ClickButtonContinue(isWinner, positiveAction);
                           });
            };
         // Restart spends the mission's energy, closes the window and then hands control to
         // negativeAction.
         _restartButton.onClick = () => 
         { 
             ClosePopUp(()=>
                        {
                            MainSingleton.EnergyManager.SpendEnergy(LevelRoot.Instance.LoadedMissionData);
                            base.Close();
                            if (negativeAction != null) negativeAction();
                        });
         };
    }

    /// <summary>
    /// Grants the item reward set on the mission data, reports a tutorial step, closes the window
    /// and then runs positiveAction. The item reward is considered only while the mission is not
    /// marked spent and the CVA mission is not locked, and only when the outcome has an item id and
    /// a positive count.
    /// </summary>
    private void ClickButtonContinue(bool isWinner, System.Action positiveAction)
    {
        if (!MainSingleton.PlayerData.IsCVAMissionSpent(LevelRoot.Instance.LoadedMissionData.MissionName))
        {
            // Spend only first unlock win/lose reward
            if (isWinner &&
                !string.IsNullOrEmpty(LevelRoot.Instance.LoadedMissionData.WinCVAItemId) &&
                LevelRoot.Instance.LoadedMissionData.WinCVAItemCount > 0 &&
                !MainSingleton.PlayerData.IsCVAMissionLocked())
            {
                // The ad zone argument becomes empty when the mission defines none.
                MainSingleton.PlayerData.SetCVAMissionReward(LevelRoot.Instance.LoadedMissionData.WinCVAItemId, LevelRoot.Instance.LoadedMissionData.WinCVAItemCount,
                                                           string.IsNullOrEmpty(LevelRoot.Instance.LoadedMissionData.WinCVAAdZone) ? string.Empty : LevelRoot.Instance.LoadedMissionData.WinCVAAdZone);
                // Only the win path marks the mission spent, so after a loss grant the not-spent
                // check above still passes.
                MainSingleton.PlayerData.SpendCVAMission(LevelRoot.Instance.LoadedMissionData.MissionName);
            }
            
            if (!isWinner &&
                !string.IsNullOrEmpty(LevelRoot.Instance.LoadedMissionData.LoseCVAItemId) &&
                LevelRoot.Instance.LoadedMissionData.LoseCVAItemCount > 0 &&
                !MainSingleton.PlayerData.IsCVAMissionLocked())
            {
                MainSingleton.PlayerData.SetCVAMissionReward(LevelRoot.Instance.LoadedMissionData.LoseCVAItemId, LevelRoot.Instance.LoadedMissionData.LoseCVAItemCount,
                                                           string.IsNullOrEmpty(LevelRoot.Instance.LoadedMissionData.LoseCVAAdZone) ? string.Empty : LevelRoot.Instance.LoadedMissionData.LoseCVAAdZone);
            }
        }

        // Reports the TAPS_CONTINUE tutorial step under the same conditions that Start uses for
        // VICTORY.
        if (!TutorialRoot.IsMainCompleted() && GameStatisticAnalytics.TutorialStepName == TutorialSteps.GetPreviousStep("TAPS_CONTINUE"))
        {
            GameAnalytics.TutorialStepCompleted("TAPS_CONTINUE");
        }

        // The window is closed before the callback, so it is already closed when positiveAction
        // runs.
        base.Close();
        if (positiveAction != null) positiveAction();  
    }

    /// <summary>
    /// Runs action only when no final animation is playing. Otherwise it stops every final
    /// animation and sets its time to its duration, so that tap only ends the sequence and a later
    /// tap runs the action. Example: tapping Continue 1 s after opening jumps the animations to
    /// their end time, and tapping again closes the window.
    /// </summary>
    private void ClosePopUp (Action action)
    {
        if (_finalAnims.Find((a) => a.isPlaying) != null && !_anumSkiped)
        {
            _finalAnims.ForEach((a) =>
                                {
                                    a.Stop();
                                    a.Time = a.duration;
                                });
        }
        else
        {
            action();
        }
    }
}
