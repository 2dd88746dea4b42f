/*
 * Lets the player choose how much of an upgrade node's optional price to add, through a slider
 * whose 0 to 1 progress maps to 0 up to node.optionalPrice. Init must run before any price
 * property is read, since they all read _plate.node. Plus/minus taps and held buttons write the
 * slider's progressValue, and slider changes reported through onValueChanged go to SetProgress,
 * which clamps the value and refreshes both labels.
 */
using UnityEngine;
using ZenmetorSocial;
using ZENMETORCommon;
using Zenmetor.Localization;

public class ChanceUpgradePopup : NUIPopup
{
    public static ChanceUpgradePopup Open()
    {
        return Open<ChanceUpgradePopup>();
    }

    private UIPopupTitle _title;
    private UISimpleButton _minusButton;
    private UISimpleButton _plusButton;
    private UILabel _rpLabel;
    private UILabel _formulaLabel;
    private UIMainButton _attemptButton;
    private UISimpleSlider _slider;
    private UIBaseButton _closeButton;
    private UpgradeTreeNodePlate _plate;
    /// <summary>
    /// Fraction of the optional price, kept in 0..1 by SetProgress.
    /// </summary>
    private float _progress;
    /// <summary>
    /// Grows while a button is held, giving held-button acceleration.
    /// </summary>
    private float _changeSpeed;

    private void Awake()
    {
        GetComponent(ref _title, "PopupTitle");
        GetComponent(ref _minusButton, "CenterBlock/MinusButton");
        GetComponent(ref _plusButton, "CenterBlock/PlusButton");
        GetComponent(ref _rpLabel, "CenterBlock/RpLabel");
        GetComponent(ref _slider, "BarBlock/Slider");
        GetComponent(ref _formulaLabel, "CostBlock/FormulaLabel");
        GetComponent(ref _attemptButton, "AttemptButton");
        GetComponent(ref _closeButton, "CloseButton");
        this._plusButton.SetText("+");
        this._minusButton.SetText("-");
        _attemptButton.onClick += OnAttempt;
        _closeButton.onClick += this.Close;
    }

    private void Start()
    {
        _title.SetText(Strings.GetStringFormat("SPEND {0} TO INCREASE CHANCE OF SUCCESS", UIUtil.ToNGUIString(Const.CURRENCY_1_COLOR) + UIUtil.RpSymbol + UIUtil.ToNGUIString(Color.white)), 35);
        _minusButton.SetColor(MainSingleton.NUI.colors.mainButtonNegative);
        _plusButton.SetColor(MainSingleton.NUI.colors.mainButtonPositive);
        _attemptButton.SetWidth(440f);
        _attemptButton.SetStyle(UIMainButton.Style.Positive);
        _attemptButton.SetText(Strings.GetString("ATTEMPT"));        
        _slider.onValueChanged += (float v) =>
        {
            this.SetProgress(v);
        };
        _plusButton.onClick += () =>
        {
            // The step is slightly over one unit, so rounding still moves one unit per tap: with
            // optionalPrice 100 the step is 0.0101 and the first tap gives Lerp 1.01, which rounds
            // to 1.
            _slider.progressValue = _progress + progressStep;
        };
        _minusButton.onClick += () =>
        {
            _slider.progressValue = _progress - progressStep;
        };
    }

    private void Update()
    {
        // Holding changes speed by 0.1 per second, and the slider moves once the speed passes
        // 0.03, about 0.3 s into a hold; release resets it. Plus wins if both are pressed.
        if (_plusButton.isPressed)
        {
            _changeSpeed += Time.deltaTime * 0.1f;
        }
        else if (_minusButton.isPressed)
        {
            _changeSpeed -= Time.deltaTime * 0.1f;
        }
        else
        {
            _changeSpeed = 0f;
        }
        if (Mathf.Abs(_changeSpeed) > 0.03f)
        {
            _slider.progressValue = _progress + _changeSpeed * Time.deltaTime;
        }
    }

    public void Init(UpgradeTreeNodePlate plate)
    {
        this._plate = plate;
        SetProgressForce(0f);
        this.isRPAffectSuccessChance = true;
    }

    public int maxOptionalPrice
    {
        get
        {
            return _plate.node.optionalPrice;
        }
    }

    public float progressStep
    {
        get
        {
            return 1.01f / _plate.node.optionalPrice;
        }
    }

    public int optionalPrice
    {
        get
        {
            // Example: optionalPrice 50 at progress 0.5 gives 25.
            return Mathf.RoundToInt(Mathf.Lerp(0, _plate.node.optionalPrice, _progress));
        }
    }

    public bool isRPAffectSuccessChance
    {
        get;
        set;
    }

    public void SetProgressForce(float progress)
    {
        _slider.progressValue = progress;
        SetProgress(progress);
    }

    public void SetProgress(float progress)
    {
        _progress = Mathf.Clamp01(progress);
        // The RP label shows the symbol and the amount on the next line; the formula shows the
        // base price plus the chosen RP.
        _rpLabel.text = UIUtil.ToNGUIString(Const.CURRENCY_3_COLOR) + UIUtil.RpSymbol + "\n" + optionalPrice;
        _formulaLabel.text = string.Format("{0} + {1}", UIUtil.FormatCurrencyString(_plate.node.price1, _plate.node.currency1, true), UIUtil.FormatRpCurrencyString(optionalPrice, true));
    }

    private void OnAttempt()
    {
    }
}
