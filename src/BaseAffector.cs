using UnityEngine;

/// <summary>
/// Базовый класс для эффектов, периодически/непрерывно наносящих ущерб объекту.
/// Содержит публичные свойства для добавления и удаления эффекта
/// </summary>
public class BaseAffector : MonoBehaviour
{
    protected AIBehaviour aiBehaviour { get; private set; }

    bool _isAffectorPlay;

    public virtual AffectorType affectorType
    {
        get
        {
            return AffectorType.NONE;
        }
    }

    /// <summary>
    /// стартует наложенный эффект
    /// </summary>
    public void StartAffector()
    {
        // The health bar stays shown for as long as the effect runs.
        HUD_Controller hud = HUD_Controller.Instance;
        hud.EnemiesHealthBars.ShowEnemyHealthBar(hud, aiBehaviour);
        _isAffectorPlay = true;
    }

    /// <summary>
    /// прекращает действие наложенного эффекта
    /// </summary>
    public virtual void StopAffector()
    {
        HUD_Controller hud = HUD_Controller.Instance;
        hud.EnemiesHealthBars.HideEnemyHealthBar(hud, aiBehaviour);
        _isAffectorPlay = false;
    }

    /// <summary>
    /// Инициализирует базовые поля построенного объекта
    /// </summary>
    public virtual void Init(AIBehaviour aiBeh)
    {
        aiBehaviour = aiBeh;
        _isAffectorPlay = false;
    }
    
    public bool IsAffectorPlay()
    {
        return _isAffectorPlay;
    }

    protected virtual void Start()
    {

    }

    public virtual void Update()
    {


    }
}
